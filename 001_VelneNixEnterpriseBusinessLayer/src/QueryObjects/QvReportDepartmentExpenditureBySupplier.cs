/*
 * Holds one read-only row from the qvReportDepartmentExpenditureBySupplier source as typed values.
 * The row covers department and company identity, one supplier, a total and twelve monthly
 * expenditure figures, three limit values, twelve monthly limits and a financial period type. Each
 * private field carries the column name it binds to, and each public property returns its field
 * unchanged, so nothing here computes, checks or changes data. The class never assigns its fields
 * itself; their values come from whatever fills a VolatileEntity instance through those column
 * names.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
    using VelneNix.Shared.BusinessLayer.Entities;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;

    /// <summary>
    /// The Table string names the database object the rows are read from. It is separate from the
    /// class name, so renaming the class leaves the source unchanged, while editing the string
    /// points the class at a different object.
    /// </summary>
    [Table("qvReportDepartmentExpenditureBySupplier")]
    public class QvReportDepartmentExpenditureBySupplier : VolatileEntity
    {
        #region Attributes

        /// <summary>
        /// The attribute string, not the field name, selects the column, so field names here (id
        /// for Department_ID) may differ from their columns. If nothing assigns this int it reads
        /// 0.
        /// </summary>
        [VirtualColumn("Department_ID")]
        private int id;

        [VirtualColumn("Department_Name")]
        private string name;

        [VirtualColumn("Department_Location")]
        private string location;

        [VirtualColumn("Department_Code")]
        private string code;

        /// <summary>
        /// The company fields repeat per row: every department and supplier row for the same
        /// company carries its own copy of these four values.
        /// </summary>
        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_EMail")]
        private string companyEmail;

        /// <summary>
        /// The column is StartOfCurrentFinancialYear although the field and property say Company,
        /// so keep the attribute string when renaming. Being nullable, a row without a date reads
        /// null rather than DateTime.MinValue.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCompanyFinancialYear;

        /// <summary>
        /// Supplier name and code are the only supplier data in the row; the expenditure figures
        /// that follow belong to this supplier within this department.
        /// </summary>
        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        [VirtualColumn("Supplier_Code")]
        private string supplierCode;

        /// <summary>
        /// Non-nullable decimal: an unassigned value reads 0, so callers cannot tell no spending
        /// apart from no value.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// First of twelve monthly spending fields numbered 01 to 12. Nothing in this class fixes
        /// which calendar month each number means, and nothing checks that the twelve add up to
        /// TotalExpenditure.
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
        /// Unlike the spending fields, the limit fields are nullable, so a missing limit reads null
        /// and must be told apart from a limit of 0. For example, with TransactionLimit null,
        /// TransactionLimit &gt; 100m gives false under C# lifted comparison rather than throwing.
        /// </summary>
        [VirtualColumn("TransactionLimit")]
        private decimal? transactionLimit;

        [VirtualColumn("LowerLimit")]
        private decimal? lowerLimit;

        [VirtualColumn("Limit")]
        private decimal? limit;

        /// <summary>
        /// Not nullable, so an unassigned value holds the enum's default, the member whose
        /// underlying value is 0.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private FinancialPeriodTypeEnum currentFinancialPeriodType;

        /// <summary>
        /// Monthly limits use the same 01 to 12 numbering as the monthly spending fields, and each
        /// month may be null on its own.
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

        #region Properties

        /// <summary>
        /// Like every property in this class, Id has only a getter, so consumers can read the row
        /// but cannot change any value through it.
        /// </summary>
        public int Id
        {
            get
            {
                return this.id;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string Location
        {
            get
            {
                return this.location;
            }
        }

        public string Code
        {
            get
            {
                return this.code;
            }
        }

        /// <summary>
        /// Limit sits among the department properties rather than with TransactionLimit and
        /// LowerLimit further down, so properties are not in field order; find members by name.
        /// </summary>
        public decimal? Limit
        {
            get
            {
                return this.limit;
            }
        }

        public string CompanyName
        {
            get
            {
                return this.companyName;
            }
        }

        public string CompanyCode
        {
            get
            {
                return this.companyCode;
            }
        }

        public string CompanyPhone
        {
            get
            {
                return this.companyPhone;
            }
        }

        public string CompanyEmail
        {
            get
            {
                return this.companyEmail;
            }
        }

        /// <summary>
        /// Returns the value read from the StartOfCurrentFinancialYear column, or null when the row
        /// has none.
        /// </summary>
        public DateTime? StartOfCompanyFinancialYear
        {
            get
            {
                return this.startOfCompanyFinancialYear;
            }
        }

        public string SupplierName
        {
            get
            {
                return this.supplierName;
            }
        }

        public string SupplierCode
        {
            get
            {
                return this.supplierCode;
            }
        }

        /// <summary>
        /// Returns the stored total as is; it is not derived from the twelve monthly properties
        /// below.
        /// </summary>
        public decimal TotalExpenditure
        {
            get
            {
                return this.totalExpenditure;
            }
        }

        public decimal MonthlyExpenditure01
        {
            get
            {
                return this.monthlyExpenditure01;
            }
        }

        public decimal MonthlyExpenditure02
        {
            get
            {
                return this.monthlyExpenditure02;
            }
        }

        public decimal MonthlyExpenditure03
        {
            get
            {
                return this.monthlyExpenditure03;
            }
        }

        public decimal MonthlyExpenditure04
        {
            get
            {
                return this.monthlyExpenditure04;
            }
        }

        public decimal MonthlyExpenditure05
        {
            get
            {
                return this.monthlyExpenditure05;
            }
        }

        public decimal MonthlyExpenditure06
        {
            get
            {
                return this.monthlyExpenditure06;
            }
        }

        public decimal MonthlyExpenditure07
        {
            get
            {
                return this.monthlyExpenditure07;
            }
        }

        public decimal MonthlyExpenditure08
        {
            get
            {
                return this.monthlyExpenditure08;
            }
        }

        public decimal MonthlyExpenditure09
        {
            get
            {
                return this.monthlyExpenditure09;
            }
        }

        public decimal MonthlyExpenditure10
        {
            get
            {
                return this.monthlyExpenditure10;
            }
        }

        public decimal MonthlyExpenditure11
        {
            get
            {
                return this.monthlyExpenditure11;
            }
        }

        public decimal MonthlyExpenditure12
        {
            get
            {
                return this.monthlyExpenditure12;
            }
        }

        public decimal? TransactionLimit
        {
            get
            {
                return this.transactionLimit;
            }
        }

        /// <summary>
        /// Returns the stored enum value with no mapping or range check, so a stored number outside
        /// the defined members comes through unchanged.
        /// </summary>
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get
            {
                return this.currentFinancialPeriodType;
            }
        }

        public decimal? LowerLimit
        {
            get
            {
                return this.lowerLimit;
            }
        }

        public decimal? MonthlyLimit01
        {
            get
            {
                return this.monthlyLimit01;
            }
        }

        public decimal? MonthlyLimit02
        {
            get
            {
                return this.monthlyLimit02;
            }
        }

        public decimal? MonthlyLimit03
        {
            get
            {
                return this.monthlyLimit03;
            }
        }

        public decimal? MonthlyLimit04
        {
            get
            {
                return this.monthlyLimit04;
            }
        }

        public decimal? MonthlyLimit05
        {
            get
            {
                return this.monthlyLimit05;
            }
        }

        public decimal? MonthlyLimit06
        {
            get
            {
                return this.monthlyLimit06;
            }
        }

        public decimal? MonthlyLimit07
        {
            get
            {
                return this.monthlyLimit07;
            }
        }

        public decimal? MonthlyLimit08
        {
            get
            {
                return this.monthlyLimit08;
            }
        }

        public decimal? MonthlyLimit09
        {
            get
            {
                return this.monthlyLimit09;
            }
        }

        public decimal? MonthlyLimit10
        {
            get
            {
                return this.monthlyLimit10;
            }
        }

        public decimal? MonthlyLimit11
        {
            get
            {
                return this.monthlyLimit11;
            }
        }

        /// <summary>
        /// Last of the twelve monthly limit getters; like the others it passes null through for a
        /// month without a limit.
        /// </summary>
        public decimal? MonthlyLimit12
        {
            get
            {
                return this.monthlyLimit12;
            }
        }

        #endregion
    }
}
