/*
 * Builds the HTML body of a purchase-order notification from a PurchaseRequestOrder by filling
 * localized templates from the "Email" resource set. CreateBody first renders the order's
 * printable or internal-email custom fields into one block. It then renders each order item
 * through a per-item template, adding a row of that item's active attributes, and finally formats
 * the main body template with 37 positional values. GetDisplayValue is shared by both attribute
 * passes to turn a typed attribute value into display text. The order given to the constructor is
 * read, and its attributes, values and company are loaded along the way.
 */
namespace VelneNix.Enterprise.BusinessLayer.Email
{
    #region Imports
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Mail;
    using System.Text;

    using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Attributes.Enums;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.Attributes.Objects;
    using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.DAL.Base;
    using VelneNix.Shared.BusinessLayer.Email.Base;
    using VelneNix.Shared.StorageManagers.Base;
    using VelneNix.Shared.WebCommon.Extensions;

    #endregion
    public class PurchaseOrderNotificationEmail
    {
        #region Private Constants
        /// <summary>
        /// Resource keys are built by formatting a suffix into these patterns; for example the
        /// title key becomes "PurchaseOrderNotification_Message_LabelTitle", and the pending
        /// variant appends "Pending" to that suffix.
        /// </summary>
        private const string PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT = "PurchaseOrderNotification_{0}";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string PURCHASE_ORDER_ITEM_MESSAGE_FORMAT = "PurchaseOrderItem_{0}";
        private const string PENDING_SUFFIX = "Pending";
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";
        private const string PURCHASE_ORDER_PO_NUMBER = "PurchaseOrderPONumber_EmailLabel";
        private const string PURCHASE_ORDER_REQ_NUMBER = "PurchaseOrderRequisition_EmailLabel";
        private const string PURCHASE_ORDER_NOTIFICATION_POWEREDBY_PC_LINK_MESSAGE_LABEL_FORMAT = "PurchaseOrderNotificationPoweredbyVelneNixLink_{0}";
        private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";
        #endregion

        #region Private Members
        /// <summary>
        /// Order the body is built from; CreateBody reads it and also loads its attributes,
        /// attribute values and company.
        /// </summary>
        private PurchaseRequestOrder order;
        #endregion

        #region

        public PurchaseOrderNotificationEmail(PurchaseRequestOrder order)
        {
            this.order = order;
        }
        #endregion

