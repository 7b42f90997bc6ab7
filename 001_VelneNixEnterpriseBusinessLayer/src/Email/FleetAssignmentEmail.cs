/*
 * Builds the localized notification email for one fleet assignment: the subject and an HTML body
 * filled from resource templates and the assignment's data. The static Create method loads the
 * assignment and its related company, locations and items, picks the reply-to address and sender
 * for the email type, and passes everything to the constructor. CreateBody and CreateSubject
 * override the base email members and only read the fields the constructor stores. Most resource
 * keys are built from the EmailType member name plus a suffix, so the enum names and the resource
 * keys must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.WebCommon.Extensions;
namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class FleetAssignmentEmail : ShEmailBase
    {
        #region Constantes

        /// <summary>
        /// Suffixes joined to the EmailType name with an underscore, e.g. FleetAssignmentRequest
        /// with this one gives the key "FleetAssignmentRequest_Message_LabelTitle".
        /// </summary>
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        /// <summary>
        /// Added straight onto another suffix, e.g.
        /// "FleetAssignmentRequest_Message_LabelTitlePending".
        /// </summary>
        private const string PENDING_SUFFIX = "Pending";
        /// <summary>
        /// Formatted with "Message_Body" to give "FleetAssignmentItem_Message_Body", the per-item
        /// template used for each assignment item.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ITEM_MESSAGE_FORMAT = "FleetAssignmentItem_{0}";
        private const string FLEET_ASSIGNMENT_REJECTIONNOTES_LABEL_FORMAT = "FleetAssignmentRejectionNotes_{0}";
        private const string FLEET_ASSIGNMENT_ADD_VERSION_NUMBER = "FleetAssignmentAddVersionNumber_EmailLabel";
        private const string FLEET_ASSIGNMENT_ASSIGN_NUMBER = "FleetAssignmentNumber_EmailLabel";

        /// <summary>
        /// Formatted with the assignment's Type and "Message_Body", so each assignment type has its
        /// own body template key, e.g. "Fleet{Type}_Message_Body".
        /// </summary>
        private const string FLEET_ASSIGNMENT_MESSAGE_FORMAT = "Fleet{0}_{1}";
        private const string FLEET_ASSIGNMENT_NOTIFICATION_FORMAT = "Fleet{0}Notification_{1}";
        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
        /// <summary>
        /// These two keys are read from the "Model" resource set rather than "Email";
        /// SpecificNamesForFM chooses between them for body placeholder {19}.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ITEM_IDENTIFIER = "SlFleetAssignmentItem_Identifier_DisplayName";
        private const string FLEET_ASSIGNMENT_ITEM_VIN = "SlFleetAssignmentItem_VIN_DisplayName";
        #endregion

        #region Enums

        /// <summary>
        /// Member names are turned into resource keys through string.Format, so renaming a member
        /// changes which templates are looked up.
        /// </summary>
        public enum EmailType
        {
            FleetAssignmentRequest,
            FleetAssignmentAuthorisation,
            FleetAssignmentApproval,
            FleetAssignmentRequestNotify,
            FleetAssignmentRejection,
            FleetAssignmentCancellation,
            FleetAssignmentNotification,
            FleetAssignmentApprovalOutOfTheOfficeError,
            FleetAssignmentAutomaticApprovalError
        }

        #endregion

        #region Fields

        /// <summary>
        /// A null value selects the plain title; any other value, even an empty string, selects the
        /// "as proxy of" title and is HTML-encoded into it.
        /// </summary>
        private string asProxyOf;
        private FleetAssignment assignment;
        private IUser currentUser;
        private string comments;
        private string rejectionComments;
        private EmailType type;
        /// <summary>
        /// Used only as a path segment of the quick-approval link for FleetAssignmentRequest.
        /// </summary>
        private string forwarderdTo;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores its arguments and loads nothing, so the assignment must already be loaded
        /// with its related objects, as Create does.
        /// </summary>
        public FleetAssignmentEmail(FleetAssignment assignment, IUser user, EmailType type, string asProxyOf = null, string comments = null, string rejectionComments = null, string forwarderdTo = null)
        {
            this.assignment = assignment;
            this.asProxyOf = asProxyOf;
            this.comments = comments;
            this.rejectionComments = rejectionComments;
            this.currentUser = user;
            this.type = type;
            this.forwarderdTo = forwarderdTo;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up the title, link text and a body template chosen by assignment type, works out
        /// the per-type values, then fills the template's positional placeholders in one
        /// string.Format call.
        /// </summary>
        protected override string CreateBody()
        {
            string title = string.Empty;
            string link = string.Empty;
            
            
            if (asProxyOf == null)
            {
                title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE));
            }
            else
            {
                // The proxy title template holds a {0} placeholder that receives the encoded proxy
                // name.
                title = string.Format(StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE_AS_PROXY_OF)), WebUtility.HtmlEncode(asProxyOf));
            }
            link = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT));
            
            // Holds placeholders {0} to {20}, filled by position further down.
            string body = StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_MESSAGE_FORMAT, assignment.Type.ToString(), "Message_Body"));


            // These start empty so that placeholders a given email type does not use render as
            // blank text.
            string authorizedBy = string.Empty;
            string rejectionNotesLabel = string.Empty;
            string rejectedBy = string.Empty;
            // The whole "name (email)" text is encoded, so the parentheses and any markup in the
            // name are escaped together.
            string requestBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.RequestedByFullName, assignment.RequestedEmail));
            string assignmentNumber = assignment.AssignmentNumber;
            string assignLabel = StaticProxy.Local.GetString("Email", FLEET_ASSIGNMENT_ASSIGN_NUMBER);
            string requestURL = assignment.Url;
            string quickLink = string.Empty;
            string quickLinkText = string.Empty;

            

            // Across the cases, authorizedBy carries a localized label for the action and
            // rejectedBy carries the person who took it, whatever the action is.
            switch (this.type)
            {
                case EmailType.FleetAssignmentRequest:
                    // For a pending edit the title is replaced by the pending title, which has no
                    // proxy variant, so an asProxyOf title set above is discarded.
                    if (assignment.EditStatus == FleetAssignment.FleetAssignmentEditStatus.Pending)
                    {
                        title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE + PENDING_SUFFIX));
                        if (asProxyOf == null)
                        {
                            link = link = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT + PENDING_SUFFIX));
                        }
                        else
                        {
                            link = link = string.Format(StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT_AS_PROXY_OF + PENDING_SUFFIX)), WebUtility.HtmlEncode(asProxyOf));
                        }
                    }
                    // Example: with forwarderdTo "abc" and Id 42 the link ends in
                    // "/Login/ActionLogin/abc/5/42"; a null forwarderdTo leaves that segment
                    // empty.
                    if (PcApplicationSettings.Instance.ApplicationSettings.IsQuickApprovalEnabled)
                    {
                        quickLink = $"{ShConfigurationManager.Instance.General.RootUrl}/Login/ActionLogin/{this.forwarderdTo}/5/{this.assignment.Id}";
                        quickLinkText = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_QUICKACTION_LINK_TEXT));
                    }

                    break;

                case EmailType.FleetAssignmentAuthorisation:
                    authorizedBy = EnumExtensions.ToLocalizedString(EmailType.FleetAssignmentAuthorisation);
                    rejectedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.AuthorizedByFullName, assignment.AuthorizedEmail));
                    break;

                // Approval adds nothing, so its template gets empty strings for authorizedBy,
                // rejectedBy and the quick link.
                case EmailType.FleetAssignmentApproval:

                    break;

                case EmailType.FleetAssignmentRequestNotify:
                    authorizedBy = EnumExtensions.ToLocalizedString(EmailType.FleetAssignmentRequestNotify);
                    rejectedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.ForwardToFullName, assignment.ForwardToEmail));
                    if (assignment.EditStatus == FleetAssignment.FleetAssignmentEditStatus.Pending)
                    {
                        title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE + PENDING_SUFFIX));
                    }
                    break;

                // Fills the same values as FleetAssignmentRequestNotify, including that type's
                // label.
                case EmailType.FleetAssignmentAutomaticApprovalError:
                    authorizedBy = EnumExtensions.ToLocalizedString(EmailType.FleetAssignmentRequestNotify);
                    rejectedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.ForwardToFullName, assignment.ForwardToEmail));
                    if (assignment.EditStatus == FleetAssignment.FleetAssignmentEditStatus.Pending)
                    {
                        title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE + PENDING_SUFFIX));
                    }
                    break;

                // Fills the same values as FleetAssignmentRequestNotify, including that type's
                // label.
                case EmailType.FleetAssignmentApprovalOutOfTheOfficeError:
                    authorizedBy = EnumExtensions.ToLocalizedString(EmailType.FleetAssignmentRequestNotify);
                    rejectedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.ForwardToFullName, assignment.ForwardToEmail));
                    if (assignment.EditStatus == FleetAssignment.FleetAssignmentEditStatus.Pending)
                    {
                        title = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE + PENDING_SUFFIX));
                    }
                    break;

                case EmailType.FleetAssignmentRejection:
                    authorizedBy = EnumExtensions.ToLocalizedString(EmailType.FleetAssignmentRejection);
                    rejectedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.RejectedByFullName, assignment.RejectedByEmail));
                    // The rejection notes template has a {0} placeholder that receives the encoded
                    // rejection comments.
                    rejectionNotesLabel = string.Format(StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_REJECTIONNOTES_LABEL_FORMAT, "Message_Label")), WebUtility.HtmlEncode(rejectionComments));
                    break;

                case EmailType.FleetAssignmentCancellation:
                    authorizedBy = EnumExtensions.ToLocalizedString(EmailType.FleetAssignmentCancellation);
                    rejectedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.CancelledByFullName, assignment.CancelledEmail));
                    break;

            }

            // Each item becomes one formatted copy of the item template, and the copies are joined
            // with no separator. A null item collection or an empty one leaves this empty. Name
            // and location are encoded here, while Code and Identifier are passed as they are.
            string itemMessage = string.Empty;
            if (assignment.AssignmentItems != null)
            {
                itemMessage = string.Concat(assignment.AssignmentItems.Select(item => 
                    string.Format(StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_ITEM_MESSAGE_FORMAT, "Message_Body")),
                                                                                             WebUtility.HtmlEncode(item.Name), item.Code,item.Identifier, WebUtility.HtmlEncode(item.LocationSectionName))));
            }


            // Lets stored templates mark line breaks with "{nl}", which is turned into a real
            // newline before formatting.
            body = body.Replace("{nl}", Environment.NewLine);
            // The argument order fixes the placeholder numbers: {0} title, {1} URL, {2} link, {3}
            // quick link, {4} quick link text, {5} requester, {6} action label, {7} acting person,
            // {8} assigned-for name or department, {9} number, {10} company, {11} delivery name,
            // {12} date, {13}/{14} delivery and supply locations, {15} assignment comments, {16}
            // rejection notes, {17} items, {18} number label, {19} identifier label, {20}
            // comments. A template that uses an index above 20 or has an unescaped brace makes
            // Format throw.
            body = string.Format(body,
                title,
                requestURL,
                link,
                quickLink,
                quickLinkText,
                requestBy,
                authorizedBy,
                rejectedBy,
                WebUtility.HtmlEncode(string.IsNullOrEmpty(assignment.AssignedForName) ? assignment.DepartmentName : assignment.AssignedForName),
                assignment.EditRevisionNumber == 0 ? assignmentNumber : string.Format(StaticProxy.Local.GetString("Email", FLEET_ASSIGNMENT_ADD_VERSION_NUMBER), assignmentNumber, assignment.EditRevisionNumber),
                assignment.Company == null ? string.Empty : WebUtility.HtmlEncode(assignment.Company.Name),
                WebUtility.HtmlEncode(assignment.DeliveryName),
                assignment.DeliveryDate.ToString(DateFormat),
                assignment.DeliveryLocationName == null ? string.Empty : WebUtility.HtmlEncode(assignment.DeliveryLocationName + Environment.NewLine + assignment.DeliveryLocation.Address).Replace("\r\n", "<br/>"),
                assignment.SupplyLocationName == null ? string.Empty : WebUtility.HtmlEncode(assignment.SupplyLocationName + Environment.NewLine + assignment.SupplyLocation.Address).Replace("\r\n", "<br/>"),
                WebUtility.HtmlEncode(assignment.Comments),
                rejectionNotesLabel,
                itemMessage,
                assignLabel,
                PcApplicationSettings.Instance.ApplicationSettings.SpecificNamesForFM ? StaticProxy.Local.GetString("Model", FLEET_ASSIGNMENT_ITEM_VIN) : StaticProxy.Local.GetString("Model", FLEET_ASSIGNMENT_ITEM_IDENTIFIER),
                WebUtility.HtmlEncode(comments));
            // For the number, revision 0 shows it alone, while revision 2 of "FA-10" fills the
            // version label with "FA-10" and 2. Location name and address are joined by a newline,
            // encoded, and each "\r\n" becomes "<br/>", so on a platform whose newline is "\r\n"
            // the address starts on its own HTML line.
            return body;

        }

        /// <summary>
        /// Reads the subject template "{type}_Message_Subject" and fills its placeholders with
        /// values that depend on the type. FleetAssignmentNotification has no case, so its subject
        /// is returned exactly as looked up.
        /// </summary>
        protected override string CreateSubject()
        {
            string subject = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, "Message_Subject"));
            switch (this.type)
            {
                case EmailType.FleetAssignmentRequest:
                    // Request subjects name the current user passed to the constructor, not the
                    // requester stored on the assignment.
                    subject = string.Format(subject, currentUser.FullName);
                    break;
                case EmailType.FleetAssignmentAuthorisation:
                case EmailType.FleetAssignmentApproval:
                    subject = string.Format(subject,assignment.AssignmentNumber, assignment.SupplyLocationName);
                    break;
                case EmailType.FleetAssignmentRequestNotify:
                case EmailType.FleetAssignmentApprovalOutOfTheOfficeError:
                case EmailType.FleetAssignmentAutomaticApprovalError:
                    subject = string.Format(subject, assignment.ForwardToFullName);
                    break;
                case EmailType.FleetAssignmentRejection:
                    subject = string.Format(subject, assignment.RejectedByFullName);
                    break;
                case EmailType.FleetAssignmentCancellation:
                    subject = string.Format(subject, assignment.AssignmentNumber, assignment.CancelledByFullName);
                    break;
            }

            return subject;
        }
        #endregion

        /// <summary>
        /// Loads the assignment by id, builds the reply-to list for the type and sets the sender
        /// from the main company's sender setting. The returned email has its body and subject
        /// still to be produced by the overrides.
        /// </summary>
        public static FleetAssignmentEmail Create(
            int fleetAssignmentId,
            EmailType type,
            string asProxyOf = null,
            string comments = null,
            string rejectionComments = null,
            IList<MailAddress> to = null,
            IList<MailAddress> cc = null,
            IList<MailAddress> bcc = null,
            IList<MailAddress> replyTo = null,
            List<FileMetadata> attachments = null,
            string forwardedTo = null)
        {
            FleetAssignment assignment = new FleetAssignment(fleetAssignmentId);
            assignment.Load();
            // Company and locations are loaded only when present, because CreateBody reads
            // Company.Name and the location addresses.
            if (assignment.Company != null) assignment.Company.Load();
            if (assignment.DeliveryLocation != null) assignment.DeliveryLocation.Load();
            if (assignment.SupplyLocation != null) assignment.SupplyLocation.Load();
            assignment.AssignmentItems.Load();

            // Any replyTo argument is replaced here, so the reply-to address always comes from the
            // switch below. FleetAssignmentNotification has no case and gets an empty list.
            replyTo = new List<MailAddress>();

            switch (type)
            {
                case EmailType.FleetAssignmentRequest:
                case EmailType.FleetAssignmentApproval:
                    // MailAddress throws when the address is null, empty or badly formed, so each
                    // reply-to email used here must hold a valid address.
                    replyTo.Add(new MailAddress(User.CurrentUser.Email));
                    break;

                case EmailType.FleetAssignmentAuthorisation:
                    replyTo.Add(new MailAddress(assignment.AuthorizedEmail));
                    break;

                case EmailType.FleetAssignmentRequestNotify:
                case EmailType.FleetAssignmentApprovalOutOfTheOfficeError:
                case EmailType.FleetAssignmentAutomaticApprovalError:
                    replyTo.Add(new MailAddress(assignment.RequestedEmail));
                    break;

                case EmailType.FleetAssignmentRejection:
                    replyTo.Add(new MailAddress(assignment.RejectedByEmail));
                    break;

                case EmailType.FleetAssignmentCancellation:
                    replyTo.Add(new MailAddress(assignment.CancelledEmail));
                    break;
            }

            FleetAssignmentEmail email = new FleetAssignmentEmail(assignment, User.CurrentUser, type, asProxyOf, comments, rejectionComments, forwardedTo)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };
            
            // With the default-address setting, mail goes from the configured client address but
            // shows the current user's name. Otherwise it goes from the current user's own
            // address.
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

    }
}
