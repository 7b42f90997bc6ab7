/*
 * Holds one result row of qvExpenditureForLast12MonthsChart, carrying department and company
 * details, a total and twelve monthly expenditure figures, several nullable limits, a financial
 * period type and level and master department values. Each private field is tagged with the result
 * column it is filled from, and the public properties expose those fields. Most properties are
 * read-only, but the expenditure figures and the period type also have setters, so they can be
 * changed after the row is filled. RemainingLimit is the only computed member, derived from the
 * unallocated limit and the total expenditure.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table name must match the query object the rows come from; renaming the class does not
    /// change it.
    /// </summary>
    [Table("qvExpenditureForLast12MonthsChart")]
    public class QvExpenditureForLast12MonthsChart : VolatileEntity
    {
        #region Foreign Properties

        /// <summary>
        /// The string in each VirtualColumn attribute, not the field name, names the source column,
        /// so a field can be renamed freely while the attribute text must keep matching the result
        /// column.
        /// </summary>
        [VirtualColumn("Department_ID")]
        private int id;

        [VirtualColumn("Department_Name")]
        private string name;

        [VirtualColumn("Department_Location")]
        private string location;

        [VirtualColumn("Department_Code")]
        private string code;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_EMail")]
        private string companyEmail;

        /// <summary>
        /// Nullable, so a row can lack a financial year start date.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCompanyFinancialYear;

        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// The twelve monthly expenditure fields are numbered 01 to 12 and are non-nullable
        /// decimals, unlike the monthly limits below.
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

        /// <summary>
        /// Limits are nullable, so a row may carry no limit at all; this differs from the
        /// expenditure fields, which always hold a number.
        /// </summary>
        [VirtualColumn("TransactionLimit")]
        private decimal? transactionLimit;

        [VirtualColumn("LowerLimit")]
        private decimal? lowerLimit;

        [VirtualColumn("Limit")]
        private decimal? limit;

        /// <summary>
        /// FinancialPeriodTypeEnum is nested in Account and is reached through the using static
        /// import at the top of the file.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private FinancialPeriodTypeEnum currentFinancialPeriodType;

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

        /// <summary>
        /// The UnallocatedLimit column fills totalLimit, which backs both TotalLimit and
        /// RemainingLimit; it is a different value from the Limit column.
        /// </summary>
        [VirtualColumn("UnallocatedLimit")]
        private decimal? totalLimit;

        /// <summary>
        /// These last fields bind to CompanyID, Level and the master department columns and are
        /// exposed read-only.
        /// </summary>
        [VirtualColumn("CompanyID")]
        private int companyId;

        [VirtualColumn("Level")]
        private int level;

        [VirtualColumn("MasterDepartmentName")]
        private string masterDepartmentName;

        [VirtualColumn("MasterDepartmentCode")]
        private string masterDepartmentCode;

        #endregion

        #region Properties

        public int Id => this.id;

        public string Name => this.name;

        public string Location => this.location;

        public string Code => this.code;

        public decimal? Limit => this.limit;

        public string CompanyName => this.companyName;

        public string CompanyCode => this.companyCode;

        public string CompanyPhone => this.companyPhone;

        public string CompanyEmail => this.companyEmail;

        public DateTime? StartOfCompanyFinancialYear => this.startOfCompanyFinancialYear;

        /// <summary>
        /// TotalExpenditure has a setter, so assigning it after the row is filled changes what
        /// RemainingLimit returns.
        /// </summary>
        public decimal TotalExpenditure { get => this.totalExpenditure; set => this.totalExpenditure = value; }

        public decimal MonthlyExpenditure01 { get => this.monthlyExpenditure01; set => this.monthlyExpenditure01 = value; }

        public decimal MonthlyExpenditure02 { get => this.monthlyExpenditure02; set => this.monthlyExpenditure02 = value; }

        public decimal MonthlyExpenditure03 { get => this.monthlyExpenditure03; set => this.monthlyExpenditure03 = value; }

        public decimal MonthlyExpenditure04 { get => this.monthlyExpenditure04; set => this.monthlyExpenditure04 = value; }

        public decimal MonthlyExpenditure05 { get => this.monthlyExpenditure05; set => this.monthlyExpenditure05 = value; }

        public decimal MonthlyExpenditure06 { get => this.monthlyExpenditure06; set => this.monthlyExpenditure06 = value; }

        public decimal MonthlyExpenditure07 { get => this.monthlyExpenditure07; set => this.monthlyExpenditure07 = value; }

        public decimal MonthlyExpenditure08 { get => this.monthlyExpenditure08; set => this.monthlyExpenditure08 = value; }

        public decimal MonthlyExpenditure09 { get => this.monthlyExpenditure09; set => this.monthlyExpenditure09 = value; }

        public decimal MonthlyExpenditure10 { get => this.monthlyExpenditure10; set => this.monthlyExpenditure10 = value; }

        public decimal MonthlyExpenditure11 { get => this.monthlyExpenditure11; set => this.monthlyExpenditure11 = value; }

        public decimal MonthlyExpenditure12 { get => this.monthlyExpenditure12; set => this.monthlyExpenditure12 = value; }

        public decimal? TransactionLimit => this.transactionLimit;

        /// <summary>
        /// CurrentFinancialPeriodType is also writable, unlike the limit properties around it.
        /// </summary>
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType { get => this.currentFinancialPeriodType; set => this.currentFinancialPeriodType = value; }

        public decimal? LowerLimit => this.lowerLimit;

        public decimal? MonthlyLimit01 => this.monthlyLimit01;

        public decimal? MonthlyLimit02 => this.monthlyLimit02;

        public decimal? MonthlyLimit03 => this.monthlyLimit03;

        public decimal? MonthlyLimit04 => this.monthlyLimit04;

        public decimal? MonthlyLimit05 => this.monthlyLimit05;

        public decimal? MonthlyLimit06 => this.monthlyLimit06;

        public decimal? MonthlyLimit07 => this.monthlyLimit07;

        public decimal? MonthlyLimit08 => this.monthlyLimit08;

        public decimal? MonthlyLimit09 => this.monthlyLimit09;

        public decimal? MonthlyLimit10 => this.monthlyLimit10;

        public decimal? MonthlyLimit11 => this.monthlyLimit11;

        public decimal? MonthlyLimit12 => this.monthlyLimit12;

        /// <summary>
        /// TotalLimit exposes the UnallocatedLimit column, not the Limit column.
        /// </summary>
        public decimal? TotalLimit => this.totalLimit;

        public int CompanyId => this.companyId;

        public int Level => this.level;

        public string MasterDepartmentName => this.masterDepartmentName;

        public string MasterDepartmentCode => this.masterDepartmentCode;

        /// <summary>
        /// RemainingLimit reads only totalLimit and totalExpenditure; Limit, LowerLimit,
        /// TransactionLimit and the monthly figures are not consulted, and the result is not
        /// clamped at zero.
        /// </summary>
        public decimal? RemainingLimit
        {
            get
            {
                // Starting at null means a missing unallocated limit yields null rather than zero.
                var remainingLimit = (decimal?)null;

                if (this.totalLimit.HasValue)
                {
                    // Example: a limit of 10000 and expenditure of 7250.50 give 2749.50; a limit
                    // of 5000 and expenditure of 6200 give -1200.
                    remainingLimit = this.totalLimit - this.totalExpenditure;
                }

                return remainingLimit;
            }
        }

        #endregion
    }
}
