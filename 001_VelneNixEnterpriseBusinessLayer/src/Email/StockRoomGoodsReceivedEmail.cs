/*
 * Builds a goods-received, goods-sent or goods-returned notification email for a stock requisition
 * on top of ShEmailBase. The static Create loads the requisition with its company, locations and
 * items, sets reply-to and sender, and returns an instance. The overrides CreateSubject and
 * CreateBody then render the text. Their resource keys combine the EmailType name, and for the
 * body also the requisition type, before the templates' positional placeholders are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class StockRoomGoodsReceivedEmail : VelneNix.Shared.BusinessLayer.Email.Base.ShEmailBase
    {
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string MESSAGE_LINK_TEXT_AS_PROXY_OF = "Message_LinkTextAsProxyOf";
        private const string MESSAGE_QUICKACTION_LINK_TEXT = "Message_QuickAction_LinkText";
        private const string MESSAGE_TITLE_AS_PROXY_OF = "Message_LabelTitleAsProxyOf";
        /// <summary>
        /// For a Personal requisition and "Message_Body" this yields
        /// "StockRequisitionPersonal_Message_Body", so each requisition type needs its own body
        /// resource.
        /// </summary>
        private const string STOCK_REQUISITION_MESSAGE_FORMAT = "StockRequisition{0}_{1}";
        private const string STOCK_REQUISITION_NOTIFICATION_FORMAT = "StockRequisition{0}Notification_{1}";
        private const string STOCK_REQUISITION_ITEM_MESSAGE_FORMAT = "StockRequisitionItem_{0}";
        private const string STOCK_REQUISITION_REQ_NUMBER = "StockRequisitionNumber_EmailLabel";
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";

        VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition requisition;
        VelneNix.Shared.BusinessLayer.Interfaces.IUser currentUser;

        /// <summary>
        /// Selects the title, link text and subject resources, whose keys start with the enum
        /// member name, for example "StockRoomGoodsSent_Message_LabelTitle".
        /// </summary>
        EmailType type;

        public StockRoomGoodsReceivedEmail(VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition requisition,
                                                    VelneNix.Shared.BusinessLayer.Interfaces.IUser user, EmailType type)
        {
            this.requisition = requisition;
            this.currentUser = user;
            this.type = type;
        }

        protected override string CreateBody()
        {
            string messageTitle = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_TITLE));
            string messageLinkText = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, MESSAGE_LINK_TEXT));
            string quickActionCaption = string.Empty;
            string token = string.Empty;
            string messageBody = StaticProxy.Local.GetString("Email", string.Format(STOCK_REQUISITION_MESSAGE_FORMAT, requisition.Type.ToString(), "Message_Body"));

            string notificationMessage = string.Empty;
            string notifierFullEmail = string.Format("{0} ({1})", requisition.RequestedByFullName, requisition.RequestedEmail);
            string requisitionNumber = requisition.RequisitionNumber;
            string requisitionNumberLabel = StaticProxy.Local.GetString("Email", STOCK_REQUISITION_REQ_NUMBER);

            string requisitionUrl = requisition.Url;
            string requisitionItemsHtml = string.Empty;

            // Each listed type sets the notification text to the localized
            // StockRequisitionAuthorisation value and puts the requisition number into the title's
            // {0}; a value outside the enum would leave both unchanged.
            switch (type)
            {

                case EmailType.StockRoomGoodsReceived:
                    notificationMessage = VelneNix.Shared.WebCommon.Extensions.EnumExtensions.ToLocalizedString(StockRequisitionEmail.EmailType.StockRequisitionAuthorisation);
                    messageTitle = string.Format(messageTitle, requisition.RequisitionNumber);
                    break;
                case EmailType.StockRoomGoodsSent:
                    notificationMessage = VelneNix.Shared.WebCommon.Extensions.EnumExtensions.ToLocalizedString(StockRequisitionEmail.EmailType.StockRequisitionAuthorisation);
                    messageTitle = string.Format(messageTitle, requisition.RequisitionNumber);
                    break;
                case EmailType.StockRoomGoodsReturned:
                    notificationMessage = VelneNix.Shared.WebCommon.Extensions.EnumExtensions.ToLocalizedString(StockRequisitionEmail.EmailType.StockRequisitionAuthorisation);
                    messageTitle = string.Format(messageTitle, requisition.RequisitionNumber);
                    break;
            }

            // Never reassigned, so placeholder 16 of the body is always empty.
            string unitOfMeasureHeader = string.Empty;

            if (requisition.RequisitionItems != null)
            {

                // Rows are concatenated in item order. Their arguments are name, quantity, unit, a
                // style that hides the unit cell when units are disabled, a border style that then
                // closes the row, and the encoded description.
                requisitionItemsHtml = string.Join("", requisition.RequisitionItems.Select(item =>
                string.Format(StaticProxy.Local.GetString("Email", string.Format(STOCK_REQUISITION_ITEM_MESSAGE_FORMAT, "Message_Body")),
                                                            WebUtility.HtmlEncode(item.Name),
                                                            item.Quantity.ConvertToFormatedNumberAtViewPage(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                                                            item.UnitOfMeasure,
                                                            VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "" : "display:none;",
                                                            VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "" : "border-right:solid 1px black;",
                                                            WebUtility.HtmlEncode(item.ItemDescription))
                 ));
            }


            // Same replacement as in the notification body: {nl} would otherwise be rejected by
            // string.Format as a malformed format item.
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);
            // Slots: 0 title, 1 URL, 2 link text, 3 quick-action caption and 4 token (both empty),
            // 5 requester, 6 notification text, 7 empty, 8 department, 9 number or versioned
            // number, 10 company, 11 delivery name, 12 date in the base DateFormat, 13 delivery
            // and 14 supply location, 15 comments, 16 unit header, 17 items, 18 number label, 19
            // unit display style, 20 delivery address. The delivery name is not HTML-encoded here.
            messageBody = string.Format(messageBody, messageTitle,
                                                    requisitionUrl,
                                                    messageLinkText,
                                                    quickActionCaption,
                                                    token,
                                                    notifierFullEmail,
                                                    notificationMessage,
                                                    string.Empty,
                                                    requisition.DepartmentName,
                                                    requisition.EditRevisionNumber == 0 ? requisitionNumber
                                                        : string.Format(StaticProxy.Local.GetString("Email", STOCK_REQUISITION_ADD_VERSION_NUMBER), requisitionNumber, requisition.EditRevisionNumber),
                                                    (requisition.Company==null)?string.Empty:requisition.Company.Name,
                                                    requisition.DeliveryName,
                                                    requisition.DeliveryDate.ToString(DateFormat),
                                                    requisition.DeliveryLocationName == null ? string.Empty : WebUtility.HtmlEncode(requisition.DeliveryLocationName + Environment.NewLine + requisition.DeliveryLocation.Address).Replace("\r\n", "<br/>"),
                                                    requisition.SupplyLocationName == null ? string.Empty : WebUtility.HtmlEncode(requisition.SupplyLocationName + Environment.NewLine + requisition.SupplyLocation.Address).Replace("\r\n", "<br/>"),
                                                    WebUtility.HtmlEncode(requisition.Comments),
                                                    unitOfMeasureHeader,
                                                    requisitionItemsHtml,
                                                    requisitionNumberLabel,
                                                    VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "" : "display:none;",
                                                    WebUtility.HtmlEncode(requisition.DeliveryAddress)
                                                    );

            return messageBody;
        }

        protected override string CreateSubject()
        {
            // The subject key is "{type}_Message_Subject", and its template receives the
            // requisition number as {0} and the supply location name as {1}.
            string subject = StaticProxy.Local.GetString("Email", string.Format("{0}_{1}", type, "Message_Subject"));
            subject = string.Format(subject, requisition.RequisitionNumber, requisition.SupplyLocationName);
            return subject;
        }

        /// <summary>
        /// Loads the requisition by id and its related data so the render methods can read them;
        /// company and locations load only when their references are non-null, while items load
        /// unconditionally.
        /// </summary>
        public static StockRoomGoodsReceivedEmail Create(int stockRequisitionId, EmailType type, IList<System.Net.Mail.MailAddress> to = null, IList<System.Net.Mail.MailAddress> cc = null, IList<System.Net.Mail.MailAddress> bcc = null, IList<System.Net.Mail.MailAddress> replyTo = null, List<VelneNix.Shared.StorageManagers.Base.FileMetadata> attachments = null)
        {
            VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition requisition = new BusinessLayer.Objects.StockRequisition(stockRequisitionId);
            requisition.Load();

            if (requisition.Company != null)
                requisition.Company.Load();

            if (requisition.DeliveryLocation != null)
                requisition.DeliveryLocation.Load();

            if (requisition.SupplyLocation != null)
                requisition.SupplyLocation.Load();

            requisition.RequisitionItems.Load();


            // Reply-to is built from the requisition's AuthorizedEmail, so replies go to the
            // authorizer; MailAddress rejects a null, empty or malformed address with an
            // exception.
            replyTo = new List<System.Net.Mail.MailAddress>();
            replyTo.Add(new System.Net.Mail.MailAddress(requisition.AuthorizedEmail));

            // Recipients and attachments pass through as given, and the current user is stored as
            // the user.
            StockRoomGoodsReceivedEmail email = new StockRoomGoodsReceivedEmail(requisition, Objects.User.CurrentUser, type)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            // The main company's setting picks the sender: either the configured default address
            // shown with the current user's name, or the current user's own address.
            if (Objects.Company.MainCompany.EmailSenderTypeForNotifications == Objects.Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new System.Net.Mail.MailAddress(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, Objects.User.CurrentUser.FullName);
            }
            else
            {
                email.From = new System.Net.Mail.MailAddress(Objects.User.CurrentUser.Email, Objects.User.CurrentUser.FullName);
            }

            return email;
        }

        /// <summary>
        /// Member names become part of resource keys through ToString, so renaming a member
        /// requires renaming its Email resources.
        /// </summary>
        public enum EmailType
        {
            StockRoomGoodsReceived,
            StockRoomGoodsSent,
            StockRoomGoodsReturned

        }
    }
}
