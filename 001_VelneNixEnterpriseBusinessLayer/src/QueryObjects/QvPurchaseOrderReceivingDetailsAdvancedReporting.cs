/*
 * Defines a read-only reporting row mapped to qvPurchaseOrderReceivingDetails. Each private field
 * is bound to a named column by VirtualColumnAttribute and exposed through a get-only property. A
 * row joins a receiving or return action with its purchase order, supplier, department, company,
 * delivery, item and charge details. Nothing in the class assigns the fields. The only computed
 * member is ActionDateToString, which converts the stored action time from UTC into the default
 * time zone and formats it for CSV output.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute, not the class name, selects the source, so renaming the class leaves
    /// the mapped table or view unchanged.
    /// </summary>
    [Table("qvPurchaseOrderReceivingDetails")]
	public class QvPurchaseOrderReceivingDetailsAdvancedReporting : VolatileEntity
	{
        #region private members

        /// <summary>
        /// ActionDateToString treats this value as UTC. A value whose Kind is Local makes
        /// TimeZoneInfo.ConvertTimeFromUtc throw an ArgumentException, and Unspecified is read as
        /// UTC.
        /// </summary>
        [VirtualColumnAttribute("ActionDate")]
        private DateTime actionDate;

        [VirtualColumnAttribute("ReceivingNumber")]
        private string receivingNumber;

        [VirtualColumnAttribute("ReturnNumber")]
        private string returnNumber;

        /// <summary>
        /// The column value is read into PurchaseOrderReceiving.ActionTypeEnum, so it has to match
        /// a value of that enum.
        /// </summary>
        [VirtualColumnAttribute("ActionType")]
        private PurchaseOrderReceiving.ActionTypeEnum actionType;

        [VirtualColumnAttribute("Comment")]
        private string comment;

        [VirtualColumnAttribute("CreatedByName")]
        private string createdByName;

        /// <summary>
        /// ReceivedQty and its UOM come from their own columns. They are separate from
        /// ItemQuantityReceived and ItemUnitOfMeasure below, and none of these values is computed
        /// here.
        /// </summary>
        [VirtualColumnAttribute("ReceivedQty")]
        private decimal receivedQty;

        [VirtualColumnAttribute("UOM")]
        private string uom;

        [VirtualColumnAttribute("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;

        /// <summary>
        /// Field names differ from column names here (Po_No to orderNumber, Pr_No to
        /// requisitionNumber). The attribute string is what binds the value, so change it together
        /// with any column rename.
        /// </summary>
        [VirtualColumnAttribute("Po_No")]
        private string orderNumber;

        [VirtualColumnAttribute("Pr_No")]
        private string requisitionNumber;

        [VirtualColumnAttribute("Status")]
        private PurchaseRequestOrder.PurchaseOrderStatus status;

        /// <summary>
        /// The field is spelled with three r's and is exposed publicly as CurrencyThreeLetterCode.
        /// Renaming it also means changing the property that reads it.
        /// </summary>
        [VirtualColumnAttribute("ThreeLetterCode")]
        private string currrencyThreeLetterCode;

        [VirtualColumnAttribute("Currency_Symbol")]
        private string currencySymbol;

        [VirtualColumnAttribute("Currency_Name")]
        private string currencyName;


        [VirtualColumnAttribute("Supplier_Name")]
        private string supplierName;

        [VirtualColumnAttribute("Supplier_Code")]
        private string supplierCode;

        [VirtualColumnAttribute("Supplier_Phone")]
        private string supplierPhone;

        [VirtualColumnAttribute("Supplier_Address")]
        private string supplierAddress;

        [VirtualColumnAttribute("Supplier_Email")]
        private string supplierEmail;

        [VirtualColumnAttribute("Supplier_Contact_Name")]
        private string supplierContactName;

        [VirtualColumnAttribute("Supplier_Contact_Email")]
        private string supplierContactEmail;

        [VirtualColumnAttribute("Supplier_Contact_Phone")]
        private string supplierContactPhone;

        [VirtualColumnAttribute("Supplier_Comment")]
        private string supplierComment;

        [VirtualColumnAttribute("Supplier_FAO")]
        private string supplierFAO;

        [VirtualColumnAttribute("Department_name")]
        private string departmentName;


        [VirtualColumnAttribute("Department_Code")]
        private string departmentCode;

        [VirtualColumnAttribute("Department_Location")]
        private string departmentLocation;


        [VirtualColumnAttribute("Company_Code")]
        private string companyCode;

        [VirtualColumnAttribute("Company_Name")]

        private string companyName;

        [VirtualColumnAttribute("Company_Address")]

        private string companyAddress;

        [VirtualColumnAttribute("Company_Phone")]
        private string companyPhone;

        [VirtualColumnAttribute("Company_Email")]
        private string companyEmail;

        /// <summary>
        /// Exposed as CompanyStartsOfFinancialYear and returned without any time zone conversion,
        /// unlike ActionDate.
        /// </summary>
        [VirtualColumnAttribute("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;

        /// <summary>
        /// Item_ChargeToName feeds ChargeTo. Charge_Name and ChargeDescription, further down, are
        /// different columns behind ChargeName and ChargeDescription.
        /// </summary>
        [VirtualColumnAttribute("Item_ChargeToName")]
        private string chargeTo;

        [VirtualColumnAttribute("RequestedBy")]

        private string requestedBy;

        [VirtualColumnAttribute("Authorized_First_Name")]
        private string authorizedByFirstName;

        [VirtualColumnAttribute("Authorized_Last_Name")]
        private string authorizedByLastName;

        /// <summary>
        /// This column is also bound to recipient below, so DeliveryName and Recipient always
        /// return the same value.
        /// </summary>
        [VirtualColumnAttribute("Delivery_Name")]
        private string deliveryName;

        [VirtualColumnAttribute("DeliveryAddress")]
        private string deliveryAddress;

        [VirtualColumnAttribute("Delivery_Phone")]
        private string deliveryPhone;

        /// <summary>
        /// Returned as stored, with no conversion from UTC.
        /// </summary>
        [VirtualColumnAttribute("Delivery_Date")]
        private DateTime deliveryDate;

        [VirtualColumnAttribute("Item_Description")]
        private string itemDescription;

        [VirtualColumnAttribute("Item_Code")]
        private string itemCode;

        /// <summary>
        /// ItemQuantity, ItemPrice and ItemQuantityReceived are read directly from columns. No
        /// total or outstanding amount is derived from them in this class.
        /// </summary>
        [VirtualColumnAttribute("ItemQuantity")]
        private decimal itemQuantity;

        [VirtualColumnAttribute("Item_Price")]
        private decimal itemPrice;

        [VirtualColumnAttribute("ItemQuantityReceived")]
        private decimal itemQuantityReceived;

        /// <summary>
        /// Shares the Delivery_Name column with deliveryName.
        /// </summary>
        [VirtualColumnAttribute("Delivery_Name")]
        private string recipient;

        [VirtualColumnAttribute("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;

        [VirtualColumnAttribute("DeliveryLocation")]
        private string deliveryLocation;

        [VirtualColumnAttribute("Charge_Name")]
        private string chargeToName;

        [VirtualColumnAttribute("ChargeDescription")]
        private string chargeToDescription;

        /// <summary>
        /// Kept as a string, so it has no date type or validation here.
        /// </summary>
        [VirtualColumnAttribute("BudgetMonth")]
        private string budgetMonth;
        #endregion

        #region Properties

        /// <summary>
        /// Each property only returns its field, so a row's values stay fixed once it is filled.
        /// </summary>
        public DateTime ActionDate => actionDate;

        /// <summary>
        /// Recomputed on every access, reading the default time zone and the CSV date format each
        /// time. For example, an actionDate of 12:00 UTC with a default zone of UTC+2 becomes 14:00
        /// before it is formatted.
        /// </summary>
        public string ActionDateToString => TimeZoneInfo.ConvertTimeFromUtc(actionDate, PcStaticProxy.DefaultTimeZone).ToString(
    ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string ReceivingNumber => receivingNumber;

        public string ReturnNumber => returnNumber;

        public PurchaseOrderReceiving.ActionTypeEnum ActionType => actionType;

        public string Comment => comment;

        public string CreatedByName => createdByName;

        public decimal ReceivedQty => receivedQty;

        public string UOM => uom;

        public int PurchaseRequestOrderId => purchaseRequestOrderId;

        public string OrderNumber => orderNumber;

        public string RequisitionNumber => requisitionNumber;

        /// <summary>
        /// Status uses PurchaseRequestOrder.PurchaseOrderStatus, a different enum from ActionType,
        /// so it describes the order rather than this receiving action.
        /// </summary>
        public PurchaseRequestOrder.PurchaseOrderStatus Status => status;

        public string CurrencySymbol => currencySymbol;

        public string CurrencyThreeLetterCode => currrencyThreeLetterCode;

        public string CurrencyName => currencyName;

        public string SupplierName => supplierName;

        public string SupplierCode => supplierCode;

        public string SupplierPhone => supplierPhone;

        public string SupplierAddress => supplierAddress;

        public string SupplierEmail => supplierEmail;

        public string SupplierContactName => supplierContactName;


        public string SupplierContactEmail => supplierContactEmail;

        public string SupplierContactPhone => supplierContactPhone;

        public string SupplierComment => supplierComment;

        public string SupplierFAO => supplierFAO;


        public string DepartmentName => departmentName;

        public string DepartmentLocation => departmentLocation;


        public string DepartmentCode => departmentCode;

        public string CompanyCode => companyCode;

        public string CompanyName => companyName;

        public string CompanyAddress => companyAddress;

        public string CompanyPhone => companyPhone;

        public string CompanyEmail => companyEmail;

        public DateTime CompanyStartsOfFinancialYear => companyStartOfFinancialYear;

        public string ChargeTo => chargeTo;

        public string RequestedBy => requestedBy;

        public DateTime DeliveryDate => deliveryDate;

		public string DeliveryName => deliveryName;

		public string DeliveryAddress => deliveryAddress;

		public string DeliveryPhone => deliveryPhone;

		public string ItemDescription => itemDescription;

		public string ItemCode => itemCode;

		public decimal ItemQuantity => itemQuantity;

		public decimal ItemPrice => itemPrice;

		public decimal ItemQuantityReceived => itemQuantityReceived;

		public string Recipient => recipient;

		public string ItemUnitOfMeasure => itemUnitOfMeasure;

		public string DeliveryLocation => deliveryLocation;

		public string ChargeName => chargeToName;

		public string ChargeDescription => chargeToDescription;

		public string AuthorizedByFirstName => authorizedByFirstName;

		public string AuthorizedByLastName => authorizedByLastName;

		public string BudgetMonth => budgetMonth;






		/// <summary>
		/// Sets nothing, so strings stay null, numbers stay zero and dates stay DateTime.MinValue
		/// until column values are supplied.
		/// </summary>
		public QvPurchaseOrderReceivingDetailsAdvancedReporting()
		{

		}
		#endregion
	}
}
