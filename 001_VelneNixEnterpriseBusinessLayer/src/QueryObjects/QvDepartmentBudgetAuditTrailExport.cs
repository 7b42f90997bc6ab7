/*
 * Carries one row of a department's budget record from the source that the Table attribute names
 * as qvDepartmentBudgetAuditTrailExport. The row holds company and department identity, the master
 * department, the financial year's start and end, the period type, twelve monthly limits and a
 * total limit. Each private field is tagged with its VirtualColumn name. The text properties for
 * company, department, master department and creator have setters, while the dates, period type
 * and limits are getters only. Code handling a row can therefore relabel it but cannot alter its
 * figures.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// A department's budget history, as exported.
    /// </summary>
    [Table("qvDepartmentBudgetAuditTrailExport")]
    public class QvDepartmentBudgetAuditTrailExport : VolatileEntity
    {
        #region Fields

        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        [VirtualColumn("CreatedOn")]
        private DateTime? createdOn;
        /// <summary>
        /// This field is a non-nullable Account.FinancialPeriodTypeEnum, so an unfilled row reports
        /// the enum's zero value rather than no type at all.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private Account.FinancialPeriodTypeEnum currentFinancialPeriodType;
        [VirtualColumn("DepartmentAddress")]
        private string departmentAddress;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("EndOfFinancialYear")]
        private DateTime? endOfFinancialYear;
        [VirtualColumn("MasterDepartmentCode")]
        private string masterDepartmentCode;
        [VirtualColumn("MasterDepartmentName")]
        private string masterDepartmentName;
        /// <summary>
        /// MonthlyLimit01 to MonthlyLimit12 are twelve separate nullable fields rather than an
        /// array, so code that walks the months must name each property in turn. A null limit is
        /// distinct from a limit of 0. The class ties none of them to a calendar month or to
        /// StartOfFinancialYear.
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
        [VirtualColumn("StartOfFinancialYear")]
        private DateTime? startOfFinancialYear;
        /// <summary>
        /// TotalLimit is stored on its own, and nothing here sums the months into it. For example,
        /// a limit of 100 in each of twelve months need not come with a TotalLimit of 1200.
        /// </summary>
        [VirtualColumn("TotalLimit")]
        private decimal? totalLimit;

        #endregion

        #region Constructors

        public QvDepartmentBudgetAuditTrailExport()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the date and amount properties, the name and code properties can be written. A
        /// write only replaces the field, and nothing else in the class reacts to it.
        /// </summary>
        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public string CreatedByName
        {
            get { return createdByName; }
            set { createdByName = value; }
        }

        public DateTime? CreatedOn => createdOn;

        public Account.FinancialPeriodTypeEnum CurrentFinancialPeriodType => currentFinancialPeriodType;

        public string DepartmentAddress
        {
            get { return departmentAddress; }
            set { departmentAddress = value; }
        }

        public string DepartmentCode
        {
            get { return departmentCode; }
            set { departmentCode = value; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public DateTime? EndOfFinancialYear => endOfFinancialYear;

        public string MasterDepartmentCode
        {
            get { return masterDepartmentCode; }
            set { masterDepartmentCode = value; }
        }

        public string MasterDepartmentName
        {
            get { return masterDepartmentName; }
            set { masterDepartmentName = value; }
        }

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

        public DateTime? StartOfFinancialYear => startOfFinancialYear;

        public decimal? TotalLimit => totalLimit;

        #endregion
    }
}
