/*
 * A read-only row type that binds to the table or view named qvOrdersNotInvoicedWithItems through
 * the attribute on the class, and inherits from VolatileEntity. Each private field carries a
 * column name, and each field has a getter-only property of the same meaning. The class declares
 * no setters and no constructor, so nothing here writes the fields; values can only arrive from
 * outside through the private fields. It also does no arithmetic, so every amount, total and count
 * is exactly what its column supplied.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// This string is the source name used for the whole type. The field-level column strings below
    /// are looked up against this source, not against the class name.
    /// </summary>
    [Table("qvOrdersNotInvoicedWithItems")]
    public class QvOrdersNotInvoicedWithItems : VolatileEntity
    {
        #region Atributos

        /// <summary>
        /// This is the only int field. If it is never filled it reads as 0, which cannot be told
        /// apart from a real id of 0 through this class.
        /// </summary>
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;

        /// <summary>
        /// String fields read as null, not empty, when never assigned. Callers formatting them must
        /// allow for null.
        /// </summary>
        [VirtualColumn("PO_No")]
        private string orderNumber;

        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        /// <summary>
        /// OrderTotal and OrdersTotal, on the next field, are separate columns whose names differ
        /// by one letter. Swapping their attribute strings would silently exchange the two values.
        /// </summary>
        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;

        [VirtualColumn("OrdersTotal")]
        private decimal ordersTotal;

        /// <summary>
        /// DateTime is a value type, so an unassigned date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        [VirtualColumn("Authorized_Date")]
        private DateTime dateAuthorized;

        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("Charge_Name")]
        private string chargeToName;

        /// <summary>
        /// The four invoiced and uninvoiced fields are read independently. The class does not check
        /// that any of them add up to OrderTotal or to one another.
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

        /// <summary>
        /// The rate is exposed as-is; no amount in this class is multiplied by it. For example, an
        /// OrderTotal of 100 stays 100 whatever CurrencyConvRate holds.
        /// </summary>
        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;

        /// <summary>
        /// The field and property are named notes/Notes while the column string is Comments.
        /// Renaming the field leaves the column string unchanged, and the next field follows the
        /// same pattern.
        /// </summary>
        [VirtualColumn("Comments")]
        private string notes;

        [VirtualColumn("SupplierComments")]
        private string supplierNotes;

        [VirtualColumn("ItemPrice")]
        private decimal itemPrice;

        [VirtualColumn("Item_Qty")]
        private decimal itemQty;

        /// <summary>
        /// ItemTotal is not derived from ItemPrice and ItemQty here. With a price of 2.50 and a
        /// quantity of 4, ItemTotal returns whatever the column held, not a computed 10.00.
        /// </summary>
        [VirtualColumn("ItemTotal")]
        private decimal itemTotal;

        [VirtualColumn("Item_ChargeToName")]
        private string itemChargeToName;

        [VirtualColumn("ItemDescription")]
        private string itemDescription;

        [VirtualColumn("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;

        /// <summary>
        /// This field and the four item-quantity fields after it are the only members marked with
        /// Column from DataAnnotations rather than VirtualColumn. Any code keyed on one attribute
        /// type has to account for both groups.
        /// </summary>
        [Column("Delivery_Date")]
        private DateTime deliveryDate;

        [Column("ItemReceived")]
        private decimal itemReceived;

        [Column("ItemRemaining")]
        private decimal itemRemaining;

        /// <summary>
        /// The column string IRNI differs from both the field and the property name. Search for
        /// IRNI, not ItemReceivedNotInvoiced, when tracing where this value comes from.
        /// </summary>
        [Column("IRNI")]
        private decimal itemReceivedNotInvoiced;

        [Column("ItemInvoiced")]
        private decimal itemInvoiced;

        [Column("ItemUninvoiced")]
        private decimal itemUninvoiced;

        /// <summary>
        /// These three fields sit after the item fields even though their properties follow the
        /// same order. Field order here does not mirror the column order of the source.
        /// </summary>
        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("GLCode")]
        private string glCode;

        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;

        /// <summary>
        /// ExpAtt1 through ExpAtt10 map one-to-one to ExpAttribute1 through ExpAttribute10 with
        /// matching numbers. Adding another slot needs a field, its attribute string and a getter,
        /// all kept in step.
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
        /// The item-level set repeats the numbering scheme of the ExpAtt fields: ExpItemAtt n feeds
        /// ExpItemAttribute n for n from 1 to 10.
        /// </summary>
        [VirtualColumn("ExpItemAtt1")]
        private string expItemAttribute1;

        [VirtualColumn("ExpItemAtt2")]
        private string expItemAttribute2;

        [VirtualColumn("ExpItemAtt3")]
        private string expItemAttribute3;

        [VirtualColumn("ExpItemAtt4")]
        private string expItemAttribute4;

        [VirtualColumn("ExpItemAtt5")]
        private string expItemAttribute5;

        [VirtualColumn("ExpItemAtt6")]
        private string expItemAttribute6;

        [VirtualColumn("ExpItemAtt7")]
        private string expItemAttribute7;

        [VirtualColumn("ExpItemAtt8")]
        private string expItemAttribute8;

        [VirtualColumn("ExpItemAtt9")]
        private string expItemAttribute9;

        [VirtualColumn("ExpItemAtt10")]
        private string expItemAttribute10;

        #endregion

        #region Propriedades

        /// <summary>
        /// Every property in this region only returns its backing field. An instance therefore
        /// cannot be altered by callers after it is populated.
        /// </summary>
        public int PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
        }

        public string OrderNumber
        {
            get { return orderNumber; }
        }

        public string SupplierName
        {
            get { return supplierName; }
        }

        public decimal OrderTotal
        {
            get { return orderTotal; }
        }

        public decimal OrdersTotal
        {
            get { return ordersTotal; }
        }

        public DateTime DateAuthorized
        {
            get { return dateAuthorized; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
        }

        public string ChargeToName
        {
            get { return chargeToName; }
        }

        public decimal Invoiced
        {
            get { return invoiced; }
        }

        public decimal InvoicedTotal
        {
            get { return invoicedTotal; }
        }

        public decimal Uninvoiced
        {
            get { return uninvoiced; }
        }

        public decimal UninvoicedTotal
        {
            get { return uninvoicedTotal; }
        }

        public string CurrencySymbol
        {
            get { return currencySymbol; }
        }

        public string CurrencyName
        {
            get { return currencyName; }
        }

        public string ThreeLetterCode
        {
            get { return threeLetterCode; }
        }

        public decimal CurrencyConvRate
        {
            get { return currencyConvRate; }
        }

        public string Notes
        {
            get { return notes; }
        }

        public string SupplierNotes
        {
            get { return supplierNotes; }
        }

        public decimal ItemPrice
        {
            get { return itemPrice; }
        }

        public decimal ItemQty
        {
            get { return itemQty; }
        }

        public decimal ItemTotal
        {
            get { return itemTotal; }
        }

        public string ItemChargeToName
        {
            get { return itemChargeToName; }
        }

        public string ItemDescription
        {
            get { return itemDescription; }
        }

        public string ItemUnitOfMeasure
        {
            get { return itemUnitOfMeasure; }
        }

        /// <summary>
        /// DeliveryDate returns DateTime.MinValue when the field was never set, so treat that value
        /// as "no date" before displaying it.
        /// </summary>
        public DateTime DeliveryDate
        {
            get { return deliveryDate; }
        }

        public decimal ItemReceived
        {
            get { return itemReceived; }
        }

        public decimal ItemRemaining
        {
            get { return itemRemaining; }
        }

        /// <summary>
        /// The column behind this property is IRNI, as set on its field.
        /// </summary>
        public decimal ItemReceivedNotInvoiced
        {
            get { return itemReceivedNotInvoiced; }
        }

        public decimal ItemInvoiced
        {
            get { return itemInvoiced; }
        }

        public decimal ItemUninvoiced
        {
            get { return itemUninvoiced; }
        }

        public string DepartmentCode
        {
            get { return departmentCode; }
        }

        public string GLCode
        {
            get { return glCode; }
        }

        public string BudgetMonth
        {
            get { return budgetMonth; }
        }

        public string ExpAttribute1
        {
            get { return expAttribute1; }
        }

        public string ExpAttribute2
        {
            get { return expAttribute2; }
        }

        public string ExpAttribute3
        {
            get { return expAttribute3; }
        }

        public string ExpAttribute4
        {
            get { return expAttribute4; }
        }

        public string ExpAttribute5
        {
            get { return expAttribute5; }
        }

        public string ExpAttribute6
        {
            get { return expAttribute6; }
        }

        public string ExpAttribute7
        {
            get { return expAttribute7; }
        }

        public string ExpAttribute8
        {
            get { return expAttribute8; }
        }

        public string ExpAttribute9
        {
            get { return expAttribute9; }
        }

        public string ExpAttribute10
        {
            get { return expAttribute10; }
        }

        public string ExpItemAttribute1
        {
            get { return expItemAttribute1; }
        }

        public string ExpItemAttribute2
        {
            get { return expItemAttribute2; }
        }

        public string ExpItemAttribute3
        {
            get { return expItemAttribute3; }
        }

        public string ExpItemAttribute4
        {
            get { return expItemAttribute4; }
        }

        public string ExpItemAttribute5
        {
            get { return expItemAttribute5; }
        }

        public string ExpItemAttribute6
        {
            get { return expItemAttribute6; }
        }

        public string ExpItemAttribute7
        {
            get { return expItemAttribute7; }
        }

        public string ExpItemAttribute8
        {
            get { return expItemAttribute8; }
        }

        public string ExpItemAttribute9
        {
            get { return expItemAttribute9; }
        }

        /// <summary>
        /// This is the last getter. The ten ExpItemAttribute properties are plain pass-throughs
        /// with no fallback from the order-level ExpAttribute values.
        /// </summary>
        public string ExpItemAttribute10
        {
            get { return expItemAttribute10; }
        }

        #endregion

        #region Construtores

        #endregion
    }
}
