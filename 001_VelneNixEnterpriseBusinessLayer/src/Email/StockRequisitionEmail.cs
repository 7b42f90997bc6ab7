/*
 * Builds the localized HTML subject and body of a stock requisition workflow email, such as a
 * request, authorisation, rejection, cancellation or notification. Create loads the requisition
 * with its company, locations and items, chooses a reply-to and a sender, and returns a configured
 * instance. The constructor stores the requisition, acting user, email type and optional texts in
 * fields that CreateSubject and CreateBody then read. Both overrides build resource keys in the
 * "Email" set from the enum member name plus fixed suffixes, then fill the localized templates
 * with positional arguments. Every value that comes from the requisition or from a user is passed
 * through Html before it enters the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Email.Base;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using _ = VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Net;
using System.Net.Mail;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.StorageManagers.Base;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// One instance describes one email for one requisition and one EmailType, and keeps no other
    /// state between calls.
    /// </summary>
    public class StockRequisitionEmail : ShEmailBase
    {
        #region Constants

        /// <summary>
        /// Resource key names and formats, resolved through _.Local.GetString("Email", key);
        /// changing any value changes which localized text is looked up.
        /// </summary>
        private const string PURCHASE_ORDER_NOTIFICATION_MESSAGE_FORMAT = "PurchaseOrderNotification_{0}";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        /// <summary>
        /// Appended to a key part, so MESSAGE_TITLE becomes "Message_LabelTitlePending", and for a
        /// request the full key is "StockRequisitionRequest_Message_LabelTitlePending".
        /// </summary>
        private const string PENDING_SUFFIX = "Pending";
        #region StockRequisition
        /// <summary>
        /// {0} takes the requisition type name and {1} a suffix: type Personal with "Message_Body"
        /// gives the key "StockRequisitionPersonal_Message_Body".
        /// </summary>
        private const string STOCK_REQUISITION_MESSAGE_FORMAT = "StockRequisition{0}_{1}";
        private const string STOCK_REQUISITION_NOTIFICATION_FORMAT = "StockRequisition{0}Notification_{1}";
        private const string STOCK_REQUISITION_ITEM_MESSAGE_FORMAT = "StockRequisitionItem_{0}";
        private const string STOCK_REQUISITION_RETURN_ITEM_MESSAGE_FORMAT = "StockRequisitionReturnItem_{0}";
        private const string STOCK_REQUISITION_INSTANCE_MESSAGE_FORMAT = "StockRequisitionInstance_{0}";
        private const string STOCK_REQUISITION_INSTANCE_HEADER_MESSAGE_FORMAT = "StockRequisitionInstanceHeader_{0}";
        private const string STOCK_REQUISITION_REQ_NUMBER = "StockRequisitionNumber_EmailLabel";
        private const string STOCK_REQUISITION_REJECTIONNOTES_LABEL_FORMAT = "StockRequisitionRejectionNotes_{0}";
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";

        #endregion StockRequisition

        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";

        private const string PURCHASE_ORDER_REJECTIONNOTES_LABEL_FORMAT = "PurchaseOrderRejectionNotes_{0}";

        #endregion Constants

        #region Enumerators

        /// <summary>
        /// Member names are used through ToString as resource key prefixes (for example
        /// "StockRequisitionRejection_Message_Subject"), so renaming a member needs matching
        /// resource entries.
        /// </summary>
        public enum EmailType
        {
            /// <summary>
            /// Email relacionado con peticiones.
            /// </summary>
            StockRequisitionRequest,

            /// <summary>
            /// Email relacionado con aprobaciones.
            /// </summary>
            StockRequisitionAuthorisation,

            /// <summary>
            /// Email relacionado con autorización.
            /// </summary>
            StockRequisitionApproval,

            /// <summary>
            /// Email relacionado con la notificación de petición para el Asignado.
            /// </summary>
            StockRequisitionRequestNotify,

            /// <summary>
            /// Email relacionado con rechazos.
            /// </summary>
            StockRequisitionRejection,

            /// <summary>
            /// Email relacionado con cancelaciones.
            /// </summary>
            StockRequisitionCancellation,

            /// <summary>
            /// Email relacionado con notificaciones a transportistas.
            /// </summary>
            StockRequisitionNotification,

            /// <summary>
            /// Email relacionado con los errores que pueden ocurrir estando el supervisor sustituto con el AutoApproval activado y estando fuera de la oficina.
            /// </summary>
            StockRequisitionApprovalOutOfTheOfficeError,

            /// <summary>
            /// Email relacionado con los errores que puden ocurrir y tener un efecto negativo en el AutoApproval.
            /// </summary>
            StockRequisitionAutomaticApprovalError
        }

        #endregion Enumerators

        #region Fields

        /// <summary>
        /// When null the plain title is used; otherwise the "AsProxyOf" title and link variants are
        /// formatted with this encoded name.
        /// </summary>
        private string asProxyOf;
        private StockRequisition requisition;
        private IUser currentUser;
        private string comments;
        private string rejectionComments;
        private EmailType type;
        /// <summary>
        /// Used only as a path segment of the quick approval link for request emails.
        /// </summary>
        private string forwarderdTo;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Every optional text defaults to null, and the body treats null as empty output.
        /// requisition must be non-null, because its ids are read here.
        /// </summary>
        public StockRequisitionEmail(StockRequisition requisition, IUser user, EmailType type, string asProxyOf = null, string comments = null, string rejectionComments = null, string forwarderdTo = null)
        {
            this.requisition = requisition;
            this.asProxyOf = asProxyOf;
            this.comments = comments;
            this.rejectionComments = rejectionComments;
            this.currentUser = user;
            this.type = type;
            this.forwarderdTo = forwarderdTo;

            // An edited copy is tied to its parent: EditParentId is used when it has a value,
            // otherwise the requisition's own Id.
            EntityId = requisition.EditParentId ?? requisition.Id;
            EntityTypeId = (int)Base.EntityType.StockRequisition;
        }

        #endregion Constructors

        #region Private

        /// <summary>
        /// Creates the email body to send
        /// </summary>
        protected override string CreateBody()
        {
            // Title and link text start from the generic per-type keys; the switch below may
            // replace them with Pending variants.
            string mailTitle = string.Empty;
            string linkText = string.Empty;

            if (asProxyOf == null)
            {
                // For example, type StockRequisitionCancellation gives the key
                // "StockRequisitionCancellation_Message_LabelTitle".
                mailTitle = _.Local.GetString("Email", string.Format("{0}_{1}", type.ToString(), MESSAGE_TITLE));
            }
            else
            {
                // The proxy title template takes the encoded proxy name as its {0}.
                mailTitle = String.Format(_.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_TITLE_AS_PROXY_OF)), Html(asProxyOf));
            }


            // The link text has no proxy variant here, except in the Pending request case below.
            linkText = _.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_LINK_TEXT));
            // The body template is chosen by requisition type, not by email type. It is filled at
            // the end with 23 positional arguments, {0} to {22}.
            string messageBody = _.Local.GetString("Email", String.Format(STOCK_REQUISITION_MESSAGE_FORMAT, requisition.Type.ToString(), "Message_Body"));

            // These fill template slots {6}, {7} and {16}: an action label, the "Name (address)"
            // of the person who acted, and rejection notes. They stay empty for email types the
            // switch does not handle.
            string email = string.Empty;
            string email2 = string.Empty;
            string email3 = string.Empty;

            string requestedby = string.Format("{0} ({1})", Html(requisition.RequestedByFullName), Html(requisition.RequestedEmail));

            string requisitionNumber = Html(requisition.RequisitionNumber);
            string requisitionNumberText = _.Local.GetString("Email", STOCK_REQUISITION_REQ_NUMBER);

            string url = requisition.Url;

            // The text is encoded before CRLF is turned into <br/>. In the other order the
            // inserted tags would be escaped and show as literal text.
            string comments = string.IsNullOrEmpty(this.comments) ? string.Empty : Html(this.comments).Replace("\r\n", "<br/>");

            string quickActionLinkNoText = string.Empty;
            string quickActionLink = string.Empty;
            // Only the cases listed change labels. StockRequisitionApproval and
            // StockRequisitionNotification keep the defaults set above.
            switch (type)
            {
                case EmailType.StockRequisitionRequest:
                    // A request for a pending edit uses the Pending title and link keys instead of
                    // the generic ones.
                    if (requisition.EditStatus == StockRequisition.StockRequisitionEditStatus.Pending)
                    {
                        mailTitle = _.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_TITLE + PENDING_SUFFIX));

                        if (asProxyOf == null)
                        {
                            linkText = linkText = _.Local.GetString("Email", string.Format("{0}_{1}", type.ToString(), MESSAGE_LINK_TEXT + PENDING_SUFFIX));
                        }
                        else
                        {
                            linkText = linkText = string.Format(_.Local.GetString("Email", string.Format("{0}_{1}", type.ToString(), MESSAGE_LINK_TEXT_AS_PROXY_OF + PENDING_SUFFIX)), Html(asProxyOf));
                        }
                    }

                    // With quick approval on, the link reads
                    // RootUrl/Login/ActionLogin/{forwarderdTo}/3/{Id}. For example, forwarderdTo
                    // "abc" and Id 42 end in "/Login/ActionLogin/abc/3/42". When it is off, both
                    // quick action slots stay empty.
                    if (PcApplicationSettings.Instance.ApplicationSettings.IsQuickApprovalEnabled)
                    {
                        quickActionLink = string.Format("{0}/Login/ActionLogin/{1}/3/{2}", ShConfigurationManager.Instance.General.RootUrl, forwarderdTo, requisition.Id);
                        quickActionLinkNoText = _.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_QUICKACTION_LINK_TEXT));
                    }
                    break;

                case EmailType.StockRequisitionAuthorisation:
                    // The label comes from the ToLocalizedString extension on the enum value.
                    email = type.ToLocalizedString();
                    email2 = string.Format("{0} ({1})", Html(requisition.AuthorizedByFullName), Html(requisition.AuthorizedEmail));
                    break;

                case EmailType.StockRequisitionRequestNotify:
                    email = type.ToLocalizedString();
                    email2 = string.Format("{0} ({1})", Html(requisition.ForwardToFullName), Html(requisition.ForwardToEmail));

                    if (requisition.EditStatus == StockRequisition.StockRequisitionEditStatus.Pending)
                    {
                        mailTitle = _.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_TITLE + PENDING_SUFFIX));
                    }
                    break;

                case EmailType.StockRequisitionAutomaticApprovalError:
                    // This error email reuses the RequestNotify label, so it shows the same
                    // wording as an ordinary forward notification.
                    email = EmailType.StockRequisitionRequestNotify.ToLocalizedString();
                    email2 = string.Format("{0} ({1})", Html(requisition.ForwardToFullName), Html(requisition.ForwardToEmail));

                    if (requisition.EditStatus == StockRequisition.StockRequisitionEditStatus.Pending)
                    {
                        mailTitle = _.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_TITLE + PENDING_SUFFIX));
                    }
                    break;

                case EmailType.StockRequisitionApprovalOutOfTheOfficeError:
                    // Same layout as the automatic approval error: the RequestNotify label, the
                    // forwarded-to person, and the Pending title when the edit is pending.
                    email = EmailType.StockRequisitionRequestNotify.ToLocalizedString();
                    email2 = string.Format("{0} ({1})", Html(requisition.ForwardToFullName), Html(requisition.ForwardToEmail));

                    if (requisition.EditStatus == StockRequisition.StockRequisitionEditStatus.Pending)
                    {
                        mailTitle = _.Local.GetString("Email", String.Format("{0}_{1}", type.ToString(), MESSAGE_TITLE + PENDING_SUFFIX));
                    }
                    break;

                case EmailType.StockRequisitionRejection:
                    email = type.ToLocalizedString();
                    email2 = string.Format("{0} ({1})", Html(requisition.RejectedByFullName), Html(requisition.RejectedByEmail));
                    // The label template receives the encoded rejection notes. If
                    // rejectionComments is null, Html returns null and string.Format writes
                    // nothing for that argument.
                    email3 = string.Format(_.Local.GetString("Email", String.Format(STOCK_REQUISITION_REJECTIONNOTES_LABEL_FORMAT, "Message_Label")), Html(rejectionComments));
                    break;

                case EmailType.StockRequisitionCancellation:
                    email = type.ToLocalizedString();
                    email2 = string.Format("{0} ({1})", Html(requisition.CancelledByFullName), Html(requisition.CancelledEmail));
                    break;
            }

            string productsHtml = string.Empty;

            // Personal, Department and Location2Location requisitions get an extra Comment column
            // per item, and a matching header in slot {22}.
            bool isBatch = (requisition.Type == StockRequisition.StockRequisitionType.Personal ||
                requisition.Type == StockRequisition.StockRequisitionType.Department ||
                requisition.Type == StockRequisition.StockRequisitionType.Location2Location);

            // With no loaded item collection, productsHtml stays empty and the table slot {17} is
            // blank.
            if (requisition.RequisitionItems != null)
            {
                string uomStyle = string.Empty;
                string commentStyle = string.Empty;

                string imageStyle = string.Empty;

                // The right border goes on the rightmost optional column: the unit cell for
                // non-batch types with units on, or the comment cell for batch types. When neither
                // cell is present, item argument {7} supplies the border style instead.
                if (PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled && !isBatch)
                {
                    uomStyle = "border-right:solid 1px black;";
                }
                if (isBatch)
                {
                    commentStyle = "border-right:solid 1px black;";
                }

                string messageItemFormat;

                // Return and goods intake types use a separate row template. It has two more
                // slots, for the batch expiry cell and the instance block.
                if (requisition.Type == StockRequisition.StockRequisitionType.PersonalReturn || requisition.Type == StockRequisition.StockRequisitionType.DepartmentReturn
                    || requisition.Type == StockRequisition.StockRequisitionType.GoodsIntake)
                    messageItemFormat = string.Format(STOCK_REQUISITION_RETURN_ITEM_MESSAGE_FORMAT, "Message_Body");
                else
                    messageItemFormat = string.Format(STOCK_REQUISITION_ITEM_MESSAGE_FORMAT, "Message_Body");


                // Each item appends one formatted row to productsHtml, in collection order.
                foreach (StockRequisitionItem item in requisition.RequisitionItems)
                {

                    string instanceHeader = string.Empty, instancesInfo = string.Empty;

                    // For return and intake types, distributions, their details and each
                    // instance's info are loaded before they are read, so the row can list the
                    // individual stock item instances.
                    if (requisition.Type == StockRequisition.StockRequisitionType.PersonalReturn || requisition.Type == StockRequisition.StockRequisitionType.DepartmentReturn ||
                        requisition.Type == StockRequisition.StockRequisitionType.GoodsIntake)
                    {
                        item.Distributions.Load();

                        string distributionBatchExpirationDate = string.Empty;
                        foreach (StockRequisitionItemDistribution itemDistribution in item.Distributions)
                        {
                            // This is reassigned for each distribution, so the expiry cell shows
                            // the date of the last distribution, or is empty when there are none
                            // or the date is null.
                            distributionBatchExpirationDate = itemDistribution.BatchExpirationDate.HasValue ? itemDistribution.BatchExpirationDate.Value.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat) : "";
                            itemDistribution.DistributionDetails.Load();
                            foreach (var itemDistributionDetail in itemDistribution.DistributionDetails)
                            {
                                itemDistributionDetail.StockItemInstanceInfo.Load();
                                string serviceDate = itemDistributionDetail.StockItemInstanceInfo.ServiceDate.HasValue ? itemDistributionDetail.StockItemInstanceInfo.ServiceDate.Value.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat) : "";
                                // Each instance adds one row of identifier, service date and
                                // information. Dates use the configured table date format.
                                instancesInfo = instancesInfo + string.Format(_.Local.GetString("Email",
                                    string.Format(STOCK_REQUISITION_INSTANCE_MESSAGE_FORMAT, "Message_Body")),
                                    Html(itemDistributionDetail.StockItemInstanceInfo.Identifier),
                                    serviceDate,
                                    Html(itemDistributionDetail.StockItemInstanceInfo.Information));
                            }
                        }
                        // The instance header block is added only when at least one instance row
                        // was produced.
                        if (instancesInfo != string.Empty)
                        {
                            instanceHeader = instanceHeader + string.Format(_.Local.GetString("Email",
                                string.Format(STOCK_REQUISITION_INSTANCE_HEADER_MESSAGE_FORMAT, "Message_Body")), instancesInfo);
                        }
                        // Return row arguments: {0} name, {1} formatted quantity, {2} unit cell,
                        // {3} image style, {4} maker, {5} account, {6} comment cell, {7} border
                        // style, {8} expiry cell, {9} instance block.
                        productsHtml += String.Format(_.Local.GetString("Email", messageItemFormat),
                            Html(item.Name),
                            item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                            PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? string.Format("<td style='width:50px'>{0}</td>", Html(item.UnitOfMeasure)) : string.Empty,
                            imageStyle,
                            Html(item.ItemMakerName),
                            Html(item.ItemAccountName),
                            isBatch ? string.Format("<td style='width:50px'>{0}</td>", Html(item.Comment)) : string.Empty,
                            (!PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled && !isBatch) ? "border-right:solid 1px black;" : string.Empty,
                            string.Format("<td style='width:50px;border-right:solid 1px black;'>{0}</td>", distributionBatchExpirationDate),
                            instanceHeader);
                    }
                    else
                    {
                        // Non-return rows use nine arguments. Their unit and comment cells carry a
                        // bottom border plus the right-border style chosen above.
                        productsHtml += String.Format(_.Local.GetString("Email", messageItemFormat),
                            Html(item.Name),
                            item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                            PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? string.Format("<td style='width:50px; border-bottom: solid 1px black;{1}'>{0}</td>", Html(item.UnitOfMeasure), uomStyle) : string.Empty,
                            imageStyle,
                            Html(item.ItemMakerName),
                            Html(item.ItemAccountName),
                            isBatch ? string.Format("<td style='width:50px; border-bottom: solid 1px black;{1}'>{0}</td>", Html(item.Comment), commentStyle) : string.Empty,
                            (!PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled && !isBatch) ? "border-right:solid 1px black;" : string.Empty,
                            instancesInfo
                            );
                    }
                }
            }

            // "{nl}" tokens in the stored template become real newlines before formatting.
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);
            // A revision of 0 shows the plain requisition number. Otherwise the version label
            // template gets the number and the revision, for example number "SR-10" and revision
            // 2.
            messageBody = string.Format(messageBody, mailTitle, url, linkText, quickActionLink, quickActionLinkNoText, requestedby, email, email2, Html(requisition.DepartmentName),
               requisition.EditRevisionNumber == 0 ? requisitionNumber : string.Format(_.Local.GetString("Email", STOCK_REQUISITION_ADD_VERSION_NUMBER), requisitionNumber, requisition.EditRevisionNumber),
               requisition.Company == null ? string.Empty : Html(requisition.Company.Name), Html(requisition.DeliveryName),
               requisition.DeliveryDate.ToString(DateFormat),
               requisition.DeliveryLocationName == null ? string.Empty : Html(requisition.DeliveryLocationName + Environment.NewLine + requisition.DeliveryLocation.Address).Replace("\r\n", "<br/>"),
               requisition.SupplyLocationName == null ? string.Empty : Html(requisition.SupplyLocationName + Environment.NewLine + requisition.SupplyLocation.Address).Replace("\r\n", "<br/>"),
               Html(requisition.Comments), email3,
               productsHtml, requisitionNumberText,
               PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Unit</th>" : string.Empty,
               Html(requisition.DeliveryAddress), comments,
               isBatch ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Comment</th>" : string.Empty);

            return messageBody;
        }

        /// <summary>
        /// Null stays null. Any other value is turned into a string and then HTML-encoded, so "A
        /// &amp; B" becomes "A &amp;amp; B".
        /// </summary>
        private static string Html(object value)
        {
            return value == null ? null : WebUtility.HtmlEncode(value.ToString());
        }

        /// <summary>
        /// Creates the email subject
        /// </summary>
        protected override string CreateSubject()
        {
            // The key is "<type>_Message_Subject"; each case below fills the placeholders that
            // type's template expects.
            string subject = _.Local.GetString("Email", string.Format("{0}_{1}", type.ToString(), "Message_Subject"));

            switch (type)
            {
                case EmailType.StockRequisitionRequest:
                    // Request subjects name the user sending the email, taken from currentUser,
                    // not from the requisition.
                    subject = string.Format(subject, currentUser.FullName);
                    break;

                case EmailType.StockRequisitionAuthorisation:
                    // Authorisation and approval subjects take the requisition number as {0} and
                    // the supply location name as {1}.
                    subject = string.Format(subject, requisition.RequisitionNumber, requisition.SupplyLocationName);
                    break;

                case EmailType.StockRequisitionApproval:
                    subject = string.Format(subject, requisition.RequisitionNumber, requisition.SupplyLocationName);
                    break;

                case EmailType.StockRequisitionRequestNotify:
                // All three forward-related types share one argument: the forwarded-to person's
                // full name.
                case EmailType.StockRequisitionApprovalOutOfTheOfficeError:
                case EmailType.StockRequisitionAutomaticApprovalError:
                    subject = string.Format(subject, requisition.ForwardToFullName);
                    break;

                case EmailType.StockRequisitionRejection:
                    subject = string.Format(subject, requisition.RejectedByFullName);
                    break;

                case EmailType.StockRequisitionCancellation:
                    subject = string.Format(subject, requisition.RequisitionNumber, requisition.CancelledByFullName);
                    break;

                case EmailType.StockRequisitionNotification:
                    // Notification subjects take the requisition number and the current user's
                    // name.
                    subject = string.Format(subject, requisition.RequisitionNumber, currentUser.FullName);
                    break;
            }

            return subject;
        }

        #endregion Private

        #region Public

        /// <summary>
        /// Loads the requisition by id and builds a ready-to-send email. The optional to, cc, bcc
        /// and attachment lists pass straight through to the instance, and forwardedTo feeds the
        /// quick approval link.
        /// </summary>
        public static StockRequisitionEmail Create(int stockRequisitionId, EmailType type, string asProxyOf = null, string comments = null, string rejectionComments = null,
            IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, string forwardedTo = null)
        {
            var stockRequisition = new StockRequisition(stockRequisitionId);
            // The requisition is loaded first; the company, both locations and the items are
            // loaded only after it, because they hang off the loaded object.
            stockRequisition.Load();
            if (stockRequisition.Company != null)
                stockRequisition.Company.Load();
            // The delivery location is loaded here because the body reads its Address next to the
            // location name.
            if (stockRequisition.DeliveryLocation != null) 
            stockRequisition.DeliveryLocation.Load();
            if (stockRequisition.SupplyLocation != null)
                stockRequisition.SupplyLocation.Load();
            // Items are loaded whether or not the type uses them in the body.
            stockRequisition.RequisitionItems.Load();

            // Reply-to is always built here from the email type, so the replyTo argument's value
            // is replaced.
            replyTo = new List<MailAddress>();

            // Each branch builds a MailAddress, which throws if the stored address is null, empty
            // or badly formed, so Create fails instead of returning an email.
            switch (type)
            {
                case EmailType.StockRequisitionRequest:
                    replyTo.Add(new MailAddress(User.CurrentUser.Email));
                    break;

                case EmailType.StockRequisitionAuthorisation:
                    // Authorisation replies go to the person recorded as authoriser, not to the
                    // user sending the email.
                    replyTo.Add(new MailAddress(stockRequisition.AuthorizedEmail));
                    break;

                case EmailType.StockRequisitionApproval:
                    replyTo.Add(new MailAddress(User.CurrentUser.Email));
                    break;

                case EmailType.StockRequisitionRequestNotify:
                case EmailType.StockRequisitionApprovalOutOfTheOfficeError:
                case EmailType.StockRequisitionAutomaticApprovalError:
                    // Forward notifications and both approval error emails reply to the original
                    // requester.
                    replyTo.Add(new MailAddress(stockRequisition.RequestedEmail));
                    break;
                case EmailType.StockRequisitionRejection:
                    replyTo.Add(new MailAddress(stockRequisition.RejectedByEmail));
                    break;

                case EmailType.StockRequisitionCancellation:
                    replyTo.Add(new MailAddress(stockRequisition.CancelledEmail));
                    break;

                case EmailType.StockRequisitionNotification:
                    // Return notifications reply to the sender. All other notifications reply to
                    // the first To recipient, when there is one (a requisition mailed to addresses
                    // has them as blind copies only).
                    if (stockRequisition.Type == StockRequisition.StockRequisitionType.DepartmentReturn ||
                        stockRequisition.Type == StockRequisition.StockRequisitionType.PersonalReturn)
                    {
                        replyTo.Add(new MailAddress(User.CurrentUser.Email));
                    }
                    else if (to?.FirstOrDefault() != null)
                    {
                        replyTo.Add(new MailAddress(to.First().Address));
                    }
                    
                    break;

                default:
                    replyTo = null;
                    break;
            }

            // The constructor receives User.CurrentUser as the acting user, so request and
            // notification subjects name whoever triggered this call.
            var email = new StockRequisitionEmail(stockRequisition, User.CurrentUser, type, asProxyOf, comments, rejectionComments, forwardedTo)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            // The main company's setting decides the sender address. Either way the display name
            // is the current user's full name.
            if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
            {
                // The configured default address is sent under the current user's name.
                email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, User.CurrentUser.FullName);
            }
            else
            {
                // Otherwise the current user's own address is the sender.
                email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }

            return email;
        }

        #endregion Public
    }
}
