using System;
using System.Linq;
using System.Net;
using System.Text;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// FleetAssignmentNotificationEmail class to send quick actions.
    /// </summary>
    public class FleetAssignmentNotificationEmail
    {
        #region Fields
        /// <summary>
        /// Message key format of the fleet assignment notification.
        /// </summary>
        private const string FLEET_ASSIGNMENT_NOTIFICATION_MESSAGE_FORMAT = "FleetAssignmentNotification_{0}";

        /// <summary>
        /// String that contains the message text of an email for notification in New State..
        /// </summary>
        private const string MESSAGE_TITLE = "Message_LabelTitle";

        /// <summary>
        /// String that contains the message LinkText of an email.
        /// </summary>
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        /// <summary>
        /// Message key format of a fleet assignment item.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ITEM_MESSAGE_FORMAT = "FleetAssignmentItem_{0}";

        /// <summary>
        /// String that contains the Edit State of an item.
        /// </summary>
        private const string PENDING_SUFFIX = "Pending";

        /// <summary>
        /// Message key of the assignment number.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ASSIGN_NUMBER = "FleetAssignmentNumber_EmailLabel";

        /// <summary>
        /// Message key of the assignment number with the version revision.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ADD_VERSION_NUMBER = "FleetAssignmentAddVersionNumber_EmailLabel";

        /// <summary>
        /// Message key for the identifier as plate.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ITEM_IDENTIFIER = "SlFleetAssignmentItem_Identifier_DisplayName";

        /// <summary>
        /// Message key for the identifier as vin.
        /// </summary>
        private const string FLEET_ASSIGNMENT_ITEM_VIN = "SlFleetAssignmentItem_VIN_DisplayName";

        /// <summary>
        /// Bool  represent whether or not is a Quick Action.
        /// </summary>
        private bool quickAction;

        /// <summary>
        /// Message set by the user to be displayed in the body.
        /// </summary>
        private string message;
        /// <summary>
        /// Represents the current FleetAssignment to be sent.
        /// </summary>
        private Objects.FleetAssignment assignment;

        /// <summary>
        /// Represents the current logged in user.
        /// </summary>
        private IUser currentUser;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Standard Constructor for FleetAssignmentNotificationEmail Class to be used with Quick Actions.
        /// </summary>
        /// <param name="assignment">Represents the current FleetAssignment to be sent.</param>
        /// <param name="quickAction">If the email if for a Quick Action.</param>
        /// <param name="message">Message set by the user to be displayed in the body.</param>
        /// <param name="user">Represents the current logged in user.</param>
        public FleetAssignmentNotificationEmail(Objects.FleetAssignment assignment, bool quickAction, string message, IUser user)
        {
            // The single-argument constructor leaves message null and currentUser unset.
            this.assignment = assignment;
            this.quickAction = quickAction;
            this.message = message;
            this.currentUser = user;
        }

        /// <summary>
        /// New instance of FleetAssignmentNotificationEmail to be used only for fleet assignments (not quickActions).
        /// </summary>
        /// <param name="assignment">Represents the current FleetAssignment to be sent.</param>
        public FleetAssignmentNotificationEmail(Objects.FleetAssignment assignment)
        {
            this.assignment = assignment;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Method to create the Body of the email.
        /// </summary>
        internal string CreateBody()
        {
            string templateBody = string.Empty;
            string textLink = string.Empty;

            // With MESSAGE_TITLE this gives the key
            // "FleetAssignmentNotification_Message_LabelTitle".
            templateBody = StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE));
            textLink = StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            string messageBody = StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_NOTIFICATION_MESSAGE_FORMAT, "Message_Body"));
            string messageforwardedTo = string.Empty;
            string messagedetail = string.Empty;
            string messageheaderMessage = string.Empty;
            string requestedBy = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.RequestedByFullName, assignment.RequestedEmail));
            string assignNumber = WebUtility.HtmlEncode(assignment.AssignmentNumber);
            string assignNumberLabel = StaticProxy.Local.GetString("Email", FLEET_ASSIGNMENT_ASSIGN_NUMBER);
            string assignmentUrl = assignment.Url;
            string headerMessage = string.IsNullOrEmpty(this.message) ? string.Empty : WebUtility.HtmlEncode(this.message).Replace("\r\n", "<br/>");

            string assignmentItemInfo = string.Empty;
            string cancelledInfo = string.Empty;

            //details for emails
            messagedetail = StaticProxy.Local.GetString("Model", "EmailProxy_EmailType_FleetAssignmentNotification");
            // Both values are encoded together as "Name (email)", so the parentheses and space are
            // part of the shown text.
            messageforwardedTo = WebUtility.HtmlEncode(string.Format("{0} ({1})", assignment.ForwardToFullName, assignment.ForwardToEmail));

            //if the edit status is pending, uses the pending title
            if (assignment.EditStatus == Objects.FleetAssignment.FleetAssignmentEditStatus.Pending)
            {
                // This overwrites the title read earlier; the key becomes
                // "FleetAssignmentNotification_Message_LabelTitlePending".
                templateBody = StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE + PENDING_SUFFIX));
            }

            //Loop that fills the items of the FleetAssignment.
            string assignmentItems = string.Empty;

            // Null items produce an empty list section; for each item the item template is looked
            // up and filled with name, code, identifier and section, and the results are joined
            // with no separator.
            if (assignment.AssignmentItems != null)
            {
                assignmentItems = string.Concat(assignment.AssignmentItems.Select(item => string.Format(StaticProxy.Local.GetString("Email", string.Format(FLEET_ASSIGNMENT_ITEM_MESSAGE_FORMAT, "Message_Body")), 
                    WebUtility.HtmlEncode(item.Name), WebUtility.HtmlEncode(item.Code), WebUtility.HtmlEncode(item.Identifier), WebUtility.HtmlEncode(item.LocationSectionName))));
            }

            //messageFormat
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);

            // The template indexes are 0 to 21, in this argument order; several slots such as
            // cancelledInfo and assignmentItemInfo are always empty strings.
            messageBody = string.Format(messageBody, templateBody,
                                        assignmentUrl,
                                        textLink,
                                        cancelledInfo,
                                        assignmentItemInfo,
                                        requestedBy,
                                        messagedetail,
                                        messageforwardedTo,
                                        WebUtility.HtmlEncode(string.IsNullOrEmpty(assignment.AssignedForName) ? assignment.DepartmentName : assignment.AssignedForName),
                                        assignment.EditRevisionNumber == 0 ? assignNumber : string.Format(StaticProxy.Local.GetString("Email", FLEET_ASSIGNMENT_ADD_VERSION_NUMBER), assignNumber, assignment.EditRevisionNumber),
                                        assignment.Company == null ? string.Empty : WebUtility.HtmlEncode(assignment.Company.Name),
                                        WebUtility.HtmlEncode(assignment.DeliveryName),
                                        assignment.DeliveryDate.ToString(ShEmailBase.DateFormat),
                                        assignment.DeliveryLocationName == null ? string.Empty : WebUtility.HtmlEncode(assignment.DeliveryLocationName + Environment.NewLine + assignment.DeliveryLocation.Address).Replace("\r\n", "<br/>"),
                                        assignment.SupplyLocationName == null ? string.Empty : WebUtility.HtmlEncode(assignment.SupplyLocationName + Environment.NewLine + assignment.SupplyLocation.Address).Replace("\r\n", "<br/>"),
                                        WebUtility.HtmlEncode(assignment.Comments),
                                        messageheaderMessage,
                                        assignmentItems,
                                        assignNumberLabel,
                                        string.Empty,
                                        headerMessage,
                                        PcApplicationSettings.Instance.ApplicationSettings.SpecificNamesForFM ? StaticProxy.Local.GetString("Model", FLEET_ASSIGNMENT_ITEM_VIN) : StaticProxy.Local.GetString("Model", FLEET_ASSIGNMENT_ITEM_IDENTIFIER));

            return messageBody;
        }
        #endregion Methods
    }
}
