/*
 * Renders an HTML input of type file for MVC views. Each overload gets a field name, either the
 * given string or the text of a model expression, turns an anonymous attribute object into a
 * dictionary where needed, and hands off to FileHelper. FileHelper builds the tag and marks it
 * when model state holds errors for the field.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.Extensions.HtmlHelperExtensions
{
    public static class FileInputHelper
    {
        public static MvcHtmlString File(this HtmlHelper htmlHelper, string name)
        {
            return FileHelper(htmlHelper, name, htmlAttributes: null);
        }

        public static MvcHtmlString File(this HtmlHelper htmlHelper, string name, object htmlAttributes)
        {
            return FileHelper(htmlHelper, name, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcHtmlString File(this HtmlHelper htmlHelper, string name, IDictionary<string, object> htmlAttributes)
        {
            return FileHelper(htmlHelper, name, htmlAttributes);
        }

        public static MvcHtmlString FileFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            return FileHelper(htmlHelper, ExpressionHelper.GetExpressionText(expression), htmlAttributes: null);
        }

        public static MvcHtmlString FileFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, object htmlAttributes)
        {
            return FileHelper(htmlHelper, ExpressionHelper.GetExpressionText(expression), HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcHtmlString FileFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            return FileHelper(htmlHelper, ExpressionHelper.GetExpressionText(expression), htmlAttributes);
        }

        private static MvcHtmlString FileHelper(this HtmlHelper htmlHelper, string name, IDictionary<string, object> htmlAttributes)
        {
            // Prefixes the name with the current template's HtmlFieldPrefix, so inputs rendered
            // inside editor templates bind back to the right nested property.
            string fullName = htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name);
            TagBuilder tagBuilder = new TagBuilder("input");

            // Caller attributes are merged first; type and name are then merged with replace set,
            // so they always win over a conflicting caller attribute.
            tagBuilder.MergeAttributes(htmlAttributes);
            tagBuilder.MergeAttribute("type", "file", true);
            tagBuilder.MergeAttribute("name", fullName, true);
            // GenerateId derives the id from the full name with invalid characters such as dots
            // replaced, and keeps an id the caller already supplied.
            tagBuilder.GenerateId(fullName);

            ModelState modelState;
            // The lookup uses the name as passed rather than fullName; when errors exist, the
            // standard input-validation-error class is added for styling.
            if (htmlHelper.ViewData.ModelState.TryGetValue(name, out modelState))
                if (modelState.Errors.Count > 0)
                    tagBuilder.AddCssClass(HtmlHelper.ValidationInputCssClassName);

            return MvcHtmlString.Create(tagBuilder.ToString(TagRenderMode.SelfClosing));
        }
    }
}
