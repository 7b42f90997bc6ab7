/*
 * Builds the HTML body of a works-order notification email from localized templates in the "Email"
 * resource set. CreateBody prepares three parts and then places them into the main
 * WorksOrderNotification_Message_Body template with string.Format. The parts are a requester label
 * loaded from the requesting user's record, a custom-field block built from the order's printable
 * or internal-email attributes, and one row per order item from the WorksOrderItem template. Most
 * order text is HTML-encoded before insertion, and CRLF in multi-line text becomes <br/>. The
 * constructor only stores the order, user and options.
 */
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class WorksOrderNotificationEmail
    {
        #region fields
        
        #region constants
        /// <summary>
        /// Resource keys are built by formatting these patterns; for example,
        /// WORKS_ORDER_NOTIFICATION_MESSAGE_FORMAT with MESSAGE_BODY gives
        /// "WorksOrderNotification_Message_Body".
        /// </summary>
        private const string WORKS_ORDER_NOTIFICATION_MESSAGE_FORMAT = "WorksOrderNotification_{0}";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string WORKS_ORDER_ITEM_MESSAGE_FORMAT = "WorksOrderItem_{0}";
        private const string PENDING_SUFFIX = "Pending";
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";
        private const string WORKS_ORDER_WO_NUMBER = "WorksOrderWONumber_EmailLabel";
        private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";
        private const string WORKS_ORDER_MESSAGE_FORMAT = "WorksOrderNotification_{0}";
        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
        private const string WORKS_ORDER_REJECTIONNOTES_LABEL_FORMAT = "WorksOrderRejectionNotes_{0}";

        public const string MESSAGE_SUBJECT = "Message_Subject";
        public const string MESSAGE_BODY = "Message_Body";
        public const string MESSAGE_LABEL = "Message_Label";
        /// <summary>
        /// CRLF in user text is replaced by HTML_BR after encoding, so the inserted &lt;br/&gt;
        /// tags are not escaped.
        /// </summary>
        public const string LINE_BREAK = "\r\n";
        public const string HTML_BR = "<br/>";
        public const string NAME_LABEL_FORMAT = "{0} ({1})";

        public const string RESOURCE_FORMAT_0_1 = "{0}_{1}";
        public const string RESOURCE_FORMAT_0_1_2 = "{0}_{1}_{2}";
        #endregion

        private VelneNix.Enterprise.BusinessLayer.Objects.WorksOrder order;
        private IUser currentUser;
        private string comments;
        private string rejectionComments;
        private string asProxyOf;
        private VelneNix.Enterprise.BusinessLayer.Objects.ApprovalRule.ApprovalRuleType approvalType;
        private string forwarderdTo;
        #endregion


        public WorksOrderNotificationEmail(VelneNix.Enterprise.BusinessLayer.Objects.WorksOrder order, IUser user, string asProxyOf = null, string comments = null, string rejectionComments = null, 
            VelneNix.Enterprise.BusinessLayer.Objects.ApprovalRule.ApprovalRuleType approvalType = Objects.ApprovalRule.ApprovalRuleType.Generic, string forwarderdTo = null)
        {
            this.order = order;
            this.asProxyOf = asProxyOf;
            this.comments = comments;
            this.rejectionComments = rejectionComments;
            this.approvalType = approvalType;
            this.currentUser = user;
            this.forwarderdTo = forwarderdTo;
        }

        #region methods

        #region MakeBody
        /// <summary>
        /// Reads each template from the "Email" resource set. The main body template may use only
        /// placeholders {0} through {35}, matching the argument list at the end; a higher index
        /// makes string.Format throw FormatException.
        /// </summary>
        internal string CreateBody()
        {
            string body = string.Empty;

            string linkText = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", string.Format(WORKS_ORDER_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));
            body = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", string.Format(WORKS_ORDER_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_BODY));
            var customFieldSubject = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, MESSAGE_SUBJECT));
            var customFieldBodyFormat = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, MESSAGE_BODY));

            string jobName = string.Empty;
            string budgetHolder = string.Empty;
            string approver = string.Empty;
            // Loads the requesting user only to get the email address shown beside the full name,
            // giving "FullName (Email)" through NAME_LABEL_FORMAT.
            Objects.User requestedByUser = new Objects.User(order.RequestedById);
            requestedByUser.Load();
            string requestedBy = string.Format(NAME_LABEL_FORMAT, WebUtility.HtmlEncode(order.RequestedByFullName), WebUtility.HtmlEncode(requestedByUser.Email));
            string orderNumber =  order.WorksOrderNumber;
            string stockRequistionNumberLabel = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", WORKS_ORDER_WO_NUMBER);
            string url1 = order.Url;
            // Encoding comes before the CRLF replacement, so "a\r\nb" becomes "a<br/>b" while a
            // typed "<" is still escaped.
            string comment = string.IsNullOrEmpty(this.comments) ? string.Empty : WebUtility.HtmlEncode(this.comments).Replace(LINE_BREAK, HTML_BR);
            // subject holds the custom-field block that fills placeholder {34} of the body. It
            // starts with the localized heading and gains one formatted line per field.
            string subject = customFieldSubject;

            if (order.Attributes != null)
            {
                // Attributes are reloaded before filtering, and only those flagged printable or
                // for internal emails reach the email. If none are selected, or Attributes is
                // null, the whole block, heading included, becomes empty.
                order.Attributes.Load(true);
                var customFields = order.Attributes.Where(m => (m.IsPrintable || m.IncludeInInternalEmailsOnly));
                if (customFields != null && customFields.Count() > 0)
                {
                    foreach (var customField in customFields)
                    {
                        customField.Values.Load();
                        // Only the first loaded value of each field is shown. A field with no
                        // value still gets a line, with an empty value.
                        var attrValue = customField.Values.FirstOrDefault();

                        if (attrValue != null)
                        {
 
                            attrValue.AttributeDefinition = customField.Definition;
                            var typedValue = attrValue.TypedValue.ValueFromObject();
                            string value;

                            // The branch is chosen by the exact runtime type of TypedValue, so a
                            // derived type falls through to the plain encoded text at the end.
                            // Dates use ShEmailBase.DateFormat, and booleans use the localized
                            // switch_true or switch_false text from the Shared set.
                            if (typedValue != null && attrValue.TypedValue.GetType() == 
                                typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueNullableDateTime) && ((DateTime?)typedValue).HasValue)
                                value = ((DateTime)typedValue).ToString(ShEmailBase.DateFormat);
                            else if (typedValue != null && attrValue.TypedValue.GetType() ==
                                typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueNullableBoolean) && ((bool?)typedValue).HasValue)
                            {
                                var valueBoolean = (bool)typedValue;
                                if (valueBoolean)
                                    value = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Shared", "switch_true");
                                else
                                    value = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Shared", "switch_false");
                            }
                            else if (typedValue != null && attrValue.TypedValue.GetType() ==
                                typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueHyperlink))
                            {
                                 // A non-blank hyperlink becomes an anchor whose encoded URL is
                                 // both the href and the link text; a blank one stays as it is.
                                 value = typedValue.ToString();
                                if (!string.IsNullOrWhiteSpace(value))
                                    value = string.Format("<a target='_blank' href='{0}'>{0}</a>", WebUtility.HtmlEncode(value));
                            }
                            else if (typedValue != null && attrValue.TypedValue.GetType() ==
                                typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueNullableDecimal))
                            {
                                // Decimals go through ConvertToFormatedNumberAtViewPage and are
                                // not HTML-encoded.
                                if (typedValue != null && typedValue.ToString() != string.Empty)
                                    value = ((Decimal)typedValue).ConvertToFormatedNumberAtViewPage();
                                else
                                    value = string.Empty;
                            }
                            else
                                value = WebUtility.HtmlEncode(typedValue?.ToString() ?? string.Empty);

                            // For reference fields the shown text is the value's encoded
                            // DisplayName, used only when the typed value produced non-empty text.
                            if (customField.DataType == VelneNix.Shared.BusinessLayer.Attributes.Enums.AttributeDataType.Reference && !string.IsNullOrEmpty(value))
                            {
                                value = WebUtility.HtmlEncode(attrValue.DisplayName);
                            }

                            // {nl} in the line template becomes Environment.NewLine, then {0}
                            // takes the encoded LocalizationKey and {1} the value. For example,
                            // the template "{0}: {1}{nl}" gives "Key: Value" followed by a
                            // newline.
                            subject += string.Format(customFieldBodyFormat.Replace("{nl}", Environment.NewLine), WebUtility.HtmlEncode(customField.LocalizationKey), value);
                        }
                        else
                            subject += string.Format(customFieldBodyFormat.Replace("{nl}", Environment.NewLine), WebUtility.HtmlEncode(customField.LocalizationKey), string.Empty);
                    }
                
                }
                else
                {
                    subject = string.Empty;
                }
            }
            else
                subject = string.Empty;

            var itemInformation = string.Empty;
            var priceFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

            if (order.OrderItems != null)
            {
                // Each item fills the WorksOrderItem_Message_Body template: {0} name, {1} quantity
                // in QuantityDecimalFormat, {2} a unit-of-measure cell only when units of measure
                // are enabled, {3} comment, and {4} localized Yes or No for rejection. Rows are
                // joined with no separator, and a null OrderItems leaves this empty.
                itemInformation = string.Concat(order.OrderItems.Select(item =>
                    string.Format(
                        VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", string.Format(WORKS_ORDER_ITEM_MESSAGE_FORMAT, MESSAGE_BODY)),
                            WebUtility.HtmlEncode(item.ItemName),
                            item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                            PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<td style='width:50px; border-bottom: solid 1px black;  '>" + WebUtility.HtmlEncode(item.UnitOfMeasureSymbol) + "</td>" : "",
                            WebUtility.HtmlEncode(item.Comment),
                            item.IsRejected ? VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Admin", "Yes_Text") : VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Admin", "No_Text"))));

            }

            // {nl} must be replaced before formatting. Any literal brace in the template that is
            // not a placeholder would need doubling for string.Format.
            body = body.Replace("{nl}", Environment.NewLine);
            // Arguments are positional: {5} requester, {8} department, {9} works-order number,
            // {10} company, {18} delivery name, {20} delivery address with <br/> line breaks, {22}
            // requested delivery date or empty, {29} item rows, {31} number label, {32} comments,
            // {33} unit-of-measure header cell, {34} custom-field block and {35} localized status.
            // Slots given empty strings render as nothing, so reordering this list changes where
            // text lands.
            body = string.Format(body,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                requestedBy,
                jobName,
                budgetHolder,
                WebUtility.HtmlEncode(order.DepartmentNameCode),
                WebUtility.HtmlEncode(orderNumber),
                WebUtility.HtmlEncode(order.CompanyNameCode),
                "",
                "",
                "",
                "",
                "",
                string.Empty,
                "",
                WebUtility.HtmlEncode(order.DeliveryName),
                "",
                string.IsNullOrEmpty(order.DeliveryAddress) ? string.Empty : WebUtility.HtmlEncode(order.DeliveryAddress).Replace(LINE_BREAK, HTML_BR),
                "",
                order.RequestedDeliveryDate.HasValue ? order.RequestedDeliveryDate.Value.ToString(ShEmailBase.DateFormat) : string.Empty,
                "",
                "",
                string.Empty,
                string.Empty,
                "",
                string.IsNullOrEmpty(approver) ? approver : approver.Replace(LINE_BREAK, HTML_BR),
                itemInformation,
                "",
                stockRequistionNumberLabel,
                comment,
                PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>" : "",
                subject,
                order.Status.ToLocalizedString());

            return body;
        }

        #endregion
        #endregion
    }
}