        /// <summary>
        /// Returns HTML text: most text fields of the order are HTML-encoded before insertion, and
        /// CR-LF line breaks in multi-line fields become &lt;br/&gt;. Nothing is cached, so each
        /// call reloads attributes and re-reads every resource string.
        /// </summary>
        internal string CreateBody()
        {
            //variables
            string title = string.Empty;
            string linkText = string.Empty;

            //get title and link text
            title = StaticProxy.Local.GetString("Email", string.Format(PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE));
            linkText = StaticProxy.Local.GetString("Email", string.Format(PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            //get the body of the email
            string body = StaticProxy.Local.GetString("Email", string.Format(PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT, "Message_Body"));

            var emailType = string.Empty;
            var forwardedTo = string.Empty;
            var notice = string.Empty;
            var paymentTerms = string.Empty;
            var footer = string.Empty;

            // Shown as "Name (email)", with each part encoded separately.
            var requestBy = string.Format("{0} ({1})", WebUtility.HtmlEncode(order.RequestedByFullName), WebUtility.HtmlEncode(order.RequestedEmail));

            // The number shown is the order number when set; otherwise it is the requisition
            // number, but only if the main company displays requisition numbers, else empty. For
            // example, an empty OrderNumber with the setting on gives RequisitionNumber.
            var puchaseRequestNumber = string.IsNullOrEmpty(order.OrderNumber) ? (Company.MainCompany.DisplayPurchaseRequisitionNumber ? order.RequisitionNumber: string.Empty) : order.OrderNumber;
            // The label follows the same three cases as the number so the two agree: PO label,
            // requisition label, or empty.
            var purchaseRequestNumberLabel = string.IsNullOrEmpty(order.OrderNumber) ? (Company.MainCompany.DisplayPurchaseRequisitionNumber ? StaticProxy.Local.GetString("Email", PURCHASE_ORDER_REQ_NUMBER): string.Empty) : StaticProxy.Local.GetString("Email", PURCHASE_ORDER_PO_NUMBER);
            var url = order.Url;

            
            var emailAddressFrom = string.Empty;
            var systemEmail = string.Empty;
            var poweredByLinkMessageLabel = string.Empty;
           
            // attributesTitle heads the custom-field block; attributesBodyValues is a per-field
            // template taking {0} for the field name and {1} for its value, with {nl} turned into
            // line breaks.
            var attributesTitle = StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Subject"));
            var attributesBodyValues = StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));

            var attributes = attributesTitle;
            
            // Attributes are loaded before filtering so the query below sees the loaded set.
            order.Attributes.Load(true);

            // Only fields marked printable or for internal emails appear; the query is lazy and is
            // enumerated again by Count and by the foreach.
            var attributesCollection = order.Attributes.Where(m => m.IsPrintable || m.IncludeInInternalEmailsOnly);

            // When no field qualifies, the whole block, title included, becomes an empty string.
            if (attributesCollection != null && attributesCollection.Count() > 0)
            {
                foreach (var attr in attributesCollection)
                {
                    // Values are loaded per attribute before FirstOrDefault is read; only the
                    // first value is shown.
                    attr.Values.Load();
                    // Drop-down fields: an empty value or the value "0" prints an empty entry;
                    // otherwise the selected option's encoded DisplayName is shown.
                    if (attr.DataType == AttributeDataType.DropDownList)
                    {
                        if (attr.Values.FirstOrDefault() != null && attr.Values.FirstOrDefault().Value != "")
                        {
                            var attributeValue = attr.Values.FirstOrDefault();
                            // The definition is attached to the value before its DisplayName is
                            // read.
                            attributeValue.AttributeDefinition = attr.Definition;

                            if (attr.Values.FirstOrDefault().Value != "0")
                            {
                                attributes += string.Format(attributesBodyValues.Replace("{nl}", Environment.NewLine), attr.LocalizationKey, WebUtility.HtmlEncode(attributeValue.DisplayName));
                            }
                            else
                                attributes += string.Format(attributesBodyValues.Replace("{nl}", Environment.NewLine), attr.LocalizationKey, string.Empty);
                        }
                        else
                            attributes += string.Format(attributesBodyValues.Replace("{nl}", Environment.NewLine), attr.LocalizationKey, string.Empty);
                    }
                    else
                    {

                        // Other types: a missing value or a null Value gives an empty entry;
                        // otherwise GetDisplayValue formats it by its typed value.
                        if (attr.Values.FirstOrDefault() != null)
                        {
                            var attributeValue = attr.Values.FirstOrDefault();
                            var attributeText = string.Empty;
                            if (attributeValue != null && attributeValue.Value != null)
                            {
                                attributeValue.AttributeDefinition = attr.Definition;
                                attributeText = GetDisplayValue(attr, attributeValue);

                            }
                            attributes += string.Format(attributesBodyValues.Replace("{nl}", Environment.NewLine), attr.LocalizationKey, attributeText);
                        }
                        else
                            attributes += string.Format(attributesBodyValues.Replace("{nl}", Environment.NewLine), attr.LocalizationKey, string.Empty);
                    }
                }
            }
            else
            {
                attributes = string.Empty;
            }

            emailType = StaticProxy.Local.GetString("Model", "EmailProxy_EmailType_PurchaseOrderNotification");
            forwardedTo = string.Format("{0} ({1})", WebUtility.HtmlEncode(order.ForwardToFullName), WebUtility.HtmlEncode(order.ForwardToEmail));

            // A pending edit replaces the title with the resource ending in "LabelTitlePending".
            if (order.EditStatus == PurchaseRequestOrder.PurchaseOrderEditStatus.Pending)
            {
                title = StaticProxy.Local.GetString("Email", string.Format(PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE + PENDING_SUFFIX));
            }

            poweredByLinkMessageLabel = StaticProxy.Local.GetString("Email", string.Format(PURCHASE_ORDER_NOTIFICATION_POWEREDBY_PC_LINK_MESSAGE_LABEL_FORMAT, "Message_Label"));

            // Unit prices use the dedicated unit-price format when one is configured, otherwise
            // the general decimal format; quantities use their own format, and discount and total
            // pass an empty pattern.
            var doublePattern = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;
            var orderItems = string.Empty;
            // Items are appended to orderItems in their order, each as one rendering of the
            // PurchaseOrderItem_Message_Body template.
            if (order.OrderItems != null)
            {
                string rowAttributesHeaders = string.Empty;
                string rowAttributes = string.Empty;
                // i counts items from 1 so the attribute header row is passed only to the first
                // item's template.
                int i = 0;
                foreach (var item in order.OrderItems)
                {
                    i++;
                    // The header and value rows are rebuilt only for items with at least one
                    // active attribute; items without any pass empty strings for both.
                    if (item.Attributes != null && item.Attributes.Where(x => x.IsActive).Count() > 0)
                    {
                        rowAttributes = "<tr>";
                        rowAttributesHeaders = "<tr>";
                        // j numbers the active attributes from 1 so the first cell gets a left
                        // border and the last a right border; with 3 attributes cell 1 gets the
                        // left and cell 3 the right, and a single attribute gets both.
                        int j = 0;
                        foreach (var attr in item.Attributes.Where(x => x.IsActive))
                        {
                            j++;
                            attr.Values.Load();
                            var attrValue = attr.Values.FirstOrDefault();
                            // A present value is formatted by GetDisplayValue, which encodes its
                            // own output, while a missing one renders a non-breaking space; both
                            // paths add the same header cell, so headers and cells stay aligned.
                            if (attrValue != null)
                            {
                                attrValue.AttributeDefinition = attr.Definition;
                                var attrText = GetDisplayValue(attr, attrValue);
                                rowAttributesHeaders += "<th style='width: 100px; background:#CCC;border:1px solid #333;padding: 3px 3px 2px 3px;text-align:left;'>" + attr.LocalizationKey + "</th>";
                                rowAttributes += "<td style='width:100px;padding: 3px 3px 2px 3px;border-bottom:solid 1px black;text-align:left;";
                                if (j == 1)
                                    rowAttributes += "border-left:solid 1px black;";
                                // Count re-enumerates the active attributes for each cell to
                                // detect the last one.
                                if (j == item.Attributes.Where(x => x.IsActive).Count())
                                    rowAttributes += "border-right:solid 1px black;";
                                rowAttributes += "'>" + attrText + "</td>";
                            }
                            else
                            {
                                rowAttributes += "<td style='width:100px;padding: 3px 3px 2px 3px;border-bottom:solid 1px black;text-align:left;";
                                if (j == 1)
                                    rowAttributes += "border-left:solid 1px black;";
                                if (j == item.Attributes.Where(x => x.IsActive).Count())
                                    rowAttributes += "border-right:solid 1px black;";
                                rowAttributes += "'>&nbsp;</td>";
                                rowAttributesHeaders += "<th style='width: 100px; background:#CCC;border:1px solid #333;padding: 3px 3px 2px 3px;text-align:left;'>" + attr.LocalizationKey + "</th>";
                            }
                        }
                        
                        rowAttributesHeaders += "</tr>";
                        rowAttributes += "</tr>";
                    }
                    var orderItemsPlusAttr = orderItems;
                    // Item template placeholders: {0} description, {1} code, {2} charge-to name,
                    // {3} quantity, {4} price, {5} discount, {6} total, {7} optional
                    // unit-of-measure cell, {8} header row (first item only), {9} attribute row.
                    var orderItem = StaticProxy.Local.GetString("Email", string.Format(PURCHASE_ORDER_ITEM_MESSAGE_FORMAT,"Message_Body"));
                    var body2 =  string.Format(orderItem, WebUtility.HtmlEncode(item.Description),
                                                WebUtility.HtmlEncode(item.Code),
                                                WebUtility.HtmlEncode(item.ChargeToName),
                                                item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                                                item.Price.ConvertToFormatedNumberAtViewPage(doublePattern),
                                                item.Discount.ConvertToFormatedNumberAtViewPage(""),
                                                item.Total.ConvertToFormatedNumberAtViewPage(""),
                                                PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<td style='width:50px; border-bottom: solid 1px black;border-top: solid 1px black;  '>" + WebUtility.HtmlEncode(item.UnitOfMeasure) + "</td>" : "",
                                                item.Attributes != null && item.Attributes.Where(x => x.IsActive).Count() > 0 && i == 1 ? rowAttributesHeaders : "",
                                                item.Attributes != null && item.Attributes.Where(x => x.IsActive).Count() > 0 ? rowAttributes : ""
                                                );
                    orderItems = orderItemsPlusAttr + body2;
                }
            }
            // The company is loaded before its name is read for the body; a null company leaves
            // the name empty.
            if (order.Company != null)
                order.Company.Load();
           
            //load the content parameters in the body
            body = body.Replace("{nl}", Environment.NewLine);
            // Arguments are positional, indices 0 to 36, and must match the placeholders of the
            // PurchaseOrderNotification_Message_Body template, so new values go at the end. Index
            // 9 shows the number, or, when EditRevisionNumber is non-zero, the number and revision
            // formatted through the version-number resource. Indices 25 and 26 show "Rate" and the
            // conversion rate only when the order currency differs from the base currency. Index
            // 29 holds the item rows and 36 the custom-field block.
            body = string.Format(body, title,
                                        url,
                                        linkText,
                                        emailAddressFrom,
                                        systemEmail,
                                        requestBy,
                                        emailType,
                                        forwardedTo,
                                        WebUtility.HtmlEncode(order.DepartmentName),
                                        order.EditRevisionNumber == 0 ? puchaseRequestNumber : string.Format(StaticProxy.Local.GetString("Email", STOCK_REQUISITION_ADD_VERSION_NUMBER), puchaseRequestNumber, order.EditRevisionNumber),
                                        order.Company == null ? string.Empty : WebUtility.HtmlEncode(order.Company.Name),
                                        WebUtility.HtmlEncode(order.SupplierName),
                                        WebUtility.HtmlEncode(order.SupplierPhone),
                                        string.IsNullOrEmpty(order.SupplierAddress) ? string.Empty : WebUtility.HtmlEncode(order.SupplierAddress).Replace("\r\n", "<br/>"),
                                        WebUtility.HtmlEncode(order.SupplierEmail),
                                        WebUtility.HtmlEncode(order.SupplierFAO),
                                        string.Empty,
                                        string.IsNullOrEmpty(order.SupplierComments) ? string.Empty : WebUtility.HtmlEncode(order.SupplierComments).Replace("\r\n", "<br/>"),
                                        WebUtility.HtmlEncode(order.DeliveryName),
                                        WebUtility.HtmlEncode(order.DeliveryPhone),
                                        string.IsNullOrEmpty(order.DeliveryAddress) ? string.Empty : WebUtility.HtmlEncode(order.DeliveryAddress).Replace("\r\n", "<br/>"),
                                        order.DeliveryPaidBy.ToLocalizedString(),
                                        order.DeliveryDate.ToString(ShEmailBase.DateFormat),
                                        WebUtility.HtmlEncode(order.Terms),
                                        order.OrderCurrency.Symbol,
                                        order.OrderCurrencyId != order.BaseCurrencyId ? "Rate" : "",
                                        order.OrderCurrencyId != order.BaseCurrencyId ? order.CurrencyConvRate.ConvertToFormatedNumberAtViewPage("") : "",
                                        string.IsNullOrEmpty(order.Comments) ? string.Empty : WebUtility.HtmlEncode(order.Comments).Replace("\r\n", "<br/>"),
                                        string.IsNullOrEmpty(notice) ? notice : notice.Replace("\r\n", "<br/>"),
                                        orderItems,
                                        order.OrderCurrency.Symbol + order.OrderTotal.ConvertToFormatedNumberAtViewPage(""),
										purchaseRequestNumberLabel,
                                        null,
                                        null,
										PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>" : "",
										poweredByLinkMessageLabel,
                                        attributes
                                        );


            return body;
        }

