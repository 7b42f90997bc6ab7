/*
 * Holds one row of qvReportTopSuppliersNotInvoicedExpenditure with the same fields, column names
 * and plain get/set properties as QvReportTopSuppliersExpenditure; only the Table name differs.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopSuppliersNotInvoicedExpenditure")]
    public class QvReportTopSuppliersNotInvoicedExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Exp12 fills this field under a different name, so the attribute string must keep naming
        /// the source column if either one is renamed.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// This id is nullable, so a row may have no supplier id, which reads as null rather than
        /// the 0 that the int id in QvReportSupplierExpenditure would give.
        /// </summary>
        [VirtualColumn("Supplier_ID")] private int? supplierId;

        [VirtualColumn("Supplier_Name")] private string supplierName;

        [VirtualColumn("Supplier_Code")] private string supplierCode;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public int? SupplierId
        {
            get => supplierId;
            set => supplierId = value;
        }

        public string SupplierName
        {
            get => supplierName;
            set => supplierName = value;
        }

        public string SupplierCode
        {
            get => supplierCode;
            set => supplierCode = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
