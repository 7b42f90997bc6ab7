/*
 * Builds notifications about a supplier's approval workflow. Create loads the supplier by id and
 * wraps it with the current user, the notification kind and optional comments. It then sets the
 * reply and sender addresses and returns the email. The EmailType value drives the text:
 * CreateSubject builds its resource key from the enum member's name. CreateBody chooses a title,
 * and for the out-of-office case a different link, before filling one shared localized body
 * template with many supplier fields.
 */
#region References

using System;
using System.Collections.Generic;
using System.Net.Mail;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.WebCommon.Extensions;

#endregion

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class SupplierApprovalEmail : ShEmailBase
    {
        #region Constants

        private const string MESSAGE_TITLE = "Message_LabelTitle";

        private const string MESSAGE_LINK_TEXT = "Message_LinkText";

        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";

        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";

        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";

        private const string SUPPLIER_APPROVAL_MESSAGE_FORMAT = "SupplierApproval_{0}";

        #endregion

        #region Fields

        private Supplier supplier;

        private IUser currentUser;

        private string comments;

        /// <summary>
        /// Selects the title and link in CreateBody and, through its member name, the subject
        /// resource key.
        /// </summary>
        private EmailType type;

        #endregion

        #region Constructors

        public SupplierApprovalEmail(Supplier supplier, IUser user, EmailType type, string comments = null)
        {
            this.supplier = supplier;
            this.comments = comments;
            this.currentUser = user;
            this.type = type;
        }

        #endregion

        #region ShEmailBase Members

        protected override string CreateBody()
        {
            string title = string.Empty;
            string linkText = string.Empty;
            string link = string.Empty;
            string message = string.Empty;

            title = string.Empty;
            // Defaults shared by every type: one body template, a link text and the supplier's own
            // Url; the switch below replaces only what a type needs.
            message = StaticProxy.Local.GetString("Email", string.Format(SUPPLIER_APPROVAL_MESSAGE_FORMAT, "Message_Body"));
            linkText = StaticProxy.Local.GetString("Email", "SupplierApprove_Message_LinkText");
            link = supplier.Url;

            // Every named EmailType member has a case, so title stays empty only for a value cast
            // from an integer outside the enum.
            switch (type)
            {
                case EmailType.SupplierApprove:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_Approved_TitleMessage"), this.supplier.Name);
                    break;

                case EmailType.SupplierAuthorize:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_Authorize_TitleMessage"), this.supplier.Name);
                    break;

                case EmailType.SupplierForwardForApproval:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_ForwardForApproval_TitleMessage"), this.supplier.Name);
                    break;

                // Unlike the other cases, this title takes no supplier name. The link points to
                // the supplier's approvers administration page, built from RootUrl, a slash and
                // the supplier Id.
                case EmailType.SupplierOutOfTheOfficeError:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_OutOfOFTheOffice_TitleMessage"));
                    linkText = StaticProxy.Local.GetString("Email", "SupplierApprove_OutOfTheOfficeMessage_LinkText");
                    link = string.Format("{0}/Administration/SupplierApprovers/{1}", ShConfigurationManager.Instance.General.RootUrl, this.supplier.Id);
                    break;

                case EmailType.SupplierRejected:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_Rejected_TitleMessage"), this.supplier.Name);
                    break;

                case EmailType.SupplierRequesitionerNotification:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_RequesitionerNotification_TitleMessage"), this.supplier.Name);
                    break;

                case EmailType.SupplierAutomaticApprovalError:
                    title = string.Format(StaticProxy.Local.GetString("Email", "SupplierApproval_SupplierAutomaticApprovalError_TitleMessage"), this.supplier.Name);
                    break;
            }

            // Done before string.Format, which would reject {nl} as an invalid format item.
            message = message.Replace("{nl}", Environment.NewLine);

            // Arguments map to indexes 0 to 18: {0} title, {1} link, {2} link text, then supplier
            // fields, with {17} the approval status text and {18} the comments. The template may
            // use any subset, but an index above 18 throws FormatException, and a null comments
            // value formats as an empty string. The creation date follows the current culture's
            // short date pattern.
            message = string.Format(message, 
                title,
                link,
                linkText,
                supplier.CreatedByName,
                supplier.CreatedOn.ToShortDateString(),
                supplier.Code,
                supplier.Phone,
                supplier.Name,
                supplier.Email,
                supplier.Address,
                supplier.CurrencyThreeLetterCode,
                supplier.TermName,
                supplier.ClassificationName,
                supplier.ContactName,
                supplier.ContactPhone,
                supplier.ContactEmail,
                supplier.Comment,
                supplier.ApprovalStatus.ToLocalizedString(),
                comments);

            return message;
        }

        protected override string CreateSubject()
        {
            string subject;

            // The key comes from the enum member name; for example SupplierRejected gives
            // "SupplierRejected_Message_Subject", so renaming a member changes which resource is
            // read.
            subject = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", this.type, "Message_Subject"));

            return subject;
        }

        #endregion

        #region Factory

        public static SupplierApprovalEmail Create(int supplierId, EmailType type, string comments = null, IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, string forwardedTo = null)
        {
            // Both loads run here because CreateBody only reads the supplier's properties and does
            // no loading of its own.
            Supplier supplier = new Supplier(supplierId);
            supplier.Load();
            supplier.LoadLinkedData();

            SupplierApprovalEmail email = new SupplierApprovalEmail(supplier, User.CurrentUser, type, comments)
            {
                To = to,
                Cc = cc,
                Bcc = bcc, 
                ReplyTo = replyTo, 
                FileAttachments = attachments
            };

            // Replies go to the current user whichever sender is picked below, so User.CurrentUser
            // must be set.
            email.ReplyTo = new List<MailAddress>() { new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName) };

            // With the default-address setting, the configured address is sent under the current
            // user's display name; otherwise the current user's own address is used.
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

        #endregion
        #region inner classes

        /// <summary>
        /// Member names are part of the subject resource keys: each member is looked up as its name
        /// followed by _Message_Subject.
        /// </summary>
        public enum EmailType
        {
            SupplierApprove,
            SupplierAuthorize,
            SupplierForwardForApproval,
            SupplierRejected,
            SupplierOutOfTheOfficeError,
            SupplierAutomaticApprovalError,
            SupplierRequesitionerNotification,
        }

        #endregion
    }
}
