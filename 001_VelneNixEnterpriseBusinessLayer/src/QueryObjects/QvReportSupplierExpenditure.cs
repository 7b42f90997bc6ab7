/*
 * Holds one read-only row of the qvReportSupplierExpenditure source: a supplier id and name, a
 * total, and twelve monthly expenditure amounts plus twelve monthly invoiced amounts. Each private
 * field carries a VirtualColumn attribute that names its source column. Each public property is an
 * expression-bodied getter that returns its field unchanged. Nothing in this class assigns a
 * field, so every value read through the properties comes from whatever fills the fields by those
 * column names. A field that is never filled reads as its C# default: 0 for the numbers and null
 * for the name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute is what ties the class to its source, and renaming the class leaves this
    /// name unchanged.
    /// </summary>
    [Table("qvReportSupplierExpenditure")]
    public class QvReportSupplierExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// This is a plain int, unlike the int? supplier id in QvReportTopSuppliersExpenditure, so
        /// a missing id reads here as 0 and cannot be told apart from a real 0.
        /// </summary>
        [VirtualColumn("Supplier_ID")] private int supplierId;

        [VirtualColumn("Supplier_Name")] private string supplierName;

        /// <summary>
        /// The total is read as its own column; no code here adds up the twelve monthly fields, so
        /// nothing checks that the total equals their sum.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        #region Monthly Expenditure

        /// <summary>
        /// The twelve expenditure fields differ only in the suffix 01 to 12, which matches the
        /// suffix in each column name. Adding or renaming one means changing the field, its
        /// attribute string and its property together.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;

        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;

        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;

        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;

        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;

        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;

        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;

        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;

        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;

        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;

        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;

        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;

        #endregion

        #region Monthly Invoiced

        /// <summary>
        /// The invoiced fields repeat the 01 to 12 pattern as a separate set of columns, and no
        /// code here links an invoiced month to the expenditure month with the same suffix.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01;

        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02;

        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03;

        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04;

        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05;

        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06;

        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07;

        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08;

        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09;

        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10;

        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11;

        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// The properties have getters only, so callers cannot change a row once it is filled; the
        /// Top report classes expose setters as well.
        /// </summary>
        public int SupplierId => supplierId;

        public string SupplierName => supplierName;

        public decimal TotalExpenditure => totalExpenditure;

        public decimal MonthlyExpenditure01 => monthlyExpenditure01;

        public decimal MonthlyExpenditure02 => monthlyExpenditure02;

        public decimal MonthlyExpenditure03 => monthlyExpenditure03;

        public decimal MonthlyExpenditure04 => monthlyExpenditure04;

        public decimal MonthlyExpenditure05 => monthlyExpenditure05;

        public decimal MonthlyExpenditure06 => monthlyExpenditure06;

        public decimal MonthlyExpenditure07 => monthlyExpenditure07;

        public decimal MonthlyExpenditure08 => monthlyExpenditure08;

        public decimal MonthlyExpenditure09 => monthlyExpenditure09;

        public decimal MonthlyExpenditure10 => monthlyExpenditure10;

        public decimal MonthlyExpenditure11 => monthlyExpenditure11;

        public decimal MonthlyExpenditure12 => monthlyExpenditure12;

        public decimal MonthlyInvoiced01 => monthlyInvoiced01;

        public decimal MonthlyInvoiced02 => monthlyInvoiced02;

        public decimal MonthlyInvoiced03 => monthlyInvoiced03;

        public decimal MonthlyInvoiced04 => monthlyInvoiced04;

        public decimal MonthlyInvoiced05 => monthlyInvoiced05;

        public decimal MonthlyInvoiced06 => monthlyInvoiced06;

        public decimal MonthlyInvoiced07 => monthlyInvoiced07;

        public decimal MonthlyInvoiced08 => monthlyInvoiced08;

        public decimal MonthlyInvoiced09 => monthlyInvoiced09;

        public decimal MonthlyInvoiced10 => monthlyInvoiced10;

        public decimal MonthlyInvoiced11 => monthlyInvoiced11;

        public decimal MonthlyInvoiced12 => monthlyInvoiced12;

        #endregion
    }
}
