/*
 * Describes one row of the qvGoodsReceivedNotInvoicedWithItems table. Each row combines
 * order-level data (number, supplier, department, charge, authorisation date, currency, comments
 * and invoiced/uninvoiced amounts) with per-item data (price, quantity, received, invoiced and
 * remaining amounts) and ten expense attributes. The column mapping sits on the private fields
 * through VirtualColumn attributes. Every public property is read-only and returns its field
 * unchanged, so values enter only through those mapped fields and nothing is computed or
 * cross-checked in the class.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvGoodsReceivedNotInvoicedWithItems")]
    public class QvGoodsReceivedNotInvoicedWithItems : VolatileEntity
    {
        /// <summary>
        /// Several field names differ from their column names: PO_No feeds orderNumber, Charge_Name
        /// feeds chargeToName, and Comments feeds notes. Renaming a field is safe, but each
        /// attribute string must keep the exact source column name.
        /// </summary>
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;
        [VirtualColumn("PO_No")]
        private string orderNumber;
        [VirtualColumn("Supplier_Name")]
        private string supplierName;
        /// <summary>
        /// OrderTotal and OrdersTotal are separate columns read as-is. The class does not derive
        /// one from the other.
        /// </summary>
        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;
        [VirtualColumn("OrdersTotal")]
        private decimal ordersTotal;
        [VirtualColumn("Authorized_Date")]
        private DateTime dateAuthorized;
        [VirtualColumn("Department_Name")]
        private string departmentName;
        [VirtualColumn("Charge_Name")]
        private string chargeToName;
        /// <summary>
        /// Invoiced, Uninvoiced and their Total variants are independent decimals. Invoiced plus
        /// Uninvoiced is not checked against OrderTotal here.
        /// </summary>
        [VirtualColumn("Invoiced")]
        private decimal invoiced;
        [VirtualColumn("InvoicedTotal")]
        private decimal invoicedTotal;
        [VirtualColumn("Uninvoiced")]
        private decimal uninvoiced;
        [VirtualColumn("UninvoicedTotal")]
        private decimal uninvoicedTotal;
        /// <summary>
        /// The currency code, name, symbol and conversion rate are delivered alongside the amounts.
        /// The amounts are not converted with the rate in this class.
        /// </summary>
        [VirtualColumn("ThreeLetterCode")]
        private string threeLetterCode;
        [VirtualColumn("CurrencyName")]
        private string currencyName;
        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;
        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;
        [VirtualColumn("Comments")]
        private string notes;
        [VirtualColumn("SupplierComments")]
        private string supplierNotes;
        [VirtualColumn("ReceivedUninvoiced")]
        private decimal receivedUninvoiced;
        /// <summary>
        /// The attribute string here must match the source column spelling exactly, even though the
        /// field name is spelled differently. Changing it to match the field would lose the
        /// binding.
        /// </summary>
        [VirtualColumn("TotalReceviedUninvoiced")]
        private decimal totalReceivedUninvoiced;
        /// <summary>
        /// From here the fields describe a single item line: price, quantity, line total, its own
        /// charge name, description and unit of measure. Per-item received, invoiced, uninvoiced
        /// and remaining amounts follow.
        /// </summary>
        [VirtualColumn("ItemPrice")]
        private decimal itemPrice;
        [VirtualColumn("Item_Qty")]
        private decimal itemQty;
        [VirtualColumn("Item_Total")]
        private decimal itemTotal;
        [VirtualColumn("Item_ChargeToName")]
        private string itemChargeToName;
        [VirtualColumn("ItemDescription")]
        private string itemDescription;
        [VirtualColumn("PORequester")]
        private string poRequester;
        [VirtualColumn("ItemReceived")]
        private decimal itemReceived;
        /// <summary>
        /// The IRNI column maps to itemReceivedNotInvoiced, and its property exposes it under that
        /// longer name.
        /// </summary>
        [VirtualColumn("IRNI")]
        private decimal itemReceivedNotInvoiced;
        [VirtualColumn("ItemInvoiced")]
        private decimal itemInvoiced;
        [VirtualColumn("ItemUninvoiced")]
        private decimal itemUninvoiced;
        [VirtualColumn("ItemRemaining")]
        private decimal itemRemaining;
        [VirtualColumn("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;

        /// <summary>
        /// Department code, GL code and budget month are read as strings. BudgetMonth is not parsed
        /// into a date.
        /// </summary>
        [VirtualColumn("Department_Code")]
        private string departmentCode;
        [VirtualColumn("GLCode")]
        private string glCode;
        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;
        /// <summary>
        /// The ten expense attributes map ExpAtt1 through ExpAtt10 one-to-one. Adding an eleventh
        /// needs both a mapped field and a property.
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
        /// No property has a setter, so consumers can only read the loaded values.
        /// </summary>
        public int PurchaseRequestOrderId => purchaseRequestOrderId;

        public string OrderNumber => orderNumber;

        public string SupplierName => supplierName;

        public decimal OrderTotal => orderTotal;

        public decimal OrdersTotal => ordersTotal;

        /// <summary>
        /// DateAuthorized is a non-nullable DateTime. If its field is never filled, it reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateAuthorized => dateAuthorized;

        public string DepartmentName => departmentName;

        public string ChargeToName => chargeToName;

        public decimal Invoiced => invoiced;

        public decimal InvoicedTotal => invoicedTotal;

        public decimal Uninvoiced => uninvoiced;

        public decimal UninvoicedTotal => uninvoicedTotal;

        public string ThreeLetterCode => threeLetterCode;

        public string CurrencySymbol => currencySymbol;

        public string CurrencyName => currencyName;

        public decimal CurrencyConvRate => currencyConvRate;
        public string Notes => notes;
        public string SupplierNotes { get => supplierNotes; }
        public decimal ReceivedUninvoiced => receivedUninvoiced;
        public decimal TotalReceivedUninvoiced => totalReceivedUninvoiced;
        public decimal ItemPrice => itemPrice;
        public decimal ItemQty => itemQty;
        public decimal ItemTotal => itemTotal;
        public string ItemChargeToName => itemChargeToName;
        public string ItemDescription => itemDescription;
        public string PORequester => poRequester;
        public decimal ItemReceived => itemReceived;
        public decimal ItemReceivedNotInvoiced => itemReceivedNotInvoiced;
        public decimal ItemInvoiced => itemInvoiced;
        public decimal ItemUninvoiced => itemUninvoiced;
        public decimal ItemRemaining => itemRemaining;
        public string ItemUnitOfMeasure => itemUnitOfMeasure;

        public string DepartmentCode => departmentCode;
        public string GLCode => glCode;
        public string BudgetMonth => budgetMonth;

        public string ExpAttribute1 => expAttribute1;
        public string ExpAttribute2 => expAttribute2;
        public string ExpAttribute3 => expAttribute3;
        public string ExpAttribute4 => expAttribute4;
        public string ExpAttribute5 => expAttribute5;
        public string ExpAttribute6 => expAttribute6;
        public string ExpAttribute7 => expAttribute7;
        public string ExpAttribute8 => expAttribute8;
        public string ExpAttribute9 => expAttribute9;
        public string ExpAttribute10 => expAttribute10;
    }
}
