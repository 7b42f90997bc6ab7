/*
 * Builds a localized email about a purchase request order that went over its department's budget,
 * asking for the budget to be raised. The static Create factory loads the order and its
 * department, records the breached total and monthly amounts, and sets the recipients, reply-to
 * and sender. CreateSubject and CreateBody override the base email hooks and fill "Email" resource
 * templates with order and department data. The breach fields are set only in Create, so an
 * instance built directly through the constructor keeps both amounts at zero and its body has no
 * exceeded-budget messages.
 */
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.Base;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Objects;
    using VelneNix.Shared.WebCommon.Extensions;
    using static VelneNix.Enterprise.BusinessLayer.Objects.Company;

    public class IncreaseDepartmentBudgetEmail : ShEmailBase
    {
        private const string INCREASE_DEPARTMENT_BUDGET_MESSAGE_FORMAT = "IncreaseDepartmentBudget";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        /// <summary>
        /// The {0} slot takes "Message_Label" in CreateBody, giving the key
        /// "IncreaseDepartmentBudgetCommentStockRequisition_Message_Label".
        /// </summary>
        private const string INCREASE_DEPARTMENT_BUDGET_COMMENTS_STOCK_REQUISITION_LABEL_FORMAT = "IncreaseDepartmentBudgetCommentStockRequisition_{0}";

        private const string DEPARTMENT_CLOSEDBUDGET_MESSAGE_FORMAT = "DepartmentBudgetClosed";

        private string comments;
        private PurchaseRequestOrder order;
        private IUser currentUser;

        /// <summary>
        /// Set only by Create: each amount decides whether its message is shown, and each text is
        /// that amount already prefixed with the order's currency symbol.
        /// </summary>
        private string orderBreachedTotalText;
        private string orderBreachedMonthlyText;
        private decimal orderBreachedTotalAmmount;
        private decimal orderBreachedMonthlyAmmount;

        public IncreaseDepartmentBudgetEmail(PurchaseRequestOrder order, string comments, IUser user) : base()
        {
            this.order = order;
            this.comments = comments;
            this.currentUser = user;

            this.EntityId = order.Id;
            this.EntityTypeId = 23; //Compra
        }

        protected override string CreateBody()
        {
            // The body template is filled at the end of this method with nine arguments, indices 0
            // to 8, in the order listed there.
            string bodyFormat = Local.GetString("Email", string.Format("{0}_{1}", INCREASE_DEPARTMENT_BUDGET_MESSAGE_FORMAT, "Message_Body"));
            string orderComments = string.Empty;
            string title = string.Empty;
            string linkText = string.Empty;
            title = Local.GetString("Email", string.Format("{0}_{1}", INCREASE_DEPARTMENT_BUDGET_MESSAGE_FORMAT, MESSAGE_TITLE));
            linkText = Local.GetString("Email", string.Format("{0}_{1}", INCREASE_DEPARTMENT_BUDGET_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            string url = order.Department.Url;
            string orderUrl = order.Url;
            // A null or empty comment leaves orderComments empty, so the body's comment slot
            // expands to nothing.
            if (comments != null && comments.Length > 0)
                orderComments = string.Format(Local.GetString("Email", string.Format(INCREASE_DEPARTMENT_BUDGET_COMMENTS_STOCK_REQUISITION_LABEL_FORMAT, "Message_Label")), comments);
            // This local shadows the field and gives "FullName(Email)" with no space between them,
            // or an empty string when there is no user.
            string currentUser = this.currentUser != null ? string.Format("{0}({1})", this.currentUser.FullName, this.currentUser.Email) : string.Empty;
            title = string.Format(title, order.Department.Name);

            string totalMessage = string.Empty;
            string monthlyMessage = string.Empty;
            // Only a positive breach adds a message; zero or negative leaves it empty. The
            // reference falls back to RequisitionNumber when OrderNumber is null or empty, and {2}
            // is the order total with its currency symbol.
            if (orderBreachedTotalAmmount > 0)
            {
                totalMessage = Local.GetString("Email", "IncreaseDepartmentBudget_DepartmentTotalBudgetExceeded_Message");
                totalMessage = string.Format(totalMessage, orderUrl, string.IsNullOrEmpty(order.OrderNumber) ? order.RequisitionNumber : order.OrderNumber, string.Format("{0}{1}", order.OrderCurrencySymbol, order.OrderTotal.ConvertToFormatedNumberAtViewPage()), orderBreachedTotalText);
            }
            if (orderBreachedMonthlyAmmount > 0)
            {
                monthlyMessage = Local.GetString("Email", "IncreaseDepartmentBudget_DepartmentMonthlyBudgetExceeded_Message");
                monthlyMessage = string.Format(monthlyMessage, orderUrl, string.IsNullOrEmpty(order.OrderNumber) ? order.RequisitionNumber : order.OrderNumber, string.Format("{0}{1}", order.OrderCurrencySymbol, order.OrderTotal.ConvertToFormatedNumberAtViewPage()), orderBreachedMonthlyText);
            }

            // This must come before string.Format, which would reject the non-numeric "{nl}"
            // placeholder with a FormatException.
            bodyFormat = bodyFormat.Replace("{nl}", System.Environment.NewLine);
            // Slots: 0 title, 1 comments, 2 link text, 3 department URL, 4 current user, 5
            // department code, 6 company code, 7 total message, 8 monthly message.
            bodyFormat = string.Format(bodyFormat, title, orderComments, linkText, url, currentUser, order.DepartmentNameCode, order.CompanyNameCode, totalMessage, monthlyMessage);

            return bodyFormat;
        }

        protected override string CreateSubject()
        {
            string titleFormat = Local.GetString("Email", string.Format("{0}_{1}", INCREASE_DEPARTMENT_BUDGET_MESSAGE_FORMAT, "Message_Subject"));

            // Department name fills {0} of the subject template; the department is loaded in
            // Create only when the order has a DepartmentId.
            titleFormat = string.Format(titleFormat, order.Department.Name);

            return titleFormat;
        }

        public static IncreaseDepartmentBudgetEmail Create(int purchaseOrderId, string comments, IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, decimal orderTotalBreached = 0, decimal orderMonthlyBreached = 0)
        {
            var order = new PurchaseRequestOrder(purchaseOrderId);
            order.Load();

            if (order.DepartmentId.HasValue)
                order.Department.Load();

            // The initializer can set the private breach fields because it runs inside this class.
            var mail = new IncreaseDepartmentBudgetEmail(order, comments, User.CurrentUser)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments,
                orderBreachedTotalText = string.Format("{0}{1}", order.OrderCurrencySymbol, orderTotalBreached.ConvertToFormatedNumberAtViewPage()),
                orderBreachedMonthlyText = string.Format("{0}{1}", order.OrderCurrencySymbol, orderMonthlyBreached.ConvertToFormatedNumberAtViewPage()),
                orderBreachedTotalAmmount = orderTotalBreached,
                orderBreachedMonthlyAmmount = orderMonthlyBreached
            };
            // This replaces any replyTo passed in, so replies always go to the current user.
            mail.ReplyTo = new List<MailAddress>() { new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName) };
            // Either way the display name is the current user's; only the address changes, between
            // the configured default address and the user's own.
            if (Company.MainCompany.EmailSenderTypeForNotifications == EmailSenderType.DefaultEmailAddress)
            {
                mail.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, User.CurrentUser.FullName);
            }
            else
            {
                mail.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }
            return mail;
        }


    }
}
