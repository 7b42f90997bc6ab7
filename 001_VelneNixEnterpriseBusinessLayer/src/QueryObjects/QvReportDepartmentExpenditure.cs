/*
 * Holds one row of a department expenditure report. Each private field carries a VirtualColumn
 * attribute naming its source column in qvReportDepartmentExpenditure, and a matching public
 * property exposes the field's value. A row has department and company identity, a financial year
 * start and period type, and overall limits. It also has a total plus twelve numbered monthly
 * values each for expenditure, invoiced amounts and limits. CurrentFinancialPeriodType is the only
 * member with a setter. RemainingLimit is the only computed value, worked out from the stored
 * limit and the total expenditure.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from System.ComponentModel.DataAnnotations.Schema names the database
    /// relation this class is tied to.
    /// </summary>
    [Table("qvReportDepartmentExpenditure")]
    public class QvReportDepartmentExpenditure : VolatileEntity
    {
        /// <summary>
        /// The column name is the string in each VirtualColumn attribute, not the field or property
        /// name. Renaming a member leaves that string unchanged, and editing the string changes
        /// which column the field is tied to.
        /// </summary>
        [VirtualColumn("Department_ID")]
        private int id;
        public int Id => this.id;

        [VirtualColumn("Department_Name")]
        private string name;
        public string Name => this.name;

        [VirtualColumn("Department_Location")]
        private string location;
        public string Location => this.location;

        [VirtualColumn("Department_Code")]
        private string code;
        public string Code => this.code;

        /// <summary>
        /// Limit values are declared as decimal?, so a missing limit can be told apart from a limit
        /// of zero. The expenditure and invoiced fields below are plain decimal and read 0 when
        /// unset.
        /// </summary>
        [VirtualColumn("Limit")]
        private decimal? limit;
        public decimal? Limit => this.limit;

        [VirtualColumn("Company_Name")]
        private string companyName;
        public string CompanyName => this.companyName;

        [VirtualColumn("Company_Code")]
        private string companyCode;
        public string CompanyCode => this.companyCode;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;
        public string CompanyPhone => this.companyPhone;

        [VirtualColumn("Company_EMail")]
        private string companyEmail;
        public string CompanyEmail => this.companyEmail;

        /// <summary>
        /// The field and property are called StartOfCompanyFinancialYear, but the attribute binds
        /// them to the column StartOfCurrentFinancialYear. Search by that column string when
        /// tracing this value.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCompanyFinancialYear;
        public DateTime? StartOfCompanyFinancialYear => this.startOfCompanyFinancialYear;

        /// <summary>
        /// RemainingLimit subtracts this non-nullable total from the limit bound to
        /// UnallocatedLimit.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;
        public decimal TotalExpenditure => this.totalExpenditure;

        /// <summary>
        /// The twelve MonthlyExpenditure members are separate fields with suffixes 01 to 12 rather
        /// than a collection. Code that wants all twelve months must name each one, and adding a
        /// month means adding a field, an attribute and a property.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;
        public decimal MonthlyExpenditure01 => this.monthlyExpenditure01;

        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;
        public decimal MonthlyExpenditure02 => this.monthlyExpenditure02;

        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;
        public decimal MonthlyExpenditure03 => this.monthlyExpenditure03;

        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;
        public decimal MonthlyExpenditure04 => this.monthlyExpenditure04;

        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;
        public decimal MonthlyExpenditure05 => this.monthlyExpenditure05;

        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;
        public decimal MonthlyExpenditure06 => this.monthlyExpenditure06;

        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;
        public decimal MonthlyExpenditure07 => this.monthlyExpenditure07;

        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;
        public decimal MonthlyExpenditure08 => this.monthlyExpenditure08;

        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;
        public decimal MonthlyExpenditure09 => this.monthlyExpenditure09;

        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;
        public decimal MonthlyExpenditure10 => this.monthlyExpenditure10;

        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;
        public decimal MonthlyExpenditure11 => this.monthlyExpenditure11;

        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;
        public decimal MonthlyExpenditure12 => this.monthlyExpenditure12;

        /// <summary>
        /// The MonthlyInvoiced fields follow the same 01 to 12 suffix pattern as the expenditure
        /// fields. Each is a plain decimal, so a missing value cannot be told apart from zero.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01;
        public decimal MonthlyInvoiced01 => this.monthlyInvoiced01;

        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02;
        public decimal MonthlyInvoiced02 => this.monthlyInvoiced02;

        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03;
        public decimal MonthlyInvoiced03 => this.monthlyInvoiced03;

        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04;
        public decimal MonthlyInvoiced04 => this.monthlyInvoiced04;

        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05;
        public decimal MonthlyInvoiced05 => this.monthlyInvoiced05;

        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06;
        public decimal MonthlyInvoiced06 => this.monthlyInvoiced06;

        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07;
        public decimal MonthlyInvoiced07 => this.monthlyInvoiced07;

        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08;
        public decimal MonthlyInvoiced08 => this.monthlyInvoiced08;

        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09;
        public decimal MonthlyInvoiced09 => this.monthlyInvoiced09;

        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10;
        public decimal MonthlyInvoiced10 => this.monthlyInvoiced10;

        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11;
        public decimal MonthlyInvoiced11 => this.monthlyInvoiced11;

        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12;
        public decimal MonthlyInvoiced12 => this.monthlyInvoiced12;

        /// <summary>
        /// TransactionLimit is nullable like the other limits. Nothing in this class compares it
        /// with any expenditure figure.
        /// </summary>
        [VirtualColumn("TransactionLimit")]
        private decimal? transactionLimit;
        public decimal? TransactionLimit => this.transactionLimit;

        /// <summary>
        /// FinancialPeriodTypeEnum is used unqualified and reaches this file through the static
        /// import of Account. This is the only member with a setter, so its value can be changed
        /// after the row is read.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private FinancialPeriodTypeEnum currentFinancialPeriodType;
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get { return this.currentFinancialPeriodType; }
            set { this.currentFinancialPeriodType = value; }
        }

        /// <summary>
        /// LowerLimit is stored and exposed but plays no part in RemainingLimit.
        /// </summary>
        [VirtualColumn("LowerLimit")]
        private decimal? lowerLimit;
        public decimal? LowerLimit => this.lowerLimit;

        /// <summary>
        /// The MonthlyLimit fields are nullable and use the same 01 to 12 suffixes as the monthly
        /// expenditure and invoiced fields.
        /// </summary>
        [VirtualColumn("MonthlyLimit01")]
        private decimal? monthlyLimit01;
        public decimal? MonthlyLimit01 => this.monthlyLimit01;

        [VirtualColumn("MonthlyLimit02")]
        private decimal? monthlyLimit02;
        public decimal? MonthlyLimit02 => this.monthlyLimit02;

        [VirtualColumn("MonthlyLimit03")]
        private decimal? monthlyLimit03;
        public decimal? MonthlyLimit03 => this.monthlyLimit03;

        [VirtualColumn("MonthlyLimit04")]
        private decimal? monthlyLimit04;
        public decimal? MonthlyLimit04 => this.monthlyLimit04;

        [VirtualColumn("MonthlyLimit05")]
        private decimal? monthlyLimit05;
        public decimal? MonthlyLimit05 => this.monthlyLimit05;

        [VirtualColumn("MonthlyLimit06")]
        private decimal? monthlyLimit06;
        public decimal? MonthlyLimit06 => this.monthlyLimit06;

        [VirtualColumn("MonthlyLimit07")]
        private decimal? monthlyLimit07;
        public decimal? MonthlyLimit07 => this.monthlyLimit07;

        [VirtualColumn("MonthlyLimit08")]
        private decimal? monthlyLimit08;
        public decimal? MonthlyLimit08 => this.monthlyLimit08;

        [VirtualColumn("MonthlyLimit09")]
        private decimal? monthlyLimit09;
        public decimal? MonthlyLimit09 => this.monthlyLimit09;

        [VirtualColumn("MonthlyLimit10")]
        private decimal? monthlyLimit10;
        public decimal? MonthlyLimit10 => this.monthlyLimit10;

        [VirtualColumn("MonthlyLimit11")]
        private decimal? monthlyLimit11;
        public decimal? MonthlyLimit11 => this.monthlyLimit11;

        [VirtualColumn("MonthlyLimit12")]
        private decimal? monthlyLimit12;
        public decimal? MonthlyLimit12 => this.monthlyLimit12;

        /// <summary>
        /// Although the member is named TotalLimit, it is bound to the column UnallocatedLimit.
        /// RemainingLimit is computed from this value.
        /// </summary>
        [VirtualColumn("UnallocatedLimit")]
        private decimal? totalLimit;
        public decimal? TotalLimit => this.totalLimit;

        /// <summary>
        /// CompanyId is read from the column CompanyID, which has no underscore, unlike the
        /// Company_ columns above.
        /// </summary>
        [VirtualColumn("CompanyID")]
        private int companyId;
        public int CompanyId => this.companyId;

        /// <summary>
        /// Level is a plain int, so it reads 0 when no value was set.
        /// </summary>
        [VirtualColumn("Level")]
        private int level;
        public int Level => this.level;

        /// <summary>
        /// The master department fields are plain strings and may be null.
        /// </summary>
        [VirtualColumn("MasterDepartmentName")]
        private string masterDepartmentName;
        public string MasterDepartmentName => this.masterDepartmentName;

        [VirtualColumn("MasterDepartmentCode")]
        private string masterDepartmentCode;
        public string MasterDepartmentCode => this.masterDepartmentCode;

        /// <summary>
        /// RemainingLimit is recomputed on every read and is not stored. For a limit of 5000 and
        /// expenditure of 3200 it returns 1800. For expenditure of 6000 it returns -1000, since the
        /// result is not clamped at zero. When the limit is null it returns null.
        /// </summary>
        public decimal? RemainingLimit
        {
            get
            {
                decimal? result = null;

                // C# lifted subtraction would also give null for a null totalLimit, so this check
                // leaves the null result unchanged. It only makes that case explicit.
                if (this.totalLimit != null)
                    result = this.totalLimit - this.totalExpenditure;

                return result;
            }
        }
    }
}
