/*
 * Wraps a Notification business object (held in Target by the audit base class) so the service
 * layer can read and write its fields, turn it into localized text and push it to Microsoft Teams
 * and Slack. Most properties pass straight through to Target, while HistoryLink and ExMessageType
 * live only on the wrapper and steer external formatting. LocalizedMessage builds the in-app text
 * from a resource template keyed by Type. LocalizedExMessage picks a Teams- or Slack-specific
 * template by ExMessageType and relies on LinkLabel already holding a link in that channel's
 * syntax. The two Hanlde methods walk a list of user emails, look up each active user's channel
 * subscriptions, build a short-lived SlNotification per channel, set ExMessageType before reading
 * LocalizedExMessage, and send the result. Create and Update forward to Target and fire the notify
 * hooks only on Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared.ExNotifications;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;


namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// The primary key required by ISinglePrimaryKeyEntity is the Id property, which reads
    /// Target.Id. The implicit operators at the end of the class convert between this wrapper and
    /// the Notification it holds.
    /// </summary>
    public class SlNotification : SlAuditBase<Notification>, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Members are used both by name and by value. Both message properties build resource keys
        /// from Type.ToString(), and the Type property converts to and from
        /// Notification.NotificationTypes by underlying integer. Renaming a member changes which
        /// resource strings are found, and renumbering one changes what a stored Type means. The
        /// Hanlde methods also cast a subscription's integer NotificationType into this enum. None
        /// (0) has no case in either message switch, so reading a message for it throws
        /// NotSupportedException.
        /// </summary>
        public enum NotificationTypes
        {
            None = 0,
            POApprovalRequestSentToMe = 1,
            POMyPoApproved = 2,
            POMyPoFinalyApproved = 3,
            POMyPOAutomaticApprovalError = 4,
            POMyPOApprovalOutOfOfficeError = 5,
            POMyPORejected = 6,
            POMyPOCancelled = 7,
            Comment = 8,
            InvoiceApproval = 9,
            InvoiceAuthorisation = 10,
            InvoiceRejection = 11,
            GoodsReceived = 12,
            GoodsReturned = 13,
            InvoiceNotification = 14,
            DepartmentBudgetClosed = 15,
            InventoryOrderApprovalRequestSentToMe = 16,
            InventoryMyOrderApproved = 17,
            InventoryMyOrderFinallyApproved = 18,
            InventoryMyOrderAutomaticApprovalError = 19,
            InventoryMyOrderApprovalOutOfOfficeError = 20,
            InventoryMyOrderRejected = 21,
            InventoryMyOrderCancelled = 22,
            WorksOrderOrderApprovalRequestSentToMe = 23,
            WorksOrderMyOrderApproved = 24,
            WorksOrderMyOrderFinallyApproved = 25,
            WorksOrderMyOrderAutomaticApprovalError = 26,
            WorksOrderMyOrderApprovalOutOfOfficeError = 27,
            WorksOrderMyOrderRejected = 28,
            WorksOrderMyOrderCancelled = 29,
            SupplierApprovalRequestSentToMe = 30,
            MySupplierApproved = 31,
            MySupplierFinallyApproved = 32,
            MySupplierRejected = 33,
            MySupplierApprovalOutOfOfficeError = 34,
            MySupplierAutomaticApprovalError = 35,
            DepartmentBudgetIncreaseRequestSentToMe = 36,
            MySupplierImportedFromXeroNotification = 37,
            MyGlCodesImportedFromXeroNotification = 38,
            MyTaximportFromXeroNotification = 39,
            MyDepartmentImportedFromXeroNotification = 40,
            MyCostCodeImportedFromXeroNotification = 41,
            MySupplierImportedFromTwinfieldNotification = 42,
            MyDepartmentImportedFromTwinfieldNotification = 43,
            MyCostCodeImportedFromTwinfieldNotification = 44,
            MyGlCodesImportedFromTwinfieldNotification = 45,
            MyTaxImportedFromTwinfieldNotification = 46,
            MySupplierImportedfromQuickBooksNotification = 47,
            MyGlCodesImportedFromQuickBooksNotification = 48,
            MyTermImportedFromQuickBooksNotification = 49,
            MyCostcodeImportedFromQuickBooksNotification = 50,
            MyDepartmentImportedFromQuickBooksNotification = 51,
            SupplierAcceptedPOSentByMe = 52,
            SupplierRejectedPOSentByMe = 53,
            SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe = 54,
            SupplierAddedCommentToThePOSentByMe = 55,
            MyTaxImportedFromQuickBooksNotification = 56,
            MyLocationImportedFromQuickBooksNotification = 57,
            MySupplierimportFromNetSuiteNotification = 58,
            MyTermimportFromNetSuiteNotification = 59,
            MyDepartmentimportFromNetSuiteNotification = 60,
            MyGlCodesimportFromNetSuiteNotification = 61,
            MyDeliveryLocationimportFromNetSuiteNotification = 62,
            MyCostCodesimportFromNetSuiteNotification = 63,
            MyTaxImportedFromNetSuiteNotification = 64,
            MyItemImportedFromNetSuiteNotification = 65,
            POMyPOSentBackToMe = 66,
            POMyPOForwarded = 67,
            InventoryMyOrderForwarded = 68,
            WorksOrderMyOrderForwarded = 69,
            SupplierMySupplierForwarded = 70
        }

        /// <summary>
        /// Create, Update, Archive and SetAsRead cast the business object's results to this enum by
        /// underlying value, so NoPermissions is 0, Error is 1 and Success is 2. Reordering the
        /// members changes how those results are read, and only Success triggers the notify hooks.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        /// <summary>
        /// This property and the ones after it, up to LinkLabel, read and write Target directly.
        /// Whatever is set here is what the wrapped Notification holds when Create or Update runs.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
            set { Target.Id = value; }
        }

        public bool IsDelete
        {
            get { return Target.IsDelete; }
            set { Target.IsDelete = value; }
        }

        public bool IsRead
        {
            get { return Target.IsRead; }
            set { Target.IsRead = value; }
        }

        public NotificationTypes Type
        {
            // Converts between this enum and Notification.NotificationTypes by integer value, not
            // by name. Both enums have to keep the same numbering for a type to survive the round
            // trip.
            get { return (NotificationTypes)Target.Type; }
            set { Target.Type = (Notification.NotificationTypes)value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public int FromUserId
        {
            get { return Target.FromUserId; }
            set { Target.FromUserId = value; }
        }

        public int? ToUserId
        {
            get { return Target.ToUserId; }
            set { Target.ToUserId = value; }
        }

        public int? EntityId
        {
            get { return Target.EntityId; }
            set { Target.EntityId = value; }
        }

        /// <summary>
        /// Stored as a plain int. Only the Comment branches of the two message properties cast it
        /// to the EntityType enum, to pick a localized entity name.
        /// </summary>
        public int EntityType
        {
            get { return Target.EntityType; }
            set { Target.EntityType = value; }
        }

        public string Description
        {
            get { return Target.Description; }
            set { Target.Description = value; }
        }

        public string Link
        {
            get { return Target.Link; }
            set { Target.Link = value; }
        }

        public string FromUserFirstName
        {
            get { return Target.FromUserFirstName; }
            set { Target.FromUserFirstName = value; }
        }

        public string FromUserLastName
        {
            get { return Target.FromUserLastName; }
            set { Target.FromUserLastName = value; }
        }

        public string ToUserFirstName
        {
            get { return Target.ToUserFirstName; }
            set { Target.ToUserFirstName = value; }
        }

        public string ToUserLastName
        {
            get { return Target.ToUserLastName; }
            set { Target.ToUserLastName = value; }
        }

        public string LinkLabel
        {
            get { return Target.LinkLabel; }
            set { Target.LinkLabel = value; }
        }

        /// <summary>
        /// Unlike the properties above, HistoryLink and ExMessageType are kept only on this wrapper
        /// and are never written to Target. ExMessageType chooses the template in
        /// LocalizedExMessage and has to be set before that property is read. HistoryLink is filled
        /// only by HanldeIntegrationExNotifications, on its Teams branch.
        /// </summary>
        private string exHistoryLink;
        public string HistoryLink { get => exHistoryLink; set => exHistoryLink = value; }
        private string exMessageType;
        public string ExMessageType { get => exMessageType; set => exMessageType = value; }

        /// <summary>
        /// Joins first and last name with one space: FirstName "First" and LastName "Last" give
        /// "First Last". With both names null the result is a single space, because interpolating
        /// null yields an empty string.
        /// </summary>
        public string FromUserFullName
        {
            get { return $"{FromUserFirstName} {FromUserLastName}"; }
        }

        /// <summary>
        /// Follows the same rule as FromUserFullName. The Hanlde methods fill these names only when
        /// a non-zero toUser is given, and only the forwarded templates receive this value.
        /// </summary>
        public string ToUserFullName
        {
            get { return $"{ToUserFirstName} {ToUserLastName}"; }
        }

        /// <summary>
        /// Prefixes the stored relative Link with the configured root URL by plain concatenation.
        /// No separator is added, so exactly one of RootUrl and Link has to carry the slash between
        /// them, and a null Link yields just the root URL.
        /// </summary>
        public string FullLink
        {
            get
            {
                string inLink = $"{ShConfigurationManager.Instance.General.RootUrl}{Link}";

                return inLink;
            }
        }

        /// <summary>
        /// Fetches the in-app template named "&lt;Type&gt;_Notification_Message" from the "Admin"
        /// resources (for example "GoodsReceived_Notification_Message") and fills it with
        /// string.Format. Each case passes its arguments in a fixed order that the template's
        /// placeholders must follow. Most cases pass the sender name as {0}, the full link as {1}
        /// and the label as {2}. If a template references more arguments than a case supplies,
        /// string.Format raises FormatException; extra arguments are ignored.
        /// </summary>
        public string LocalizedMessage
        {
            get
            {
                string notification = Local.GetString("Admin", $"{Type.ToString()}_Notification_Message");

                // Cases are grouped by argument shape. A new NotificationTypes member needs a case
                // here and one in LocalizedExMessage, or the default branch throws when its
                // message is read.
                switch (Type)
                {
                    case NotificationTypes.POApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.POMyPoApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.POMyPOForwarded:
                        // Forwarded notifications append the recipient's full name as {3} after
                        // the usual three arguments. The other three forwarded cases below use the
                        // same shape.
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel, ToUserFullName);
                    case NotificationTypes.InventoryMyOrderForwarded:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel, ToUserFullName);
                    case NotificationTypes.SupplierMySupplierForwarded:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel, ToUserFullName);
                    case NotificationTypes.WorksOrderMyOrderForwarded:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel, ToUserFullName);
                    case NotificationTypes.POMyPoFinalyApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.POMyPOAutomaticApprovalError:
                        // Approval errors carry no sender, so the full link moves to {0} and the
                        // label to {1}. The out-of-office and automatic-error cases for inventory
                        // orders, works orders and suppliers follow this shape.
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.POMyPOApprovalOutOfOfficeError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.POMyPORejected:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.POMyPOCancelled:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InvoiceApproval:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InvoiceAuthorisation:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InvoiceRejection:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.GoodsReceived:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.GoodsReturned:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InvoiceNotification:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.DepartmentBudgetClosed:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InventoryOrderApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InventoryMyOrderApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InventoryMyOrderFinallyApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InventoryMyOrderAutomaticApprovalError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.InventoryMyOrderApprovalOutOfOfficeError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.InventoryMyOrderRejected:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.InventoryMyOrderCancelled:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderOrderApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderFinallyApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderAutomaticApprovalError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderApprovalOutOfOfficeError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderRejected:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderCancelled:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.SupplierApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.MySupplierApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.MySupplierFinallyApproved:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.MySupplierRejected:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    case NotificationTypes.MySupplierApprovalOutOfOfficeError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.MySupplierAutomaticApprovalError:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.DepartmentBudgetIncreaseRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    // Actions taken by a supplier on a purchase order have no sender name either,
                    // and use the same two-argument shape as the approval errors.
                    case NotificationTypes.SupplierAcceptedPOSentByMe:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.SupplierRejectedPOSentByMe:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.SupplierAddedCommentToThePOSentByMe:
                        return notification = string.Format(notification, FullLink, LinkLabel);
                    case NotificationTypes.POMyPOSentBackToMe:
                        return notification = string.Format(notification, FromUserFullName, FullLink, LinkLabel);
                    // Import notices get only the full link, as {0}. Every import case down to the
                    // Comment case uses this single-argument shape, so their templates may not
                    // reference {1} or higher.
                    case NotificationTypes.MySupplierImportedFromXeroNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyGlCodesImportedFromXeroNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyTaximportFromXeroNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyDepartmentImportedFromXeroNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyCostCodeImportedFromXeroNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MySupplierImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyDepartmentImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyCostCodeImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyGlCodesImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyTaxImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MySupplierImportedfromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyGlCodesImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyTermImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyCostcodeImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyDepartmentImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyTaxImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyLocationImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MySupplierimportFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyTermimportFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyDepartmentimportFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyGlCodesimportFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyDeliveryLocationimportFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyCostCodesimportFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyTaxImportedFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    case NotificationTypes.MyItemImportedFromNetSuiteNotification:
                        return notification = string.Format(notification, FullLink);
                    // Comment is the only type whose message names the kind of entity that was
                    // commented on. The stored int EntityType is mapped to a localized name from
                    // the "Model" resources and passed as {1}, which shifts the full link to {2}
                    // and the label to {3}.
                    case NotificationTypes.Comment:
                        string inEntityType = null;
                        switch ((EntityType) EntityType)
                        {
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.PurchaseOrder:
                                inEntityType = Local.GetString("Model", "EntityType_PurchaseOrder");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.Invoice:
                                inEntityType = Local.GetString("Model", "EntityType_Invoice");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.StockRequisition:
                                inEntityType = Local.GetString("Model", "EntityType_StockRequisition");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.User:
                                inEntityType = Local.GetString("Model", "EntityType_User");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.WorksOrder:
                                inEntityType = Local.GetString("Model", "EntityType_WorksOrder");
                                break;
                            // Any other entity type, including integers outside the enum, gives an
                            // empty name. The message still formats instead of throwing.
                            default:
                                inEntityType = string.Empty;
                                break;
                        }

                        return notification = string.Format(notification, FromUserFullName, inEntityType, FullLink, LinkLabel);
                    // None, and any integer that matches no listed member, lands here. A
                    // notification whose Type is None therefore cannot produce a message.
                    default:
                        throw new NotSupportedException(Type.ToString());
                }
            }
        }

        /// <summary>
        /// Builds the text for external chat posts. The template key inserts the channel name: Type
        /// POMyPORejected with ExMessageType "Slack" gives
        /// "POMyPORejected_Slack_Notification_Message". No full link is passed, because the Hanlde
        /// methods have already put the link into LinkLabel in Teams or Slack link syntax.
        /// Placeholder order also differs from LocalizedMessage: in most cases the sender is {0}
        /// and the label {1}.
        /// </summary>
        public string LocalizedExMessage
        {
            get
            {
                // The template stays empty when ExMessageType is neither "MSTeams" nor "Slack".
                // The comparison is exact and case-sensitive. Formatting an empty template returns
                // an empty string for every supported type.
                string notification = "";

                // These are two separate ifs, but at most one can match because they compare
                // against different literals.
                if (ExMessageType == "MSTeams")
                {
                    notification = Local.GetString("Admin", $"{Type.ToString()}_MSTeams_Notification_Message");
                }

                if (ExMessageType == "Slack")
                {
                    notification = Local.GetString("Admin", $"{Type.ToString()}_Slack_Notification_Message");
                }

                switch (Type)
                {
                    case NotificationTypes.POApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.POMyPoApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.POMyPOForwarded:
                        // Forwarded cases pass the recipient's full name as {2}, right after the
                        // sender and the label.
                        return notification = string.Format(notification, FromUserFullName, LinkLabel, ToUserFullName);
                    case NotificationTypes.InventoryMyOrderForwarded:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel, ToUserFullName);
                    case NotificationTypes.SupplierMySupplierForwarded:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel, ToUserFullName);
                    case NotificationTypes.WorksOrderMyOrderForwarded:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel, ToUserFullName);
                    case NotificationTypes.POMyPoFinalyApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.POMyPOAutomaticApprovalError:
                        // Without a sender, the label alone is {0}. This shape covers the approval
                        // errors, supplier accept and reject notices, and every import notice
                        // below.
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.POMyPOApprovalOutOfOfficeError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.POMyPORejected:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.POMyPOCancelled:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InvoiceApproval:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InvoiceAuthorisation:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InvoiceRejection:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.GoodsReceived:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.GoodsReturned:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InvoiceNotification:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.DepartmentBudgetClosed:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InventoryOrderApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InventoryMyOrderApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InventoryMyOrderFinallyApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InventoryMyOrderAutomaticApprovalError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.InventoryMyOrderApprovalOutOfOfficeError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.InventoryMyOrderRejected:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.InventoryMyOrderCancelled:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.WorksOrderOrderApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderFinallyApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderAutomaticApprovalError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderApprovalOutOfOfficeError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderRejected:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.WorksOrderMyOrderCancelled:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.SupplierApprovalRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.MySupplierApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.MySupplierFinallyApproved:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.MySupplierRejected:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.MySupplierApprovalOutOfOfficeError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MySupplierAutomaticApprovalError:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.DepartmentBudgetIncreaseRequestSentToMe:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.SupplierAcceptedPOSentByMe:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.SupplierRejectedPOSentByMe:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe:
                        // These two types are formatted with no arguments, so their templates may
                        // contain no placeholders. A {0} would raise FormatException, and literal
                        // braces would still need doubling because the format string is still
                        // parsed.
                        return notification = string.Format(notification);
                    case NotificationTypes.SupplierAddedCommentToThePOSentByMe:
                        return notification = string.Format(notification);
                    case NotificationTypes.POMyPOSentBackToMe:
                        return notification = string.Format(notification, FromUserFullName, LinkLabel);
                    case NotificationTypes.MySupplierImportedFromXeroNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyGlCodesImportedFromXeroNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyTaximportFromXeroNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyDepartmentImportedFromXeroNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyCostCodeImportedFromXeroNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MySupplierImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyDepartmentImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyCostCodeImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyGlCodesImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyTaxImportedFromTwinfieldNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MySupplierImportedfromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyGlCodesImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyTermImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyCostcodeImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyDepartmentImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyTaxImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyLocationImportedFromQuickBooksNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MySupplierimportFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyTermimportFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyDepartmentimportFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyGlCodesimportFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyDeliveryLocationimportFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyCostCodesimportFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyTaxImportedFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    case NotificationTypes.MyItemImportedFromNetSuiteNotification:
                        return notification = string.Format(notification, LinkLabel);
                    // Uses the same entity-name lookup as LocalizedMessage, but here the name is
                    // the last argument, {2}, after sender and label. The Comment templates for
                    // the two properties therefore use different placeholder orders.
                    case NotificationTypes.Comment:
                        string inEntityType = null;
                        switch ((EntityType) EntityType)
                        {
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.PurchaseOrder:
                                inEntityType = Local.GetString("Model", "EntityType_PurchaseOrder");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.Invoice:
                                inEntityType = Local.GetString("Model", "EntityType_Invoice");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.StockRequisition:
                                inEntityType = Local.GetString("Model", "EntityType_StockRequisition");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.User:
                                inEntityType = Local.GetString("Model", "EntityType_User");
                                break;
                            case VelneNix.Enterprise.BusinessLayer.Base.EntityType.WorksOrder:
                                inEntityType = Local.GetString("Model", "EntityType_WorksOrder");
                                break;
                            default:
                                inEntityType = string.Empty;
                                break;
                        }

                        return notification = string.Format(notification, FromUserFullName, LinkLabel, inEntityType);
                    // As in LocalizedMessage, None and unlisted values throw. This happens even
                    // when ExMessageType matched no channel and the template is empty.
                    default:
                        throw new NotSupportedException(Type.ToString());
                }
            }
        }

        /// <summary>
        /// Parameterless constructor. The Hanlde methods use it for short-lived objects that are
        /// only filled and formatted, and never passed to Create.
        /// </summary>
        public SlNotification()
        {
        }

        /// <summary>
        /// Passes the id to the base constructor and then writes it to Target.Id as well, so Id
        /// reads back the given value.
        /// </summary>
        public SlNotification(int id) : base(id)
        {
            Id = id;
        }

        /// <summary>
        /// Wraps an existing Notification. The implicit conversion from Notification at the end of
        /// the class goes through this constructor.
        /// </summary>
        protected internal SlNotification(Notification notification)
            : base(notification)
        {
        }

        /// <summary>
        /// Runs the business object's Create, which fills validationMessages, and maps its result
        /// by value onto ValidationResult. NotifyOnCreate runs only on Success, so a create that
        /// fails validation or lacks permissions raises no create notification.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult) Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnCreate();

            return result;
        }

        /// <summary>
        /// Same pattern as Create. Target.Update fills validationMessages, and NotifyOnUpdate runs
        /// only when the mapped result is Success.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult) Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnUpdate();

            return result;
        }

        /// <summary>
        /// Archive and SetAsRead only forward to Target and convert the result. Unlike Create and
        /// Update, they raise no notify hook.
        /// </summary>
        public ValidationResult Archive()
        {
            return (ValidationResult) Target.Archive();
        }

        public ValidationResult SetAsRead()
        {
            return (ValidationResult) Target.SetAsRead();
        }

        /// <summary>
        /// Sends a notification to the Teams and Slack channels of each listed user. The entity URL
        /// is resolved once from entityId and entityType and shared by every recipient. For each
        /// email, the user must load and be active. Two independent lookups then find the user's
        /// active subscription for inNotificationType with ChannelType 3 and with ChannelType 4.
        /// Each subscription found builds its own SlNotification, so one user may receive both
        /// posts. Sender names come from SlUser.CurrentUser, so a current user has to be available.
        /// A null list sends nothing.
        /// </summary>
        public void HanldeStandardExNotifications(List<string> requestedEmails, int inNotificationType, int? entityId, EntityType entityType, string inLinkLabel = null, string inDescription = null, int toUser = 0)
        {
            Notification notification = new Notification();
            // Resolved before the loop, so every recipient gets the same link target.
            string inLink = notification.GetUrl(entityId, entityType);

            if (requestedEmails != null)
            {
                foreach (string s in requestedEmails)
                {
                    // The email string is the lookup key for the user. It is passed again later as
                    // the recipient argument of the Slack call.
                    User notificationUser = new User(s);

                    // Users that fail to load or are inactive are skipped without any subscription
                    // lookup.
                    if (notificationUser.Load() && notificationUser.IsActive)
                    {
                        // FirstOrDefault takes the first matching subscription with ChannelType 3.
                        // Duplicate rows for the same user and type still yield at most one Teams
                        // post.
                        NotificationChannel us_nc = NotificationChannel.AllNotificationChannels.Where(nc => nc.UserId == notificationUser.Id && nc.NotificationType == inNotificationType && nc.IsActive == true && nc.ChannelType == 3).FirstOrDefault();
                        if (us_nc != null)
                        {
                            SlNotification us_not = new SlNotification();
                            // The lookup filtered on inNotificationType, so this equals the
                            // requested type. It decides the template key read by
                            // LocalizedExMessage.
                            us_not.Type = (NotificationTypes) (us_nc.NotificationType);
                            us_not.FromUserFirstName = SlUser.CurrentUser.FirstName;
                            us_not.FromUserLastName = SlUser.CurrentUser.LastName;
                            // A non-empty label is wrapped in Markdown link form, [label](url),
                            // for the Teams message. A null or empty label is copied as is, so
                            // that message carries no link.
                            if (inLinkLabel != null && (inLinkLabel != ""))
                            {
                                us_not.LinkLabel = "[" + inLinkLabel + "](" + inLink + ")";
                            }
                            else
                            {
                                us_not.LinkLabel = inLinkLabel;
                            }
                            // A null or empty description is normalised to an empty string on this
                            // object. The outgoing card and Slack call below still receive
                            // inDescription as passed.
                            if (inDescription != null && (inDescription != ""))
                            {
                                us_not.Description = inDescription;
                            }
                            else
                            {
                                us_not.Description = "";
                            }
                            // A non-zero toUser loads that user so the forwarded templates can
                            // name the recipient. Zero leaves both names empty, and ToUserFullName
                            // becomes a single space.
                            if(toUser != 0)
                            {
                                SlUser user = new SlUser(toUser);
                                user.Load();
                                us_not.ToUserFirstName = user.FirstName;
                                us_not.ToUserLastName = user.LastName;
                            }
                            else
                            {
                                us_not.ToUserFirstName = "";
                                us_not.ToUserLastName = "";
                            }
                            ExNotifications MSTeamsHandle = new ExNotifications();
                            // The Teams post is sent only if the user has a Teams channel URL;
                            // otherwise the object built above is discarded. ExMessageType is set
                            // before LocalizedExMessage is read, because it picks the template and
                            // an unset value would give an empty message.
                            if (notificationUser.MSTeamsChannelUrl != null && (notificationUser.MSTeamsChannelUrl != ""))
                            {
                                us_not.ExMessageType = "MSTeams";
                                string msTeamsExMessage = us_not.LocalizedExMessage;
                                MsTeamsNotificationCardGenerator cardGnrator = new MsTeamsNotificationCardGenerator();
                                // The card is built from the current user's email and username,
                                // the formatted message and the raw inDescription, then converted
                                // to a JObject for posting to the user's Teams channel URL.
                                JObject obCard = JObject.FromObject(cardGnrator.GenerateCard(SlUser.CurrentUser.Email, SlUser.CurrentUser.Username, msTeamsExMessage, inDescription));
                                string exResponse = MSTeamsHandle.PassComplexData(obCard, notificationUser.MSTeamsChannelUrl);
                            }
                        }
                        // Second lookup, for ChannelType 4, independent of the first. A user
                        // subscribed on both channel types receives both the Teams and the Slack
                        // post.
                        us_nc = NotificationChannel.AllNotificationChannels.Where(nc => nc.UserId == notificationUser.Id && nc.NotificationType == inNotificationType && nc.IsActive == true && nc.ChannelType == 4).FirstOrDefault();
                        if (us_nc != null)
                        {
                            SlNotification us_not = new SlNotification();
                            us_not.Type = (NotificationTypes) (us_nc.NotificationType);
                            us_not.FromUserFirstName = SlUser.CurrentUser.FirstName;
                            us_not.FromUserLastName = SlUser.CurrentUser.LastName;
                            if (inLinkLabel != null && (inLinkLabel != ""))
                            {
                                // Slack branch uses Slack's own link syntax, <url|label>, instead
                                // of the Markdown form used for Teams.
                                us_not.LinkLabel = "<" + inLink + "|" + inLinkLabel + ">";
                            }
                            else
                            {
                                us_not.LinkLabel = inLinkLabel;
                            }
                            if (inDescription != null && (inDescription != ""))
                            {
                                us_not.Description = inDescription;
                            }
                            else
                            {
                                us_not.Description = "";
                            }
                            if (toUser != 0)
                            {
                                SlUser user = new SlUser(toUser);
                                user.Load();
                                us_not.ToUserFirstName = user.FirstName;
                                us_not.ToUserLastName = user.LastName;
                            }
                            else
                            {
                                us_not.ToUserFirstName = "";
                                us_not.ToUserLastName = "";
                            }
                            ExNotifications SlackHandle = new ExNotifications();
                            // Posted only when the user has a Slack channel URL. The recipient's
                            // email s and the raw inDescription are sent along with the formatted
                            // message.
                            if (notificationUser.SlackChannelUrl != null && (notificationUser.SlackChannelUrl != ""))
                            {
                                us_not.ExMessageType = "Slack";
                                string sldExMessage = us_not.LocalizedExMessage;
                                SlackHandle.SendToSlack(notificationUser.SlackChannelUrl, sldExMessage, s, inDescription);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same recipient and subscription walk as HanldeStandardExNotifications, with three
        /// differences. The link target is inHistoryLink instead of an entity URL. No recipient
        /// user is loaded, so the to-user names are left untouched. The Teams card is built by
        /// GenerateIntegrationCard, which also receives the history link.
        /// </summary>
        public void HanldeIntegrationExNotifications(List<string> requestedEmails, int inNotificationType, int? entityId, EntityType entityType, string inLinkLabel = null, string inDescription = null, string inHistoryLink = null)
        {
            Notification notification = new Notification();
            if (requestedEmails != null)
            {
                foreach (string s in requestedEmails)
                {
                    User notificationUser = new User(s);

                    // As in the standard method, users that fail to load or are inactive are
                    // skipped.
                    if (notificationUser.Load() && notificationUser.IsActive)
                    {
                        // Subscription with ChannelType 3 for the requested type. Its presence,
                        // together with a Teams channel URL on the user, decides whether a Teams
                        // card is sent.
                        NotificationChannel us_nc = NotificationChannel.AllNotificationChannels.Where(nc => nc.UserId == notificationUser.Id && nc.NotificationType == inNotificationType && nc.IsActive == true && nc.ChannelType == 3).FirstOrDefault();
                        if (us_nc != null)
                        {
                            SlNotification us_not = new SlNotification();
                            us_not.Type = (NotificationTypes) (us_nc.NotificationType);
                            us_not.FromUserFirstName = SlUser.CurrentUser.FirstName;
                            us_not.FromUserLastName = SlUser.CurrentUser.LastName;
                            // The label is wrapped in Markdown link form only when it is non-empty
                            // and inHistoryLink is non-null. Otherwise the plain label, or null,
                            // goes out without a link.
                            if (inLinkLabel != null && (inLinkLabel != "") && inHistoryLink!=null)
                            {
                                us_not.LinkLabel = "[" + inLinkLabel + "](" + inHistoryLink + ")";
                            }
                            else
                            {
                                us_not.LinkLabel = inLinkLabel;
                            }
                            if (inDescription != null && (inDescription != ""))
                            {
                                us_not.Description = inDescription;
                            }
                            else
                            {
                                us_not.Description = "";
                            }
                            
                            // HistoryLink is recorded only on this Teams branch, defaulting to an
                            // empty string; the Slack branch below never sets it.
                            if (inHistoryLink != null && (inHistoryLink != ""))
                            {
                                us_not.HistoryLink = inHistoryLink;
                            }
                            else
                            {
                                us_not.HistoryLink = "";
                            }
                            ExNotifications MSTeamsHandle = new ExNotifications();
                            if (notificationUser.MSTeamsChannelUrl != null && (notificationUser.MSTeamsChannelUrl != ""))
                            {
                                us_not.ExMessageType = "MSTeams";
                                string msTeamsExMessage = us_not.LocalizedExMessage;
                                MsTeamsNotificationCardGenerator cardGnrator = new MsTeamsNotificationCardGenerator();
                                // GenerateIntegrationCard receives inHistoryLink as passed,
                                // whether or not the label above was wrapped, along with the
                                // current user's email and username, the message and the raw
                                // description.
                                JObject obCard = JObject.FromObject(cardGnrator.GenerateIntegrationCard(SlUser.CurrentUser.Email, SlUser.CurrentUser.Username, msTeamsExMessage, inDescription, inHistoryLink));
                                string exResponse = MSTeamsHandle.PassComplexData(obCard, notificationUser.MSTeamsChannelUrl);
                            }
                        }
                        // The Slack lookup runs whether or not the Teams branch found a
                        // subscription.
                        us_nc = NotificationChannel.AllNotificationChannels.Where(nc => nc.UserId == notificationUser.Id && nc.NotificationType == inNotificationType && nc.IsActive == true && nc.ChannelType == 4).FirstOrDefault();
                        if (us_nc != null)
                        {
                            SlNotification us_not = new SlNotification();
                            us_not.Type = (NotificationTypes) (us_nc.NotificationType);
                            us_not.FromUserFirstName = SlUser.CurrentUser.FirstName;
                            us_not.FromUserLastName = SlUser.CurrentUser.LastName;
                            if (inLinkLabel != null && (inLinkLabel != "") && inHistoryLink!=null)
                            {
                                // Uses Slack link syntax, <url|label>, with the history link as
                                // target, under the same non-empty label and non-null history link
                                // condition as the Teams branch.
                                us_not.LinkLabel = "<" + inHistoryLink + "|" + inLinkLabel + ">";
                            }
                            else
                            {
                                us_not.LinkLabel = inLinkLabel;
                            }
                            if (inDescription != null && (inDescription != ""))
                            {
                                us_not.Description = inDescription;
                            }
                            else
                            {
                                us_not.Description = "";
                            }
                            ExNotifications SlackHandle = new ExNotifications();
                            // Posted only when the user has a Slack channel URL. ExMessageType is
                            // set first so LocalizedExMessage reads the Slack template.
                            if (notificationUser.SlackChannelUrl != null && (notificationUser.SlackChannelUrl != ""))
                            {
                                us_not.ExMessageType = "Slack";
                                string sldExMessage = us_not.LocalizedExMessage;
                                SlackHandle.SendToSlack(notificationUser.SlackChannelUrl, sldExMessage, s, inDescription);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unwraps to the underlying Notification; a null wrapper converts to null instead of
        /// throwing.
        /// </summary>
        public static implicit operator Notification(SlNotification slNotification)
        {
            return slNotification?.Target ?? null;
        }

        /// <summary>
        /// Wraps a Notification through the protected internal constructor. Null stays null, so
        /// conversions in both directions preserve nulls.
        /// </summary>
        public static implicit operator SlNotification(Notification notification)
        {
            return notification != null ? new SlNotification(notification) : null;
        }
    }
}
