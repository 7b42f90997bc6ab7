/*
 * Exposes each row of the qvGoodsReceivedNotInvoiced source as a read-only object. The Table
 * attribute names the source, each private field carries a column attribute naming the column it
 * is filled from, and each public property only returns its field. Nothing in the class assigns a
 * field or computes a value, so every amount, per-order or total, arrives exactly as the source
 * supplies it. A field that is never filled keeps its C# default: 0 for numbers, null for strings,
 * false for IsDelete and DateTime.MinValue for dates.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;


namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The name in Table must match the source's name, because it is the only thing in the class
    /// that ties it to one; the base class is VolatileEntity.
    /// </summary>
    [Table("qvGoodsReceivedNotInvoiced")]
    public class QvGoodsReceivedNotInvoiced : VolatileEntity
    {
        #region Private Fields

        /// <summary>
        /// Column strings and field names differ (PO_No fills orderNumber, Comments fills notes,
        /// Charge_Name fills chargeToName), so the attribute string, not the field name, picks the
        /// column; renaming a field leaves its mapping alone, while editing a string points it at
        /// another column.
        /// </summary>
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;

        [VirtualColumn("PO_No")]
        private string orderNumber;

        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        /// <summary>
        /// The amounts come in pairs, one plain and one marked Total (OrderTotal and OrdersTotal,
        /// Invoiced and InvoicedTotal, Uninvoiced and UninvoicedTotal, ReceivedUninvoiced and
        /// TotalReceivedUninvoiced); the class keeps each as its own decimal and never checks one
        /// against the other.
        /// </summary>
        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;

        [VirtualColumn("OrdersTotal")]
        private decimal ordersTotal;

        [VirtualColumn("Authorized_Date")]
        private DateTime dateAuthorized;

        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("DepartmentCode")]
        private string departmentCode;

        [VirtualColumn("Charge_Name")]
        private string chargeToName;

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
        /// The conversion rate sits beside the currency code, name and symbol, but no amount in
        /// this class is multiplied by it, so every decimal is returned unconverted.
        /// </summary>
        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;

        [VirtualColumn("Comments")]
        private string notes;

        [VirtualColumn("SupplierComments")]
        private string supplierNotes;

        [VirtualColumn("ReceivedUninvoiced")]
        private decimal receivedUninvoiced;

        [VirtualColumn("TotalReceviedUninvoiced")]
        private decimal totalReceivedUninvoiced;

        /// <summary>
        /// Unlike every other field here, this one is mapped with the Column attribute from
        /// System.ComponentModel.DataAnnotations.Schema instead of VirtualColumn.
        /// </summary>
        [Column("Delivery_Date")]
        private DateTime deliveryDate;

        /// <summary>
        /// Rows whose IsDelete is true reach callers like any other row; the class does no
        /// filtering on it, so any exclusion is up to the caller or the source.
        /// </summary>
        [VirtualColumn("IsDelete")]
        private bool isDelete;

        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;

        /// <summary>
        /// ExpAtt1 to ExpAtt10 are ten string slots passed through unchanged; the class gives them
        /// no meaning and applies no checks.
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

        #endregion


        #region Public Properties

        /// <summary>
        /// Every property is get-only, so a caller cannot change a loaded row through this class;
        /// it only serves values for reading.
        /// </summary>
        public int PurchaseRequestOrderId
        {
            get
            {
                return purchaseRequestOrderId;
            }
        }

        public string OrderNumber
        {
            get
            {
                return orderNumber;
            }
        }

        public string SupplierName
        {
            get
            {
                return supplierName;
            }
        }

        public decimal OrderTotal
        {
            get
            {
                return orderTotal;
            }
        }

        public decimal OrdersTotal
        {
            get
            {
                return ordersTotal;
            }
        }

        /// <summary>
        /// DateAuthorized and DeliveryDate are non-nullable DateTime, so the type cannot carry an
        /// absent date; a field left unfilled reads as DateTime.MinValue.
        /// </summary>
        public DateTime DateAuthorized
        {
            get
            {
                return dateAuthorized;
            }
        }

        public string DepartmentName
        {
            get
            {
                return departmentName;
            }
        }

        public string ChargeToName
        {
            get
            {
                return chargeToName;
            }
        }

        public decimal Invoiced
        {
            get
            {
                return invoiced;
            }
        }

        public decimal InvoicedTotal
        {
            get
            {
                return invoicedTotal;
            }
        }

        public decimal Uninvoiced
        {
            get
            {
                return uninvoiced;
            }
        }

        public decimal UninvoicedTotal
        {
            get
            {
                return uninvoicedTotal;
            }
        }

        public string CurrencySymbol
        {
            get
            {
                return currencySymbol;
            }
        }

        public string ThreeLetterCode
        {
            get
            {
                return threeLetterCode;
            }
        }

        public string CurrencyName
        {
            get
            {
                return currencyName;
            }
        }

        public decimal CurrencyConvRate
        {
            get
            {
                return currencyConvRate;
            }
        }

        public string Notes
        {
            get
            {
                return notes;
            }
        }

        public string SupplierNotes
        {
            get
            {
                return supplierNotes;
            }
        }

        public decimal ReceivedUninvoiced
        {
            get
            {
                return receivedUninvoiced;
            }
        }

        public decimal TotalReceivedUninvoiced
        {
            get
            {
                return totalReceivedUninvoiced;
            }
        }

        public bool IsDelete
        {
            get
            {
                return isDelete;
            }
        }

        public DateTime DeliveryDate
        {
            get
            {
                return this.deliveryDate;
            }
        }

        public string DepartmentCode
        {
            get
            {
                return this.departmentCode;
            }
        }

        /// <summary>
        /// BudgetMonth is a string, not a date, so sorting or comparing by it is textual unless the
        /// caller parses it first.
        /// </summary>
        public string BudgetMonth
        {
            get
            {
                return this.budgetMonth;
            }
        }

        public string ExpAttribute1
        {
            get
            {
                return expAttribute1;
            }
        }

        public string ExpAttribute2
        {
            get
            {
                return expAttribute2;
            }
        }

        public string ExpAttribute3
        {
            get
            {
                return expAttribute3;
            }
        }

        public string ExpAttribute4
        {
            get
            {
                return expAttribute4;
            }
        }

        public string ExpAttribute5
        {
            get
            {
                return expAttribute5;
            }
        }

        public string ExpAttribute6
        {
            get
            {
                return expAttribute6;
            }
        }

        public string ExpAttribute7
        {
            get
            {
                return expAttribute7;
            }
        }

        public string ExpAttribute8
        {
            get
            {
                return expAttribute8;
            }
        }

        public string ExpAttribute9
        {
            get
            {
                return expAttribute9;
            }
        }

        public string ExpAttribute10
        {
            get
            {
                return expAttribute10;
            }
        }

        #endregion
    }
}
