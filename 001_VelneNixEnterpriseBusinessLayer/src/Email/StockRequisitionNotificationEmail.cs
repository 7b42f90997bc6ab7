/*
 * Renders the HTML body of a stock requisition notification email from localized templates in the
 * "Email" resource set. CreateBody picks a body template based on the unit-of-measure setting and
 * builds one table row per requisition item. Return and goods-intake requisitions also get an
 * expiration date cell and a nested instance table per item. It then fills the body's positional
 * placeholders with header data, the optional sender message and the joined item rows. All input
 * comes from the fields set by the constructors, and item distributions, their details and
 * instance info are loaded during rendering.
 */
using System;
using System.Net;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// Holds the requisition and the optional sender message that CreateBody renders; it does not
    /// derive from ShEmailBase and returns only the body text.
    /// </summary>
    public class StockRequisitionNotificationEmail
    {
        /// <summary>
        /// Resource key templates whose {0} takes a suffix:
        /// STOCK_REQUISITION_NOTIFICATION_MESSAGE_FORMAT with MESSAGE_TITLE gives the key
        /// "StockRequisitionNotification_Message_LabelTitle" in the "Email" resource set.
        /// </summary>
        private const string STOCK_REQUISITION_NOTIFICATION_MESSAGE_FORMAT = "StockRequisitionNotification_{0}";
        private const string STOCK_REQUISITION_NOTIFICATION_NOUNIT_MESSAGE_FORMAT = "StockRequisitionNotificationNoUnit_{0}";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        private const string STOCK_REQUISITION_ITEM_MESSAGE_FORMAT = "StockRequisitionItemNotification_{0}";
        private const string STOCK_REQUISITION_ITEM_NOUNIT_MESSAGE_FORMAT = "StockRequisitionItemNoUnit_{0}";
        private const string PENDING_SUFFIX = "Pending";
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";
        private const string STOCK_REQUISITION_REQ_NUMBER = "StockRequisitionNumber_EmailLabel";
        private const string STOCK_REQUISITION_INSTANCE_MESSAGE_FORMAT = "StockRequisitionInstance_{0}";
        private const string STOCK_REQUISITION_INSTANCE_HEADER_MESSAGE_FORMAT = "StockRequisitionInstanceHeader_{0}";
        private const string STOCK_REQUISITION_RETURN_ITEM_MESSAGE_FORMAT = "StockRequisitionReturnItem_{0}";

        bool quickAction;
        /// <summary>
        /// Free text from the sender; null or empty leaves the message placeholder of the body
        /// blank.
        /// </summary>
        string message;
        VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition requisition;
        VelneNix.Shared.BusinessLayer.Interfaces.IUser currentUser;

        public StockRequisitionNotificationEmail(VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition requisition,
                                                    bool quickAction,
                                                    string message,
                                                    VelneNix.Shared.BusinessLayer.Interfaces.IUser user)
        {
            this.requisition = requisition;
            this.quickAction = quickAction;
            this.message = message;
            this.currentUser = user;
        }

        /// <summary>
        /// Leaves quickAction, message and currentUser at their defaults, so a body built from this
        /// instance has an empty message slot.
        /// </summary>
        public StockRequisitionNotificationEmail(VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition requisition)
        {
            this.requisition = requisition;
        }

        /// <summary>
        /// Templates are localized strings with positional placeholders, so the argument order
        /// below must match them; a template that uses an index beyond the supplied arguments makes
        /// string.Format throw FormatException.
        /// </summary>
        internal string CreateBody()
        {
            string messageTitle = string.Empty;
            string messageLinkText = string.Empty;


            messageTitle = StaticProxy.Local.GetString("Email", string.Format(STOCK_REQUISITION_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_TITLE));
            messageLinkText = StaticProxy.Local.GetString("Email", string.Format(STOCK_REQUISITION_NOTIFICATION_MESSAGE_FORMAT, MESSAGE_LINK_TEXT));

            string messageBody = StaticProxy.Local.GetString("Email"
                , string.Format(STOCK_REQUISITION_NOTIFICATION_MESSAGE_FORMAT, "Message_Body"));

            // With unit of measure disabled, the NoUnit body is looked up after the default one
            // and replaces it.
            if (!BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled)
                messageBody = StaticProxy.Local.GetString("Email"
                    , string.Format(STOCK_REQUISITION_NOTIFICATION_NOUNIT_MESSAGE_FORMAT, "Message_Body"));

            string notificationTo = string.Empty;
            string notificationToFullName = string.Empty;

            // Shaped as "Full Name (email)"; it is HTML-encoded only when inserted into the body.
            string requesterFullEmail = string.Format("{0} ({1})", this.requisition.RequestedByFullName, this.requisition.RequestedEmail);
            string requisitionNumber = this.requisition.RequisitionNumber;
            string requisitionNumberLabel = StaticProxy.Local.GetString("Email", STOCK_REQUISITION_REQ_NUMBER);

            string requisitionUrl = this.requisition.Url;
            string requisitionItemsHtml = string.Empty;
            // Encoding runs before CRLF becomes <br/>, so the inserted tags stay intact while any
            // markup typed by the sender is escaped.
            string requisitionMessage = string.IsNullOrEmpty(this.message) ? string.Empty : WebUtility.HtmlEncode(this.message).Replace("\r\n", "<br/>");

            string priceHeader = string.Empty;


            // Forward-to fields stay empty unless the requisition has a forward-to name, which
            // leaves placeholders 6 and 7 blank.
            if (!string.IsNullOrEmpty(requisition.ForwardToFullName))
            {

                notificationTo = StaticProxy.Local.GetString("Model", "EmailProxy_EmailType_StockRequestNotification");
                notificationToFullName = string.Format("{0} ({1})", requisition.ForwardToFullName, requisition.ForwardToEmail);
            }

            // Pending edits swap only the title for the "Message_LabelTitlePending" variant; the
            // link text keeps its normal key.
            if (requisition.EditStatus == BusinessLayer.Objects.StockRequisition.StockRequisitionEditStatus.Pending)
            {

                messageTitle = StaticProxy.Local.GetString("Email"
                                    , string.Format(STOCK_REQUISITION_NOTIFICATION_MESSAGE_FORMAT, "Message_LabelTitlePending"));


            }

            // True for Personal, Department and Location2Location requisitions; it adds a comment
            // cell to each non-return row and fills the Comment header in placeholder 23.
            bool htmlUnitMeasure = (this.requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.Personal
                                        || this.requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.Department
                                        || requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.Location2Location) ? true : false;

            // Stays true for return and goods-intake types and when there are no items; only the
            // non-return branch below clears it, which drops the Expiration Date header from
            // placeholder 24.
            bool showExpire = true;

            if (this.requisition.RequisitionItems != null)
            {

                string unitMeasureHtmlNotSet = string.Empty;

                string headerMeasureAccount = string.Empty;

                // These styles decide which cell of a non-return row carries the right border.
                // With units on and no comments it is the unit cell; when comments show it is the
                // comment cell; otherwise argument 7 supplies it. The three conditions cover every
                // combination, so exactly one applies.
                if (VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled
                    && !htmlUnitMeasure)
                {
                    unitMeasureHtmlNotSet = "border-right:solid 1px black;";
                }

                if (htmlUnitMeasure)
                {
                    headerMeasureAccount = "border-right:solid 1px black;";
                }

                string requisitionItemMessage = string.Empty;
                // PersonalReturn, DepartmentReturn and GoodsIntake use the return item template,
                // which has slots for the expiration date and instance table; other types use the
                // unit or no-unit item template.
                if (requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.PersonalReturn
                    || requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.DepartmentReturn
                    || requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.GoodsIntake)
                    requisitionItemMessage = string.Format(STOCK_REQUISITION_RETURN_ITEM_MESSAGE_FORMAT, "Message_Body");
                else
                {
                    requisitionItemMessage = string.Format(VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? STOCK_REQUISITION_ITEM_MESSAGE_FORMAT : STOCK_REQUISITION_ITEM_NOUNIT_MESSAGE_FORMAT, "Message_Body");
                    showExpire = false;
                }
                foreach (VelneNix.Enterprise.BusinessLayer.Objects.StockRequisitionItem tmpItem in this.requisition.RequisitionItems)
                {
                    string instances = string.Empty;
                    string instancesContent = string.Empty;
                    if (requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.PersonalReturn
                   || requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.DepartmentReturn
                   || requisition.Type == VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.StockRequisitionType.GoodsIntake)
                    {
                        // Distributions, their details and each detail's instance info are loaded
                        // per item here, so a return with many items repeats these loads for each
                        // one.
                        tmpItem.Distributions.Load();

                        string date = string.Empty;

                        foreach (var distribution in tmpItem.Distributions)
                        {
                            // date is overwritten for every distribution, so the row shows the
                            // expiration of the last distribution, or an empty cell when that one
                            // has none.
                            date = distribution.BatchExpirationDate.HasValue ?
                                                            distribution.BatchExpirationDate.Value.ToString(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.TableDateFormat) : "";

                            distribution.DistributionDetails.Load();
                            foreach (var distributionDetail in distribution.DistributionDetails)
                            {

                                distributionDetail.StockItemInstanceInfo.Load();

                                string serviceDate = distributionDetail.StockItemInstanceInfo.ServiceDate.HasValue ?
                                                                distributionDetail.StockItemInstanceInfo.ServiceDate.Value.ToString(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.TableDateFormat) : "";



                                // Adds one instance row per distribution detail with identifier,
                                // service date in the table date format and information; the two
                                // text values are HTML-encoded.
                                instances += string.Format(
                                                        StaticProxy.Local.GetString("Email"
                                                                , string.Format(STOCK_REQUISITION_INSTANCE_MESSAGE_FORMAT, "Message_Body")
                                                        )
                                                        , WebUtility.HtmlEncode(distributionDetail.StockItemInstanceInfo.Identifier)
                                                        , serviceDate
                                                        , WebUtility.HtmlEncode(distributionDetail.StockItemInstanceInfo.Information));
                            }
                        }

                        // The header template wraps the rows only when at least one instance
                        // exists; otherwise the item gets no instance table.
                        if (instances != string.Empty)
                        {

                            instancesContent += string.Format(StaticProxy.Local.GetString("Email"
                                        , string.Format(STOCK_REQUISITION_INSTANCE_HEADER_MESSAGE_FORMAT, "Message_Body")), instances);
                        }

                        // Return template arguments are 0 name, 1 quantity, 2 unit cell when units
                        // are enabled, 3 empty, 4 maker, 5 account, 6 comment cell, 7 right-border
                        // style, 8 expiration date cell and 9 instance table. Maker and account
                        // names are inserted without encoding.
                        requisitionItemsHtml += string.Format(StaticProxy.Local.GetString("Email", requisitionItemMessage),
                                                    WebUtility.HtmlEncode(tmpItem.Name),

                                                    tmpItem.Quantity.ConvertToFormatedNumberAtViewPage(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                                                                    VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ?
                                                    string.Format("<td style='width:50px'>{0}</td>", tmpItem.UnitOfMeasure) : string.Empty,
                                                    string.Empty,
                                                    tmpItem.ItemMakerName,
                                                    tmpItem.ItemAccountName,


                                                    htmlUnitMeasure ? string.Format("<td style='width:50px'>{0}</td>", WebUtility.HtmlEncode(tmpItem.Comment)) : string.Empty,
                                                    !(VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled
                                                            || htmlUnitMeasure) ? "border-right:solid 1px black;" : string.Empty,
                                                                                    string.Format("<td style='width:50px;border-right:solid 1px black;'>{0}</td>", date),
                                                    instancesContent);
                    }
                    else
                    {

                        // Non-return arguments are 0 name, 1 quantity, 2 raw unit, 3 styled unit
                        // cell, 4 maker, 5 account, 6 comment cell, 7 border style and 8
                        // instancesContent, which is empty on this path.
                        requisitionItemsHtml += string.Format(StaticProxy.Local.GetString("Email", requisitionItemMessage),
                                                        WebUtility.HtmlEncode(tmpItem.Name),

                                                        tmpItem.Quantity.ConvertToFormatedNumberAtViewPage(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                                                        tmpItem.UnitOfMeasure,
                                                        VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ?
                                                        string.Format("<td style='width:50px; border-bottom: solid 1px black;{0}'>{1}</td>", unitMeasureHtmlNotSet, tmpItem.UnitOfMeasure) : string.Empty,
                                                        tmpItem.ItemMakerName,
                                                        tmpItem.ItemAccountName,

                                                        htmlUnitMeasure ? string.Format("<td style='width:50px; border-bottom: solid 1px black;{0}'>{1}</td>", headerMeasureAccount, WebUtility.HtmlEncode(tmpItem.Comment)) : string.Empty,
                                                        !(VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled
                                                            || htmlUnitMeasure) ? "border-right:solid 1px black;" : string.Empty,
                                                        instancesContent);
                    }

                }
            }

            // {nl} must become a newline before string.Format runs, because a brace pair holding a
            // non-numeric name is not a valid format item and would throw.
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);


            // Placeholders: 0 title, 1 URL, 2 link text, 3 and 4 empty, 5 requester, 6 and 7
            // forward-to, 8 department, 9 number, 10 company, 11 delivery name, 12 delivery date,
            // 13 delivery location or address, 14 supply location, 15 comments, 16 price header
            // (empty), 17 item rows, 18 number label, 19 empty, 20 message, 21 unit display style,
            // 22 delivery address, 23 comment header, 24 expiration header. For revision 2, slot 9
            // is the version template filled with the number and 2; revision 0 shows the bare
            // number.
            messageBody = string.Format(messageBody,
                                                    messageTitle,
                                                    requisitionUrl,
                                                    messageLinkText,
                                                    string.Empty,
                                                    string.Empty,
                                                    WebUtility.HtmlEncode(requesterFullEmail),
                                                    notificationTo,
                                                    notificationToFullName,
                                                    this.requisition.DepartmentName,
                                                    requisition.EditRevisionNumber == 0 ? requisitionNumber
                                                                                        : string.Format(StaticProxy.Local.GetString("Email", STOCK_REQUISITION_ADD_VERSION_NUMBER), requisitionNumber, requisition.EditRevisionNumber),
                                                    this.requisition.Company == null ? string.Empty : this.requisition.Company.Name,
                                                    WebUtility.HtmlEncode(requisition.DeliveryName),
                                                    requisition.DeliveryDate.ToString(VelneNix.Shared.BusinessLayer.Email.Base.ShEmailBase.DateFormat),
                                                    this.requisition.DeliveryLocationName == null ? (requisition.DeliveryAddress == null ? null :
                                                                                           WebUtility.HtmlEncode(requisition.DeliveryAddress).Replace("\r\n", "<br/>")) : WebUtility.HtmlEncode(this.requisition.DeliveryLocationName + Environment.NewLine + requisition.DeliveryLocation.Address).Replace("\r\n", "<br/>"),
                                                    this.requisition.SupplyLocationName == null ? string.Empty : WebUtility.HtmlEncode(this.requisition.SupplyLocationName + Environment.NewLine + requisition.SupplyLocation.Address).Replace("\r\n", "<br/>"),
                                                    WebUtility.HtmlEncode(this.requisition.Comments),
                                                    priceHeader,
                                                    requisitionItemsHtml,
                                                    requisitionNumberLabel,
                                                    string.Empty,
                                                    requisitionMessage,
                                                    VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "" : "display:none;",
                                                    WebUtility.HtmlEncode(requisition.DeliveryAddress),
                                                    htmlUnitMeasure ? "<th style='width:50px; background:#CCC;border:1px solid #333;'>Comment</th>" : string.Empty,
                                                    showExpire ? "<th style='width:60px; background:#CCC;border:1px solid #333;'>Expiration Date</th>" : string.Empty
                                                    );
            return messageBody;
        }
    }

}
