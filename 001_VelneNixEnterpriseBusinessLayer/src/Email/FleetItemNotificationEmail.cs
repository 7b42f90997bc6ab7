/*
 * Builds the HTML body of a fleet item notification email. It loads the item's query row for the
 * current user and reads the title, link text and body template from the "Email" resource set. It
 * then builds one text fragment per equipment item and fills the template's numbered placeholders.
 * The constructor decides which user and optional comment apply, and CreateBody reads that state
 * afterwards.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class FleetItemNotificationEmail
    {
        /// <summary>
        /// Resource keys are built by formatting this prefix, so MESSAGE_TITLE yields
        /// "FleetItemNotification_Message_LabelTitle".
        /// </summary>
        private const string FLEET_ITEM_NOTIFICATION_MESSAGE_FORMAT = "FleetItemNotification_{0}";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string FLEET_EQUIPMENT_ITEM_MESSAGE_FORMAT = "FleetEquipmentItem_{0}";

        #region Constantes

        private const string PENDING_SUFFIX = "Pending";

        private const string FLEET_ASSIGNMENT_ASSIGN_NUMBER = "FleetAssignmentNumber_EmailLabel";
        private const string FLEET_ASSIGNMENT_ADD_VERSION_NUMBER = "FleetAssignmentAddVersionNumber_EmailLabel";
        private const string FLEET_ASSIGNMENT_ITEM_IDENTIFIER = "SlFleetAssignmentItem_Identifier_DisplayName";
        private const string FLEET_ASSIGNMENT_ITEM_VIN = "SlFleetAssignmentItem_VIN_DisplayName";

        #endregion
        #region Fields
        private bool quickAction;
        private string message;
        private FleetItem fleetItem;
        private IUser currentUser;

        #endregion
        public FleetItemNotificationEmail(FleetItem fleetItem, bool quickAction, string message, IUser user)
        {
            this.fleetItem = fleetItem;
            this.quickAction = quickAction;
            this.message = message;
            this.currentUser = user;
        }

        /// <summary>
        /// This overload leaves quickAction false and message null, so the comment slot of the body
        /// renders empty, and it takes the user from User.CurrentUser.
        /// </summary>
        public FleetItemNotificationEmail(FleetItem fleetItem)
        {
            this.fleetItem = fleetItem;
            this.currentUser = User.CurrentUser;
        }

        internal string CreateBody()
        {
            // The query is filtered by both the user id and the fleet item id. If it returns no
            // rows, First() throws InvalidOperationException and no body is produced.
            QvFleetsCollection qfleets = new QvFleetsCollection(QvFleetsCollection.Filter.ByFleetItemId, currentUser.Id, fleetItem.Id);
            qfleets.Load();
            QvFleets qfleet = qfleets.First();
            



            string title = string.Empty;
            string link = string.Empty;

            title = StaticProxy.Local.GetString("Email", string.Format(FLEET_ITEM_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE));
            link = StaticProxy.Local.GetString("Email", string.Format(FLEET_ITEM_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            
            string body = StaticProxy.Local.GetString("Email", string.Format(FLEET_ITEM_NOTIFICATION_MESSAGE_FORMAT, "Message_Body"));


            string requestURL = fleetItem.Url;

            // The text is HTML-encoded before "\r\n" becomes "<br/>", so the inserted breaks stay
            // markup while the user's own text cannot add tags. A lone "\n" is left as it is.
            string quickComments = string.IsNullOrEmpty(this.message) ? string.Empty : WebUtility.HtmlEncode(this.message).Replace("\r\n", "<br/>");
            string quickLink = string.Empty;
            string quickLinkText = string.Empty;
            string equipmentitemMessage = string.Empty;
            



            if (fleetItem.EquipmentItems != null)
            {
                // Each item fills the equipment template with its encoded name as {0} and its
                // identifier as {1}. The fragments are joined with no separator, and a null list
                // leaves the slot empty.
                equipmentitemMessage = string.Concat(fleetItem.EquipmentItems.Select(item =>
                    string.Format(StaticProxy.Local.GetString("Email", string.Format(FLEET_EQUIPMENT_ITEM_MESSAGE_FORMAT, "Message_Body")),
                                                                                             WebUtility.HtmlEncode(item.Name), item.Identifier)));
            }


            // This replacement must come before string.Format, because a "{nl}" token is not a
            // numeric format item and would make Format throw FormatException.
            body = body.Replace("{nl}", Environment.NewLine);
            // The argument order maps to placeholders {0} to {17}, for example requestURL is {1}
            // and equipmentitemMessage is {11}, so reordering changes what the template shows.
            // Slots {3}, {4} and {12} always receive empty strings here.
            body = string.Format(body,
                title,
                requestURL,
                link,
                quickLink,
                quickLinkText,
                WebUtility.HtmlEncode(qfleet.ItemName),
                WebUtility.HtmlEncode(qfleet.SupplierName),
                WebUtility.HtmlEncode(qfleet.LocationName) + "<br/>" + WebUtility.HtmlEncode(qfleet.LocationAddress),
                WebUtility.HtmlEncode(qfleet.DepartmentName),
                qfleet.Identifier,
                WebUtility.HtmlEncode(qfleet.LocationSectionName),
                equipmentitemMessage,
                string.Empty,
                quickComments,
                WebUtility.HtmlEncode(qfleet.MakerName),
                WebUtility.HtmlEncode(qfleet.ItemName),
                qfleet.Index,
                WebUtility.HtmlEncode(qfleet.Description));
            return body;

        }
    }
}
