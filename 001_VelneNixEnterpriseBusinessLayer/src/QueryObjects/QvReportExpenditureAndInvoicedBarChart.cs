/*
 * Holds one read-only result row of the qvReportExpenditureAndInvoicedBarChart source, keyed by
 * department, with company details, totals, and twelve monthly expenditure, invoiced and limit
 * figures. Each private field carries a VirtualColumn attribute naming the column it takes its
 * value from, and a public property exposes that field. Department, company, hierarchy and limit
 * values are get-only, so outside code can only read them. The totals, the monthly expenditure and
 * invoiced figures and the period type also have setters. The one computed member, RemainingLimit,
 * combines the UnallocatedLimit column with TotalExpenditure on every read, so a change made
 * through the TotalExpenditure setter shows in it at once.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute names the source this row type maps to; apart from its base class, the
    /// class holds only fields, properties and one computed getter.
    /// </summary>
    [Table("qvReportExpenditureAndInvoicedBarChart")]
    public class QvReportExpenditureAndInvoicedBarChart : VolatileEntity
    {
        #region Properties
        /// <summary>
        /// The key is read from Department_ID, not from a column called Id, so each row stands for
        /// one department; the get-only property keeps outside code from changing it.
        /// </summary>
        [VirtualColumn("Department_ID")]
        private int id;
        public int Id { get { return this.id; } }

        [VirtualColumn("Department_Name")]
        private string name;
        public string Name { get { return name; } }

        [VirtualColumn("Department_Location")]
        private string location;
        public string Location { get { return this.location; } }

        [VirtualColumn("Department_Code")]
        private string code;
        public string Code { get { return this.code; } }

        /// <summary>
        /// Limit is nullable, unlike the non-nullable totals further down, so a row can carry no
        /// limit at all rather than a zero.
        /// </summary>
        [VirtualColumn("Limit")]
        private decimal? limit;
        public decimal? Limit { get { return this.limit; } }

        [VirtualColumn("Company_Name")]
        private string companyName;
        public string CompanyName { get { return this.companyName; } }

        [VirtualColumn("Company_Code")]
        private string companyCode;
        public string CompanyCode { get { return this.companyCode; } }

        [VirtualColumn("Company_Phone")]
        private string companyPhone;
        public string CompanyPhone { get { return this.companyPhone; } }

        [VirtualColumn("Company_EMail")]
        private string companyEmail;
        public string CompanyEmail { get { return this.companyEmail; } }

        /// <summary>
        /// The field and property speak of the company financial year while the column is
        /// StartOfCurrentFinancialYear; the column name lives only in the attribute string.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCompanyFinancialYear;
        public DateTime? StartOfCompanyFinancialYear { get { return startOfCompanyFinancialYear; } }

        /// <summary>
        /// This total is non-nullable, so it holds 0 rather than null when no value is set;
        /// RemainingLimit subtracts it, so writing through this setter moves that result too.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;
        public decimal TotalExpenditure { get { return this.totalExpenditure; } set { this.totalExpenditure = value; } }

        [VirtualColumn("TotalInvoiced")]
        private decimal totalInvoiced;
        public decimal TotalInvoiced { get { return this.totalInvoiced; } set { this.totalInvoiced = value; } }

        /// <summary>
        /// First of twelve expenditure slots, 01 to 12, each a separate field and column rather
        /// than an array; which calendar month a slot means is not fixed by this class, and adding
        /// or removing a month needs a field, property and attribute changed together.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;
        public decimal MonthlyExpenditure01 { get { return this.monthlyExpenditure01; } set { this.monthlyExpenditure01 = value; } }

        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;
        public decimal MonthlyExpenditure02 { get { return this.monthlyExpenditure02; } set { this.monthlyExpenditure02 = value; } }

        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;
        public decimal MonthlyExpenditure03 { get { return this.monthlyExpenditure03; } set { this.monthlyExpenditure03 = value; } }

        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;
        public decimal MonthlyExpenditure04 { get { return this.monthlyExpenditure04; } set { this.monthlyExpenditure04 = value; } }

        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;
        public decimal MonthlyExpenditure05 { get { return this.monthlyExpenditure05; } set { this.monthlyExpenditure05 = value; } }

        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;
        public decimal MonthlyExpenditure06 { get { return this.monthlyExpenditure06; } set { this.monthlyExpenditure06 = value; } }

        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;
        public decimal MonthlyExpenditure07 { get { return this.monthlyExpenditure07; } set { this.monthlyExpenditure07 = value; } }

        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;
        public decimal MonthlyExpenditure08 { get { return this.monthlyExpenditure08; } set { this.monthlyExpenditure08 = value; } }

        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;
        public decimal MonthlyExpenditure09 { get { return this.monthlyExpenditure09; } set { this.monthlyExpenditure09 = value; } }

        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;
        public decimal MonthlyExpenditure10 { get { return this.monthlyExpenditure10; } set { this.monthlyExpenditure10 = value; } }

        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;
        public decimal MonthlyExpenditure11 { get { return this.monthlyExpenditure11; } set { this.monthlyExpenditure11 = value; } }

        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;
        public decimal MonthlyExpenditure12 { get { return this.monthlyExpenditure12; } set { this.monthlyExpenditure12 = value; } }

        /// <summary>
        /// The invoiced slots mirror the expenditure slots one for one, 01 to 12, and are likewise
        /// settable non-nullable decimals, so MonthlyExpenditureNN and MonthlyInvoicedNN pair up by
        /// number.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01;
        public decimal MonthlyInvoiced01 { get { return this.monthlyInvoiced01; } set { this.monthlyInvoiced01 = value; } }

        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02;
        public decimal MonthlyInvoiced02 { get { return this.monthlyInvoiced02; } set { this.monthlyInvoiced02 = value; } }

        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03;
        public decimal MonthlyInvoiced03 { get { return this.monthlyInvoiced03; } set { this.monthlyInvoiced03 = value; } }

        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04;
        public decimal MonthlyInvoiced04 { get { return this.monthlyInvoiced04; } set { this.monthlyInvoiced04 = value; } }

        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05;
        public decimal MonthlyInvoiced05 { get { return this.monthlyInvoiced05; } set { this.monthlyInvoiced05 = value; } }

        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06;
        public decimal MonthlyInvoiced06 { get { return this.monthlyInvoiced06; } set { this.monthlyInvoiced06 = value; } }

        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07;
        public decimal MonthlyInvoiced07 { get { return this.monthlyInvoiced07; } set { this.monthlyInvoiced07 = value; } }

        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08;
        public decimal MonthlyInvoiced08 { get { return this.monthlyInvoiced08; } set { this.monthlyInvoiced08 = value; } }

        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09;
        public decimal MonthlyInvoiced09 { get { return this.monthlyInvoiced09; } set { this.monthlyInvoiced09 = value; } }

        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10;
        public decimal MonthlyInvoiced10 { get { return this.monthlyInvoiced10; } set { this.monthlyInvoiced10 = value; } }

        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11;
        public decimal MonthlyInvoiced11 { get { return this.monthlyInvoiced11; } set { this.monthlyInvoiced11 = value; } }

        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12;
        public decimal MonthlyInvoiced12 { get { return this.monthlyInvoiced12; } set { this.monthlyInvoiced12 = value; } }

        /// <summary>
        /// This value is get-only and nullable, and nothing in this class compares it with any
        /// other amount.
        /// </summary>
        [VirtualColumn("TransactionLimit")]
        private decimal? transactionLimit;
        public decimal? TransactionLimit { get { return transactionLimit; } }

        /// <summary>
        /// FinancialPeriodTypeEnum is named without qualification through the using static import
        /// of Account; unlike the limits, this value has a setter, so callers can change the period
        /// type on a row.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private FinancialPeriodTypeEnum currentFinancialPeriodType;
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType { get { return currentFinancialPeriodType; } set { currentFinancialPeriodType = value; } }

        /// <summary>
        /// LowerLimit is nullable and read-only, like the other limits.
        /// </summary>
        [VirtualColumn("LowerLimit")]
        private decimal? lowerLimit;
        public decimal? LowerLimit { get { return lowerLimit; } }

        /// <summary>
        /// The monthly limits are decimal? while the monthly expenditure and invoiced slots are
        /// plain decimal, so an unset month limit reads as null whereas an unset spend defaults to
        /// 0.
        /// </summary>
        [VirtualColumn("MonthlyLimit01")]
        private decimal? monthlyLimit01;
        public decimal? MonthlyLimit01 { get { return monthlyLimit01; } }

        [VirtualColumn("MonthlyLimit02")]
        private decimal? monthlyLimit02;
        public decimal? MonthlyLimit02 { get { return monthlyLimit02; } }

        [VirtualColumn("MonthlyLimit03")]
        private decimal? monthlyLimit03;
        public decimal? MonthlyLimit03 { get { return monthlyLimit03; } }

        [VirtualColumn("MonthlyLimit04")]
        private decimal? monthlyLimit04;
        public decimal? MonthlyLimit04 { get { return monthlyLimit04; } }

        [VirtualColumn("MonthlyLimit05")]
        private decimal? monthlyLimit05;
        public decimal? MonthlyLimit05 { get { return monthlyLimit05; } }

        [VirtualColumn("MonthlyLimit06")]
        private decimal? monthlyLimit06;
        public decimal? MonthlyLimit06 { get { return monthlyLimit06; } }

        [VirtualColumn("MonthlyLimit07")]
        private decimal? monthlyLimit07;
        public decimal? MonthlyLimit07 { get { return monthlyLimit07; } }

        [VirtualColumn("MonthlyLimit08")]
        private decimal? monthlyLimit08;
        public decimal? MonthlyLimit08 { get { return monthlyLimit08; } }

        [VirtualColumn("MonthlyLimit09")]
        private decimal? monthlyLimit09;
        public decimal? MonthlyLimit09 { get { return monthlyLimit09; } }

        [VirtualColumn("MonthlyLimit10")]
        private decimal? monthlyLimit10;
        public decimal? MonthlyLimit10 { get { return monthlyLimit10; } }

        [VirtualColumn("MonthlyLimit11")]
        private decimal? monthlyLimit11;
        public decimal? MonthlyLimit11 { get { return monthlyLimit11; } }

        [VirtualColumn("MonthlyLimit12")]
        private decimal? monthlyLimit12;
        public decimal? MonthlyLimit12 { get { return monthlyLimit12; } }

        /// <summary>
        /// The field totalLimit and the property TotalLimit both read the UnallocatedLimit column;
        /// RemainingLimit is computed from this value, not from Limit.
        /// </summary>
        [VirtualColumn("UnallocatedLimit")]
        private decimal? totalLimit;
        public decimal? TotalLimit { get { return totalLimit; } }

        /// <summary>
        /// CompanyId comes from the CompanyID column and is a plain int, so it defaults to 0 when
        /// unset.
        /// </summary>
        [VirtualColumn("CompanyID")]
        private int companyId;
        public int CompanyId { get { return this.companyId; } }

        /// <summary>
        /// Level is a plain int and, like the master department name and code below it, is
        /// read-only.
        /// </summary>
        [VirtualColumn("Level")]
        private int level;
        public int Level { get { return this.level; } }

        [VirtualColumn("MasterDepartmentName")]
        private string masterDepartmentName;
        public string MasterDepartmentName { get { return this.masterDepartmentName; } }

        [VirtualColumn("MasterDepartmentCode")]
        private string masterDepartmentCode;
        public string MasterDepartmentCode { get { return this.masterDepartmentCode; } }

        /// <summary>
        /// RemainingLimit is recomputed on each read. With TotalLimit 5000 and TotalExpenditure
        /// 1200 it returns 3800. With TotalLimit 1000 and expenditure 1500 it returns -500, as
        /// nothing clamps it. When TotalLimit is null, the conditional yields null instead of
        /// treating the limit as 0.
        /// </summary>
        public decimal? RemainingLimit { get => totalLimit.HasValue ? totalLimit - totalExpenditure : null; }
        #endregion
    }
}
