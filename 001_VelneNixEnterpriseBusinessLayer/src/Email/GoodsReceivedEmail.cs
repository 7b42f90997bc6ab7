/*
 * Builds the goods-received or goods-returned notification email for a purchase order. Create
 * loads the order with its items, company, term and currency, sets reply-to and sender, and
 * constructs the email. CreateBody and CreateSubject then read that loaded order and the stored
 * email type. Both fill localized templates from the "Email" resource with HTML-encoded order
 * data. The body also carries a table row per order item and a footer of order attributes, and
 * GetDisplayValue turns each attribute value into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.StorageManagers.Base;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// Supplies the body and subject overrides for the base email; the order and type captured by
    /// the constructor drive both, so the order must already hold its items, company and currency
    /// when the body is built.
    /// </summary>
    public class GoodsReceivedEmail : ShEmailBase
    {
        /// <summary>
        /// Resource key suffixes combined with the email type name as "{type}_{suffix}", so
        /// GoodsReceived with this key looks up "GoodsReceived_Message_LabelTitle".
        /// </summary>
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";

        /// <summary>
        /// Key formats filled with a suffix, e.g. "Message_Body" here gives
        /// "PurchaseOrder_Message_Body".
        /// </summary>
        private const string PURCHASE_ORDER_MESSAGE_FORMAT = "PurchaseOrder_{0}";
        private const string PURCHASE_ORDER_ITEM_MESSAGE_FORMAT = "PurchaseOrderItem_{0}";
        private const string PURCHASE_ORDER_PO_NUMBER = "PurchaseOrderPONumber_EmailLabel";
        private const string PURCHASE_ORDER_REQ_NUMBER = "PurchaseOrderRequisition_EmailLabel";

        private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";


        private PurchaseRequestOrder order;
        private IUser currentUser;
        private EmailType type;
        private string comments;

        /// <summary>
        /// The order must be non-null, since its Id is read immediately; comments are optional and
        /// become the free-text comment slot of the body.
        /// </summary>
        public GoodsReceivedEmail(PurchaseRequestOrder order, IUser user, EmailType type, string comments = null)
        {
            this.order = order;
            this.currentUser = user;
            this.type = type;
            this.comments = comments;
            EntityId = order.Id;
            EntityTypeId = 23;
        }


        /// <summary>
        /// Create the email body.
        /// </summary>
        /// <returns>Return a string containing the email body.</returns>
        protected override string CreateBody()
        {
            // Keys are built from the enum name, so a GoodsReturned email reads
            // "GoodsReturned_Message_LabelTitle" and "GoodsReturned_Message_LinkText".
            string titleEmail = Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE));
            string linkText = Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT));
            string message = Local.GetString("Email", string.Format(PURCHASE_ORDER_MESSAGE_FORMAT, "Message_Body"));
            string subjectOrder = Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Subject"));
            string messageOrder = Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));

            string customFields = string.Empty;
            string customOrderItemsFields = string.Empty;
            string typeLabel = string.Empty;
            // Both people are shown as "Full Name (email)" and encoded as a whole, since the
            // result goes straight into HTML.
            string authorisedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", order.AuthorizedByFullName, order.AuthorizedEmail));
            string requestedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", order.RequestedByFullName, order.RequestedEmail));
            // The purchase order number wins when present; with none, the requisition number is
            // shown only if the main company displays requisition numbers, otherwise the field is
            // empty.
            string orderNumber = WebUtility.HtmlEncode(string.IsNullOrEmpty(order.OrderNumber) ? Company.MainCompany.DisplayPurchaseRequisitionNumber ? order.RequisitionNumber : string.Empty : order.OrderNumber);
            // Picks the label to match the number chosen above, so an order with no order number
            // and requisition display off gets both an empty number and an empty label.
            string orderNumberLabel = string.IsNullOrEmpty(order.OrderNumber) ? Company.MainCompany.DisplayPurchaseRequisitionNumber ? Local.GetString("Email", PURCHASE_ORDER_REQ_NUMBER) : string.Empty : Local.GetString("Email", PURCHASE_ORDER_PO_NUMBER);
            string link = WebUtility.HtmlEncode(order.Url);

            // The footer starts with the order custom field subject template as its heading, and
            // attribute lines are appended to it below.
            string footerAttributes = subjectOrder;

            // The currency symbol is concatenated directly before the formatted total with no
            // separator.
            string totalOrder = order.OrderCurrency.Symbol + order.OrderTotal.ConvertToFormatedNumberAtViewPage(string.Empty);
            string gtotal = totalOrder;

            // Encoding happens before CRLF is turned into <br/>, so the inserted tags survive
            // while user text stays encoded; only "\r\n" pairs are converted.
            string notesToSuppliers = string.IsNullOrEmpty(order.SupplierComments) ? string.Empty : WebUtility.HtmlEncode(order.SupplierComments).Replace("\r\n", "<br/>");
            string comment = string.IsNullOrEmpty(this.comments) ? string.Empty : WebUtility.HtmlEncode(this.comments).Replace("\r\n", "<br/>");

            // Both goods types use the same type label and fill the title with the encoded order
            // number; any other type leaves typeLabel empty and the title template unformatted.
            switch (type)
            {
                case EmailType.GoodsReceived:
                    typeLabel = PurchaseOrderEmail.EmailType.PurchaseOrderAuthorisation.ToLocalizedString();
                    titleEmail = String.Format(titleEmail, WebUtility.HtmlEncode(order.OrderNumber));
                    break;
                case EmailType.GoodsReturned:
                    typeLabel = PurchaseOrderEmail.EmailType.PurchaseOrderAuthorisation.ToLocalizedString();
                    titleEmail = String.Format(titleEmail, WebUtility.HtmlEncode(order.OrderNumber));
                    break;
            }

            // insert custom footer attributes
            IEnumerable<ShAttribute> attributesFooter = order.Attributes.Where(m => m.IsPrintable || m.IncludeInInternalEmailsOnly);
            // When no order attribute is printable or internal-only, the whole footer, heading
            // included, is cleared.
            if (attributesFooter != null && attributesFooter.Count() > 0)
            {
                foreach (ShAttribute attr in attributesFooter)
                {
                    // Values are loaded per attribute before reading them, and only the first
                    // value is shown.
                    attr.Values.Load();
                    ShAttributeValue attrValue = attr.Values.FirstOrDefault();
                    // An attribute is listed if it is active or has a value, so an inactive
                    // attribute still appears when it holds data, and an active one with no value
                    // appears with an empty value.
                    if (attr.IsActive || attrValue != null)
                    {
                        if (attrValue != null)
                        {
                            // The value is given its attribute's definition before it is
                            // formatted.
                            attrValue.AttributeDefinition = attr.Definition;
                            string displayValue = GetDisplayValue(attr, attrValue);

                            // The "{nl}" placeholder becomes a real newline before formatting; {0}
                            // receives the encoded attribute key and {1} the display value, which
                            // GetDisplayValue has already encoded or built as markup.
                            footerAttributes += string.Format(messageOrder.Replace("{nl}", Environment.NewLine), WebUtility.HtmlEncode(attr.LocalizationKey), displayValue);

                        }
                        else
                            footerAttributes += string.Format(messageOrder.Replace("{nl}", Environment.NewLine), WebUtility.HtmlEncode(attr.LocalizationKey), string.Empty);
                    }

                }
            }
            else
            {
                footerAttributes = string.Empty;
            }

            // Unit prices use their own decimal format and fall back to the general decimal format
            // when that setting is empty.
            string upFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

            // insert custom order items fields

            customOrderItemsFields = string.Empty;
            if (order.OrderItems != null)
            {

                // Header and body row strings live outside the item loop and are rebuilt only for
                // items that have active attributes.
                string stlCustomFeild = string.Empty;
                string bdyCustomFeild = string.Empty;
                int itemCount = 0;
                foreach (PurchaseRequestOrderItem orderItem in order.OrderItems)
                {
                    // itemCount is 1-based and is used only to attach the attribute header row to
                    // the first item.
                    itemCount = itemCount + 1;
                    if (orderItem.Attributes != null && orderItem.Attributes.Where(x => x.IsActive).Count() > 0)
                    {
                        bdyCustomFeild = "<tr>";
                        stlCustomFeild = "<tr>";
                        int count = 0;
                        foreach (var attr in orderItem.Attributes.Where(x => x.IsActive))
                        {
                            count++;
                            attr.Values.Load();
                            var attrValue = attr.Values.FirstOrDefault();
                            if (attrValue != null)
                            {
                                attrValue.AttributeDefinition = attr.Definition;
                                string displayValue = GetDisplayValue(attr, attrValue);
                                stlCustomFeild += "<th style='width: 100px; background:#CCC;border:1px solid #333;padding: 3px 3px 2px 3px;text-align:left;'>" + WebUtility.HtmlEncode(attr.LocalizationKey) + "</th>";
                                bdyCustomFeild += "<td style='width:100px;padding: 3px 3px 2px 3px;border-bottom:solid 1px black;text-align:left;";
                                // Borders frame the row: the first active attribute gets a left
                                // border and the last gets a right border. With three active
                                // attributes, cell 1 has the left border, cell 3 the right, and
                                // cell 2 neither; a single attribute gets both.
                                if (count == 1)
                                    bdyCustomFeild += "border-left:solid 1px black;";
                                if (count == orderItem.Attributes.Where(x => x.IsActive).Count())
                                    bdyCustomFeild += "border-right:solid 1px black;";
                                bdyCustomFeild += "'>" + displayValue + "</td>";
                            }
                            else
                            {
                                // A missing value still emits a cell holding &nbsp;, keeping the
                                // columns aligned with the header.
                                bdyCustomFeild += "<td style='width:100px;padding: 3px 3px 2px 3px;border-bottom:solid 1px black;text-align:left;";
                                if (count == 1)
                                    bdyCustomFeild += "border-left:solid 1px black;";
                                if (count == orderItem.Attributes.Where(x => x.IsActive).Count())
                                    bdyCustomFeild += "border-right:solid 1px black;";
                                bdyCustomFeild += "'>&nbsp;</td>";
                                stlCustomFeild += "<th style='width: 100px; background:#CCC;border:1px solid #333;padding: 3px 3px 2px 3px;text-align:left;'>" + WebUtility.HtmlEncode(attr.LocalizationKey) + "</th>";
                            }
                        }
                        stlCustomFeild += @"</tr>";
                        bdyCustomFeild += "</tr>";
                    }

                    // Item template slots: {0} description, {1} code, {2} charge-to name, {3}
                    // quantity, {4} symbol and unit price, {5} discount without symbol, {6} symbol
                    // and line total, {7} a unit of measure cell only when that setting is
                    // enabled, {8} the header row only for the first item with active attributes,
                    // {9} this item's attribute row.
                    customOrderItemsFields += string.Format(Local.GetString("Email", string.Format(PURCHASE_ORDER_ITEM_MESSAGE_FORMAT, "Message_Body")),
                                                    WebUtility.HtmlEncode(orderItem.Description),
                                                    WebUtility.HtmlEncode(orderItem.Code), WebUtility.HtmlEncode(orderItem.ChargeToName),
                                                    orderItem.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                                                    order.OrderCurrency.Symbol + orderItem.Price.ConvertToFormatedNumberAtViewPage(upFormat),
                                                    orderItem.Discount.ConvertToFormatedNumberAtViewPage(string.Empty),
                                                    order.OrderCurrency.Symbol + orderItem.Total.ConvertToFormatedNumberAtViewPage(string.Empty),
                                                    PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<td style='width:50px; border-bottom: solid 1px black;border-top: solid 1px black;  '>" + WebUtility.HtmlEncode(orderItem.UnitOfMeasure) + @"</td>" : "",
                                                     (orderItem.Attributes == null || orderItem.Attributes.Where(x => x.IsActive).Count() <= 0 || itemCount != 1) ? "" : stlCustomFeild,
                                                    (orderItem.Attributes == null || orderItem.Attributes.Where(x => x.IsActive).Count() <= 0) ? "" : bdyCustomFeild);
                }
            }
            // Newline placeholders are expanded before String.Format, since "{nl}" is not a
            // numeric placeholder and would otherwise break formatting.
            message = message.Replace("{nl}", Environment.NewLine);
            // Arguments are positional and must match the template placeholders: {0} to {2} are
            // the title and link, {9} the order number, {11} to {17} supplier data, {18} to {22}
            // delivery data, {29} the item rows, {30} the total, {34} the footer. The rate label
            // and value ({25}, {26}) appear only when the order currency differs from the base
            // currency.
            message = string.Format(message,
                    titleEmail,
                    link,
                    linkText,
                    string.Empty,
                    string.Empty,
                    requestedBy,
                    typeLabel,
                    authorisedBy,

                    WebUtility.HtmlEncode(order.DepartmentName),
                    orderNumber,
                    order.Company == null ? string.Empty : WebUtility.HtmlEncode(order.Company.Name),

                    WebUtility.HtmlEncode(order.SupplierName),
                    WebUtility.HtmlEncode(order.SupplierPhone),
                    (string.IsNullOrEmpty(order.SupplierAddress) ? string.Empty : WebUtility.HtmlEncode(order.SupplierAddress).Replace("\r\n", "<br/>")),
                    WebUtility.HtmlEncode(order.SupplierEmail),
                    WebUtility.HtmlEncode(order.SupplierFAO),
                    string.Empty,
                    notesToSuppliers,


                     WebUtility.HtmlEncode(order.DeliveryName),
                    WebUtility.HtmlEncode(order.DeliveryPhone),
                    (string.IsNullOrEmpty(order.DeliveryAddress) ? string.Empty : WebUtility.HtmlEncode(order.DeliveryAddress).Replace("\r\n", "<br/>")),
                    order.DeliveryPaidBy.ToLocalizedString(),
                    order.DeliveryDate.ToString(DateFormat),


                    WebUtility.HtmlEncode(order.Terms),
                    order.OrderCurrency.Symbol,
                    order.OrderCurrencyId != order.BaseCurrencyId ? "Rate" : string.Empty,
                    order.OrderCurrencyId != order.BaseCurrencyId ? order.CurrencyConvRate.ConvertToFormatedNumberAtViewPage(string.Empty) : string.Empty,

                    string.IsNullOrEmpty(order.Comments) ? string.Empty : WebUtility.HtmlEncode(order.Comments).Replace("\r\n", "<br/>"),
                    (string.IsNullOrEmpty(customFields) ? string.Empty : customFields.Replace("\r\n", "<br/>")),

                    customOrderItemsFields,

                    gtotal,
                    orderNumberLabel,

                     comment,
                    PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? @"<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>" : "",
                    footerAttributes,
                    string.Empty
                    );

            return message;
        }

        /// <summary>
        /// Gets the display text of an attribute value.
        /// </summary>
        private static string GetDisplayValue(ShAttribute attribute, ShAttributeValue attributeValue)
        {
            string displayValue;
            // The typed value is unwrapped once, and each branch below picks a format by the exact
            // runtime type of the typed-value wrapper.
            object attributeTypedValue = attributeValue.TypedValue.ValueFromObject();

            // A nullable date with a value is written using the shared DateFormat.
            if (attributeTypedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDateTime) && ((DateTime?)attributeTypedValue).HasValue)
            {
                displayValue = ((DateTime)attributeTypedValue).ToString(DateFormat);
            }
            else if (attributeTypedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableBoolean) && ((bool?)attributeTypedValue).HasValue)
            {
                // Booleans become the localized "switch_true" or "switch_false" text from the
                // "Shared" resource.
                bool val = (bool)attributeTypedValue;
                if (val)
                {
                    displayValue = Local.GetString("Shared", "switch_true");
                }
                else
                {
                    displayValue = Local.GetString("Shared", "switch_false");
                }
            }
            else if (attributeTypedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueHyperlink))
            {
                // A non-blank hyperlink becomes an anchor whose href and text are both the encoded
                // URL, opening in a new window.
                displayValue = attributeTypedValue.ToString();
                if (!string.IsNullOrWhiteSpace(displayValue))
                {
                    displayValue = string.Format("<a target='_blank' href='{0}'>{0}</a>", WebUtility.HtmlEncode(displayValue));
                }
            }
            else if (attributeTypedValue != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDecimal))
            {
                // Decimals are formatted with the default view-page number format; an empty string
                // form yields an empty display value.
                if (attributeTypedValue != null && (string)attributeTypedValue.ToString() != string.Empty)
                    displayValue = ((decimal)attributeTypedValue).ConvertToFormatedNumberAtViewPage(string.Empty);
                else
                    displayValue = string.Empty;
            }
            else
            {
                // Any other type is shown as its encoded string, or empty when there is no value.
                displayValue = attributeTypedValue == null ? string.Empty : WebUtility.HtmlEncode(attributeTypedValue.ToString());
            }

            // Reference attributes with a non-empty value show the value's encoded display name
            // instead of the raw value.
            if (attribute.DataType == AttributeDataType.Reference && !string.IsNullOrEmpty(displayValue))
            {
                displayValue = WebUtility.HtmlEncode(attributeValue.DisplayName);
            }
            return displayValue;
        }

        /// <summary>
        /// Create the email subject.
        /// </summary>
        /// <returns>Return a string containing the email subject.</returns>
        protected override string CreateSubject()
        {
            // The subject key follows the same "{type}_{suffix}" pattern, e.g.
            // "GoodsReceived_Message_Subject".
            string keyMessageTitle = string.Format("{0}_{1}", type, "Message_Subject");

            string subject = Local.GetString("Email", keyMessageTitle);
            switch (type)
            {
                case EmailType.GoodsReceived:
                    // {0} is the order number and {1} the supplier name, left unencoded because
                    // the subject is not HTML.
                    subject = String.Format(subject, order.OrderNumber, order.SupplierName);
                    break;
                case EmailType.GoodsReturned:
                    subject = String.Format(subject, order.OrderNumber, order.SupplierName);
                    break;
            }
            return subject;

        }

        public static GoodsReceivedEmail Create(int purchaseOrderId, GoodsReceivedEmail.EmailType type, IList<MailAddress> to = null,
                                                      IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, string comments = null)
        {
            // The order and the related objects the body reads (items, company, currency) are
            // loaded here, before the email exists, so CreateBody works on loaded data.
            PurchaseRequestOrder order = new PurchaseRequestOrder(purchaseOrderId);
            order.Load();
            order.OrderItems.Load();
            order.Company.Load();
            order.Term.Load();
            order.OrderCurrency.Load();

            // Reply-to is rebuilt from the order: the authorizer's address for the two goods types
            // and null for any other type.
            replyTo = new List<MailAddress>();

            switch (type)
            {
                case EmailType.GoodsReceived:
                case EmailType.GoodsReturned:
                    // The MailAddress constructor throws if the authorizer's email is empty or not
                    // a valid address.
                    replyTo.Add(new MailAddress(order.AuthorizedEmail));
                    break;
                default:
                    replyTo = null;
                    break;
            }
            // The current user is passed as the email's user, while the recipients and attachments
            // come straight from the arguments.
            GoodsReceivedEmail email = new GoodsReceivedEmail(order, User.CurrentUser, type, comments)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };
            // In both branches the sender's display name is the current user's full name; only the
            // address changes, coming from the configured default address or else the current
            // user's own email.
            if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, User.CurrentUser.FullName);
            }
            else
            {
                email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }
            return email;

        }

        /// <summary>
        /// Types of emails.
        /// </summary>
        public enum EmailType { GoodsReceived, GoodsReturned, InvoiceRejection }
    }
}
