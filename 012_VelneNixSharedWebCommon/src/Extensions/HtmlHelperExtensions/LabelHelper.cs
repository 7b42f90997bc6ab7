/*
 * Builds HTML label elements for MVC views, each tied through its "for" attribute to the field id
 * generated from a model property expression. Required labels get a leading span holding an
 * asterisk. Label text comes either from a localization lookup through Local.GetString or from the
 * property's display name. One variant appends a description icon whose tooltip is localized.
 * Every public method finishes by merging caller-supplied attributes through AddAttributes, then
 * returns the rendered tag as an MvcHtmlString so the view writes it as markup.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Shared.WebCommon.Extensions.HtmlHelperExtensions
{
  public static class LabelHelper
  {
    /// <summary>
    /// Unlike the LocalizedLabelFor overloads, this always renders the asterisk span, and it takes
    /// its text from the localizationKey and key pair rather than from the property metadata.
    /// </summary>
    public static IHtmlString RequiredLabelFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string id, string @class, string spanClass, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
    {
      var tagBuilder = new TagBuilder("label");
      tagBuilder.MergeAttribute("id", id);

      var expressionText = ExpressionHelper.GetExpressionText(expression);
      // GetFullHtmlFieldId applies the current template prefix, so inside an editor template for
      // "Address", m => m.City yields an id like "Address_City", matching the input the standard
      // helpers render.
      tagBuilder.MergeAttribute("for", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(expressionText));

      var spanTagBuilder = new TagBuilder("span");
      spanTagBuilder.AddCssClass(spanClass);
      spanTagBuilder.InnerHtml = "*";

      // TagBuilder's ToString renders the span as full markup, so the result is the span element
      // with its asterisk followed directly by the localized text.
      tagBuilder.InnerHtml = String.Format("{0}{1}", spanTagBuilder, Local.GetString(localizationKey, key));
      tagBuilder.AddCssClass(@class);
      AddAttributes(htmlAttributes, tagBuilder);

      return MvcHtmlString.Create(tagBuilder.ToString());
    }

    public static IHtmlString LocalizedLabelFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string @class, string spanClass, bool isRequired, Dictionary<string, object> htmlAttributes = null)
    {
      var tagBuilder = new TagBuilder("label");

      var expressionText = ExpressionHelper.GetExpressionText(expression);
      tagBuilder.MergeAttribute("for", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(expressionText));

      var spanTagBuilder = new TagBuilder("span");
      spanTagBuilder.AddCssClass(spanClass);
      spanTagBuilder.InnerHtml = "*";

      if (isRequired)
      {
        // Here String.Format converts the display name to text implicitly, while the else branch
        // calls ToString explicitly; both produce the same label text.
        tagBuilder.InnerHtml = String.Format("{0}{1}", spanTagBuilder, htmlHelper.GetDisplayName(expression, false, ""));
      }
      else
      {
        tagBuilder.InnerHtml = htmlHelper.GetDisplayName(expression, false, "").ToString();
      }
      tagBuilder.AddCssClass(@class);
      AddAttributes(htmlAttributes, tagBuilder);

      return MvcHtmlString.Create(tagBuilder.ToString());
    }

    /// <summary>
    /// Behaves like the other overload, except that isFreeText adds an inline red colour to the
    /// asterisk span. When isRequired is false, that styled span is built but never rendered.
    /// </summary>
    public static IHtmlString LocalizedLabelFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string @class, string spanClass, bool isRequired, bool isFreeText, Dictionary<string, object> htmlAttributes = null)
    {
      var tagBuilder = new TagBuilder("label");

      var expressionText = ExpressionHelper.GetExpressionText(expression);
      tagBuilder.MergeAttribute("for", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(expressionText));

      var spanTagBuilder = new TagBuilder("span");
      spanTagBuilder.AddCssClass(spanClass);
      spanTagBuilder.InnerHtml = "*";

      if (isFreeText)
      {
        spanTagBuilder.MergeAttribute("style", "color:red");
      }

      if (isRequired)
      {
        tagBuilder.InnerHtml = String.Format("{0}{1}", spanTagBuilder, htmlHelper.GetDisplayName(expression, false, ""));
      }
      else
      {
        tagBuilder.InnerHtml = htmlHelper.GetDisplayName(expression, false, "").ToString();
      }
      tagBuilder.AddCssClass(@class);
      AddAttributes(htmlAttributes, tagBuilder);

      return MvcHtmlString.Create(tagBuilder.ToString());
    }

    public static IHtmlString LocalizedLabelWithDetailsFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string @class, bool isRequired, string spanRequredClass, string descriptionLocalizationKey, string descriptionKey, string descriptionClass, string descriptionGlyphIcon, Dictionary<string, object> htmlAttributes = null)
    {
      var tagBuilder = new TagBuilder("label");

      var expressionText = ExpressionHelper.GetExpressionText(expression);
      tagBuilder.MergeAttribute("for", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(expressionText));

      var spanTagBuilder = new TagBuilder("span");
      spanTagBuilder.AddCssClass(spanRequredClass);
      spanTagBuilder.InnerHtml = "*";

      if (isRequired)
        tagBuilder.InnerHtml = String.Format("{0}{1}", spanTagBuilder, htmlHelper.GetDisplayName(expression, false, ""));
      else
        tagBuilder.InnerHtml = htmlHelper.GetDisplayName(expression, false, "").ToString();

      tagBuilder.AddCssClass(@class);

      var spanDescriptionTagBuilder = new TagBuilder("span");
      spanDescriptionTagBuilder.AddCssClass(descriptionClass);
      // The span is new and has only its class set, so adding "style" here cannot collide with an
      // existing key.
      spanDescriptionTagBuilder.Attributes.Add("style", "display: inline-block; vertical-align:top");
      spanDescriptionTagBuilder.InnerHtml = String.Format("<i class=\"{0}\" title=\"{1}\"></i>", descriptionGlyphIcon, Local.GetString(descriptionLocalizationKey, descriptionKey));
      // The icon is appended inside the label after a single space. AddAttributes runs afterwards,
      // so caller attributes land on the label, not on the icon span.
      tagBuilder.InnerHtml = tagBuilder.InnerHtml + " " + spanDescriptionTagBuilder;

      AddAttributes(htmlAttributes, tagBuilder);

      return MvcHtmlString.Create(tagBuilder.ToString());
    }

    /// <summary>
    /// A null dictionary adds nothing, and entries with null or empty keys are skipped.
    /// </summary>
    private static void AddAttributes(Dictionary<string, object> htmlAttributes, TagBuilder tagBuilder)
    {
      if (htmlAttributes != null)
      {
        foreach (var kvp in htmlAttributes)
        {
          if (!String.IsNullOrEmpty(kvp.Key))
            tagBuilder.MergeAttribute(kvp.Key, kvp.Value.ToString());
        }
      }
    }
  }
}
