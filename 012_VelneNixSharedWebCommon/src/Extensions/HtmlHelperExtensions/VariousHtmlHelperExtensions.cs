/*
 * Builds HTML fragments for Razor views as HtmlHelper extension methods: links, menu entries, many
 * kinds of buttons, validated inputs, selectors, checkboxes, chart canvases and simple containers.
 * Most helpers create an element with TagBuilder, set flag and data attributes such as isEditBtn,
 * actionUrl or gridName, and return the markup wrapped in MvcHtmlString so Razor emits it without
 * encoding. The button and anchor helpers share GetButtonTag and GetTag, which apply id, class,
 * caller attributes and an optional label looked up in StaticProxy.Local by resource set and key.
 * MergeAttribute keeps the first value set for a key, so the order of calls decides which of two
 * competing values reaches the markup. The model-bound helpers read ModelMetadata from the lambda
 * and ask the framework for unobtrusive validation attributes, which it hands out only once per
 * field within a form.
 */
namespace VelneNix.Shared.WebCommon.Extensions.HtmlHelperExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Text;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
    using Newtonsoft.Json;

    /// <summary>
    /// Holds no state: every member is static and each call builds fresh TagBuilder instances, so
    /// the helpers can be called in any order and any number of times within a view.
    /// </summary>
    public static class VariousHtmlHelperExtensions
    {
        public static MvcHtmlString AutoCompleteFor<TModel, TProperty>(
            this HtmlHelper<TModel> html,
            Expression<Func<TModel, TProperty>> expression,
            string actionName,
            string controllerName)
        {
            // The null route name and route values leave the target to actionName and
            // controllerName. The final true lets the current request's action or controller stand
            // in for whichever of the two is passed as null.
            var url = UrlHelper.GenerateUrl(null, actionName, controllerName, null, html.RouteCollection, html.ViewContext.RequestContext, true);

            // The anonymous object becomes a single attribute named AutoCompleteUrl on the
            // generated input. TextBoxFor still supplies the name, id, value and validation
            // attributes as it normally does.
            return InputExtensions.TextBoxFor(
                html,
                expression,
                new { AutoCompleteUrl = url });
        }

        public static string GetAutoCompleteUrl(this HtmlHelper html, ModelMetadata metadata)
        {
            var controllerName = metadata.AdditionalValues.GetString("AutoCompleteController");
            var actionName = metadata.AdditionalValues.GetString("AutoCompleteAction");

            // A null result means there is no autocomplete target. With only one part present,
            // GenerateUrl would otherwise fall back to the current request's controller or action
            // for the missing part.
            if (string.IsNullOrEmpty(controllerName) || string.IsNullOrEmpty(actionName))
            {
                return null;
            }

            return UrlHelper.GenerateUrl(
                null,
                actionName,
                controllerName,
                null,
                html.RouteCollection,
                html.ViewContext.RequestContext,
                true);
        }

        public static MvcHtmlString Link(
            this HtmlHelper html,
            string link,
            string linkText = null,
            Dictionary<string, object> htmlAttributes = null)
        {
            // UrlHelper.Content resolves an app-relative path such as ~/Help/Index against the
            // application root. Any other path is returned unchanged.
            UrlHelper urlHelper = new UrlHelper(html.ViewContext.RequestContext);
            TagBuilder anchor = new TagBuilder("a");
            anchor.MergeAttribute("href", urlHelper.Content(link));
            // With no link text, the link string itself is shown. InnerHtml is assigned without
            // encoding, so any markup in the text stays markup.
            anchor.InnerHtml = (linkText == null)?link:linkText;

            // href is merged before these entries, and MergeAttribute never replaces an existing
            // key, so an href entry here is ignored. A null value makes ToString throw.
            if (htmlAttributes != null)
            {
                foreach (var att in htmlAttributes)
                {
                    anchor.MergeAttribute(att.Key, att.Value.ToString());
                }
            }

            return MvcHtmlString.Create(anchor.ToString());
        }

        public static IHtmlString Link(this HtmlHelper html, string url, string localizationKey, string key, string @class)
        {
            TagBuilder link = new TagBuilder("a");
            link.MergeAttribute("href", url);
            link.AddCssClass(@class);
            // The label is looked up by resource set and key, so key names an entry and is not the
            // text that is shown.
            link.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            return MvcHtmlString.Create(link.ToString());
        }

        public static IHtmlString Link(this HtmlHelper html, string url, string localizationKey, string key, string @class, string toolTip)
        {
            TagBuilder link = new TagBuilder("a");
            link.MergeAttribute("href", url);
            link.AddCssClass(@class);
            link.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            // toolTip is also a key in the same resource set, not literal text. The title shows
            // the text that key resolves to.
            link.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, toolTip));
            return MvcHtmlString.Create(link.ToString());
        }

        public static IHtmlString LinkWithIcon(this HtmlHelper html, string url, string localizationKey, string key, string @class, string toolTip, string iconClass)
        {
            TagBuilder link = new TagBuilder("a");
            link.MergeAttribute("href", url);
            link.AddCssClass(@class);
            link.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, toolTip));

            // The label is written only together with an icon. An empty iconClass leaves the
            // anchor with no inner content, only its href, class and title. Example: iconClass
            // "icon-edit" and a label of "Edit" give <i class="icon-edit"></i> Edit.
            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                link.InnerHtml = icon.ToString() + string.Format(" {0}", StaticProxy.Local.GetString(localizationKey, key));
            }

            return MvcHtmlString.Create(link.ToString());
        }

        public static MvcHtmlString MenuLink(
            this HtmlHelper helper,
            string linkText,
            string actionName,
            string controllerName)
        {
            // GetRequiredString throws when the route data lacks the value, so this helper needs a
            // route that defines both action and controller.
            string currentAction = helper.ViewContext.RouteData.GetRequiredString("action");
            string currentController = helper.ViewContext.RouteData.GetRequiredString("controller");
            // ActionLink HTML-encodes its link text. A fresh GUID is therefore rendered as the
            // text and then replaced by linkText in the finished markup, which lets linkText carry
            // HTML such as an icon tag. Being new per call, the GUID is unlikely to appear
            // anywhere else in the output.
            string guid = Guid.NewGuid().ToString();

            // The comparison ignores case, so a link to "Home"/"Index" is marked menuOn while a
            // route of home/index is being served.
            if (controllerName.ToLowerInvariant() == currentController.ToLowerInvariant() && actionName.ToLowerInvariant() == currentAction.ToLowerInvariant())
            {
                return MvcHtmlString.Create(
                    helper.ActionLink(guid, actionName, controllerName, null, new { @class = "menuOn" })
                        .ToString()
                        .Replace(guid, linkText));
            }

            return MvcHtmlString.Create(
                helper.ActionLink(guid, actionName, controllerName)
                    .ToString()
                    .Replace(guid, linkText));
        }

        public static MvcHtmlString MenuLink(
            this HtmlHelper helper,
            string linkText,
            string actionName,
            string controllerName,
            Dictionary<string, object> selectForActions = null,
            string tooltip = null)
        {
            string currentAction = helper.ViewContext.RouteData.GetRequiredString("action");
            string currentController = helper.ViewContext.RouteData.GetRequiredString("controller");
            string guid = Guid.NewGuid().ToString();
            bool selected = false;

            // Only the dictionary's values are compared with the current action. Its keys are
            // ignored and the controller is not checked. Example: values "Edit" and "Details"
            // while Details is served mark this link selected, even when it points at another
            // controller and action.
            if ((selectForActions != null) && (selectForActions.ContainsValue(currentAction)))
            {
                selected = true;
            }

            // && binds tighter than ||, so this reads as (same controller and same action) or
            // selected. The comparison here is case-sensitive, unlike the overload above.
            if (controllerName == currentController && actionName == currentAction || (selected))
            {
                return MvcHtmlString.Create(
                    helper.ActionLink(guid, actionName, controllerName, null, new { @class = "menuOn", @title = tooltip })
                        .ToString()
                        .Replace(guid, linkText));
            }

            return MvcHtmlString.Create(
                helper.ActionLink(guid, actionName, controllerName, null, new { @title = tooltip })
                    .ToString()
                    .Replace(guid, linkText));
        }

        public static MvcHtmlString ModalLink(
            this HtmlHelper helper,
            string id,
            string @class,
            string editUrl,
            Dictionary<string, object> modalParams,
            string innerHtml,
            string toolTip,
            Dictionary<string, object> htmlAttributes = null)
        {
            // GetTag merges id, class and the caller's attributes before anything else, and sets
            // no label because both keys are null. A caller's title or editUrl entry therefore
            // outranks the parameters merged below.
            var tag = GetTag("a", id, @class, null, null, htmlAttributes);

            tag.MergeAttribute("editUrl", editUrl);
            tag.MergeAttribute("title", toolTip);
            tag.InnerHtml = innerHtml;

            // TagBuilder compares attribute keys ordinally, and so does this check. Only an entry
            // spelled exactly editmethod suppresses the GetObjectAndCallback default; an entry
            // spelled editMethod sits beside it as a separate key.
            if (htmlAttributes == null || !htmlAttributes.ContainsKey("editmethod"))
            {
                tag.MergeAttribute("editmethod", "GetObjectAndCallback");
            }

            if (modalParams != null)
            {
                foreach (var modalParam in modalParams)
                {
                    // Each parameter becomes a data-modalParam-<key> attribute. For example, key
                    // "customerId" with value 7 gives data-modalParam-customerId="7". A null value
                    // is passed on as null instead of throwing.
                    tag.MergeAttribute("data-modalParam-" + modalParam.Key, modalParam.Value?.ToString());
                }
            }

            return MvcHtmlString.Create(tag.ToString());
        }

        public static IHtmlString ActionLinkWithConfirmation(this HtmlHelper html, string id, string @class, string localizationKey, string key, string actionUrl, string actionMethod, string dialogTitle, string dialogMessage, int width = 400, int height = 180, Dictionary<string, object> htmlAttributes = null, string iconClass = null)
        {
            // The anchor starts with the localized label from GetTag. The caller's attributes are
            // already in place, so same-named entries win over the attributes merged below.
            TagBuilder btn = GetTag("a", id, @class, null, null, htmlAttributes);

            if (!string.IsNullOrEmpty(actionUrl))
            {
                // actionUrl and actionMethod are written only when non-empty, so a blank value
                // leaves no attribute at all rather than an empty one.
                btn.MergeAttribute("actionUrl", actionUrl);
            }

            if (!string.IsNullOrEmpty(actionMethod))
            {
                btn.MergeAttribute("actionMethod", actionMethod);
            }

            btn.MergeAttribute("href", null);
            // The flag is written as lowercase "true", since bool.ToString gives "True". The
            // dialog title and message are resolved here on the server and travel as the title and
            // message attributes.
            btn.MergeAttribute("hasConfirmationAlert", true.ToString().ToLower());
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, dialogTitle));
            string message = StaticProxy.Local.GetString(localizationKey, dialogMessage);

            // additionalMessageParam fills the {0} placeholder of the localized message. Example:
            // "Delete {0}?" with "row 3" gives "Delete row 3?". GetTag has already copied this
            // entry onto the anchor, so it also appears as an attribute.
            if (htmlAttributes != null && htmlAttributes.ContainsKey("additionalMessageParam"))
            {
                message = string.Format(message, htmlAttributes["additionalMessageParam"].ToString());
            }            

            btn.MergeAttribute("message", message);
            // Width and height default to 400 and 180 and are written as plain integer strings.
            btn.MergeAttribute("width", width.ToString());
            btn.MergeAttribute("height", height.ToString());

            // With an icon, the content becomes the icon, a space and the label. Without one, the
            // label set by GetTag stays as it is.
            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString() + string.Format(" {0}", StaticProxy.Local.GetString(localizationKey, key));
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString GetDisplayName<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression, bool isRequired = false, string spanClass = "")
        {
            // The metadata carries the container type, the property name and the current value,
            // all read from the lambda against the current ViewData.
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            string requiredMarker = string.Empty;
            
            if (isRequired)
            {
                // The marker is a span holding a single asterisk with the given class, e.g. <span
                // class="required">*</span> for spanClass "required".
                TagBuilder span = new TagBuilder("span");
                span.AddCssClass(spanClass);
                span.InnerHtml = "*";
                requiredMarker = span.ToString();
            }

            // + binds tighter than ??, so a DisplayName from the metadata is returned as it is,
            // and the marker is added only to the resource-based name. Example: property Name on
            // class Customer with no display name looks up Customer_Name_DisplayName in the Model
            // set.
            string requiredHtml = metadata.DisplayName ??
                   requiredMarker + StaticProxy.Local.GetString("Model", string.Format("{0}_{1}_DisplayName", metadata.ContainerType.Name, metadata.PropertyName));           

            return MvcHtmlString.Create(requiredHtml);
        }

        public static string GetRequiredMessage<TModel, TProperty>(
            this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            // Returns the DisplayName when the metadata has one, otherwise the Model resource
            // named <Type>_<Property>_Required, e.g. Customer_Name_Required. This follows the same
            // naming scheme as GetDisplayName.
            return metadata.DisplayName ??
                   StaticProxy.Local.GetString("Model", string.Format("{0}_{1}_Required", metadata.ContainerType.Name, metadata.PropertyName));
        }

        public static IHtmlString LocalizedEnumFor<TModel,TProperty>(
            this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            string @class,
            Dictionary<string, object> htmlAttributes = null)
        {
            var localizedString = string.Empty;
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);

            // The model value is cast to Enum, so the property must hold an enum value. A value of
            // any other type makes the cast throw.
            localizedString = EnumExtensions.ToLocalizedString((Enum)metadata.Model);

            // Without a class, the bare localized text is returned, not wrapped in a span.
            if (!string.IsNullOrEmpty(@class))
            {
                TagBuilder span = new TagBuilder("span");
                span.AddCssClass(@class);
                span.InnerHtml = localizedString;

                return MvcHtmlString.Create(span.ToString());
            }

            return MvcHtmlString.Create(localizedString);
        }

        public static IHtmlString RequiredTextAreaFor<TModel, TProperty>(
            this HtmlHelper<TModel>helper,
            Expression<Func<TModel, TProperty>> expression,
            string requiredMessage,
            Dictionary<string, object> htmlAttributes = null)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);

            // GetUnobtrusiveValidationAttributes returns an empty set when client validation is
            // off or when the field was already handled in the current form, and it marks the
            // field as handled. TextAreaFor therefore adds no second copy of these attributes.
            IDictionary<string, object> atts = helper.GetUnobtrusiveValidationAttributes(ExpressionHelper.GetExpressionText(expression), metadata);

            // When the metadata has no Required rule, the message and data-val="true" are added by
            // hand, so jquery.validate.unobtrusive still treats the field as required.
            if (!atts.ContainsKey("data-val-required"))
            {
                atts.Add(new KeyValuePair<string, object>("data-val-required", requiredMessage));
                atts["data-val"] = true.ToString().ToLower();
            }

            // Caller attributes go in through Dictionary.Add, so a key that is already present,
            // such as data-val or data-val-required, makes this throw instead of overriding.
            if (htmlAttributes != null)
            {
                foreach (var item in htmlAttributes)
                    atts.Add(item);
            }

            return MvcHtmlString.Create(helper.TextAreaFor(expression, atts).ToString());
        }

        public static IHtmlString RequiredTextBoxFor(this HtmlHelper helper, string name, string value, string requiredMessage, object htmlAttributes = null)
        {
            IDictionary<string, object> atts = helper.GetUnobtrusiveValidationAttributes(requiredMessage);

            // The required message and the data-val flag are added only when the validation set
            // lacks them, so a data-val-required value already in the set is kept.
            if (atts.ContainsKey("data-val-required") == false)
            {
                atts.Add(new KeyValuePair<string, object>("data-val-required", requiredMessage));
                atts["data-val"] = true.ToString().ToLower();
            }

            if (htmlAttributes != null)
            {
                // The attributes object is read by reflection, one attribute per public property
                // with the name unchanged, so underscores are not turned into hyphens. Example:
                // new { maxlength = 10 } adds maxlength="10". A name already in the set makes Add
                // throw.
                System.Reflection.PropertyInfo[] prop = htmlAttributes.GetType().GetProperties();

                foreach (var item in prop)
                    atts.Add(item.Name, item.GetValue(htmlAttributes, null));
            }

            StringBuilder htmlString = new StringBuilder();
            // The result is the text box followed directly by its message span, joined into one
            // string.
            htmlString.Append(helper.TextBox(name, value, atts).ToString());
            // The span's data-valmsg-for is the TextBox's full name. The unobtrusive script finds
            // it by that name and writes the error text into it. "field-validation-valid" is the
            // class used while there is no error.
            TagBuilder tbValidateMessage = new TagBuilder("span");
            tbValidateMessage.Attributes.Add("data-valmsg-replace", "true");
            tbValidateMessage.Attributes.Add("data-valmsg-for", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name));
            tbValidateMessage.AddCssClass("field-validation-valid");
            htmlString.Append(tbValidateMessage.ToString());

            return MvcHtmlString.Create(htmlString.ToString());
        }

        public static IHtmlString DropDownListWithUnobtrusiveAttributes<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, SelectList items, bool isRequired, string requiredMessage, Dictionary<string, object> htmlAttributes = null)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);

            IDictionary<string, object> atts = helper.GetUnobtrusiveValidationAttributes(
                ExpressionHelper.GetExpressionText(expression), metadata);

            // Unlike the text-area helper, the required message is added only when isRequired is
            // set. Rules from the metadata are kept either way.
            if (isRequired && atts.ContainsKey("data-val-required") == false)
            {
                atts.Add(new KeyValuePair<string, object>("data-val-required", requiredMessage));
                atts["data-val"] = true.ToString().ToLower();
            }

            if (htmlAttributes != null)
            {
                foreach (var item in htmlAttributes)
                    atts.Add(item);
            }

            // The combined set goes to DropDownListFor as HTML attributes. items supplies the
            // options and marks which one is selected.
            return MvcHtmlString.Create(helper.DropDownListFor(expression, items, atts).ToString());
        }

        public static IHtmlString CurrencyAmountWithSymbolInputFor<TModel, TProperty>(
           this HtmlHelper<TModel> helper,
           Expression<Func<TModel, TProperty>> expression,
           string @class,
           string currencySymbol,
           string placeholder,
           bool prependInput = true,
           Dictionary<string, object> htmlAttributes = null)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);

            IDictionary<string, object> atts = helper.GetUnobtrusiveValidationAttributes(
                   ExpressionHelper.GetExpressionText(expression), metadata);

            // The symbol goes into the span as raw HTML. The span comes before the editor,
            // separated from it by a newline.
            TagBuilder currencySymbolAddOn = new TagBuilder("span");
            currencySymbolAddOn.AddCssClass("add-on");
            currencySymbolAddOn.InnerHtml = currencySymbol;

            // class and placeholder are added with Dictionary.Add, so the loop below throws if
            // htmlAttributes also contains either key.
            atts.Add(new KeyValuePair<string, object>("class", @class));
            atts.Add(new KeyValuePair<string, object>("placeholder", placeholder));

            if (htmlAttributes != null)
            {
                foreach (var item in htmlAttributes)
                    atts.Add(item);
            }

            helper.EditorFor(expression, atts);

            // string.Join calls ToString on both parts. atts reaches EditorFor as additional view
            // data for the editor template, not as attributes set directly on an input.
            return MvcHtmlString.Create(string.Join(Environment.NewLine,
                    currencySymbolAddOn,
                    helper.EditorFor(expression, atts)));
        }

        public static IHtmlString CurrencyAmountWithSymbolInputFor<TModel, TProperty>(
            this HtmlHelper<TModel> helper,
            Expression<Func<TModel, TProperty>> expression,
            string @class,
            string currencySymbol,
            string currencySymbolClass,
            string placeholder,
            bool prependInput = true,
            Dictionary<string, object> htmlAttributes = null)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);

            IDictionary<string, object> atts = helper.GetUnobtrusiveValidationAttributes(
                   ExpressionHelper.GetExpressionText(expression), metadata);

            TagBuilder currencySymbolAddOn = new TagBuilder("span");

            // An empty currencySymbolClass falls back to the add-on class used by the overload
            // above. Otherwise the given class is used instead.
            if (string.IsNullOrEmpty(currencySymbolClass))
                currencySymbolAddOn.AddCssClass("add-on");
            else
                currencySymbolAddOn.AddCssClass(currencySymbolClass);

            currencySymbolAddOn.InnerHtml = currencySymbol;

            atts.Add(new KeyValuePair<string, object>("class", @class));
            atts.Add(new KeyValuePair<string, object>("placeholder", placeholder));

            if (htmlAttributes != null)
            {
                foreach (var item in htmlAttributes)
                    atts.Add(item);
            }

            helper.EditorFor(expression, atts);

            return MvcHtmlString.Create(string.Join(Environment.NewLine,
                    currencySymbolAddOn,
                    helper.EditorFor(expression, atts)));
        }

        public static IHtmlString HomeButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string anchorUrl, Dictionary<string, object> htmlAttributes = null, string tooltipText = null)
        {
            TagBuilder btn = new TagBuilder("li");
            btn.MergeAttribute("id", id);
            // The list item navigates through an inline location.href script, and the anchor
            // inside it points at the same URL, so both the item and the link lead to anchorUrl.
            btn.MergeAttribute("onclick", string.Format("location.href='{0}'", anchorUrl));
            btn.AddCssClass(@class);
            TagBuilder anchor = new TagBuilder("a");
            
            string localizedString = StaticProxy.Local.GetString(localizationKey, key);

            anchor.MergeAttribute("href", anchorUrl);

            if (!string.IsNullOrWhiteSpace(tooltipText))
            {
                // The tooltip is literal text, not a resource key, and it goes on the li rather
                // than on the anchor.
                btn.MergeAttribute("title", tooltipText);
            }

            anchor.InnerHtml = localizedString;

            btn.InnerHtml = anchor.ToString();
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString ClosePopupButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            // type="button" keeps the button from submitting its form. name="action" is the same
            // name the add and edit buttons use.
            btn.MergeAttribute("isClosePopupBtn", true.ToString().ToLower());
            btn.MergeAttribute("name", "action");
            btn.MergeAttribute("type", "button");
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString AddButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string addMethod, string addUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("isAddBtn", true.ToString().ToLower());
            btn.MergeAttribute("name", "action");
            btn.MergeAttribute("type", "button");
            // addUrl and addMethod are merged after the caller's attributes, so same-named entries
            // in htmlAttributes win.
            btn.MergeAttribute("addUrl", addUrl);
            btn.MergeAttribute("addMethod", addMethod);
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString AddLink(this HtmlHelper html, string id, string @class, string localizationKey, string key, string addMethod, string addUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetTag("a", id, @class, localizationKey, key, htmlAttributes);
            // href="javascript:void(0);" keeps the browser from navigating. The same isAddBtn,
            // addUrl and addMethod attributes as AddButton are set on the anchor.
            btn.MergeAttribute("href", "javascript:void(0);");
            btn.MergeAttribute("isAddBtn", true.ToString().ToLower());
            btn.MergeAttribute("name", "action");
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("addUrl", addUrl);
            btn.MergeAttribute("addMethod", addMethod);
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString RemoveRowButton(this HtmlHelper html, string id, string @class, string iconClass, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("isRemoveGridRowBtn", true.ToString().ToLower());

            // An icon class replaces the localized label with the icon alone. Without one, the
            // label from GetButtonTag stays.
            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString();
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString EditButton(this HtmlHelper html, string id, int objectId, string @class, string localizationKey, string key, string addMethod, string addUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            // The object id is written as a decimal string, e.g. 42 gives editId="42". The addUrl
            // and addMethod parameters land in the editUrl and editMethod attributes.
            btn.MergeAttribute("editId", objectId.ToString());
            btn.MergeAttribute("isEditBtn", true.ToString().ToLower());
            btn.MergeAttribute("name", "action");
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("editUrl", addUrl);
            btn.MergeAttribute("editMethod", addMethod);
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString EditButton(this HtmlHelper html, string id, int objectId, string @class, string localizationKey, string key, string addMethod, string addUrl, string toolTip, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("editId", objectId.ToString());
            btn.MergeAttribute("isEditBtn", true.ToString().ToLower());
            btn.MergeAttribute("name", "action");
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("editUrl", addUrl);
            btn.MergeAttribute("editMethod", addMethod);
            // This overload adds a title resolved from toolTip as a key in the same resource set
            // as the label.
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, toolTip));
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString EditIconButton(this HtmlHelper html, string editId, string editMethod, string editUrl, string @class,
                                                 string editIconClass, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
        {
            // The anchor holds only an icon. The localized key text becomes its title instead of
            // visible text.
            TagBuilder btn = new TagBuilder("a");
            TagBuilder icon = new TagBuilder("i");

            btn.MergeAttribute("isEditBtn", true.ToString().ToLower());
            btn.MergeAttribute("editId", editId);
            btn.MergeAttribute("editMethod", editMethod);
            btn.MergeAttribute("editUrl", editUrl);
            // class is set through MergeAttribute, so the string is used exactly as passed and is
            // not combined the way AddCssClass would combine it.
            btn.MergeAttribute("class", @class);
            icon.AddCssClass(editIconClass);
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, key));
            btn.InnerHtml = icon.ToString();
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString ModalButton(this HtmlHelper html, string id, string @class, string editUrl, Dictionary<string, object> modalParams, string buttonText, string toolTip, Dictionary<string, object> htmlAttributes = null)
        {
            // Null resource keys mean GetTag sets no label. buttonText is inserted as raw inner
            // HTML instead.
            TagBuilder btn = GetButtonTag(id, @class, null, null, htmlAttributes);
            btn.MergeAttribute("editUrl", editUrl);
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("title", toolTip);
            // editmethod is fixed to GetObjectAndCallback, but an editmethod entry that GetTag
            // merged earlier from the caller still takes precedence.
            btn.MergeAttribute("editmethod", "GetObjectAndCallback");
            btn.InnerHtml = buttonText;

            // A null dictionary is replaced by an empty one, so no data-modalParam attributes are
            // added and nothing throws.
            foreach (var modalParam in modalParams ?? new Dictionary<string, object>())
            {
                btn.MergeAttribute("data-modalParam-" + modalParam.Key, modalParam.Value?.ToString());
            }
            
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString CloseModalButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            // data-dismiss="modal" is the attribute Bootstrap's modal script responds to by
            // closing the dialog that contains the button.
            btn.MergeAttribute("data-dismiss", "modal");
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString TicketButton(this HtmlHelper html,string localizationKey, string key, string ticketDialogUrl, string @class, string buttonClass)
        {
            TagBuilder liTicket = new TagBuilder("div");
            // @class styles the wrapping div and buttonClass styles the button inside it.
            liTicket.AddCssClass(@class);

            TagBuilder btnTicket = new TagBuilder("button");
            btnTicket.MergeAttribute("type", "button");
            btnTicket.MergeAttribute("isTicketBtn", true.ToString().ToLower());
            btnTicket.MergeAttribute("ticketUrl", ticketDialogUrl);
            btnTicket.AddCssClass(buttonClass);

            TagBuilder span = new TagBuilder("span");
            // SetInnerText HTML-encodes the localized label, unlike the InnerHtml assignments in
            // the other helpers, so markup in this text is shown as text.
            span.SetInnerText(StaticProxy.Local.GetString(localizationKey, key));
            btnTicket.InnerHtml = span.ToString();
            liTicket.InnerHtml = btnTicket.ToString();
            return MvcHtmlString.Create(liTicket.ToString());
        }

        public static IHtmlString AlertButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string actionUrl, string actionMethod, string dialogTitle, string dialogMessage, int width = 400, int height = 180, Dictionary<string, object> htmlAttributes = null, string iconClass = null)
        {
            // This is the button counterpart of ActionLinkWithConfirmation. It uses the same
            // optional actionUrl and actionMethod, the same message formatting and the same icon
            // handling, but carries the isAlertBtn flag and type submit.
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            if (!string.IsNullOrEmpty(actionUrl))
            {
                btn.MergeAttribute("actionUrl", actionUrl);
            }

            if (!string.IsNullOrEmpty(actionMethod))
            {
                btn.MergeAttribute("actionMethod", actionMethod);
            }

            btn.MergeAttribute("type", "submit");
            btn.MergeAttribute("isAlertBtn", true.ToString().ToLower());
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, dialogTitle));

            string message = StaticProxy.Local.GetString(localizationKey, dialogMessage);

            if (htmlAttributes != null && htmlAttributes.ContainsKey("additionalMessageParam"))
            {
                message = string.Format(message, htmlAttributes["additionalMessageParam"].ToString());
            }

            btn.MergeAttribute("message", message);
            btn.MergeAttribute("width", width.ToString());
            btn.MergeAttribute("height", height.ToString());

            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                // With an icon, the content is the icon, a space and the label. Without one, the
                // plain label from GetButtonTag remains.
                btn.InnerHtml = icon.ToString() + string.Format(" {0}", StaticProxy.Local.GetString(localizationKey, key));
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString BatchEditButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string actionUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            // actionUrl is written only when non-empty. The three batch buttons differ only in
            // their flag attribute: isBatchEditBtn, isBatchCloneBtn or isBatchAddBtn.
            if (!string.IsNullOrEmpty(actionUrl))
            {
                btn.MergeAttribute("actionUrl", actionUrl);
            }

            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("isBatchEditBtn", true.ToString().ToLower());
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString BatchCloneButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string actionUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            // Same pattern as BatchEditButton, with the isBatchCloneBtn flag.
            if (!string.IsNullOrEmpty(actionUrl))
            {
                btn.MergeAttribute("actionUrl", actionUrl);
            }

            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("isBatchCloneBtn", true.ToString().ToLower());
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString BatchAddButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string actionUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            // Same pattern as BatchEditButton, with the isBatchAddBtn flag.
            if (!string.IsNullOrEmpty(actionUrl))
            {
                btn.MergeAttribute("actionUrl", actionUrl);
            }

            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("isBatchAddBtn", true.ToString().ToLower());
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString AddRowButton(this HtmlHelper html, string id, string @class, string iconClass, string localizationKey, string key, string actionUrl, string gridName, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            if (!string.IsNullOrEmpty(actionUrl))
            {
                btn.MergeAttribute("actionUrl", actionUrl);
            }

            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("isAddGridRowBtn", true.ToString().ToLower());
            // gridName ties the button to a grid by name. isAddGridRowBtn is its flag.
            btn.MergeAttribute("gridName", gridName);


            // With an icon class, the icon replaces the localized label rather than standing
            // beside it.
            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString();
                return MvcHtmlString.Create(btn.ToString());
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString CustomAddRowButton(this HtmlHelper html, string id, string @class, string iconClass, string localizationKey, string key, string actionUrl, string gridName, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            if (!string.IsNullOrEmpty(actionUrl))
            {
                btn.MergeAttribute("actionUrl", actionUrl); 
            }

            // Same as the first AddRowButton overload but without the isAddGridRowBtn flag. The
            // button carries only actionUrl, gridName and its type.
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("gridName", gridName);


            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString();
                return MvcHtmlString.Create(btn.ToString());
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString AddRowButton(this HtmlHelper html, string id, string @class, string iconClass, string localizationKey, string key, string popupId, string gridName, string searchBy, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            // popupId and searchBy are written only when non-empty, so blank values leave no
            // attribute.
            if (!string.IsNullOrEmpty(popupId))
            {
                btn.MergeAttribute("popupId", popupId);
            }
            if (!string.IsNullOrEmpty(searchBy))
            {
                btn.MergeAttribute("searchBy", searchBy);
            }

            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("isPopupBtn", true.ToString().ToLower());
            btn.MergeAttribute("gridName", gridName);

            // The icon is always built, so even an empty iconClass replaces the localized label
            // with an icon element.
            TagBuilder icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
            btn.InnerHtml = icon.ToString();
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString RemoveRowButton(this HtmlHelper html, string @class, string iconClass, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
        {
            // The id is empty, and TagBuilder leaves out an empty id when rendering, so this
            // button has no id attribute.
            TagBuilder btn = GetButtonTag(string.Empty, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("type", "button");

            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString();
            }

            // The flag is merged after the icon is set. The position does not matter, because
            // attributes render in sorted key order no matter when they are added.
            btn.MergeAttribute("isRemoveGridRowBtn", true.ToString().ToLower());
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString AddRowButtonNoPopup(this HtmlHelper html, string id, string @class, string iconClass, string localizationKey, string key, string popupId, string gridName, string searchBy, Dictionary<string, object> htmlAttributes = null)
        {
            // This variant carries the same popupId, searchBy and gridName attributes as the popup
            // AddRowButton, but without the isPopupBtn flag.
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);

            if (!string.IsNullOrEmpty(popupId))
            {
                btn.MergeAttribute("popupId", popupId);
            }

            if (!string.IsNullOrEmpty(searchBy))
            {
                btn.MergeAttribute("searchBy", searchBy);
            }

            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("gridName", gridName);

            TagBuilder icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
            btn.InnerHtml = icon.ToString();
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString Button(this HtmlHelper html, string id, string @class, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null, string iconClass = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("type", "button");

            // With an icon class, the icon replaces the localized label instead of accompanying
            // it.
            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString();
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString ButtonWithIcon(this HtmlHelper html, string id, string @class, string localizationKey, string key, string iconClass, string title, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            // type is submit. With an icon, the icon and the label appear together, separated by a
            // space; without one, only the label remains.
            btn.MergeAttribute("type", "submit");

            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);                
                btn.InnerHtml = icon.ToString() + string.Format(" {0}", StaticProxy.Local.GetString(localizationKey, key));
            }
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString SubmitButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            // Plain submit button: id, class, caller attributes, the localized label and type
            // submit.
            btn.MergeAttribute("type", "submit");
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString SubmitButtonWithIcon(this HtmlHelper html, string id, string @class, string localizationKey, string key, string iconClass, string title, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("type", "submit");

            // The icon here is a span rather than an i, and it is built even when iconClass is
            // empty. The title is a key in the same resource set as the label.
            TagBuilder span = new TagBuilder("span");
            span.AddCssClass(iconClass);
            btn.InnerHtml = span.ToString() + string.Format(" {0}", StaticProxy.Local.GetString(localizationKey, key));
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, title));
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString SubmitIconButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string iconClass, string title, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("type", "submit");

            // Icon-only submit button. The icon replaces the visible label, and the localized
            // title is the only text on it.
            TagBuilder icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
            btn.InnerHtml = icon.ToString();
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, title));
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString IntegrationSubmitButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string integrationName, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("type", "submit");
            // The flag is lowercase "true". integrationName is written as given, next to the
            // localized label.
            btn.MergeAttribute("hasIntegration", true.ToString().ToLower());
            btn.MergeAttribute("integrationName", integrationName);
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString IntegrationButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string integrationUrl, string integrationName, string integrationCallback, Dictionary<string, string> args = null, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("isIntegrationBtn", true.ToString().ToLower());
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("integrationName", integrationName);
            btn.MergeAttribute("integrationUrl", integrationUrl);
            btn.MergeAttribute("integrationCallback", integrationCallback);

            // args travels as JSON in a single attribute. A null or empty dictionary gives "[]",
            // otherwise a JSON object such as {"id":"5","mode":"copy"}. TagBuilder encodes the
            // quotes, so the attribute value stays well formed.
            string jsonArgs = "[]";

            if (args != null && args.Count > 0)
                jsonArgs = JsonConvert.SerializeObject(args);

            btn.MergeAttribute("args", jsonArgs);

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString SearchButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string tableName, Dictionary<string, object> htmlAttributes = null, string iconClass = null)
        {
            TagBuilder btn = GetButtonTag(id, @class, localizationKey, key, htmlAttributes);
            btn.MergeAttribute("isSearch", true.ToString().ToLower());
            btn.MergeAttribute("type", "button");
            // tableName is written as given. With an icon, the content becomes the icon, a space
            // and the label, as in ButtonWithIcon.
            btn.MergeAttribute("tableName", tableName);

            if (!string.IsNullOrEmpty(iconClass))
            {
                TagBuilder icon = new TagBuilder("i");
                icon.AddCssClass(iconClass);
                btn.InnerHtml = icon.ToString() + string.Format(" {0}", StaticProxy.Local.GetString(localizationKey, key));
            }

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString HeaderHelpButton(this HtmlHelper html, string id, string @class, string localizationKey, string key, string popupKey, string actionUrl, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = new TagBuilder("a");
            btn.MergeAttribute("id", id);
            btn.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            btn.MergeAttribute("IsHelpPopupBtn", true.ToString().ToLower());
            btn.AddCssClass(@class);
            btn.MergeAttribute("popupId", popupKey);
            btn.MergeAttribute("actionUrl", actionUrl);
            // The fixed attributes are merged before htmlAttributes, so here the helper's own id,
            // popupId and actionUrl win over same-named caller entries. AddAttributes also skips
            // entries with an empty key.
            AddAttributes(htmlAttributes, btn);
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString RemoveInputFieldValueButton(this HtmlHelper html, string id, string title, string @class, string iconClass,
            string localizationKey, string key, string targetField, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder btn = new TagBuilder("button");
            AddIdAndClass(id, @class, btn);

            // Caller attributes go in before title, type, role and targetfield, so a caller entry
            // with any of those names overrides them.
            AddAttributes(htmlAttributes, btn);

            btn.MergeAttribute("title", title);
            btn.MergeAttribute("isClearFieldBtn", true.ToString().ToLower());
            btn.MergeAttribute("type", "button");
            btn.MergeAttribute("role", "button");
            btn.MergeAttribute("targetfield", targetField);

            TagBuilder icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);

            TagBuilder span = new TagBuilder("span");
            span.AddCssClass("ui-button-text");
            span.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);

            // The icon comes first, then the localized label in a span with class ui-button-text.
            btn.InnerHtml = icon.ToString() + span.ToString();

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString DialogSelectorButton(this HtmlHelper html, string id, string popupId, string @class, string iconclass, string localizationKey, string key, string tooltipKey, string objectId, string searchBy = null)
        {
            TagBuilder btn = new TagBuilder("button");
            AddIdAndClass(id, @class, btn);

            btn.MergeAttribute("isPopupBtn", "true");
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, key));
            btn.MergeAttribute("popupId", popupId);
            btn.MergeAttribute("objectId", objectId);
            btn.MergeAttribute("searchBy", searchBy);

            btn.MergeAttribute("type", "button");
            // Without an icon class, the localized label is the visible text. With one, an icon
            // element built by string formatting replaces it.
            if (string.IsNullOrEmpty(iconclass))
                btn.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            else
                btn.InnerHtml = string.Format("<i class=\"{0}\"></i>", iconclass);
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, tooltipKey));

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString DropDownSelectorButton(this HtmlHelper html, string id, string selectorId, string @class, string iconclass, string localizationKey, string key, string tooltipKey, string objectId, string searchBy = null)
        {
            TagBuilder btn = new TagBuilder("button");
            AddIdAndClass(id, @class, btn);

            // Same shape as DialogSelectorButton, but flagged isselectorbtn, pointing at
            // selectorId instead of popupId, and rendering the icon as a span.
            btn.MergeAttribute("isselectorbtn", "true");
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, key));
            btn.MergeAttribute("selectorId", selectorId);
            btn.MergeAttribute("objectId", objectId);
            btn.MergeAttribute("searchBy", searchBy);

            btn.MergeAttribute("type", "button");
            if (string.IsNullOrEmpty(iconclass))
                btn.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            else
                btn.InnerHtml = string.Format("<span class=\"{0}\"></span>", iconclass);
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, tooltipKey));

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString DialogRowSelectorButton(this HtmlHelper html, string id, string popupId, string @class, string iconclass, string localizationKey, string key, string tooltipKey, string objectId, string searchBy = null)
        {
            TagBuilder btn = new TagBuilder("button");
            AddIdAndClass(id, @class, btn);

            // Row-level variant of DialogSelectorButton, flagged isRowPopupBtn, with the icon
            // rendered as a span.
            btn.MergeAttribute("isRowPopupBtn", "true");
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, key));
            btn.MergeAttribute("searchBy", searchBy);
            btn.MergeAttribute("popupId", popupId);
            btn.MergeAttribute("objectId", objectId);

            btn.MergeAttribute("type", "button");
            if (string.IsNullOrEmpty(iconclass))
                btn.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            else
                btn.InnerHtml = string.Format("<span class=\"{0}\"></span>", iconclass);
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, tooltipKey));

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString DropDownRowSelectorButton(this HtmlHelper html, string id, string selectorId, string possitionInRelationTo, string @class, string iconclass, string localizationKey, string key, string tooltipKey, string objectId, string searchBy = null)
        {
            TagBuilder btn = new TagBuilder("button");
            AddIdAndClass(id, @class, btn);

            btn.MergeAttribute("isRowSelectorBtn", "true");
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, key));
            btn.MergeAttribute("searchBy", searchBy);
            btn.MergeAttribute("selectorId", selectorId);
            // Row-level dropdown selector flagged isRowSelectorBtn. possitionInRelationTo is
            // passed through unchanged, under that same spelling.
            btn.MergeAttribute("possitionInRelationTo", possitionInRelationTo);
            btn.MergeAttribute("objectId", objectId);

            btn.MergeAttribute("type", "button");
            if (string.IsNullOrEmpty(iconclass))
                btn.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            else
                btn.InnerHtml = string.Format("<span class=\"{0}\"></span>", iconclass);
            btn.MergeAttribute("title", StaticProxy.Local.GetString(localizationKey, tooltipKey));

            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString BackButton(this HtmlHelper html, string localizationKey, string key, string @class)
        {
            // The id is fixed to "back" and there are no caller attributes. The title is always
            // the Back entry of the Shared resource set, no matter which label key is passed.
            TagBuilder btn = GetButtonTag("back", @class, localizationKey, key, null);
            btn.MergeAttribute("value", "back");
            btn.MergeAttribute("type", "button");
            // On click, document.referrer is passed to the page's GetReferrerWithRefill function,
            // and its result is assigned to location.href.
            btn.MergeAttribute("onClick", "location.href = GetReferrerWithRefill(document.referrer)");
            btn.MergeAttribute("title", StaticProxy.Local.GetString("Shared", "Back"));
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString BackButton(this HtmlHelper html, string url, string localizationKey, string key, string @class)
        {
            TagBuilder btn = GetButtonTag("back", @class, localizationKey, key, null);
            btn.MergeAttribute("value", "back");
            btn.MergeAttribute("type", "button");
            // The given URL takes the place of document.referrer, inserted between single quotes
            // as a JavaScript string.
            btn.MergeAttribute("onClick", string.Format("location.href = GetReferrerWithRefill('{0}')", url));
            btn.MergeAttribute("title", StaticProxy.Local.GetString("Shared", "Back"));
            return MvcHtmlString.Create(btn.ToString());
        }

        public static IHtmlString AdvancedSelectorFor<TModel, TProperty>(
            this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            string localizationKey,
            string key,
            string actionUrl,
            string initialText,
            string @class,
            int? rowsPerPage = null,
            bool initSelection = false,
            string placeholder = null,
            string dropdownCssClass = null,
            string outerContainerCssClass = null,
            string possitionInRelationTo = null,
            string appendElement = null,
            Dictionary<string, object> htmlAttributes = null)
        {
            // When no rowsPerPage is given, it falls back to the PopupPagingCount general setting
            // read through ShConfigurationManager.
            if (!rowsPerPage.HasValue) rowsPerPage = ShConfigurationManager.Instance.General.PopupPagingCount;

            TagBuilder select = new TagBuilder("select");
            select.AddCssClass(@class);
            var fieldName = ExpressionHelper.GetExpressionText(expression);
            // id and name include the template prefix. Field Address.CityId under prefix Order
            // gives name Order.Address.CityId and id Order_Address_CityId, the same names the
            // built-in helpers produce, so model binding finds the posted value.
            select.MergeAttribute("id", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(fieldName));
            select.MergeAttribute("name", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(fieldName));
            select.MergeAttribute("placeholder", placeholder);

            select.MergeAttribute("rowsPerPage", rowsPerPage.Value.ToString());
            select.MergeAttribute("actionUrl", actionUrl);
            // initSelection is lowercased because bool.ToString gives "True" or "False".
            select.MergeAttribute("initSelection", initSelection.ToString().ToLower());
            select.MergeAttribute("isAdvancedSelect2", "true");

            // searchPlaceholder holds the localized key text, while placeholder is used exactly as
            // passed.
            select.MergeAttribute("searchPlaceholder", StaticProxy.Local.GetString(localizationKey, key));
            
            if (!initSelection)
                select.MergeAttribute("isAdvancedSelect2", "false");

            if (!string.IsNullOrEmpty("dropdownCssClass"))
                select.MergeAttribute("dropdownCssClass", dropdownCssClass);

            if (!string.IsNullOrEmpty("outerContainerCssClass"))
                select.MergeAttribute("outerContainerCssClass", outerContainerCssClass);

            if (!string.IsNullOrEmpty("possitionInRelationTo"))
                select.MergeAttribute("possitionInRelationTo", possitionInRelationTo);

            if (!string.IsNullOrEmpty("appendElement"))
                select.MergeAttribute("appendElement", appendElement);

            var metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);

            object modelValue = metadata.Model;

            // A model value becomes the only option, preselected. Its text is initialText when
            // given, otherwise the value itself. Example: value 42 with "Selected item" gives
            // <option selected="selected" value="42">Selected item</option>.
            if (modelValue != null)
            {
                TagBuilder option = new TagBuilder("option");
                option.MergeAttribute("value", modelValue.ToString());
                option.MergeAttribute("selected", "selected");

                if (!string.IsNullOrEmpty(initialText))
                    option.SetInnerText(initialText);
                else
                    option.SetInnerText(modelValue.ToString());

                select.InnerHtml = option.ToString();
            }
            else
            {
                // With no model value, initialText still becomes a selected option, but one
                // without a value attribute, so a browser would post the option's text for it.
                if (!string.IsNullOrEmpty(initialText))
                {
                    TagBuilder option = new TagBuilder("option");
                    option.MergeAttribute("selected", "selected");
                    option.SetInnerText(initialText);
                    select.InnerHtml = option.ToString();
                }
            }

            // Validation attributes are requested under the full field name so they match the name
            // written above.
            IDictionary<string, object> atts = htmlHelper.GetUnobtrusiveValidationAttributes(
                htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(fieldName), metadata);

            //prosledjivanje unobtrusive atribura <select>
            //tagu u odnosu na metadatu modela
            foreach (string key1 in atts.Keys)
            {
                // Attributes.Add throws on a key that is already set. Neither the validation set
                // nor htmlAttributes may repeat a key used above, such as id, class or
                // placeholder. A null value in htmlAttributes makes ToString throw.
                select.Attributes.Add(key1, atts[key1].ToString());
            }

            //prosledjivanje html atribura propertija modela u select tag
            if (htmlAttributes != null)
            {
                foreach (string key2 in htmlAttributes.Keys)
                {
                    select.Attributes.Add(key2, htmlAttributes[key2].ToString());
                }
            }

            return
                MvcHtmlString.Create(select.ToString());
        }


        public static IHtmlString SingleCheckBoxFor<TModel, TProperty>(
            this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            string @class,
            Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder select = new TagBuilder("input");
            select.AddCssClass(@class);
            var fieldName = ExpressionHelper.GetExpressionText(expression);
            select.MergeAttribute("id", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(fieldName));
            select.MergeAttribute("name", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(fieldName));

            var metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);

            object modelValue = metadata.Model;
            // When checked, the box posts "true". Unlike CheckBoxFor, no hidden false input is
            // emitted, so an unchecked box posts nothing for this field.
            select.MergeAttribute("value", "true");

            // The model value is unboxed to bool, so a null or non-bool value throws. A true value
            // is written as checked="true".
            if ((bool)modelValue)
            {
                select.MergeAttribute("checked", modelValue.ToString().ToLower());
            }
            select.MergeAttribute("type", "checkbox");

            // These attributes are requested under the full field name, matching the name
            // attribute set above.
            IDictionary<string, object> atts = htmlHelper.GetUnobtrusiveValidationAttributes(
                htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(fieldName), metadata);

            //prosledjivanje unobtrusive atribura <select>
            //tagu u odnosu na metadatu modela
            foreach (string key1 in atts.Keys)
            {
                select.Attributes.Add(key1, atts[key1].ToString());
            }

            //prosledjivanje html atribura propertija modela u select tag
            if (htmlAttributes != null)
            {
                foreach (string key in htmlAttributes.Keys)
                {
                    select.Attributes.Add(key, htmlAttributes[key].ToString());
                }
            }

            return
                MvcHtmlString.Create(select.ToString());
        }

        public static IHtmlString SingleCheckBox(this HtmlHelper helper, string id, bool value, string @class, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder checkbox = new TagBuilder("input");

            // id and class go in first. htmlAttributes are then added with Attributes.Add, so an
            // id, class, value or type entry there throws.
            AddIdAndClass(id, @class, checkbox);

            checkbox.MergeAttribute("value", "true");
            // value is always "true". The checked attribute appears only when value is true, and
            // no hidden input accompanies the box.
            if (value)
            {
                checkbox.MergeAttribute("checked", value.ToString().ToLower());
            }
            
            checkbox.MergeAttribute("type", "checkbox");

            if (htmlAttributes != null)
            {
                foreach (string key in htmlAttributes.Keys)
                {
                    checkbox.Attributes.Add(key, htmlAttributes[key].ToString());
                }
            }

            return MvcHtmlString.Create(checkbox.ToString());
        }

        private static TagBuilder GetButtonTag(string id, string @class, string localizationKey, string key, Dictionary<string, object> htmlAttributes)
        {
            // Shorthand for GetTag with a button element. No type is set here, so each caller sets
            // its own or leaves the browser default.
            return GetTag("button", id, @class, localizationKey, key, htmlAttributes);
        }

        private static TagBuilder GetTag(string tag, string id, string @class, string localizationKey, string key, Dictionary<string, object> htmlAttributes)
        {
            // The order matters: id and class first, then caller attributes, then the label.
            // MergeAttribute keeps existing keys, so the id and class parameters win over
            // same-named caller entries, and caller entries win over anything a public helper
            // merges afterwards.
            TagBuilder tagBuilder = new TagBuilder(tag);

            AddIdAndClass(id, @class, tagBuilder);
            AddAttributes(htmlAttributes, tagBuilder);

            // A label is set only when both the resource set and the key are non-empty. Otherwise
            // the element starts empty, which the modal helpers rely on when they pass null.
            if (!string.IsNullOrEmpty(localizationKey) && !string.IsNullOrEmpty(key))
            {
                tagBuilder.InnerHtml = StaticProxy.Local.GetString(localizationKey, key);
            }

            return tagBuilder;
        }

        private static void AddAttributes(Dictionary<string, object> htmlAttributes, TagBuilder tagBuilder)
        {
            if (htmlAttributes != null)
            {
                // MergeAttribute rejects an empty key, so such entries are skipped. Existing keys
                // are kept rather than replaced, and a null value makes ToString throw.
                foreach (var item in htmlAttributes)
                {
                    if (!string.IsNullOrEmpty(item.Key))
                        tagBuilder.MergeAttribute(item.Key, item.Value.ToString());
                }
            }
        }

        private static void AddIdAndClass(string id, string @class, TagBuilder tagBuilder)
        {
            // Both calls go through MergeAttribute, so they fill in only keys that are not yet
            // set. class is written as passed, not combined the way AddCssClass combines it, and
            // an empty id is left out when rendering.
            tagBuilder.MergeAttribute("id", id);
            tagBuilder.MergeAttribute("class", @class);            
        }

        public static MvcHtmlString Image(this HtmlHelper html, string imagePath, string alt, Dictionary<string, object> htmlAttributes = null)
        {
            UrlHelper urlHelper = new UrlHelper(html.ViewContext.RequestContext);
            TagBuilder tag = new TagBuilder("img");
            // src is resolved through UrlHelper.Content, as in Link. The tag renders in
            // self-closing form, e.g. <img alt="Logo" src="/app/Content/logo.png" /> for
            // ~/Content/logo.png in an application at /app.
            tag.MergeAttribute("src", urlHelper.Content(imagePath));
            tag.MergeAttribute("alt", alt);
            if (htmlAttributes != null)
            {
                foreach (var att in htmlAttributes)
                {
                    tag.MergeAttribute(att.Key, att.Value.ToString());
                }
            }

            return MvcHtmlString.Create(tag.ToString(TagRenderMode.SelfClosing));
        }

        public static MvcHtmlString Chart(this HtmlHelper html, string functionNumber, string functionOne,
            string functionTwo, string labels, string height, string width)
        {
            // Each chart helper returns an empty canvas whose whole input rides on data
            // attributes. The strings are stored exactly as given, so the formatting of series and
            // labels is up to the caller.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-function-number", functionNumber);
            tag.Attributes.Add("data-function-one", functionOne);
            tag.Attributes.Add("data-function-two", functionTwo);
            tag.Attributes.Add("data-labels", labels);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString Chart(this HtmlHelper html, string functionNumber, string functionOne,
            string functionTwo, string labels, string height, string width, string legendLabelOne,
            string legendLabelTwo, string legendColorOne, string legendBorderColorOne, string legendColorTwo,string legendBorderColorTwo)
        {
            // Two-series form with a legend label plus fill and border colors per series, the
            // attribute names suffixed -one and -two.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-function-number", functionNumber);
            tag.Attributes.Add("data-function-one", functionOne);
            tag.Attributes.Add("data-function-two", functionTwo);
            tag.Attributes.Add("data-labels", labels);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);
            tag.Attributes.Add("label-one", legendLabelOne);
            tag.Attributes.Add("label-two", legendLabelTwo);
            tag.Attributes.Add("labelColor-one", legendColorOne);
            tag.Attributes.Add("labelBorderColor-one", legendBorderColorOne);
            tag.Attributes.Add("labelColor-two", legendColorTwo);
            tag.Attributes.Add("labelBorderColor-two", legendBorderColorTwo);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString Chart(this HtmlHelper html, string functionNumber, string functionOne, string functionOneTooltip,
           string functionTwo, string functionTwoTooltip, string functionThree, string functionThreeTooltip, string labels, string height, string width, string legendLabelOne,
           string legendLabelTwo, string legendLabelThree, string legendColorOne, string legendBorderColorOne, string legendColorTwo, string legendBorderColorTwo, string legendColorThree, string legendBorderColorThree)
        {
            // Three-series form. Each series also gets its own tooltip attribute, and the legend
            // attributes gain -three entries.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-function-number", functionNumber);

            tag.Attributes.Add("data-function-one", functionOne);
            tag.Attributes.Add("data-function-one-tooltip", functionOneTooltip);

            tag.Attributes.Add("data-function-two", functionTwo);
            tag.Attributes.Add("data-function-two-tooltip", functionTwoTooltip);

            tag.Attributes.Add("data-function-three", functionThree);
            tag.Attributes.Add("data-function-three-tooltip", functionThreeTooltip);

            tag.Attributes.Add("data-labels", labels);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);
            tag.Attributes.Add("label-one", legendLabelOne);
            tag.Attributes.Add("label-two", legendLabelTwo);
            tag.Attributes.Add("label-three", legendLabelThree);
            tag.Attributes.Add("labelColor-one", legendColorOne);
            tag.Attributes.Add("labelBorderColor-one", legendBorderColorOne);
            tag.Attributes.Add("labelColor-two", legendColorTwo);
            tag.Attributes.Add("labelBorderColor-two", legendBorderColorTwo);
            tag.Attributes.Add("labelColor-three", legendColorThree);
            tag.Attributes.Add("labelBorderColor-three", legendBorderColorThree);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString BarChartAjax(this HtmlHelper html, string functionNumber, string url, string currency, string height, string width)
        {
            // Instead of inline series, the canvas gets data-type barAjax, a data URL and a
            // currency, along with the function number.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-function-number", functionNumber);
            tag.Attributes.Add("data-type", "barAjax");
            tag.Attributes.Add("data-url", url);
            tag.Attributes.Add("data-currency", currency);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);

            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString Chart(this HtmlHelper html, string functionNumber, string functionOne,
            string labels, string height, string width)
        {
            // Single-series form with one function, shared labels and the canvas size.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-function-number", functionNumber);
            tag.Attributes.Add("data-function-one", functionOne);
            tag.Attributes.Add("data-labels", labels);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString PieChart(this HtmlHelper html, string values, string labels, string tooltipValues, string height, string width)
        {
            // The pie form takes values, labels and tooltip values as single strings, marked with
            // data-type pie.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-type", "pie");
            tag.Attributes.Add("data-values", values);
            tag.Attributes.Add("data-labels", labels);
            tag.Attributes.Add("data-tooltip-values", tooltipValues);
            tag.Attributes.Add("height", height); 
            tag.Attributes.Add("width", width);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString PieChartAjax(this HtmlHelper html, string url, string currency, string height, string width)
        {
            // Ajax pie form: only a URL, a currency and the size, marked with data-type pieAjax.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-type", "pieAjax");
            tag.Attributes.Add("data-url", url);
            tag.Attributes.Add("data-currency", currency);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString AreaChartAjax(this HtmlHelper html, string url, string currency, string height, string width)
        {
            // Ajax area form: same attributes as PieChartAjax, marked with data-type areaAjax.
            TagBuilder tag = new TagBuilder("canvas");
            tag.Attributes.Add("data-type", "areaAjax");
            tag.Attributes.Add("data-url", url);
            tag.Attributes.Add("data-currency", currency);
            tag.Attributes.Add("height", height);
            tag.Attributes.Add("width", width);
            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString BreadcrumbOL(this HtmlHelper helper, string olClass, List<KeyValuePair<string, object>> items,
            string liClass)
        {
            TagBuilder ol = new TagBuilder("ol");
            ol.AddCssClass(olClass);
            if (items != null && items.Count > 0)
            {
                foreach (KeyValuePair<string, object> item in items)
                {
                    TagBuilder li = new TagBuilder("li");
                    if (!string.IsNullOrEmpty(liClass)) li.AddCssClass(liClass);
                    // The value is cast to string, so a non-string value throws. A null or empty
                    // value produces a plain text item with no link.
                    if (item.Value != null && !string.IsNullOrEmpty((string)item.Value))
                    {
                        TagBuilder a = new TagBuilder("a");
                        a.MergeAttribute("href", (string)item.Value);
                        a.InnerHtml = item.Key;
                        li.InnerHtml = a.ToString();
                    }
                    else
                    {
                        li.InnerHtml = item.Key;
                    }

                    // Each li is appended as its rendered string, and keys are inserted as raw
                    // HTML. Example: ("Home","/") and ("Orders",null) give <li><a
                    // href="/">Home</a></li><li>Orders</li> inside the ol.
                    ol.InnerHtml += li;
                }
            }
            return MvcHtmlString.Create(ol.ToString());
        }

        public static MvcHtmlString DivLocalizableLabelFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression, string cssClass, bool isRequired, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder tag = new TagBuilder("div");
            var fieldName = ExpressionHelper.GetExpressionText(expression);
            // The div carries a for attribute holding the field's full id, e.g. Order_CustomerId
            // for CustomerId under prefix Order.
            tag.MergeAttribute("for", htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(fieldName));
            tag.AddCssClass(cssClass);
            // The name comes from GetDisplayName without its span marker. The required asterisk is
            // appended afterwards as plain text.
            tag.InnerHtml = htmlHelper.GetDisplayName(expression, false, "").ToString();

            if (isRequired)
            {
                tag.InnerHtml += "*";
            }

            // Caller attributes are merged last, so they cannot replace for or class; a class
            // entry is ignored because AddCssClass has already set the key.
            AddAttributes(htmlAttributes, tag);

            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString BasicDiv(this HtmlHelper htmlHelper, string id, string cssClass, string innerHtml, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder tag = new TagBuilder("div");

            // An id is set only when non-empty. innerHtml is inserted raw, and caller attributes
            // come last, so they cannot override id or class.
            if (!string.IsNullOrEmpty(id))
                tag.MergeAttribute("id", id);

            tag.AddCssClass(cssClass);

            tag.InnerHtml = innerHtml;

            AddAttributes(htmlAttributes, tag);

            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString BasicSpan(this HtmlHelper htmlHelper, string id, string cssClass, string innerHtml, Dictionary<string, object> htmlAttributes = null)
        {
            TagBuilder tag = new TagBuilder("span");

            // Same as BasicDiv but with a span element: the id only when non-empty, raw inner
            // HTML, and caller attributes that do not override id or class.
            if (!string.IsNullOrEmpty(id))
                tag.MergeAttribute("id", id);

            tag.AddCssClass(cssClass);

            tag.InnerHtml = innerHtml;

            AddAttributes(htmlAttributes, tag);

            return MvcHtmlString.Create(tag.ToString());
        }
    }
}
