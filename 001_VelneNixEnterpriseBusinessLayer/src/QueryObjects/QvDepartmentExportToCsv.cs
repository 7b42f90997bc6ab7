/*
 * Holds one row of department data from the source that the Table attribute names as
 * qvDepartmentExportToCsv. The row holds company, department code, name and location, master
 * department, an account limit, twelve monthly limits, the period type, active and delete flags,
 * and creator and modifier ids, names and dates. Each private field carries its VirtualColumn name
 * and each property returns its field with no setter, so a row cannot be changed through this
 * class. Unlike the audit-trail export row, it has no financial-year dates and no total limit, but
 * it does carry user ids and flags.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Departments with their budgets, as exported to CSV.
    /// </summary>
    [Table("qvDepartmentExportToCsv")]
    public class QvDepartmentExportToCsv : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// AccountLimit is nullable and kept apart from the monthly limits. Nothing here derives
        /// one from the others, so a null AccountLimit says nothing about the months.
        /// </summary>
        [VirtualColumn("AccountLimit")]
        private decimal? accountLimit;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        /// <summary>
        /// CreatedBy and ModifiedBy are plain ints, so an unfilled row reads 0 for both. The
        /// matching dates are nullable and read null instead.
        /// </summary>
        [VirtualColumn("CreatedBy")]
        private int createdBy;
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        [VirtualColumn("CreatedOn")]
        private DateTime? createdOn;
        /// <summary>
        /// This is a non-nullable enum, so an unfilled row reports the enum's zero value.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private Account.FinancialPeriodTypeEnum currentFinancialPeriodType;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        [VirtualColumn("DepartmentLocation")]
        private string departmentLocation;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        /// <summary>
        /// IsActive and IsDelete are independent flags, and the class does not stop a row from
        /// being both active and deleted. A filter must therefore test each flag on its own.
        /// </summary>
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDelete")]
        private bool isDelete;
        [VirtualColumn("MasterDepartmentCode")]
        private string masterDepartmentCode;
        [VirtualColumn("MasterDepartmentName")]
        private string masterDepartmentName;
        [VirtualColumn("ModifiedBy")]
        private int modifiedBy;
        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;
        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;
        /// <summary>
        /// The twelve monthly limits are numbered 01 to 12 and are read one by one. A null month
        /// means no value, not a limit of 0.
        /// </summary>
        [VirtualColumn("MonthlyLimit01")]
        private decimal? monthlyLimit01;
        [VirtualColumn("MonthlyLimit02")]
        private decimal? monthlyLimit02;
        [VirtualColumn("MonthlyLimit03")]
        private decimal? monthlyLimit03;
        [VirtualColumn("MonthlyLimit04")]
        private decimal? monthlyLimit04;
        [VirtualColumn("MonthlyLimit05")]
        private decimal? monthlyLimit05;
        [VirtualColumn("MonthlyLimit06")]
        private decimal? monthlyLimit06;
        [VirtualColumn("MonthlyLimit07")]
        private decimal? monthlyLimit07;
        [VirtualColumn("MonthlyLimit08")]
        private decimal? monthlyLimit08;
        [VirtualColumn("MonthlyLimit09")]
        private decimal? monthlyLimit09;
        [VirtualColumn("MonthlyLimit10")]
        private decimal? monthlyLimit10;
        [VirtualColumn("MonthlyLimit11")]
        private decimal? monthlyLimit11;
        [VirtualColumn("MonthlyLimit12")]
        private decimal? monthlyLimit12;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets nothing, so every field starts at its type's default.
        /// </summary>
        public QvDepartmentExportToCsv()
        {
        }

        #endregion

        #region Properties

        public decimal? AccountLimit => accountLimit;

        public string CompanyCode => companyCode;

        public string CompanyName => companyName;

        public int CreatedBy => createdBy;

        public string CreatedByName => createdByName;

        public DateTime? CreatedOn => createdOn;

        public Account.FinancialPeriodTypeEnum CurrentFinancialPeriodType => currentFinancialPeriodType;

        public string DepartmentCode => departmentCode;

        public string DepartmentLocation => departmentLocation;

        public string DepartmentName => departmentName;

        public bool IsActive => isActive;

        public bool IsDelete => isDelete;

        public string MasterDepartmentCode => masterDepartmentCode;

        public string MasterDepartmentName => masterDepartmentName;

        public int ModifiedBy => modifiedBy;

        public string ModifiedByName => modifiedByName;

        public DateTime? ModifiedOn => modifiedOn;

        public decimal? MonthlyLimit01 => monthlyLimit01;

        public decimal? MonthlyLimit02 => monthlyLimit02;

        public decimal? MonthlyLimit03 => monthlyLimit03;

        public decimal? MonthlyLimit04 => monthlyLimit04;

        public decimal? MonthlyLimit05 => monthlyLimit05;

        public decimal? MonthlyLimit06 => monthlyLimit06;

        public decimal? MonthlyLimit07 => monthlyLimit07;

        public decimal? MonthlyLimit08 => monthlyLimit08;

        public decimal? MonthlyLimit09 => monthlyLimit09;

        public decimal? MonthlyLimit10 => monthlyLimit10;

        public decimal? MonthlyLimit11 => monthlyLimit11;

        public decimal? MonthlyLimit12 => monthlyLimit12;

        #endregion
    }
}
