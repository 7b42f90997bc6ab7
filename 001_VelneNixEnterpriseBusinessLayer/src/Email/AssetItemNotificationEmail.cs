using System;
using System.Net;
using System.Text;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// AssetItemNotificationEmail class to build the notification of an asset item.
    /// </summary>
    public class AssetItemNotificationEmail
    {
        #region Fields
        /// <summary>
        /// Message key format of the asset item notification.
        /// </summary>
        private const string ASSET_ITEM_NOTIFICATION_MESSAGE_FORMAT = "AssetItemNotification_{0}";

        /// <summary>
        /// String that contains the message text of an email for notification in New State..
        /// </summary>
        private const string MESSAGE_TITLE = "Message_LabelTitle";

        /// <summary>
        /// String that contains the message LinkText of an email.
        /// </summary>
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        /// <summary>
        /// Message key format of an asset assignment item.
        /// </summary>
        private const string ASSET_ASSIGNMENT_ITEM_MESSAGE_FORMAT = "AssetAssignmentItem_{0}";

        /// <summary>
        /// String that contains the Edit State of an item.
        /// </summary>
        private const string PENDING_SUFFIX = "Pending";

        /// <summary>
        /// Message key of the assignment number.
        /// </summary>
        private const string ASSET_ASSIGNMENT_ASSIGN_NUMBER = "AssetAssignmentNumber_EmailLabel";

        /// <summary>
        /// Message key of the assignment number with the version revision.
        /// </summary>
        private const string ASSET_ASSIGNMENT_ADD_VERSION_NUMBER = "AssetAssignmentAddVersionNumber_EmailLabel";
        /// <summary>
        /// Bool  represent whether or not is a Quick Action.
        /// </summary>
        private bool quickAction;

        /// <summary>
        /// Message set by the user to be displayed in the body.
        /// </summary>
        private string message;
        /// <summary>
        /// Represents the current asset item to be sent.
        /// </summary>
        private Objects.AssetItem asset;
        /// <summary>
        /// Represents the current logged in user.
        /// </summary>
        private IUser currentUser;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Standard Constructor for AssetItemNotificationEmail Class to be used with Quick Actions.
        /// </summary>
        /// <param name="asset">Represents the current asset item to be sent.</param>
        /// <param name="quickAction">If the email if for a Quick Action.</param>
        /// <param name="message">Message set by the user to be displayed in the body.</param>
        /// <param name="user">Represents the current logged in user.</param>
        public AssetItemNotificationEmail(Objects.AssetItem asset, bool quickAction, string message, IUser user)
        {
            // All four fields are set only by this constructor; the single-argument constructor
            // leaves message null and quickAction false.
            this.asset = asset;
            this.quickAction = quickAction;
            this.message = message;
            this.currentUser = user;
        }

        /// <summary>
        /// New instance of AssetItemNotificationEmail to be used only for asset items (not quickActions).
        /// </summary>
        /// <param name="asset">Represents the current asset item to be sent.</param>
        public AssetItemNotificationEmail(Objects.AssetItem asset)
        {
            // Here message stays null, so CreateBody leaves the header message empty.
            this.asset = asset;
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

            // Keys are built from the format, for example MESSAGE_TITLE gives
            // "AssetItemNotification_Message_LabelTitle".
            templateBody = StaticProxy.Local.GetString("Email", string.Format(ASSET_ITEM_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE));
            textLink = StaticProxy.Local.GetString("Email", string.Format(ASSET_ITEM_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            string messageBody = StaticProxy.Local.GetString("Email", string.Format(ASSET_ITEM_NOTIFICATION_MESSAGE_FORMAT, "Message_Body"));
            string assetUrl = asset.Url;
            // The user message is HTML-encoded before CRLF becomes "<br/>", so the inserted line
            // breaks are not escaped and the user text cannot add markup.
            string headerMessage = string.IsNullOrEmpty(this.message) ? string.Empty : WebUtility.HtmlEncode(this.message).Replace("\r\n", "<br/>");
            string assetItemSupplierNameValue = string.Empty;
            string assetItemSupplierNameLabel = string.Empty;
            string assetItemDestinationLocationLabel = string.Empty;
            string assetItemDestinationNameValue = string.Empty;
            // The item, supplier, location and date values come from this query view loaded by
            // asset id, not from the asset object itself.
            QvAssets qvAsset = new QvAssets(QvAssets.Filter.ByAssetItem, asset.Id);
            qvAsset.Load();

            //messageformat
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);

            // The template's placeholder numbers follow this argument order: 0 title, 1 URL, 2
            // link text, and so on up to 16 information. Reordering or dropping an argument moves
            // the content to the wrong place, and a template that refers to an index above 16
            // throws FormatException.
            messageBody = string.Format(messageBody, templateBody, 
                                        assetUrl,
                                        textLink,
                                        assetItemSupplierNameLabel,
                                        assetItemSupplierNameValue,
                                        WebUtility.HtmlEncode(qvAsset.ItemName),
                                        WebUtility.HtmlEncode(qvAsset.SupplierName),
                                        WebUtility.HtmlEncode(qvAsset.DeliveryLocationName) + "<br/>" + WebUtility.HtmlEncode(qvAsset.DeliveryLocationAddress),
                                        WebUtility.HtmlEncode(asset.DepartmentName),
                                        WebUtility.HtmlEncode(qvAsset.Identifier),
                                        assetItemDestinationLocationLabel,
                                        assetItemDestinationNameValue,
                                        string.Empty,
                                        headerMessage,
                                        qvAsset.ExpirationDate.HasValue ? qvAsset.ExpirationDate.Value.ToString(ShEmailBase.DateFormat) : string.Empty,
                                        qvAsset.ServiceDate.HasValue ? qvAsset.ServiceDate.Value.ToString(ShEmailBase.DateFormat) : string.Empty,
                                        WebUtility.HtmlEncode(qvAsset.Information));

            return messageBody;
        }
        #endregion Methods
    }
}
