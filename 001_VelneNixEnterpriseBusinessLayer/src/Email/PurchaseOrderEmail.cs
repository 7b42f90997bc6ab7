/*
 * Builds the HTML body and subject line of purchase order notification emails, and provides a
 * factory that loads an order and sets the email's addresses. Create loads the order with its
 * items, company, terms and currency, chooses a reply-to address from the email type, builds the
 * email and picks the sender from a company setting. CreateBody and CreateSubject both select
 * localized templates using keys built from the EmailType name, then fill them with order data.
 * CreateBody fills type-specific pieces in a switch, renders the order's custom attributes and an
 * item table, and pours everything into one large template. GetDisplayValue turns a single
 * attribute value into display HTML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Localization;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class PurchaseOrderEmail : ShEmailBase
    {
        /// <summary>
        /// Each member name also serves as a resource key prefix: it is interpolated as
        /// "{type}_..." in both the body and the subject, so renaming a member changes which
        /// localized strings are looked up.
        /// </summary>
        public enum EmailType
        {
            PurchaseOrderRequest,
            PurchaseOrderAuthorisation,
            PurchaseOrderApproval,
            PurchaseOrderRequestNotify,
            AutomaticApprovalError,
            ApprovalOutOfTheOfficeError,
            PurchaseOrderRejection,
            PurchaseOrderCancellation,
            SupplierAcceptedPOSentByMe,
            SupplierRejectedPOSentByMe,
            SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe,
            SupplierAddedCommentToThePOSentByMe,
            PurchaseOrderSentBackToRequester
        }

        private const string PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT = "PurchaseOrderNotification_{0}";
        /// <summary>
        /// These suffixes follow "{type}_" in a resource key; for example, PurchaseOrderRequest
        /// with MESSAGE_TITLE gives the key "PurchaseOrderRequest_Message_LabelTitle".
        /// </summary>
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string PURCHASE_ORDER_ITEM_MESSAGE_FORMAT = "PurchaseOrderItem_{0}";
        /// <summary>
        /// Appended after a title or link key while an order edit is Pending; for example,
        /// "PurchaseOrderRequest_Message_LabelTitle" becomes
        /// "PurchaseOrderRequest_Message_LabelTitlePending".
        /// </summary>
        private const string PENDING_SUFFIX = "Pending";
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";
        private const string PURCHASE_ORDER_PO_NUMBER = "PurchaseOrderPONumber_EmailLabel";
        private const string PURCHASE_ORDER_REQ_NUMBER = "PurchaseOrderRequisition_EmailLabel";
        private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";
        private const string PURCHASE_ORDER_MESSAGE_FORMAT = "PurchaseOrder_{0}";
        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
        private const string PURCHASE_ORDER_REJECTIONNOTES_LABEL_FORMAT = "PurchaseOrderRejectionNotes_{0}";
        private const string PURCHASE_ORDER_AMENDMENTNOTES_LABEL_FORMAT = "PurchaseOrderSentBackToRequesterNotes_{0}";

        /// <summary>
        /// When set, the title and link text switch to their "AsProxyOf" templates, which take this
        /// name, HTML-encoded, as their only argument.
        /// </summary>
        private string asProxyOf;
        private PurchaseRequestOrder order;
        private IUser currentUser;
        private readonly string comments;
        private string rejectionComments;
        /// <summary>
        /// Read only in the PurchaseOrderRequest branch of CreateBody, where it decides whether a
        /// quick-action button can be shown.
        /// </summary>
        private ApprovalRule.ApprovalRuleType approvalType;
        private EmailType type;
        /// <summary>
        /// Inserted as a path segment of the quick-action URL built for PurchaseOrderRequest
        /// emails.
        /// </summary>
        private string forwarderdTo;

        /// <summary>
        /// Only stores its arguments. The user passed here supplies the name used in the
        /// PurchaseOrderRequest subject.
        /// </summary>
        public PurchaseOrderEmail(PurchaseRequestOrder order, IUser user, EmailType type, string asProxyOf = null, string comments = null, string rejectionComments = null, ApprovalRule.ApprovalRuleType approvalType = ApprovalRule.ApprovalRuleType.Generic, string forwarderdTo = null
        )
        {
            this.order = order;
            this.asProxyOf = asProxyOf;
            this.comments = comments;
            this.rejectionComments = rejectionComments;
            this.approvalType = approvalType;
            this.currentUser = user;
            this.type = type;
            this.forwarderdTo = forwarderdTo;
            // An edited copy of an order records the email against its parent order; an order that
            // is not an edit uses its own Id.
            EntityId = order.EditParentId ?? order.Id;
            EntityTypeId = (int)Base.EntityType.PurchaseOrder;
        }

        /// <summary>
        /// Builds the HTML body in four stages: default title and link text, type-specific
        /// overrides from the switch, custom-attribute and item fragments, and finally a single
        /// string.Format over the main template with 36 arguments.
        /// </summary>
        protected override string CreateBody()
        {
            var title = string.Empty;
            var linkText = string.Empty;

            // Without a proxy, the plain title key is used. With a proxy, the AsProxyOf title
            // template is filled with the encoded proxy name.
            if (asProxyOf == null)
            {
                title = Local.GetString(LocalizedResources.Group.Email, $"{type}_{MESSAGE_TITLE}");
            }
            else
            {
                title = string.Format(Local.GetString(LocalizedResources.Group.Email, $"{type}_{MESSAGE_TITLE_AS_PROXY_OF}"),
                    WebUtility.HtmlEncode(asProxyOf));
            }

            // The link text is always taken from the plain key here, even for proxies; only the
            // Pending branch below has a proxy variant.
            linkText = Local.GetString(LocalizedResources.Group.Email, $"{type}_{MESSAGE_LINK_TEXT}");

            // The main body template, the custom-field heading and the per-field line template are
            // shared by every email type.
            var emailPOMessageFormat = Local.GetString(LocalizedResources.Group.Email,
                string.Format(PURCHASE_ORDER_MESSAGE_FORMAT, "Message_Body"));

            var emailPOCustomFieldMessageFormat = Local.GetString(LocalizedResources.Group.Email,
                string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Subject"));

            var emailPOCustomFieldMessageBodyFormat = Local.GetString(LocalizedResources.Group.Email,
                string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));

            string emailType = string.Empty;
            string supplierName = string.Empty;
            string rejectionNotes = string.Empty;
            string amendmentSentBackNotes = string.Empty;
            // Encoded once here because it goes straight into the final template. The format is
            // "Full Name (email)".
            string purchaseOrderRequestorName =
                WebUtility.HtmlEncode($"{order.RequestedByFullName} ({order.RequestedEmail})");
            // Prefers the PO number. Without one, the requisition number is shown only if the
            // company setting allows it; otherwise the code is empty. The label below uses the
            // same three-way choice, so the two must be changed together.
            string code;
            if (string.IsNullOrEmpty(order.OrderNumber))
                if (Company.MainCompany.DisplayPurchaseRequisitionNumber)
                    code = order.RequisitionNumber;
                else
                    code = string.Empty;
            else
                code = order.OrderNumber;
            
            string codeLabel;
            if (string.IsNullOrEmpty(order.OrderNumber))
                if (Company.MainCompany.DisplayPurchaseRequisitionNumber)
                    codeLabel = Local.GetString(LocalizedResources.Group.Email, PURCHASE_ORDER_REQ_NUMBER);
                else
                    codeLabel = string.Empty;
            else
                codeLabel = Local.GetString(LocalizedResources.Group.Email, PURCHASE_ORDER_PO_NUMBER);
            var url = order.Url;
            // Only "\r\n" pairs become <br/>, and this happens after encoding so that the inserted
            // tags survive.
            var commentsText = string.IsNullOrEmpty(comments) ? string.Empty : WebUtility.HtmlEncode(comments).Replace("\r\n", "<br/>");
            // Starts as the custom-field heading. A line is appended for each shown attribute, and
            // the whole value is reset to empty when the order has no attributes, so no heading
            // appears on its own.
            var body = emailPOCustomFieldMessageFormat;
            var quickButtonText = string.Empty;
            var quickButtonUrl = string.Empty;
            var approvalLabel = string.Empty;
            
            // Types that have no case here (the supplier notifications) keep the defaults set
            // above: empty emailType, supplierName, notes and quick button.
            switch (type)
            {
                case EmailType.PurchaseOrderRequest:
                {
                    // An edit copy links to its parent order's page rather than its own.
                    if (order.EditParentId.HasValue)
                        url = new PurchaseRequestOrder(order.EditParentId.Value).Url;
                    else
                        url = order.Url;
                    // The amendment title is set first; the Pending check below runs after it, so
                    // a pending edit's title wins when both apply.
                    if (order.AmendmentById.HasValue)
                    {
                        title = Local.GetString(LocalizedResources.Group.Email,
                            "PurchaseOrderAmendmentRequest_Message_LabelTitle");
                    }

                    if (order.EditStatus == PurchaseRequestOrder.PurchaseOrderEditStatus.Pending)
                    {
                        title = Local.GetString(LocalizedResources.Group.Email,
                            $"{type}_{MESSAGE_TITLE}{PENDING_SUFFIX}");
                        if (asProxyOf == null)
                        {
                            // The Pending link text exists in a plain form and a proxy form; the
                            // proxy form is filled with the encoded proxy name.
                            linkText = linkText = Local.GetString(LocalizedResources.Group.Email,
                                $"{type}_{MESSAGE_LINK_TEXT}{PENDING_SUFFIX}");
                        }
                        else
                        {
                            linkText = linkText = string.Format(
                                Local.GetString(LocalizedResources.Group.Email,
                                    $"{type}_{PurchaseOrderEmail.MESSAGE_LINK_TEXT_AS_PROXY_OF}{PurchaseOrderEmail.PENDING_SUFFIX}"),
                                WebUtility.HtmlEncode(asProxyOf));
                        }
                    }

                    // The quick-action button is offered only for Generic or Financial rules, and
                    // only when orders are not editable on approval and quick approval is switched
                    // on. In every other case both button values stay empty.
                    if (approvalType == ApprovalRule.ApprovalRuleType.Generic ||
                        approvalType == ApprovalRule.ApprovalRuleType.Financial)
                    {
                        if (!PcApplicationSettings.Instance.ApplicationSettings.IsOrderEditableOnApproval &&
                            PcApplicationSettings.Instance.ApplicationSettings.IsQuickApprovalEnabled)
                        {
                            // The URL is built from the configured root URL, the ActionLogin
                            // route, the forwarded-to value, a fixed segment and the order Id.
                            quickButtonUrl = $"{ShConfigurationManager.Instance.General.RootUrl}/Login/ActionLogin/{forwarderdTo}/2/{order.Id}";
                            quickButtonText =
                                Local.GetString(LocalizedResources.Group.Email,
                                    $"{type}_{MESSAGE_QUICKACTION_LINK_TEXT}");
                        }
                    }

                    // For amendments, a label is added naming who amended the order and the
                    // comment from its amendment audit trail; both values are encoded.
                    if (order.AmendmentById.HasValue)
                    {
                        approvalLabel =
                            string.Format(Local.GetString(LocalizedResources.Group.Email,
                                    "PurchaseOrderAmendmentApproval_Message_Label"),
                                WebUtility.HtmlEncode(order.AmendmentByFullName),
                                WebUtility.HtmlEncode(order.AmendmentAuditTrail.UserComment));
                    }

                    break;
                }
                case EmailType.PurchaseOrderAuthorisation:
                {
                    emailType = EmailType.PurchaseOrderAuthorisation.ToLocalizedString();
                    // In this branch supplierName carries the authoriser's name and email rather
                    // than a supplier's. It is encoded later, at format time.
                    supplierName = $"{order.AuthorizedByFullName} ({order.AuthorizedEmail})";
                    break;
                }
                // Approval changes nothing but the link, which stays on the order's own page even
                // when the order is an edit copy.
                case EmailType.PurchaseOrderApproval:
                {
                    url = order.Url;
                    break;
                }
                case EmailType.PurchaseOrderRequestNotify:
                {
                    emailType = EmailType.PurchaseOrderRequestNotify.ToLocalizedString();
                    supplierName = $"{order.ForwardToFullName} ({order.ForwardToEmail})";
                    if (order.EditStatus == PurchaseRequestOrder.PurchaseOrderEditStatus.Pending)
                    {
                        title = Local.GetString(LocalizedResources.Group.Email,
                            $"{type}_{MESSAGE_TITLE}{PENDING_SUFFIX}");
                    }

                    break;
                }
                // Both error types reuse the RequestNotify localized type name and the forward-to
                // person, and use the same Pending title rule.
                case EmailType.AutomaticApprovalError:
                {
                    emailType = EmailType.PurchaseOrderRequestNotify.ToLocalizedString();
                    supplierName = $"{order.ForwardToFullName} ({order.ForwardToEmail})";
                    if (order.EditStatus == PurchaseRequestOrder.PurchaseOrderEditStatus.Pending)
                    {
                        title = Local.GetString(LocalizedResources.Group.Email,
                            $"{type}_{MESSAGE_TITLE}{PENDING_SUFFIX}");
                    }

                    break;
                }
                case EmailType.ApprovalOutOfTheOfficeError:
                {
                    emailType = EmailType.PurchaseOrderRequestNotify.ToLocalizedString();
                    supplierName = $"{order.ForwardToFullName} ({order.ForwardToEmail})";
                    if (order.EditStatus == PurchaseRequestOrder.PurchaseOrderEditStatus.Pending)
                    {
                        title = Local.GetString(LocalizedResources.Group.Email,
                            $"{type}_{MESSAGE_TITLE}{PENDING_SUFFIX}");
                    }

                    break;
                }
                case EmailType.PurchaseOrderRejection:
                {
                    emailType = EmailType.PurchaseOrderRejection.ToLocalizedString();
                    supplierName = $"{order.RejectedByFullName} ({order.RejectedByEmail})";
                    // The rejection label template gets the encoded rejection comments as its
                    // single argument. The result is later checked for "\r\n" line breaks before
                    // formatting.
                    rejectionNotes = string.Format(Local.GetString(LocalizedResources.Group.Email,
                        string.Format(PURCHASE_ORDER_REJECTIONNOTES_LABEL_FORMAT, "Message_Label")), WebUtility.HtmlEncode(rejectionComments));
                    break;
                }
                case EmailType.PurchaseOrderSentBackToRequester:
                {
                    emailType = EmailType.PurchaseOrderSentBackToRequester.ToLocalizedString();
                    // The person slot shows who sent the order back. The amendment label is added
                    // only when an amendment user Id is present.
                    supplierName = $"{order.AmendmentByFullName} ({order.AmendmentByEmail})";
                    if (order.AmendmentById.HasValue)
                    {
                        approvalLabel =
                            string.Format(Local.GetString(LocalizedResources.Group.Email,
                                    "PurchaseOrderAmendmentApproval_Message_Label"),
                                WebUtility.HtmlEncode(order.AmendmentByFullName),
                                WebUtility.HtmlEncode(order.AmendmentAuditTrail.UserComment));
                    }

                    break;
                }
                case EmailType.PurchaseOrderCancellation:
                {
                    emailType = EmailType.PurchaseOrderCancellation.ToLocalizedString();
                    supplierName = $"{order.CancelledByFullName} ({order.CancelledEmail})";
                    break;
                }
            }

            #region Notes

            // Customisable fields
            order.Attributes.Load(true);
            // Attributes are loaded, including their definitions, before this check. With none,
            // the heading in body is dropped entirely.
            if (order.Attributes != null && order.Attributes.Count() > 0)
            {
                foreach (var attribute in order.Attributes)
                {
                    attribute.Values.Load();

                    var value = attribute.Values.FirstOrDefault();
                    // An attribute is listed if it is active or if it still holds a value, so an
                    // inactive attribute that has data still appears. An active attribute without
                    // data shows an empty value.
                    if (attribute.IsActive || value != null)
                    {
                        if (value != null)
                        {
                            value.AttributeDefinition = attribute.Definition; // So we don't make a duplicate SQL query
                            var displayValue = GetDisplayValue(attribute, value);
                            // "{nl}" in the line template becomes a real newline before
                            // formatting. {0} receives the attribute's localization key and {1}
                            // its display value, which GetDisplayValue has already encoded where
                            // needed.
                            body +=
                                string.Format(
                                    emailPOCustomFieldMessageBodyFormat.Replace("{nl}", Environment.NewLine),
                                    attribute.LocalizationKey, displayValue);
                        }
                        else
                            body +=
                                string.Format(
                                    emailPOCustomFieldMessageBodyFormat.Replace("{nl}", Environment.NewLine),
                                    attribute.LocalizationKey, string.Empty);
                    }
                }
            }
            else
            {
                body = string.Empty;
            }

            #endregion

            #region Items

            var items = string.Empty;

            // Unit prices use the dedicated unit-price format when one is configured and otherwise
            // fall back to the general decimal format. Quantities use their own format.
            var settings = ShConfigurationManager.Instance.Formatting;
            var decimalFormat = string.IsNullOrEmpty(settings.UnitPriceDecimalFormat)
                ? settings.DecimalFormat
                : settings.UnitPriceDecimalFormat;

            if (order.OrderItems != null)
            {
                var counter = 0;
                foreach (PurchaseRequestOrderItem item in order.OrderItems)
                {
                    // Despite its name, this collects the item's custom-attribute rows. It opens
                    // with an outer "<tr>" that is closed after the loop.
                    var nonCustomizableFields = string.Empty;
                    nonCustomizableFields = "<tr>";
                    var token = string.Empty;
                    var valueToken = string.Empty;
                    counter++;
                    // Active attributes are laid out four to a row: one header row (token) and one
                    // value row (valueToken), which are flushed into the result when a row fills
                    // or the last attribute is reached.
                    if (item.Attributes != null &&
                        (item.Attributes.Where(x => x.IsActive).Count() > 0))
                    {
                        valueToken = "<tr>";
                        token = "<tr>";
                        var customCounter = 0;

                        // Example with 6 active attributes: attributes 1 to 4 fill the first pair
                        // of rows, which is flushed at 4. Attributes 5 and 6 start a new pair,
                        // which is flushed at 6 because 6 equals the active count.
                        foreach (var attribute in item.Attributes.Where(x => x.IsActive))
                        {
                            customCounter++;
                            attribute.Values.Load();

                            var value = attribute.Values.FirstOrDefault();
                            if (value != null)
                            {
                                value.AttributeDefinition = attribute.Definition; // So we don't make a duplicate SQL query
                                var displayValue = GetDisplayValue(attribute, value);
                                token += "<th colspan='2' width='25%' style='line-height:120%;color:#000;background:#CCC;font-size:12px;text-align:center;border:1px solid #333;'>" +
                                         attribute.LocalizationKey + "</th>";
                                valueToken +=
                                    "<td colspan='2' width='25%' style='width:100px;padding: 3px 3px 2px 3px;border-bottom:solid 1px black;line-height:120%;color:#000;text-align:center;font-size:13px;";
                                // A left border goes on the first cell of each row of four:
                                // counters 1, 5, 9 and so on, since (counter - 1) % 4 == 0.
                                if (customCounter == 1 || ((customCounter - 1) % 4 == 0))
                                    valueToken += "border-left:solid 1px black;";
                                // A right border goes on the fourth cell of a row or on the last
                                // attribute overall. With 6 attributes that is counters 4 and 6.
                                if (customCounter == item.Attributes.Where(x => x.IsActive).Count() ||
                                    (customCounter % 4 == 0)) valueToken += "border-right:solid 1px black;";
                                valueToken += "'>" +
                                              displayValue + "</td>";
                            }
                            else
                            {
                                valueToken +=
                                    "<td colspan='2' width='25%' style='width:100px;padding: 3px 3px 2px 3px;border-bottom:solid 1px black;line-height:120%;color:#000;text-align:center;font-size:13px;";
                                if (customCounter == 1 || ((customCounter - 1) % 4 == 0))
                                    valueToken += "border-left:solid 1px black;";
                                if (customCounter == item.Attributes.Where(x => x.IsActive).Count() ||
                                    (customCounter % 4 == 0)) valueToken += "border-right:solid 1px black;";
                                // A non-breaking space keeps an empty value cell from collapsing
                                // while it keeps the same borders as a filled cell.
                                valueToken += "'>&nbsp;</td>";
                                token += "<th colspan='2' width='25%' style='line-height:120%;color:#000;background:#CCC;font-size:12px;text-align:center;border:1px solid #333;'>" +
                                         attribute.LocalizationKey + "</th>";
                            }

                            // The same test as the right-border rule: a completed header and value
                            // row pair is appended, and both builders restart with a fresh "<tr>".
                            if (customCounter == item.Attributes.Where(x => x.IsActive).Count() ||
                                (customCounter % 4) == 0)
                            {
                                token += "</tr>";
                                valueToken += "</tr>";
                                nonCustomizableFields = nonCustomizableFields + token + valueToken;
                                valueToken = "<tr>";
                                token = "<tr>";
                            }
                        }

                        nonCustomizableFields += "</tr>";
                    }

                    // The item template is looked up for each item, not once before the loop.
                    var emailPOItemMessageFormat = Local.GetString(LocalizedResources.Group.Email,
                        string.Format(PURCHASE_ORDER_ITEM_MESSAGE_FORMAT, "Message_Body"));

                    // Template arguments: {0} description, {1} code, {2} charge-to, {3} quantity,
                    // {4} unit price, {5} discount, {6} total, {7} unit-of-measure cell (only when
                    // that setting is on), {8} attribute rows (only when there are active
                    // attributes), {9} an empty string.
                    items += string.Format(
                        emailPOItemMessageFormat,
                        WebUtility.HtmlEncode(item.Description),
                        WebUtility.HtmlEncode(item.Code),
                        WebUtility.HtmlEncode(item.ChargeToName),
                        item.Quantity.ConvertToFormatedNumberAtViewPage(settings.QuantityDecimalFormat),
                        item.Price.ConvertToFormatedNumberAtViewPage(decimalFormat),
                        item.Discount.ConvertToFormatedNumberAtViewPage(),
                        item.Total.ConvertToFormatedNumberAtViewPage(),
                        PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled
                            ? "<td style='font-size:13px;text-align:center; width:50px; border-bottom: solid 1px black;border-top: solid 1px black;  '>" +
                              WebUtility.HtmlEncode(item.UnitOfMeasure) + "</td>"
                            : "",
                        item.Attributes == null ||
                        (item.Attributes.Where(x => x.IsActive).Count() <= 0)
                            ? ""
                            : nonCustomizableFields,
                        ""); // Dummy
                }
            }

            #endregion

            #region Format

            // "{nl}" markers become newlines before formatting. The template's placeholders must
            // match the 36 arguments by position, so adding or moving one means changing both the
            // template and this call.
            emailPOMessageFormat = emailPOMessageFormat.Replace("{nl}", Environment.NewLine);
            // Position guide: 0 to 4 are title, url, link text, button url and button text. 5 to 9
            // are requestor, type name, person, department and code. 10 to 23 are company,
            // supplier fields, delivery fields and terms. 24 to 35 are currency symbol, rate
            // label, rate, comments, rejection notes, items, total, code label, extra comments,
            // UoM header, custom fields and approval label.
            emailPOMessageFormat = string.Format(emailPOMessageFormat, title, url, linkText, quickButtonUrl,
                quickButtonText, purchaseOrderRequestorName, emailType, WebUtility.HtmlEncode(supplierName),
                WebUtility.HtmlEncode(order.DepartmentName),
                order.EditRevisionNumber == 0
                    ? code
                    : string.Format(
                        Local.GetString(LocalizedResources.Group.Email, STOCK_REQUISITION_ADD_VERSION_NUMBER), code,
                        order.EditRevisionNumber),
                order.Company == null ? string.Empty : WebUtility.HtmlEncode(order.Company.Name), WebUtility.HtmlEncode(order.SupplierName), WebUtility.HtmlEncode(order.SupplierPhone),
                string.IsNullOrEmpty(order.SupplierAddress)
                    ? string.Empty
                    : WebUtility.HtmlEncode(order.SupplierAddress).Replace("\r\n", "<br/>"),
                WebUtility.HtmlEncode(order.SupplierEmail), WebUtility.HtmlEncode(order.SupplierFAO), string.Empty, string.IsNullOrEmpty(order.SupplierComments)
                    ? string.Empty
                    : WebUtility.HtmlEncode(order.SupplierComments).Replace("\r\n", "<br/>"), WebUtility.HtmlEncode(order.DeliveryName), WebUtility.HtmlEncode(order.DeliveryPhone),
                string.IsNullOrEmpty(order.DeliveryAddress)
                    ? string.Empty
                    : WebUtility.HtmlEncode(order.DeliveryAddress).Replace("\r\n", "<br/>"), order.DeliveryPaidBy.ToLocalizedString(),
                order.DeliveryDate.ToString(DateFormat), WebUtility.HtmlEncode(order.Terms), order.OrderCurrency.Symbol,
                order.OrderCurrencyId != order.BaseCurrencyId ? "Rate" : string.Empty, order.OrderCurrencyId != order.BaseCurrencyId ? order.CurrencyConvRate.ConvertToFormatedNumberAtViewPage() : string.Empty,
                string.IsNullOrEmpty(order.Comments) ? string.Empty : WebUtility.HtmlEncode(order.Comments).Replace("\r\n", "<br/>"),
                string.IsNullOrEmpty(rejectionNotes) ? rejectionNotes : rejectionNotes.Replace("\r\n", "<br/>"), items,
                order.OrderCurrency.Symbol + order.OrderTotal.ConvertToFormatedNumberAtViewPage(), codeLabel,
                commentsText,
                PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled
                    ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit of Meas.</th>"
                    : "",
                body,
                approvalLabel);

            #endregion

            return emailPOMessageFormat;
        }

        /// <summary>
        /// Chooses a rendering by the runtime type of the typed value: dates use DateFormat,
        /// booleans use the shared switch_true and switch_false strings, hyperlinks become encoded
        /// anchors, decimals use number formatting, and anything else is HTML-encoded text. A null
        /// value ends up as an empty string.
        /// </summary>
        private static string GetDisplayValue(ShAttribute attribute, ShAttributeValue attributeValue)
        {
            string displayValue;
            var value = attributeValue.TypedValue.ValueFromObject();
            // The type check precedes the cast, and the cast happens only after a non-null check.
            // A nullable date with no value falls through to the final branch, which yields an
            // empty string.
            if (value != null && attributeValue.TypedValue.GetType() == typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueNullableDateTime) && ((DateTime?) value).HasValue)
            {
                displayValue = ((DateTime) value).ToString(DateFormat);
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueNullableBoolean) && ((bool?) value).HasValue)
            {
                bool checkedValue = (bool) value;
                if (checkedValue)
                {
                    displayValue = Local.GetString("Shared", "switch_true");
                }
                else
                {
                    displayValue = Local.GetString("Shared", "switch_false");
                }
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueHyperlink))
            {
                // The same encoded text serves as both href and link text. Blank links are left as
                // they are and not wrapped.
                displayValue = value.ToString();
                if (!string.IsNullOrWhiteSpace(displayValue))
                {
                    var encodedLink = WebUtility.HtmlEncode(displayValue);
                    displayValue = $"<a target='_blank' href='{encodedLink}'>{encodedLink}</a>";
                }
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(VelneNix.Shared.BusinessLayer.Attributes.TypedValues.AttributeTypedValueNullableDecimal))
            {
                // The string check guards against a value whose text form is empty. Otherwise the
                // boxed value is unboxed as a decimal and formatted.
                if (value != null && value.ToString() != string.Empty)
                    displayValue = ((decimal) value).ConvertToFormatedNumberAtViewPage();
                else
                    displayValue = string.Empty;
            }
            else
            {
                displayValue = WebUtility.HtmlEncode(value?.ToString() ?? string.Empty);
            }

            // For drop-down lists, a non-empty rendered value is replaced by the value's encoded
            // display name. An empty value stays empty.
            if (attribute.DataType == VelneNix.Shared.BusinessLayer.Attributes.Enums.AttributeDataType.DropDownList && !string.IsNullOrEmpty(displayValue))
            {
                displayValue = WebUtility.HtmlEncode(attributeValue.DisplayName);
            }

            return displayValue;
        }

        /// <summary>
        /// Starts from the "{type}_Message_Subject" template and fills its placeholders per type.
        /// Each template must accept the arguments its case passes, for example name, total and
        /// currency code for requests and rejections.
        /// </summary>
        protected override string CreateSubject()
        {
            string subject = Local.GetString(LocalizedResources.Group.Email, $"{type}_Message_Subject");
            switch (type)
            {
                case EmailType.PurchaseOrderRequest:
                {
                    // Amendments swap in the amendment subject template but pass it the same three
                    // arguments: the current user's first and last name, the formatted total and
                    // the currency code.
                    if (order.AmendmentById.HasValue)
                    {
                        subject = Local.GetString(LocalizedResources.Group.Email,
                            "PurchaseOrderAmendmentRequest_Message_Subject");
                        subject = string.Format(subject, $"{currentUser.FirstName} {currentUser.LastName}",
                            order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.ThreeLetterCode);
                    }
                    else
                    {
                        subject = string.Format(subject, $"{currentUser.FirstName} {currentUser.LastName}",
                            order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.ThreeLetterCode);
                    }

                    break;
                }
                case EmailType.PurchaseOrderAuthorisation:
                {
                    subject = string.Format(subject, order.OrderNumber, order.SupplierName);
                    break;
                }
                case EmailType.PurchaseOrderApproval:
                {
                    subject = string.Format(subject, order.RequisitionNumber, order.SupplierName);
                    break;
                }
                case EmailType.PurchaseOrderRequestNotify:
                {
                    subject = string.Format(subject, order.ForwardToFullName,
                        order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.ThreeLetterCode);
                    break;
                }
                case EmailType.AutomaticApprovalError:
                {
                    // The two error types pass the currency's Name rather than its three-letter
                    // code used by the other total-bearing subjects.
                    subject = string.Format(subject, order.ForwardToFullName,
                        order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.Name);
                    break;
                }
                case EmailType.ApprovalOutOfTheOfficeError:
                {
                    subject = string.Format(subject, order.ForwardToFullName,
                        order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.Name);
                    break;
                }
                case EmailType.PurchaseOrderRejection:
                {
                    subject = string.Format(subject, order.RejectedByFullName,
                        order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.ThreeLetterCode);
                    break;
                }
                case EmailType.PurchaseOrderSentBackToRequester:
                {
                    subject = string.Format(subject, order.AmendmentByFullName,
                        order.OrderTotal.ConvertToFormatedNumberAtViewPage(), order.OrderCurrency.ThreeLetterCode);
                    break;
                }
                case EmailType.PurchaseOrderCancellation:
                {
                    // Falls back to the requisition number while no PO number exists, matching the
                    // code choice in the body.
                    subject = string.Format(subject,
                        string.IsNullOrEmpty(order.OrderNumber) ? order.RequisitionNumber : order.OrderNumber,
                        order.CancelledByFullName);
                    break;
                }
                // The four supplier notifications all fill their templates with the PO number and
                // the supplier name.
                case EmailType.SupplierAcceptedPOSentByMe:
                {
                    subject = string.Format(subject, order.OrderNumber,
                        order.SupplierName);
                    break;
                }
                case EmailType.SupplierRejectedPOSentByMe:
                {
                    subject = string.Format(subject, order.OrderNumber,
                        order.SupplierName);
                    break;
                }
                case EmailType.SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe:
                {
                    subject = string.Format(subject, order.OrderNumber,
                        order.SupplierName);
                    break;
                }
                case EmailType.SupplierAddedCommentToThePOSentByMe:
                {
                    subject = string.Format(subject, order.OrderNumber,
                        order.SupplierName);
                    break;
                }
            }

            return subject;
        }

        /// <summary>
        /// Loads the order and the related objects that CreateBody and CreateSubject read (items,
        /// company, terms, currency), then returns an email whose To, Cc, Bcc and attachments come
        /// from the caller.
        /// </summary>
        public static PurchaseOrderEmail Create(int purchaseOrderId, EmailType type, string asProxyOf = null,
            string comments = null, string rejectionComments = null,
            ApprovalRule.ApprovalRuleType approvalType = ApprovalRule.ApprovalRuleType.Generic, IList<MailAddress> to = null,
            IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null,
            List<FileMetadata> attachments = null, string forwardedTo = null)
        {
            var order = new PurchaseRequestOrder(purchaseOrderId);
            order.Load();
            order.OrderItems.Load();
            order.Company.Load();
            order.Term.Load();
            order.OrderCurrency.Load();

            //Reply to
            replyTo = new List<MailAddress>();
            // The reply-to address follows the person responsible for the event: the current user
            // for requests and approvals, the authoriser, the requester for notify and error
            // emails, the rejecter, the amender or the canceller.
            switch (type)
            {
                case EmailType.PurchaseOrderRequest:
                    // MailAddress throws if given a null, empty or malformed address, so the
                    // chosen email must be present for this type.
                    replyTo.Add(new MailAddress(User.CurrentUser.Email));
                    break;
                case EmailType.PurchaseOrderAuthorisation:
                    replyTo.Add(new MailAddress(order.AuthorizedEmail));
                    break;
                case EmailType.PurchaseOrderApproval:
                    replyTo.Add(new MailAddress(User.CurrentUser.Email));
                    break;
                case EmailType.PurchaseOrderRequestNotify:
                case EmailType.AutomaticApprovalError:
                case EmailType.ApprovalOutOfTheOfficeError:
                    replyTo.Add(new MailAddress(order.RequestedEmail));
                    break;
                case EmailType.PurchaseOrderRejection:
                    replyTo.Add(new MailAddress(order.RejectedByEmail));
                    break;
                case EmailType.PurchaseOrderSentBackToRequester:
                    replyTo.Add(new MailAddress(order.AmendmentByEmail));
                    break;
                case EmailType.PurchaseOrderCancellation:
                    replyTo.Add(new MailAddress(order.CancelledEmail));
                    break;
                default:
                    // Supplier notification types get no reply-to list at all.
                    replyTo = null;
                    break;
            }

            // The current user becomes the email's user and supplies the name used in the request
            // subject.
            var email = new PurchaseOrderEmail(order, User.CurrentUser, type, asProxyOf, comments, rejectionComments,
                approvalType, forwardedTo)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            // From
            if (Company.MainCompany.EmailSenderTypeForNotifications ==
                Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress,
                    User.CurrentUser.FullName);
            }
            else
            {
                email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }

            return email;
        }
    }
}
