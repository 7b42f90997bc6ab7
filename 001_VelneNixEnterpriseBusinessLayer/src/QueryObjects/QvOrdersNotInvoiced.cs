/*
 * Holds one row of qvOrdersNotInvoiced as a read-only object. Each private field carries an
 * attribute naming its source column, and a matching get-only property returns that field
 * unchanged. Nothing in this class assigns the fields or computes anything, so every value a
 * caller sees is whatever was put into the field from outside the class, matched by those column
 * names. Amounts, currency details, supplier and department text and the ten ExpAtt columns come
 * back as stored, with no conversion or null handling here.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The column names in the attributes below must exist in this table or view with these exact
    /// spellings. They differ from those in qvPurchaseRequestOrder, for example DepartmentCode here
    /// against Department_Code there.
    /// </summary>
    [Table("qvOrdersNotInvoiced")]
    public class QvOrdersNotInvoiced : VolatileEntity
    {
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;

        [VirtualColumn("PO_No")]
        private string orderNumber;

        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;

        /// <summary>
        /// Mapped to OrdersTotal, which is a separate column from OrderTotal above even though the
        /// names differ by one letter, so the two properties return different fields.
        /// </summary>
        [VirtualColumn("OrdersTotal")]
        private decimal ordersTotal;

        /// <summary>
        /// A non-nullable DateTime, so this class cannot represent a missing authorization date,
        /// while the purchase request order class holds the same column as DateTime?.
        /// </summary>
        [VirtualColumn("Authorized_Date")]
        private DateTime dateAuthorized;

        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("DepartmentCode")]
        private string departmentCode;

        [VirtualColumn("Charge_Name")]
        private string chargeToName;

        /// <summary>
        /// Invoiced, InvoicedTotal, Uninvoiced and UninvoicedTotal are four independent columns,
        /// and the class never checks that the invoiced and uninvoiced amounts add up to any total.
        /// </summary>
        [VirtualColumn("Invoiced")]
        private decimal invoiced;

        [VirtualColumn("InvoicedTotal")]
        private decimal invoicedTotal;

        [VirtualColumn("Uninvoiced")]
        private decimal uninvoiced;

        [VirtualColumn("UninvoicedTotal")]
        private decimal uninvoicedTotal;

        [VirtualColumn("ThreeLetterCode")]
        private string threeLetterCode;

        [VirtualColumn("CurrencyName")]
        private string currencyName;

        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;

        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;

        /// <summary>
        /// The Comments column lands in notes and SupplierComments in supplierNotes, so these
        /// property names do not match their column names.
        /// </summary>
        [VirtualColumn("Comments")]
        private string notes;

        [VirtualColumn("SupplierComments")]
        private string supplierNotes;

        [VirtualColumn("FromPunchOut")]
        private bool fromPunchOut;

        /// <summary>
        /// This is the only field in this class marked with the data-annotations Column attribute
        /// instead of VirtualColumn, so any mapping code that treats the two attributes differently
        /// handles it apart from the rest.
        /// </summary>
        [Column("Delivery_Date")]
        private DateTime deliveryDate;

        [VirtualColumn("IsDelete")]
        private bool isDelete;

        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;

        /// <summary>
        /// ExpAtt1 to ExpAtt10 map one to one onto expAttribute1 to expAttribute10 and are exposed
        /// as plain strings.
        /// </summary>
        [VirtualColumn("ExpAtt1")]
        private string expAttribute1;
        [VirtualColumn("ExpAtt2")]
        private string expAttribute2;
        [VirtualColumn("ExpAtt3")]
        private string expAttribute3;
        [VirtualColumn("ExpAtt4")]
        private string expAttribute4;
        [VirtualColumn("ExpAtt5")]
        private string expAttribute5;
        [VirtualColumn("ExpAtt6")]
        private string expAttribute6;
        [VirtualColumn("ExpAtt7")]
        private string expAttribute7;
        [VirtualColumn("ExpAtt8")]
        private string expAttribute8;
        [VirtualColumn("ExpAtt9")]
        private string expAttribute9;
        [VirtualColumn("ExpAtt10")]
        private string expAttribute10;

        /// <summary>
        /// Every property is get-only and returns its field directly, so callers cannot change a
        /// row. Exposing a new column needs both an attributed field and a property.
        /// </summary>
        public int         PurchaseRequestOrderId { get { return this.purchaseRequestOrderId; } }
        public string      OrderNumber            { get { return this.orderNumber; } }
        public string      SupplierName           { get { return this.supplierName; } }
        public decimal     OrderTotal             { get { return this.orderTotal; } }
        public decimal     OrdersTotal            { get { return this.ordersTotal; } }
        public DateTime    DateAuthorized         { get { return this.dateAuthorized; } }
        public string      DepartmentName         { get { return this.departmentName; } }
        public string      ChargeToName           { get { return this.chargeToName; } }
        public decimal     Invoiced               { get { return this.invoiced; } }
        public decimal     InvoicedTotal          { get { return this.invoicedTotal; } }
        public decimal     Uninvoiced             { get { return this.uninvoiced; } }
        public decimal     UninvoicedTotal        { get { return this.uninvoicedTotal; } }
        public string      CurrencySymbol         { get { return this.currencySymbol; } }
        public string      CurrencyName           { get { return this.currencyName; } }
        public string      ThreeLetterCode        { get { return this.threeLetterCode; } }
        public decimal     CurrencyConvRate       { get { return this.currencyConvRate; } }
        public string      Notes                  { get { return this.notes; } }
        public string      SupplierNotes          { get { return this.supplierNotes; } }
        public bool        IsDelete               => this.isDelete;
        public DateTime    DeliveryDate           { get { return this.deliveryDate; } }
        public string      DepartmentCode         { get { return this.departmentCode; } }
        public string      BudgetMonth            { get { return this.budgetMonth; } }
        public bool        FromPunchOut           { get { return this.fromPunchOut; } }
        public string      ExpAttribute1          { get { return this.expAttribute1; } }
        public string      ExpAttribute2          { get { return this.expAttribute2; } }
        public string      ExpAttribute3          { get { return this.expAttribute3; } }
        public string      ExpAttribute4          { get { return this.expAttribute4; } }
        public string      ExpAttribute5          { get { return this.expAttribute5; } }
        public string      ExpAttribute6          { get { return this.expAttribute6; } }
        public string      ExpAttribute7          { get { return this.expAttribute7; } }
        public string      ExpAttribute8          { get { return this.expAttribute8; } }
        public string      ExpAttribute9          { get { return this.expAttribute9; } }
        public string      ExpAttribute10         { get { return this.expAttribute10; } }
    }
}