        /// <summary>
        /// Turns a typed attribute value into HTML-ready text by checking the runtime type of
        /// TypedValue. Dates use the email date format, booleans the localized switch_true or
        /// switch_false strings, hyperlinks an encoded anchor opening in a new window, and decimals
        /// the view-page number format. Anything else uses its encoded ToString, and null gives an
        /// empty string.
        /// </summary>
        private static string GetDisplayValue(ShAttribute attribute, ShAttributeValue attributeValue)
        {
            string attributeText;
            var typedValue = attributeValue.TypedValue.ValueFromObject();

            // snce the instance is of AttributeTypedValueNullableDateTime the cast of the TypedValue property will be null
            if (typedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDateTime) && ((DateTime?)typedValue).HasValue)
            {
                attributeText = ((DateTime)typedValue).ToString(ShEmailBase.DateFormat);
            }
            else if (typedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableBoolean) && ((bool?)typedValue).HasValue)
            {
                var value = (bool)typedValue;
                if (value)
                {
                    attributeText = StaticProxy.Local.GetString("Shared", "switch_true");
                }
                else
                {
                    attributeText = StaticProxy.Local.GetString("Shared", "switch_false");
                }
            }
            else if (typedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueHyperlink))
            {
                attributeText = typedValue.ToString();
                if (!string.IsNullOrWhiteSpace(attributeText))
                {
                    // The encoded URL fills both the href and the link text.
                    attributeText = string.Format("<a target='_blank' href='{0}'>{0}</a>", WebUtility.HtmlEncode(attributeText));
                }
            }
            else if (typedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDecimal))
            {
                if (typedValue != null && typedValue.ToString() != string.Empty)
                    attributeText = ((decimal)typedValue).ConvertToFormatedNumberAtViewPage("");
                else
                    attributeText = string.Empty;
            }
            else
            {
                attributeText = typedValue == null ? string.Empty : WebUtility.HtmlEncode(typedValue.ToString());
            }
            // For drop-down fields any non-empty result is replaced by the option's encoded
            // DisplayName, so the stored value is not shown.
            if (attribute.DataType == AttributeDataType.DropDownList && !string.IsNullOrEmpty(attributeText))
            {
                attributeText = WebUtility.HtmlEncode(attributeValue.DisplayName);
            }

            return attributeText;
        }
    }
}
