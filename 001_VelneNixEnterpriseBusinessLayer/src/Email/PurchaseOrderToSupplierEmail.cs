/*
 * Builds the subject and HTML body of the email that sends one purchase order to its supplier, on
 * top of ShEmailBase, which obtains the text through CreateSubject and CreateBody. The static
 * Create method loads the order and its related records, chooses the From and Reply-To addresses,
 * and then calls the constructor, which loads any related object not already loaded and records
 * the mail and entity identifiers. Body builds HTML fragments for status, cancellation reason,
 * tax, comments, custom fields, item rows and either a tracking link or an item table. It then
 * fills a localized template with them by position. The tracking test in Body is also used by
 * IncludeAttachmentsInEmail, so a supplier who gets the link does not get file attachments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Principals;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// The order and the attachment HTML are fixed once the object is built, but each read of Body
    /// rebuilds the text from the current order data and the current settings.
    /// </summary>
    public class PurchaseOrderToSupplierEmail : ShEmailBase
    {
        #region Constants

        //Messages labels
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        private const string MESSAGE_LINK_TEXT = "Message_LinkText";
        /// <summary>
        /// Used as a whole resource key, not as a format. Its text is formatted with the order
        /// number and the edit revision number when the order has been revised.
        /// </summary>
        private const string STOCK_REQUISITION_ADD_VERSION_NUMBER = "StockRequisitionAddVersionNumber_EmailLabel";
        private const string PURCHASE_ORDER_PO_NUMBER = "PurchaseOrderPONumber_EmailLabel";
        private const string PURCHASE_ORDER_REQ_NUMBER = "PurchaseOrderRequisition_EmailLabel";

        //Messages formats
        private const string ORDER_CUSTOM_FIELD_MESSAGE_FORMAT = "OrderCustomField_{0}";
        private const string PURCHASE_ORDER_MESSAGE_FORMAT = "PurchaseOrder_{0}";
        /// <summary>
        /// The format constants are joined with a suffix to form resource keys. For example,
        /// SUPPLIER_MESSAGE_FORMAT with "Message_Subject" gives "Supplier_Message_Subject".
        /// </summary>
        private const string SUPPLIER_MESSAGE_FORMAT = "Supplier_{0}";
        private const string SUPPLIERCUSTOM_MESSAGE_FORMAT = "SupplierCustom_{0}";
        private const string SUPPLIERAPPROVED_MESSAGE_FORMAT = "SupplierApproved_{0}";
        private const string SUPPLIER_ITEM_MESSAGE_FORMAT = "SupplierItem_{0}";
        private const string SUPPLIER_PO_STATUS_MESSAGE_LABEL_FORMAT = "SupplierPO_Status_{0}";
        private const string SUPPLIER_COMMENTS_MESSAGE_LABEL_FORMAT = "SupplierComments_{0}";
        private const string SUPPLIER_TAX_MESSAGE_LABEL_FORMAT = "SupplierTaxLable&Number_{0}";
        private const string SUPPLIER_POWEREDBY_PC_LINK_MESSAGE_LABEL_FORMAT = "SupplierPoweredbyVelneNixLink_{0}";
        private const string SUPPLIER_CANCELLED_MESSAGE_LABEL_FORMAT = "SupplierCancelled_{0}";

        private const string SUPPLIER_APPROVAL_MESSAGE_FORMAT = "SupplierApproval_{0}";

        private const string SUPPLIER_STOCK_REQUISITION_MESSAGE_FORMAT = "Supplier_StockRequisition_{0}";
        private const string SUPPLIER_STOCK_REQUISITION_ITEM_MESSAGE_FORMAT = "Supplier_StockRequisitionItem_{0}";
        #endregion

        #region Private Attributes

        private readonly PurchaseRequestOrder order;
        private readonly IUser currentUser;
        /// <summary>
        /// When true, Body shows the item table even if supplier tracking is enabled.
        /// IncludeAttachmentsInEmail does not read this flag.
        /// </summary>
        private bool showOrderWithDetailsAndOptionsToSupplier = false;
        /// <summary>
        /// Inserted unchanged into the body at template index 36. It is set by the four-argument
        /// constructor or by the initializer in Create, which may pass null.
        /// </summary>
        private string attachmentsHtml = string.Empty;
        #endregion

		  #region Public Properties

		  /// <summary>
		  /// Set it before the body is created, because Body reads the backing field on every get.
		  /// </summary>
		  public bool ShowOrderWithDetailsAndOptionsToSupplier
		  {
				get
				{
					 return showOrderWithDetailsAndOptionsToSupplier;
				}
				set
				{
					 showOrderWithDetailsAndOptionsToSupplier = value;
				}
		  }

		  /// <summary>
		  /// Runs again on every read. Each read reloads the order's audit trail, when a
		  /// cancellation reason is wanted, and its attributes, so each read goes back to storage.
		  /// </summary>
		  public string Body
        {
            get
            {
                // The default template is "Supplier_Message_Body". When
                // RemoveApprovalByAndDepartmentFromPOEmail is on, "SupplierCustom_Message_Body" is
                // used instead. The same setting also passes "display:none;" at template index 28.
                string body = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                    "Email", string.Format(SUPPLIER_MESSAGE_FORMAT, "Message_Body"));
                if (PcApplicationSettings.Instance.ApplicationSettings.RemoveApprovalByAndDepartmentFromPOEmail)
                    body = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email",
                        string.Format(SUPPLIERCUSTOM_MESSAGE_FORMAT, "Message_Body"));
                // RootUrl is followed by External/GetCompanyLogo/ and the company id. For example,
                // company id 7 ends the URL with External/GetCompanyLogo/7.
                string logoUrlOrder = string.Format("{0}{1}/{2}",
                    ShConfigurationManager.Instance.General.RootUrl, "External/GetCompanyLogo", order.CompanyId);

                // Falls back to the requisition number only when OrderNumber is null or empty and
                // the main company displays requisition numbers. Otherwise the fallback is empty.
                // This value is used only in the revision label at index 3.
                string orderNumber = string.IsNullOrEmpty(order.OrderNumber)
                    ?
                    (Company.MainCompany.DisplayPurchaseRequisitionNumber ? order.RequisitionNumber : string.Empty)
                    : order.OrderNumber;

                // Each fragment starts empty, so a section whose condition fails fills its
                // template slot with nothing instead of leaving the placeholder out.
                string orderItems = string.Empty;
                string supplierPOStatus = string.Empty;
                string supplierCancelled = string.Empty;
                string supplierPoweredByVelneNixLink = string.Empty;
                string taxNumberAndLabel = string.Empty;
                string fields = string.Empty;
                string comments = string.Empty;
                string supplierApproval = string.Empty;
                string cancelledMessage = string.Empty;
                // A cancellation reason is added only when the caller asked for it through Create
                // and the order is Cancelled or CancelledRequisition.
                if (order.IncludeReasonForCancelling &&
             (order.Status == VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatus.Cancelled ||
              order.Status == VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatus.CancelledRequisition))
                {
                    var reasonCollection = new OrderAuditTrailCollection(OrderAuditTrailCollection.Filter.ByPurchaseOrder, this.order.Id);
                    reasonCollection.Load();
                    if (reasonCollection != null)
                    {
                        // The trail is read in full and each Cancelled event overwrites the
                        // message, so the comment of the last such event in enumeration order
                        // wins.
                        foreach (OrderAuditTrail reason in reasonCollection)
                        {
                            if (reason.Event == OrderAuditTrail.OrderEvent.Cancelled)
                                cancelledMessage = reason.UserComment;
                        }
                    }
                    // The comment is HTML-encoded, but the localized label is not. If no Cancelled
                    // event was found, the result is the label followed by a space.
                    cancelledMessage = string.Format("{0} {1}", VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Admin", "OrderDetails_ReasonForCancelling_DisplayName"), System.Web.HttpUtility.HtmlEncode(cancelledMessage));


                }
                        //Load Order Status
                        if (!(order.Status != PurchaseRequestOrder.PurchaseOrderStatus.Cancelled &&
                    order.Status != PurchaseRequestOrder.PurchaseOrderStatus.ClosedIncomplete &&
                    order.Status != PurchaseRequestOrder.PurchaseOrderStatus.Closed &&
                    order.Status != PurchaseRequestOrder.PurchaseOrderStatus.Partial) ||
                    order.Status == PurchaseRequestOrder.PurchaseOrderStatus.Historic)
                {
                    // This is reached only for orders that are Cancelled, ClosedIncomplete,
                    // Closed, Partial or Historic. Any other status leaves the status slot at
                    // index 5 empty.
                    supplierPOStatus = string.Format(
                        VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                            "Email", string.Format(SUPPLIER_PO_STATUS_MESSAGE_LABEL_FORMAT, "Message_Label")),
                        order.Status);
                    if (order.Status == PurchaseRequestOrder.PurchaseOrderStatus.Cancelled)
                    {
                        // Only Cancelled orders get this extra slot, filled with the upper-case
                        // enum name, for example "CANCELLED", at index 8.
                        supplierCancelled = string.Format(
                            VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                                "Email", string.Format(SUPPLIER_CANCELLED_MESSAGE_LABEL_FORMAT, "Message_Label")),
                            order.Status.ToString().ToUpper());
                    }
                }
//Load Powered by link
                if (ShClientApplicationSettings.Instance.GeneralSettings.ShowPoweredByVelneNixLink)
                    supplierPoweredByVelneNixLink = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email",
                        string.Format(SUPPLIER_POWEREDBY_PC_LINK_MESSAGE_LABEL_FORMAT, "Message_Label"));

                //Load Tax label and number
                if (order.Company.TaxNumber != null && order.Company.TaxNumber.Length > 0)
                {
                    // The colon is added only when a label exists. For example, label "VAT" and
                    // number "123" pass "VAT:" and "123". No label passes an empty string and
                    // "123".
                    string sep = string.Empty;
                    if (order.Company.TaxLabel != null && order.Company.TaxLabel.Length > 0)
                    {
                        sep = ":";
                    }
                    // The tax number must be non-empty for this to run. The label text is not
                    // HTML-encoded.
                    taxNumberAndLabel = string.Format(VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                        "Email", string.Format(SUPPLIER_TAX_MESSAGE_LABEL_FORMAT, "Message_Label")),
                        order.Company.TaxLabel == null ? string.Empty : order.Company.TaxLabel + sep,
                        order.Company.TaxNumber);
                }
                // Null or empty supplier comments leave index 23 empty.
                if (order.SupplierComments != null && order.SupplierComments.Length > 0)
                {
                    // The text is encoded before the CRLF-to-<br/> replacement, so the inserted
                    // tags stay markup while user text cannot add tags.
                    comments = string.Format(VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                        "Email", string.Format(SUPPLIER_COMMENTS_MESSAGE_LABEL_FORMAT, "Message_Label")),
                        System.Web.HttpUtility.HtmlEncode(order.SupplierComments).Replace("\r\n", "<br/>"));
                }
                string fieldsTitle = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                    "Email", string.Format(ORDER_CUSTOM_FIELD_MESSAGE_FORMAT, "Message_Body"));
                // Attributes are reloaded on each Body read, and only those marked printable
                // appear in the email.
                order.Attributes.Load(true);
                var printableAttributes = order.Attributes.Where(m => m.IsPrintable);
                // Count() enumerates the filtered sequence once more before the loop enumerates it
                // again.
                if (printableAttributes != null && printableAttributes.Count() > 0)
                {
                    // The counter lays the fields out two per table row. Odd positions open a <tr>
                    // and even positions close it.
                    int cont = 0;
                    foreach (ShAttribute attribute in printableAttributes)
                    {
                        cont++;
                        attribute.Values.Load();
                        // Only the first stored value is shown. If the value is missing or its
                        // Value is null, the cell is left empty.
                        var attributeValue = attribute.Values.FirstOrDefault();
                        string value = string.Empty;
                        if (attributeValue != null && attributeValue.Value != null)
                        {
                            attributeValue.AttributeDefinition = attribute.Definition;
                            value = GetDisplayValue(attribute, attributeValue);
                        }
                        // Example with three printable fields: field 1 opens a row, field 2 closes
                        // it, and field 3 opens a second row that the loop never closes.
                        if (cont % 2 == 1)
                        {
                            fields += string.Format(
                            @"<tr>
    <td width='5%'>{0}:</td>
    <td width='45%'>{1}</td>", attribute.LocalizationKey, value);
                        }
                        else
                        {
                            fields += string.Format(@"
    <td width='5%'>{0}:</td>
    <td width='45%'>{1}</td>
  </tr>", attribute.LocalizationKey, value);
                        }
                    }
                    // Closes the last row when the count of printable fields is odd, as in the
                    // three-field example above.
                    if (!fields.EndsWith("</tr>"))
                    {
                        fields += "</tr>";
                    }
                    // Wraps the rows in a fixed table with a literal "Custom Fields" heading. The
                    // result goes to template index 29.
                    fields = string.Format(
                    @"<tr>
        <td colspan='2'>
            <table width='100%' border='0' cellspacing='0' cellpadding='0'>
                <tr>
                    <td>
                        <table width='100%' cellspacing='0' cellpadding='0' style='border:1px solid'>
                            <tr>
                                <td width='100%' valign='top'>
                                    <table width='100%' border='0' cellspacing='0' cellpadding='0'>
                                        <tr>
                                            <td width='2%' bgcolor='#CCCCCC'>&nbsp;</td>
                                            <td bgcolor='#CCCCCC'><span style='font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;font-weight:bold;text-transform:uppercase;'>Custom Fields</span></td>
                                            <td width = '2%' bgcolor = '#CCCCCC'> &nbsp;</td>
                                               </tr>
                                           </table>
                                       </td>
                                   </tr>
                                   <tr>
                                       <td width = '100%' valign = 'top'>
                                             <table width = '100%' border = '0' cellspacing = '0' cellpadding = '0'>
                                                         <tr bgcolor = '#FFFFFF'>
                                                              <td width = '2%' > &nbsp;</td>
                                                                   <td style = 'font-family: Verdana, Arial, Helvetica, sans-serif;font-size: 12px;font-weight: normal;color: #000000;line-height: 18px;'>
<table style='width: 100%' style='font-size:12px;font-family:Verdana,Arial,Helvetica,sans-serif'>
                                                      {0}                  
</table>
                                                 </td>
                                            <td width = '2%'> &nbsp;</td>
                                        </tr>
                                    </table>
                                </td>
                            </tr>
                        </table>
                    </td>
                </tr>
            </table>
        </td>
    </tr>
            <tr>
                <td colspan = '2'>&nbsp;</td>
            </tr>", fields);

                }
                else
                {
                    // No printable attributes means the custom fields block at index 29 is empty.
                    fields = string.Empty;
                }

                // The unit-price format applies only to Price. Quantity uses
                // QuantityDecimalFormat, and Discount and Total use the default overload of
                // ConvertToFormatedNumberAtViewPage.
                string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat)
                    ? ShConfigurationManager.Instance.Formatting.DecimalFormat
                    : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

                if (order.OrderItems != null)
                {
                    // Each item fills the localized row template by position: description, code,
                    // quantity, price with currency symbol, discount, total with currency symbol,
                    // then an optional unit-of-measure cell and an optional charge-to cell. The
                    // optional cells are empty strings when their settings are off.
                    orderItems = string.Concat(order.OrderItems.Select(item => string.Format(
                       VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email",
                       string.Format(SUPPLIER_ITEM_MESSAGE_FORMAT, "Message_Body")),
                        System.Web.HttpUtility.HtmlEncode(item.Description),
                        System.Web.HttpUtility.HtmlEncode(item.Code),
                        item.Quantity.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.QuantityDecimalFormat),
                        this.order.OrderCurrency.Symbol + item.Price.ConvertToFormatedNumberAtViewPage(decimalFormat),
                        item.Discount.ConvertToFormatedNumberAtViewPage(), this.order.OrderCurrency.Symbol +
                            item.Total.ConvertToFormatedNumberAtViewPage(),
                      PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? ("<td width='11%' style='border-right:1px solid #333;border-bottom:1px solid #333;font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;padding:3px 0px 3px 3px;text-align:left;'>" + System.Web.HttpUtility.HtmlEncode(item.UnitOfMeasure) + " </td>") : "",
                      PcApplicationSettings.Instance.ApplicationSettings.IsChargeToVisibleOnEmailedOrderToSupplier ? ("<td width='11%' style='border-right:1px solid #333;border-bottom:1px solid #333;font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;padding:3px 0px 3px 3px;text-align:left;'>" + System.Web.HttpUtility.HtmlEncode(item.ChargeToName) + " </td>") : ""
                        )));
                    // When OrderItems is null, orderItems stays empty and no <tbody> is emitted.
                    orderItems = string.Format("<tbody>{0}</tbody>", orderItems);
                }

                string orderItemsAuthHtml = string.Empty;
                // The attachment HTML goes to its own slot at index 36, separate from the item or
                // link section at index 32.
                string orderItemsAux = attachmentsHtml;
                // The tracking link replaces the item table only when tracking is enabled, the
                // order has a supplier, ShowOrderWithDetailsAndOptionsToSupplier is false, and the
                // supplier has neither tracking nor acceptance disabled. Apart from the flag,
                // IncludeAttachmentsInEmail repeats this test.
                if (VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail
                     && order.SupplierId.HasValue &&  showOrderWithDetailsAndOptionsToSupplier != true && !order.Supplier.DisableTrackIfSupplierHasOpenedEmail && !order.Supplier.DisableSupplierAcceptance)
                {
                    // The token joins supplier guid, order guid and this mail's unique identifier
                    // with '|'. UniqueIdentifier is set in the constructor, so .Value reads the
                    // guid that was passed in.
                    string hash = string.Format("{0}|{1}|{2}", order.Supplier.Guid.ToString(), order.Guid.ToString(), UniqueIdentifier.Value.ToString());
                    // Encrypted with the configured key XML using a 1024 size argument. The
                    // ciphertext string is then URL-token encoded from its ASCII bytes so it can
                    // sit in a URL path segment.
                    hash = SlProxyProvider.EncryptText(hash, 1024, ShKeysSettings.Instance.PrivateAndPublicKeyXml);
                    hash = System.Web.HttpServerUtility.UrlTokenEncode(Encoding.ASCII.GetBytes(hash));
                    // The link is RootUrl plus External/PurchaseOrder/ followed by the encoded
                    // token.
                    string link = string.Format("{0}{1}/{2}",
                        ShConfigurationManager.Instance.General.RootUrl, "External/PurchaseOrder", hash);
                    orderItemsAuthHtml =
                    string.Format(VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email",
                        "Supplier_ShowPurchaseOrderDetails_Text"), link);
                }
                else
                {
                    // Header arguments are charge-to first and unit-of-measure second, then the
                    // item rows. The resource template decides where each of them appears.
                    orderItemsAuthHtml = string.Format(VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                        "Email", "Supplier_MaterialDetails_Text"),
                        PcApplicationSettings.Instance.ApplicationSettings.IsChargeToVisibleOnEmailedOrderToSupplier ? "<th width='11%' style='border-right:1px solid #333;border-top:1px solid #333;border-bottom:1px solid #333;line-height:100%;font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;font-weight:bold;text-transform:uppercase;padding:3px 0px 3px 3px;text-align:left;'>Charge To</th>" : "",
                        PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? "<th width='11%' style='border-right:1px solid #333;border-top:1px solid #333;border-bottom:1px solid #333;line-height:100%;font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;font-weight:bold;text-transform:uppercase;padding:3px 0px 3px 3px;text-align:left;'>Unit of Meas.</th>" : "",
                        orderItems);
                }

                // The template marks line breaks as {nl}. They must be replaced before
                // string.Format, which would throw a FormatException on a non-numeric format item.
                body = body.Replace("{nl}", Environment.NewLine);

                // Arguments are positional, indices 0 to 37. Adding or removing one shifts every
                // later index, so the localized templates must change with it. Slots 17, 33, 34,
                // 35 and 37 are passed empty.
                body = string.Format(body, logoUrlOrder
                    , order.Company == null ? string.Empty : order.Company.Name
                    , order.Company == null ? string.Empty : order.Company.Address.Replace("\r\n", "<br/>")
                    , order.EditRevisionNumber == 0 ? order.OrderNumber : string.Format(VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Email", STOCK_REQUISITION_ADD_VERSION_NUMBER), orderNumber, order.EditRevisionNumber)
                    , !order.AuthorizedDate.HasValue ? string.Empty : order.AuthorizedDate.Value.ToString(ShEmailBase.DateFormat)
                    , supplierPOStatus
                    , taxNumberAndLabel
                    , supplierPoweredByVelneNixLink
                    , supplierCancelled
                    , System.Web.HttpUtility.HtmlEncode(order.SupplierName)
                    , order.SupplierAddress == null ? string.Empty : System.Web.HttpUtility.HtmlEncode(order.SupplierAddress).Replace("\r\n", "<br/>")
                    , System.Web.HttpUtility.HtmlEncode(order.DeliveryName)
                    , order.DeliveryAddress == null ? string.Empty : System.Web.HttpUtility.HtmlEncode(order.DeliveryAddress).Replace("\r\n", "<br/>")
                    , System.Web.HttpUtility.HtmlEncode(order.Terms)
                    , System.Web.HttpUtility.HtmlEncode(order.SupplierPhone)
                    , System.Web.HttpUtility.HtmlEncode(order.SupplierFAO)
                    , System.Web.HttpUtility.HtmlEncode(order.DeliveryPhone)
                    , string.Empty
                    , System.Web.HttpUtility.HtmlEncode(order.DeliveryName)
                    , order.DeliveryDate.ToString(ShEmailBase.DateFormat)
                    , System.Web.HttpUtility.HtmlEncode(order.RequestedByFullName)
                    , System.Web.HttpUtility.HtmlEncode(order.AuthorizedByFullName)
                    , System.Web.HttpUtility.HtmlEncode(order.DepartmentName)
                    , comments
                    , orderItems
                    , order.OrderCurrency.Symbol + order.OrderTotal.ConvertToFormatedNumberAtViewPage()
                    , order.Company.PurchaseOrderFooter
                    , PcApplicationSettings.Instance.ApplicationSettings.IsUnitOfMeasureEnabled ? ("<td width='11%' style='border-right:1px solid #333;border-top:1px solid #333;border-bottom:1px solid #333;line-height:100%;font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;font-weight:bold;text-transform:uppercase;padding:3px 0px 3px 3px;text-align:left;'>Unit of Meas.</td>") : ""
                    , PcApplicationSettings.Instance.ApplicationSettings.RemoveApprovalByAndDepartmentFromPOEmail ? "display:none;" : string.Empty
                    , fields
                    , cancelledMessage
                    , PcApplicationSettings.Instance.ApplicationSettings.IsChargeToVisibleOnEmailedOrderToSupplier ? ("<td width='11%' style='border-right:1px solid #333;border-top:1px solid #333;border-bottom:1px solid #333;line-height:100%;font-size:13px;font-family:Verdana,Arial,Helvetica,sans-serif;font-weight:bold;text-transform:uppercase;padding:3px 0px 3px 3px;text-align:left;'>Charge To</td>") : ""
                    , orderItemsAuthHtml
                    , string.Empty
                    , string.Empty
                    , string.Empty
                    , orderItemsAux
                    , string.Empty);
                return body;
            }

        }
        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the three-argument constructor first, so all related loading is done before
        /// the attachment HTML is stored.
        /// </summary>
        public PurchaseOrderToSupplierEmail(PurchaseRequestOrder order, IUser user, Guid mailUniqueIdentifier, string attachmentsHtml) :
            this(order, mailUniqueIdentifier, user)
        {
            this.attachmentsHtml = attachmentsHtml;
        }

        /// <summary>
        /// Loads only what is missing. Item loading is triggered by an empty item list, and the
        /// supplier is loaded only when the order references one. Company, Term and OrderCurrency
        /// are dereferenced without a null check.
        /// </summary>
        public PurchaseOrderToSupplierEmail(PurchaseRequestOrder order, Guid mailUniqueIdentifier, IUser user)
        {
            this.order = order;
            if (order.OrderItems.Count == 0)
            {
                order.OrderItems.Load();
            }
            if (order.Supplier != null && !order.Supplier.Exists)
            {
                order.Supplier.Load();
            }
            if (!order.Company.Exists)
            {
                order.Company.Load();
            }
            if (!order.Term.Exists)
            {
                order.Term.Load();
            }
            if (!order.OrderCurrency.Exists)
            {
                order.OrderCurrency.Load();
            }

            this.currentUser = user;
            // The hash in Body reads this identifier back. EntityId and EntityTypeId tie the email
            // to the purchase order record.
            UniqueIdentifier = mailUniqueIdentifier;
            EntityId = order.Id;
            EntityTypeId = (int)Base.EntityType.PurchaseOrder;
        }
        #endregion
        #region Overrides of ShEmailBase

        /// <summary>
        /// Defers to Body, so every call rebuilds the HTML.
        /// </summary>
        protected override string CreateBody()
        {
            return Body;
        }

        /// <summary>
        /// The key is "Supplier_Message_Subject". Its template gets the company name at index 0 and
        /// the raw OrderNumber at index 1, without the requisition-number fallback used in Body.
        /// </summary>
        protected override string CreateSubject()
        {
            string subject = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString(
                    "Email", string.Format(SUPPLIER_MESSAGE_FORMAT, "Message_Subject"));
            subject = string.Format(subject, order.Company.Name, order.OrderNumber);
            return subject;
        }

        public override bool IncludeAttachmentsInEmail
        {
            get
            {
                // Returns false exactly when supplier tracking applies to this order, since the
                // supplier then gets the tracking link. It does not consult
                // ShowOrderWithDetailsAndOptionsToSupplier.
                if (VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail
                                         && order.SupplierId.HasValue  && !order.Supplier.DisableTrackIfSupplierHasOpenedEmail && !order.Supplier.DisableSupplierAcceptance)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region Load Methods
        /// <summary>
        /// Loads the order and its related records unconditionally, unlike the constructor's
        /// only-if-missing checks. The supplier is loaded only when the order has a SupplierId.
        /// </summary>
        public static PurchaseOrderToSupplierEmail Create(int purchaseOrderId, Guid mailUniqueIdentifier,  IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null, bool includeReasonForEditing = false, string attachmentsHtml = null)
        {
            PurchaseRequestOrder order = new PurchaseRequestOrder(purchaseOrderId);
            order.Load();
            order.OrderItems.Load();

            order.Company.Load();
            order.Term.Load();
            order.OrderCurrency.Load();
            if (order.SupplierId.HasValue)
            {
                order.Supplier.Load();
            }

            // The includeReasonForEditing argument controls the cancellation reason in Body.
            order.IncludeReasonForCancelling = includeReasonForEditing;

            // The current user is the default sender and reply address.
            string requesterEmail = User.CurrentUser.Email;
            string requesterFullName = User.CurrentUser.FullName;

            // This applies to an order that is authorized with a non-zero authorizer, is not an
            // edit of another order, and is emailed automatically on authorization. In that case
            // the requester named on the order is used, unless RequestedById is 0, which keeps the
            // current user.
            if (order.AuthorizedById.HasValue && order.AuthorizedById != 0 && !order.EditParentId.HasValue &&
                PcApplicationSettings.Instance.ApplicationSettings.AutomaticallyEmailPOWhenAuthorized)
            {
                requesterEmail = order.RequestedById == 0
                    ? User.CurrentUser.Email
                    : order.RequestedEmail;
                requesterFullName = order.RequestedById == 0
                    ? User.CurrentUser.FullName
                    : order.RequestedByFullName;
            }

            // The replyTo argument is replaced here, so replies go to the chosen requester
            // address. MailAddress throws if that address is null, empty or malformed.
            replyTo = new List<MailAddress> { new MailAddress(requesterEmail) };

            // The initializer runs after the constructor, so attachmentsHtml passed here
            // overwrites the empty default. A null value here takes the place of that default.
            PurchaseOrderToSupplierEmail email = new PurchaseOrderToSupplierEmail(order, mailUniqueIdentifier, User.CurrentUser)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments,
                attachmentsHtml = attachmentsHtml
            };
            // With the default-sender option, the configured address is shown under the
            // requester's name. Otherwise the requester's own address is used.
            if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress, requesterFullName);
            }
            else
            {
                email.From = new MailAddress(requesterEmail, requesterFullName);
            }
            return email;

        }
        #endregion

        /// <summary>
        /// Turns one attribute value into the HTML cell text. The branches compare the exact
        /// runtime type of TypedValue, so a derived typed-value class falls through to the plain
        /// encoded branch.
        /// </summary>
        private static string GetDisplayValue(ShAttribute attribute, ShAttributeValue attributeValue)
        {
            string retValue;
            object value = attributeValue.TypedValue.ValueFromObject();
            if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDateTime) && ((DateTime?)value).HasValue)
            {
                // Dates use the shared email date format, the same one used for the authorized and
                // delivery dates.
                retValue = ((DateTime)value).ToString(ShEmailBase.DateFormat);
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableBoolean) && ((bool?)value).HasValue)
            {
                // Booleans become the localized "switch_true" or "switch_false" text instead of
                // True or False.
                bool boolValue = ((bool)value);
                if (boolValue)
                {
                    retValue = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Shared", "switch_true");
                }
                else
                {
                    retValue = VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Shared", "switch_false");
                }
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueHyperlink))
            {
                retValue = value.ToString();
                if (!string.IsNullOrWhiteSpace(retValue))
                {
                    // The encoded URL is both the href and the visible text. Whitespace-only
                    // values are returned unchanged, without an anchor.
                    retValue = string.Format("<a target='_blank' href='{0}'>{0}</a>", System.Web.HttpUtility.HtmlEncode(retValue));
                }
            }
            else if (value != null && attributeValue.TypedValue.GetType() == typeof(AttributeTypedValueNullableDecimal))
            {
                // Decimals use the default number format, not the unit-price or quantity formats.
                if (value != null && value.ToString() != string.Empty) //Preserve null if empty/
                    retValue = ((decimal)value).ConvertToFormatedNumberAtViewPage();
                else retValue = string.Empty;
            }
            else
            {
                // Every other type is shown as its encoded ToString text.
                retValue = System.Web.HttpUtility.HtmlEncode(value.ToString());
            }
            // For Reference attributes, any non-empty result is replaced by the encoded
            // DisplayName of the value. An empty result stays empty.
            if (attribute.DataType == AttributeDataType.Reference && !string.IsNullOrEmpty(retValue))
            {
                retValue = System.Web.HttpUtility.HtmlEncode(attributeValue.DisplayName);
            }
            return retValue;
        }
    }
}
