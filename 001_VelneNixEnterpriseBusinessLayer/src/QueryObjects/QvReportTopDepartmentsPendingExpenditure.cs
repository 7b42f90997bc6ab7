/*
 * Holds one row of qvReportTopDepartmentsPendingExpenditure with the same six columns and plain
 * get/set properties as the other department report classes; only the Table name sets it apart,
 * and no shared type beyond VolatileEntity links them.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopDepartmentsPendingExpenditure")]
    public class QvReportTopDepartmentsPendingExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from Exp12 under a different name; the attribute string alone ties the
        /// field to that column.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// The department and company names and codes are four independent string columns; nothing
        /// here joins them, and any of them reads null if it is not filled.
        /// </summary>
        [VirtualColumn("Department_Name")] private string departmentName;

        [VirtualColumn("Department_Code")] private string departmentCode;

        [VirtualColumn("Company_Name")] private string companyName;

        [VirtualColumn("Company_Code")] private string companyCode;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public string DepartmentName
        {
            get => departmentName;
            set => departmentName = value;
        }

        public string DepartmentCode
        {
            get => departmentCode;
            set => departmentCode = value;
        }

        public string CompanyName
        {
            get => companyName;
            set => companyName = value;
        }

        public string CompanyCode
        {
            get => companyCode;
            set => companyCode = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
