/*
 * Holds an invoice row for lists, mapped to qvInvoice with every value except the key in a virtual
 * column. Only NumOfDaysFromInvoiceDate can be set; the rest are getter-only, and there is no
 * constructor taking an id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Invoices with their supplier and totals, for lists.
    /// </summary>
    [Table("qvInvoice")]
    public class QvInvoice : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// No constructor or property in this class writes it, so it stays 0 on an instance built
        /// with the parameterless constructor.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [VirtualColumn("CurrencySymbol")]
        private string currencySymbol;
        [VirtualColumn("Date")]
        private DateTime date;
        /// <summary>
        /// Nullable while Date is not, so an invoice can lack a due date but Date always holds a
        /// value.
        /// </summary>
        [VirtualColumn("DueDate")]
        private DateTime? dueDate;
        [VirtualColumn("GrossTotal")]
        private decimal grossTotal;
        [VirtualColumn("NumOfDaysFromInvoiceDate")]
        private int numOfDaysFromInvoiceDate;
        [VirtualColumn("Number")]
        private string number;
        [VirtualColumn("SupplierName")]
        private string supplierName;
        [VirtualColumn("Tax")]
        private decimal tax;
        [VirtualColumn("Total")]
        private decimal total;

        #endregion

        #region Constructors

        public QvInvoice()
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string CurrencySymbol => currencySymbol;

        public DateTime Date => date;

        public DateTime? DueDate => dueDate;

        public decimal GrossTotal => grossTotal;

        /// <summary>
        /// The only settable value here, so callers can overwrite this figure after the row is
        /// filled.
        /// </summary>
        public int NumOfDaysFromInvoiceDate
        {
            get { return numOfDaysFromInvoiceDate; }
            set { numOfDaysFromInvoiceDate = value; }
        }

        public string Number => number;

        public string SupplierName => supplierName;

        public decimal Tax => tax;

        public decimal Total => total;

        #endregion
    }
}
