/*
 * Holds one row of qvReportTopSuppliersExpenditure: an amount, a supplier id, name and code, and
 * an IsOther flag. Each is a private field tied to a column by its VirtualColumn name and exposed
 * through a get/set property with no checks.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopSuppliersExpenditure")]
    public class QvReportTopSuppliersExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from Exp12 despite its name; the attribute string alone links the two.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// This id is nullable here, unlike the plain int in QvReportSupplierExpenditure, so a row
        /// can carry no supplier id, and a field that is never filled reads as null rather than 0.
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
