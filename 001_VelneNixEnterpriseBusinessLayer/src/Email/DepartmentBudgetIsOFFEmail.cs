using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// Email to notify that the budget of a department is closed.
    /// </summary>
    public class DepartmentBudgetIsOFFEmail : ShEmailBase
    {
        #region Constants
        /// <summary>
        /// String that contains the message title of an email.
        /// </summary>
        private const string MESSAGE_TITLE = "Message_LabelTitle";

        /// <summary>
        /// String that contains the message LinkText of an email.
        /// </summary>
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";

        /// <summary>
        /// Message of the comments by the person that is increasing the budget of the department.
        /// </summary>
        private const string INCREASE_DEPARTMENT_BUDGET_COMMENTS_STOCK_REQUISITION_LABEL_FORMAT = "IncreaseDepartmentBudgetCommentStockRequisition_{0}";

        /// <summary>
        /// Message key prefix of the closed department budget email.
        /// </summary>
        private const string DEPARTMENT_CLOSEDBUDGET_MESSAGE_FORMAT = "DepartmentBudgetClosed";
        #endregion Constants
        #region Fields

        /// <summary>
        /// Comments to send in the email.
        /// </summary>
        private string comments;

        /// <summary>
        /// Purchase request order to which the email is being send.
        /// </summary>
        private PurchaseRequestOrder order;

        /// <summary>
        /// The user currently loged in.
        /// </summary>
        private IUser currentUser;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// New Instance of the DepartmentBudgetIsOFFEmail for a purchase request order whose department budget is closed.
        /// </summary>
        /// <param name="order">Purchase request order.</param>
        /// <param name="comments">Comments to send in the email.</param>
        /// <param name="user">The user currently loged in.</param>
        public DepartmentBudgetIsOFFEmail(PurchaseRequestOrder order, string comments, IUser user)
        {
            // The order must not be null, because its Id is read just below and its Department is
            // read later in CreateBody and CreateSubject.
            this.order = order;
            this.comments = comments;
            this.currentUser = user;

            // EntityId and EntityTypeId tie the email to this purchase request order in the base
            // class.
            this.EntityId = order.Id;
            this.EntityTypeId = (int)Base.EntityType.PurchaseOrder;
        }
        #endregion
        #region Methods
        protected override string CreateBody()
        {
            // Keys are built as "DepartmentBudgetClosed_" plus a suffix, for example
            // "DepartmentBudgetClosed_Message_Body".
            string messageBody = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", DEPARTMENT_CLOSEDBUDGET_MESSAGE_FORMAT, "Message_Body"));
            string comments = string.Empty;
            string message = string.Empty;
            string departmentUrl = string.Empty;

            message = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", DEPARTMENT_CLOSEDBUDGET_MESSAGE_FORMAT, MESSAGE_TITLE));
            departmentUrl = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", DEPARTMENT_CLOSEDBUDGET_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            // This needs order.Department to be loaded; Create loads it only when DepartmentId has
            // a value.
            string url = order.Department.Url;
            string urlPO = order.Url;

            // The comments placeholder stays empty when there are no comments, so the template
            // shows no comment label.
            if (this.comments != null && this.comments.Length > 0)
            {
                comments = string.Format(StaticProxy.Local.GetString("Email", string.Format(INCREASE_DEPARTMENT_BUDGET_COMMENTS_STOCK_REQUISITION_LABEL_FORMAT, "Message_Label")), WebUtility.HtmlEncode(this.comments));
            }

            // With no user this is empty; when there is one, the whole "Name(email)" string is
            // encoded together.
            string userInformation = this.currentUser != null ? WebUtility.HtmlEncode(string.Format("{0}({1})", this.currentUser.FullName, this.currentUser.Email)) : string.Empty;

            //Message
            message = string.Format(message, WebUtility.HtmlEncode(order.Department.Name));

            //format(BODY) -------------------------------------------            
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);
            // The argument order is fixed by the template indexes 0 to 8; the order number falls
            // back to the requisition number when it is null or empty.
            messageBody = string.Format(messageBody,
                                        message,
                                        comments,
                                        departmentUrl,
                                        url,
                                        userInformation,
                                        WebUtility.HtmlEncode(order.DepartmentNameCode),
                                        WebUtility.HtmlEncode(order.CompanyNameCode),
                                        WebUtility.HtmlEncode(string.IsNullOrEmpty(order.OrderNumber) ? order.RequisitionNumber : order.OrderNumber),
                                        urlPO);
            return messageBody;
        }

        protected override string CreateSubject()
        {
            // Placing the Subject
            string subject = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", DEPARTMENT_CLOSEDBUDGET_MESSAGE_FORMAT, "Message_Subject"));

            // The department name goes into the subject without HTML encoding, unlike in the body.
            subject = string.Format(subject, this.order.Department.Name);

            return subject;
        }
        /// <summary>
        /// Factory method to create a instance of DepartmentBudgetIsOFFEmail.
        /// </summary>
        /// <param name="purchaseOrderId">Purchase request order id.</param>
        /// <returns>An instance of an DepartmentBudgetIsOFFEmail.</returns>
        public static DepartmentBudgetIsOFFEmail Create(int purchaseOrderId, string comments, IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            // The order is loaded here, before construction, because the constructor reads
            // order.Id and the body needs the loaded fields.
            PurchaseRequestOrder order = new PurchaseRequestOrder(purchaseOrderId);
            order.Load();

            if (order.DepartmentId.HasValue)
                order.Department.Load();

            DepartmentBudgetIsOFFEmail email = new DepartmentBudgetIsOFFEmail(order, comments, User.CurrentUser)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            // Any replyTo passed in is overwritten: the reply address is always the current user.
            email.ReplyTo = new List<MailAddress>()
            {
                new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName),
            };

            // With the default sender type, the configured address is used with the user's display
            // name; otherwise the user's own address is the sender.
            if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new MailAddress(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, User.CurrentUser.FullName);
            }
            else
            {
                email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }

            return email;
        }
        #endregion Methods
    }
}
