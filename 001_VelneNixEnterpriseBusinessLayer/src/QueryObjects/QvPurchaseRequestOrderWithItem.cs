/*
 * Read-only row object for the qvPurchaseRequestOrderWithItems source. Each private field carries
 * a VirtualColumn or Column attribute naming the column it is filled from, and a matching public
 * property reads it back. One instance joins purchase order header data (numbers, status,
 * supplier, company, department, delivery and approval dates) with the data of a single line item
 * (position, code, prices, discounts, quantities and totals). Only TotaInvoiced and
 * TotalInvoicedApproved have setters, and nothing in the class writes any other field.
 * ReceivedTotal and ReceivedItemInitialItemPriceTotal are worked out from other fields instead of
 * read from a column, and DateRequested is the only date converted to local time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {
    /// <summary>
    /// The Table attribute names the source this query object reads. Property names do not always
    /// match column names, so a search by column name must use the attribute strings.
    /// </summary>
    [Table("qvPurchaseRequestOrderWithItems")]
    public class QvPurchaseRequestOrderWithItem : VolatileEntity {
        /// <summary>
        /// Parameterless and empty. Until the column values are filled, numeric fields read 0,
        /// strings and nullables read null, and DateTime fields read DateTime.MinValue.
        /// </summary>
        public QvPurchaseRequestOrderWithItem()
        {
        }

        #region Database fields

        [VirtualColumn("PurchaseRequestOrderId")]
        private int purchaseRequestOrderId;
        public int PurchaseRequestOrderId { get { return purchaseRequestOrderId; } }

        [VirtualColumn("PurchaseOrderNumber")]
        private string orderNumber;
        public string OrderNumber { get { return orderNumber; } }

        [VirtualColumn("PurchaseRequisitionNumber")]
        private string requisitionNumber;
        public string RequisitionNumber { get { return requisitionNumber; } }

        [VirtualColumn("EditRevisionNumber")]
        private int editRevisionNumber;
        public int EditRevisionNumber { get { return editRevisionNumber; } }

        /// <summary>
        /// Read back as the nested PurchaseRequestOrder.PurchaseOrderStatus enum, so the stored
        /// value surfaces as that enum type and not as a raw number.
        /// </summary>
        [VirtualColumn("Status")]
        private PurchaseRequestOrder.PurchaseOrderStatus status;
        public PurchaseRequestOrder.PurchaseOrderStatus Status { get { return status; } }

        /// <summary>
        /// Nullable, so a row with no value reports null rather than false, and callers must handle
        /// all three states.
        /// </summary>
        [VirtualColumn("Seen")]
        private bool? seen;
        public bool? Seen { get { return seen; } }

        /// <summary>
        /// Order-level total, kept apart from ItemTotal, which belongs to the single item on this
        /// row.
        /// </summary>
        [VirtualColumn("OrderTotal")]
        private decimal total;
        public decimal Total { get { return total; } }

        /// <summary>
        /// Read through the CurrencyThreeLetterCode property, which is declared after the
        /// CurrencySymbol pair rather than directly below this field.
        /// </summary>
        [VirtualColumn("ThreeLetterCode")] 
        private string currrencyThreeLetterCode;
        [VirtualColumn("CurrencySymbol")]
        private string currencySymbol;
        public string CurrencySymbol { get { return currencySymbol; } }
        public string CurrencyThreeLetterCode { get { return currrencyThreeLetterCode; } }

        /// <summary>
        /// The conversion rate is stored with the order, but nothing in this class applies it. The
        /// base-currency totals further down arrive already computed from the source.
        /// </summary>
        [VirtualColumn("CurrencyConvRate")]
        private decimal currencyConvRate;
        public decimal CurrencyConvRate { get { return currencyConvRate; } }

        [VirtualColumn("CurrencyName")]
        private string currencyName;
        public string CurrencyName { get { return currencyName; } }

        [VirtualColumn("SupplierName")]
        private string supplierName;
        public string SupplierName { get { return supplierName; } }

        [VirtualColumn("SupplierCode")]
        private string supplierCode;
        public string SupplierCode { get { return supplierCode; } }

        [VirtualColumn("SupplierPhone")]
        private string supplierPhone;
        public string SupplierPhone { get { return supplierPhone; } }

        [VirtualColumn("Supplier_Address")]
        private string supplierAddress;
        public string SupplierAddress { get { return supplierAddress; } }

        [VirtualColumn("Supplier_Email")]
        private string supplierEmail;
        public string SupplierEmail { get { return supplierEmail; } }

        [VirtualColumn("Supplier_Contact_Name")]
        private string supplierContactName;
        public string SupplierContactName { get { return supplierContactName; } }

        [VirtualColumn("Supplier_Contact_Email")]
        private string supplierContactEmail;
        public string SupplierContactEmail { get { return supplierContactEmail; } }

        [VirtualColumn("SupplierContactPhone")]
        private string supplierContactPhone;
        public string SupplierContactPhone { get { return supplierContactPhone; } }

        [VirtualColumn("Supplier_Comment")]
        private string supplierComment;
        public string SupplierComment { get { return supplierComment; } }

        [VirtualColumn("SupplierFAO")]
        private string supplierFAO;
        public string SupplierFAO { get { return supplierFAO; } }

        [VirtualColumn("ChargeTo")]
        private string chargeTo;
        public string ChargeTo { get { return chargeTo; } }

        [VirtualColumn("DepartmentName")]
        private string departmentName;
        public string DepartmentName { get { return departmentName; } }

        [VirtualColumn("Department_Location")]
        private string departmentLocation;
        public string DepartmentLocation { get { return departmentLocation; } }

        [VirtualColumn("Department_Code")]
        private string departmentCode;
        public string DepartmentCode { get { return departmentCode; } }

        [VirtualColumn("CompanyCode")]
        private string companyCode;
        public string CompanyCode { get { return companyCode; } }
        
        /// <summary>
        /// Exposed by the CompanyId property further down, after the StartOfFinancialYear pair,
        /// rather than directly below this field.
        /// </summary>
        [VirtualColumn("CompanyId")] 
        private int companyId;
        
        [VirtualColumn("Company_Name")]
        private string companyName;
        public string CompanyName { get { return companyName; } }

        [VirtualColumn("Company_Address")]
        private string companyAddress;
        public string CompanyAddress { get { return companyAddress; } }

        [VirtualColumn("Company_Phone")]
        private string companyPhone;
        public string CompanyPhone { get { return companyPhone; } }

        [VirtualColumn("Company_Email")]
        private string companyEmail;
        public string CompanyEmail { get { return companyEmail; } }

        [VirtualColumn("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;
        /// <summary>
        /// The property name differs from the field's, and the value is returned as stored, with no
        /// time-zone conversion.
        /// </summary>
        public DateTime CompanyStartsOfFinancialYear { get { return companyStartOfFinancialYear; } }

        public int CompanyId {
            get { return companyId; }
        }
        
        [VirtualColumn("TermName")]
        private string termName;
        public string TermName { get { return termName; } }

        [VirtualColumn("DeliveryName")]
        private string deliveryName;
        public string DeliveryName { get { return deliveryName; } }

        [VirtualColumn("DeliveryAddress")]
        private string deliveryAddress;
        public string DeliveryAddress { get { return deliveryAddress; } }

        [VirtualColumn("DeliveryPhone")]
        private string deliveryPhone;
        public string DeliveryPhone { get { return deliveryPhone; } }

        [VirtualColumn("DeliveryPaidBy")]
        private string deliveryPaidBy;
        public string DeliveryPaidBy { get { return deliveryPaidBy; } }

        /// <summary>
        /// The field DateDelivered is exposed as DeliveryDate. It is non-nullable, so it reads
        /// DateTime.MinValue when never set, unlike the nullable DateAuthorized group below.
        /// </summary>
        [VirtualColumn("DateDelivered")]
        private DateTime DateDelivered;
        public DateTime DeliveryDate { get { return DateDelivered; } }

        [VirtualColumn("DateRequested")]
        private DateTime dateRequested;
        /// <summary>
        /// The stored value is treated as UTC and shifted to PcStaticProxy.DefaultTimeZone on every
        /// read. For example, 14:00 stored with a zone at UTC+2 returns 16:00.
        /// TimeZoneInfo.ConvertTimeFromUtc throws ArgumentException if the stored DateTime has Kind
        /// Local, so the value must arrive with Kind Utc or Unspecified.
        /// </summary>
        public DateTime DateRequested { get { return TimeZoneInfo.ConvertTimeFromUtc(dateRequested, PcStaticProxy.DefaultTimeZone); } }

        [VirtualColumn("RequestedBy")]
        private string requestedBy;
        public string RequestedBy { get { return requestedBy; } }

        /// <summary>
        /// Nullable and returned as stored without conversion, unlike DateRequested. The same holds
        /// for DateRejected and DateCancelled.
        /// </summary>
        [VirtualColumn("DateAuthorized")]
        private DateTime? dateAuthorized;
        public DateTime? DateAuthorized { get { return dateAuthorized; } }

        [VirtualColumn("AuthorizedBy")]
        private string authorizedBy;
        public string AuthorizedBy { get { return authorizedBy; } }

        [VirtualColumn("DateRejected")]
        private DateTime? dateRejected;
        public DateTime? DateRejected { get { return dateRejected; } }

        [VirtualColumn("RejectedBy")]
        private string rejectedBy;
        public string RejectedBy { get { return rejectedBy; } }

        [VirtualColumn("DateCancelled")]
        private DateTime? dateCancelled;
        public DateTime? DateCancelled { get { return dateCancelled; } }

        [VirtualColumn("CancelledBy")]
        private string cancelledBy;
        public string CancelledBy { get { return cancelledBy; } }

        [VirtualColumn("ForwardTo")]
        private string forwardTo;
        public string ForwardTo { get { return forwardTo; } }

        [VirtualColumn("Notes")]
        private string notes;
        public string Notes { get { return notes; } }

        [VirtualColumn("SupplierNotes")]
        private string supplierNotes;
        public string SupplierNotes { get { return supplierNotes; } }

        [VirtualColumn("ItemPosition")]
        private int itemPosition;
        public int ItemPosition { get { return itemPosition; } }

        [VirtualColumn("LineItemDescription")]
        private string lineItemDescription;
        public string LineItemDescription { get { return lineItemDescription; } }

        [VirtualColumn("ItemCode")]
        private string itemCode;
        public string ItemCode { get { return itemCode; } }

        /// <summary>
        /// ItemPrice and ItemDiscount are the current values, and the Initial columns below are
        /// kept apart. Both computed received totals apply ItemDiscount.
        /// </summary>
        [VirtualColumn("ItemPrice")]
        private decimal itemPrice;
        public decimal ItemPrice { get { return itemPrice; } }

        [VirtualColumn("InitialItemPrice")]
        private decimal initialItemPrice;
        public decimal InitialItemPrice { get { return initialItemPrice; } }

        [VirtualColumn("InitialItemDiscount")]
        private decimal initialItemDiscount;
        public decimal InitialItemDiscount { get { return initialItemDiscount; } }

        /// <summary>
        /// The computed totals below treat this as a percentage and divide it by 100, so 15 means
        /// 15 percent.
        /// </summary>
        [VirtualColumn("ItemDiscount")]
        private decimal itemDiscount;
        public decimal ItemDiscount { get { return itemDiscount; } }

        /// <summary>
        /// Quantities are decimal, so fractional amounts are allowed. ItemQuantityReceived drives
        /// both computed received totals.
        /// </summary>
        [VirtualColumn("ItemQuantityOrdered")]
        private decimal itemQuantityOrdered;
        public decimal ItemQuantityOrdered { get { return itemQuantityOrdered; } }

        [VirtualColumn("ItemQuantityReceived")]
        private decimal itemQuantityReceived;
        public decimal ItemQuantityReceived { get { return itemQuantityReceived; } }

        [VirtualColumn("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;
        public string ItemUnitOfMeasure { get { return itemUnitOfMeasure; } }

        /// <summary>
        /// Read from the source as is. The class does not check it against price, discount or
        /// ordered quantity.
        /// </summary>
        [VirtualColumn("ItemTotal")]
        private decimal itemTotal;
        public decimal ItemTotal { get { return itemTotal; } }

        /// <summary>
        /// Value of the quantity received, found as the discounted unit price times
        /// ItemQuantityReceived. For example, price 10, discount 15 and received 3 give (10 - 10 *
        /// 0.15) * 3 = 25.5.
        /// </summary>
        public decimal ReceivedTotal
        {
            get
            {
                // The product is formatted with the configured DecimalFormat and parsed back, so
                // the result is rounded to that format's precision; with a two-decimal format,
                // 3.333 comes back as 3.33. Both steps use the current culture, and
                // ShConfigurationManager.Instance is read on every get, so that configuration must
                // be available whenever the property is read.
                return
                    decimal.Parse(((ItemPrice - ((ItemPrice) * (ItemDiscount / 100))) * (ItemQuantityReceived))
                                  .ToString(ShConfigurationManager.Instance.ClientApp.FormatingSettings.DecimalFormat));
            }
        }

        /// <summary>
        /// Same computation as ReceivedTotal, but it starts from InitialItemPrice while still
        /// applying ItemDiscount rather than InitialItemDiscount.
        /// </summary>
        public decimal ReceivedItemInitialItemPriceTotal
        {
            get
            {
                // For example, initial price 12, discount 10 and received 2 give (12 - 1.2) * 2 =
                // 21.6. That value then goes through the same format-and-parse round trip.
                return
                    decimal.Parse(((InitialItemPrice - ((InitialItemPrice) * (ItemDiscount / 100))) * (ItemQuantityReceived))
                                  .ToString(ShConfigurationManager.Instance.ClientApp.FormatingSettings.DecimalFormat));
            }
        }

        [VirtualColumn("InitialItemQty")]
        private decimal initialItemQty;
        public decimal InitialItemQty { get { return initialItemQty; } }

        [VirtualColumn("InitialItemTotal")]
        private decimal initialItemTotal;
        public decimal InitialItemTotal { get { return initialItemTotal; } }

        [VirtualColumn("TotalAccrued")]
        private decimal totalAccrued;
        public decimal TotalAccrued { get { return totalAccrued; } }

        /// <summary>
        /// The only field mapped with Column rather than VirtualColumn. It is typed as the
        /// Supplier.FederalSunshineClasification enum.
        /// </summary>
        [Column("FSRC")]
        private Supplier.FederalSunshineClasification federalSunshineClasification;
        public Supplier.FederalSunshineClasification FederalSunshineClasification
        {
            get { return federalSunshineClasification; }
        }

        /// <summary>
        /// chargeToName backs ChargeName and chargeToDescription backs ChargeDescription. Both are
        /// separate columns from ChargeTo above.
        /// </summary>
        [VirtualColumn("Charge_Name")]
        private string chargeToName;
        public string ChargeName
        {
            get { return chargeToName; }
        }

        [VirtualColumn("Charge_Description")]
        private string chargeToDescription;
        public string ChargeDescription
        {
            get { return chargeToDescription; }
        }

        [VirtualColumn("Attn")]
        private string attn;
        public string Attn { get { return attn; } }

        [VirtualColumn("CategoryName")]
        private string categoryName;
        public string CategoryName { get { return categoryName; } }

        [VirtualColumn("CategoryCode")]
        private string categoryCode;
        public string CategoryCode { get { return categoryCode; } }

        [VirtualColumn("MasterCategory")]
        private string masterCategory;
        public string MasterCategory { get { return masterCategory; } }

        [VirtualColumn("GLCode")]
        private string glCode;
        public string GlCode { get { return glCode; } }

        /// <summary>
        /// ExpAtt1 to ExpAtt10 map one-to-one onto ten string fields with read-only properties. The
        /// ExpItemAtt set below repeats the pattern with its own ten columns.
        /// </summary>
        [VirtualColumn("ExpAtt1")]
        private string expAttribute1;
        public string ExpAttribute1 { get { return expAttribute1; } }

        [VirtualColumn("ExpAtt2")]
        private string expAttribute2;
        public string ExpAttribute2 { get { return expAttribute2; } }

        [VirtualColumn("ExpAtt3")]
        private string expAttribute3;
        public string ExpAttribute3 { get { return expAttribute3; } }

        [VirtualColumn("ExpAtt4")]
        private string expAttribute4;
        public string ExpAttribute4 { get { return expAttribute4; } }

        [VirtualColumn("ExpAtt5")]
        private string expAttribute5;
        public string ExpAttribute5 { get { return expAttribute5; } }

        [VirtualColumn("ExpAtt6")]
        private string expAttribute6;
        public string ExpAttribute6 { get { return expAttribute6; } }

        [VirtualColumn("ExpAtt7")]
        private string expAttribute7;
        public string ExpAttribute7 { get { return expAttribute7; } }

        [VirtualColumn("ExpAtt8")]
        private string expAttribute8;
        public string ExpAttribute8 { get { return expAttribute8; } }

        [VirtualColumn("ExpAtt9")]
        private string expAttribute9;
        public string ExpAttribute9 { get { return expAttribute9; } }

        [VirtualColumn("ExpAtt10")]
        private string expAttribute10;
        public string ExpAttribute10 { get { return expAttribute10; } }
        
        [VirtualColumn("ExpItemAtt1")]
        private string expItemAttribute1;
        public string ExpItemAttribute1 { get { return expItemAttribute1; } }

        [VirtualColumn("ExpItemAtt2")]
        private string expItemAttribute2;
        public string ExpItemAttribute2 { get { return expItemAttribute2; } }

        [VirtualColumn("ExpItemAtt3")]
        private string expItemAttribute3;
        public string ExpItemAttribute3 { get { return expItemAttribute3; } }

        [VirtualColumn("ExpItemAtt4")]
        private string expItemAttribute4;
        public string ExpItemAttribute4 { get { return expItemAttribute4; } }

        [VirtualColumn("ExpItemAtt5")]
        private string expItemAttribute5;
        public string ExpItemAttribute5 { get { return expItemAttribute5; } }

        [VirtualColumn("ExpItemAtt6")]
        private string expItemAttribute6;
        public string ExpItemAttribute6 { get { return expItemAttribute6; } }

        [VirtualColumn("ExpItemAtt7")]
        private string expItemAttribute7;
        public string ExpItemAttribute7 { get { return expItemAttribute7; } }

        [VirtualColumn("ExpItemAtt8")]
        private string expItemAttribute8;
        public string ExpItemAttribute8 { get { return expItemAttribute8; } }

        [VirtualColumn("ExpItemAtt9")]
        private string expItemAttribute9;
        public string ExpItemAttribute9 { get { return expItemAttribute9; } }

        [VirtualColumn("ExpItemAtt10")]
        private string expItemAttribute10;
        public string ExpItemAttribute10 { get { return expItemAttribute10; } }

        /// <summary>
        /// Base-currency amounts come ready from the source. The class performs no conversion with
        /// CurrencyConvRate.
        /// </summary>
        [VirtualColumn("ItemTotalBaseCurrency")]
        private decimal itemTotalBaseCurrency;
        public decimal ItemTotalBaseCurrency { get { return itemTotalBaseCurrency; } }

        [VirtualColumn("Order_total_base_currency")]
        private decimal totalBaseCurrency;
        public decimal TotalBaseCurrency { get { return totalBaseCurrency; } }
        
        /// <summary>
        /// One of only two settable properties, together with TotalInvoicedApproved below. Code
        /// holding an instance can therefore overwrite these two values after they are loaded.
        /// </summary>
        [VirtualColumn("TotaInvoiced")]
        private decimal totaInvoiced;
        public decimal TotaInvoiced
        {
            get { return totaInvoiced; }

            set { totaInvoiced = value; }
        }

        [VirtualColumn("TotalInvoicedApproved")]
        private decimal totalInvoicedApproved;
        public decimal TotalInvoicedApproved
        {
            get { return totalInvoicedApproved; }

            set { totalInvoicedApproved = value; }
        }

        [VirtualColumn("ItemDescription")]
        private string itemDescription;
        public string ItemDescription { get { return itemDescription; } }

        /// <summary>
        /// Declared without an access modifier, which in C# makes it private like the other fields.
        /// </summary>
        [VirtualColumn("SupplierItemDescription")]
        string supplierItemDescription;
        public string SupplierItemDescription { get { return supplierItemDescription; } }

        /// <summary>
        /// Held as a string rather than a date, so no parsing or time-zone handling applies.
        /// </summary>
        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;
        public string BudgetMonth { get { return budgetMonth; } }

        /// <summary>
        /// These base-currency columns are separate from the order's own CurrencyName,
        /// CurrencySymbol and CurrencyThreeLetterCode.
        /// </summary>
        [VirtualColumn("Base_Currency")]
        private string baseCurrency;
        public string BaseCurrency { get { return baseCurrency; } }

        [VirtualColumn("Base_Currency_Symbol")]
        private string baseCurrencySymbol;
        public string BaseCurrencySymbol { get { return baseCurrencySymbol; } }

        [VirtualColumn("BaseCurrencyThreeLetterCode")]
        private string baseCurrencyThreeLetterCode;
        public string BaseCurrencyThreeLetterCode { get { return baseCurrencyThreeLetterCode; } }

        [VirtualColumn("TaxCode")]
        private string taxCode;
        public string TaxCode { get { return taxCode; } }

        #endregion
    }
}
