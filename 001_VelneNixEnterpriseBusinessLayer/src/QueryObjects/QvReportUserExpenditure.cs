/*
 * Holds one row of a per-user expenditure report that is read from the "qvReportUserExpenditure"
 * table and is never changed through its public surface. Each private field carries a
 * VirtualColumn attribute naming the data column it stands for, and each public property only
 * returns its field. Nothing in this class assigns the fields beyond their initializers, so any
 * values must be written by code outside it. The row combines user, role, department and company
 * details, a financial-year start date, a total amount, twelve expenditure and twelve invoiced
 * amounts, and three optional limits.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Query Volatile Utilização
    /// </summary>
    [Table("qvReportUserExpenditure")]
    public class QvReportUserExpenditure : VolatileEntity
    {
        #region Public Properties

        /// <summary>
        /// PK
        /// </summary>
        public Int32 Id => id;

        /// <summary>
        /// User Email
        /// </summary>
        public string Email => email;

        /// <summary>
        /// User FirstName
        /// </summary>
        public string FirstName => firstName;

        /// <summary>
        /// User LastName
        /// </summary>
        public string LastName => lastName;

        /// <summary>
        /// Role Name
        /// </summary>
        public string RoleName => roleName;

        /// <summary>
        /// Department Name
        /// </summary>
        public string DepartmentName => departmentName;

        /// <summary>
        /// Department Code
        /// </summary>
        public string DepartmentCode => departmentCode;

        /// <summary>
        /// Department Location
        /// </summary>
        public string DepartmentLocation => departmentLocation;

        /// <summary>
        /// Company Name
        /// </summary>
        public string CompanyName => companyName;

        /// <summary>
        /// Company Code
        /// </summary>
        public string CompanyCode => companyCode;

        /// <summary>
        /// Company Phone
        /// </summary>
        public string CompanyPhone => companyPhone;

        /// <summary>
        /// Company Email
        /// </summary>
        public string CompanyEmail => companyEmail;

        /// <summary>
        /// Start Of Company Financial Year
        /// </summary>
        public DateTime? StartOfCompanyFinancialYear => startOfCompanyFinancialYear;

        /// <summary>
        /// Total Expenditure
        /// </summary>
        public decimal TotalExpenditure => totalExpenditure;

        /// <summary>
        /// MonthlyExpenditure01
        /// </summary>
        public decimal MonthlyExpenditure01 => monthlyExpenditure01;

        /// <summary>
        /// MonthlyExpenditure02
        /// </summary>
        public decimal MonthlyExpenditure02 => monthlyExpenditure02;

        /// <summary>
        /// MonthlyExpenditure03
        /// </summary>
        public decimal MonthlyExpenditure03 => monthlyExpenditure03;

        /// <summary>
        /// MonthlyExpenditure04
        /// </summary>
        public decimal MonthlyExpenditure04 => monthlyExpenditure04;

        /// <summary>
        /// MonthlyExpenditure05
        /// </summary>
        public decimal MonthlyExpenditure05 => monthlyExpenditure05;

        /// <summary>
        /// MonthlyExpenditure06
        /// </summary>
        public decimal MonthlyExpenditure06 => monthlyExpenditure06;

        /// <summary>
        /// MonthlyExpenditure07
        /// </summary>
        public decimal MonthlyExpenditure07 => monthlyExpenditure07;

        /// <summary>
        /// MonthlyExpenditure08
        /// </summary>
        public decimal MonthlyExpenditure08 => monthlyExpenditure08;

        /// <summary>
        /// MonthlyExpenditure09
        /// </summary>
        public decimal MonthlyExpenditure09 => monthlyExpenditure09;

        /// <summary>
        /// MonthlyExpenditure10
        /// </summary>
        public decimal MonthlyExpenditure10 => monthlyExpenditure10;

        /// <summary>
        /// MonthlyExpenditure11
        /// </summary>
        public decimal MonthlyExpenditure11 => monthlyExpenditure11;

        /// <summary>
        /// MonthlyExpenditure12
        /// </summary>
        public decimal MonthlyExpenditure12 => monthlyExpenditure12;

        /// <summary>
        /// MonthlyInvoiced01
        /// </summary>
        public decimal MonthlyInvoiced01 => monthlyInvoiced01;

        /// <summary>
        /// MonthlyInvoiced02
        /// </summary>
        public decimal MonthlyInvoiced02 => monthlyInvoiced02;

        /// <summary>
        /// MonthlyInvoiced03
        /// </summary>
        public decimal MonthlyInvoiced03 => monthlyInvoiced03;

        /// <summary>
        /// MonthlyInvoiced04
        /// </summary>
        public decimal MonthlyInvoiced04 => monthlyInvoiced04;

        /// <summary>
        /// MonthlyInvoiced05
        /// </summary>
        public decimal MonthlyInvoiced05 => monthlyInvoiced05;

        /// <summary>
        /// MonthlyInvoiced06
        /// </summary>
        public decimal MonthlyInvoiced06 => monthlyInvoiced06;

        /// <summary>
        /// MonthlyInvoiced07
        /// </summary>
        public decimal MonthlyInvoiced07 => monthlyInvoiced07;

        /// <summary>
        /// MonthlyInvoiced08
        /// </summary>
        public decimal MonthlyInvoiced08 => monthlyInvoiced08;

        /// <summary>
        /// MonthlyInvoiced09
        /// </summary>
        public decimal MonthlyInvoiced09 => monthlyInvoiced09;

        /// <summary>
        /// MonthlyInvoiced10
        /// </summary>
        public decimal MonthlyInvoiced10 => monthlyInvoiced10;

        /// <summary>
        /// MonthlyInvoiced11
        /// </summary>
        public decimal MonthlyInvoiced11 => monthlyInvoiced11;

        /// <summary>
        /// MonthlyInvoiced12
        /// </summary>
        public decimal MonthlyInvoiced12 => monthlyInvoiced12;

        /// <summary>
        /// Limit
        /// </summary>
        public decimal? Limit => limit;

        /// <summary>
        /// PeriodicLimit
        /// </summary>
        public decimal? PeriodicLimit => periodicLimit;
 
        /// <summary>
        /// TransactionLimit
        /// </summary>
        public decimal? TransactionLimit => transactionLimit;

        #endregion

        #region Private Properties

        /// <summary>
        /// Key of the row, read from the "User_ID" column. It starts at 0, so a row whose field is
        /// never filled reports Id 0 rather than failing.
        /// </summary>
        [VirtualColumn("User_ID")]
        private Int32 id = 0;

        /// <summary>
        /// The column "User_EmailId" is named differently from the field. Only the attribute string
        /// links the field to its column, so renaming the field leaves the mapping as it is, but
        /// editing the string changes which column is read.
        /// </summary>
        [VirtualColumn("User_EmailId")]
        private string email = null;

        /// <summary>
        /// The user, department and company text fields all default to null, so callers of these
        /// properties must allow for null strings.
        /// </summary>
        [VirtualColumn("User_FirstName")]
        private string firstName = null;

        [VirtualColumn("User_LastName")]
        private string lastName = null;

        /// <summary>
        /// This column is the bare "Name", with none of the "User_", "Department_" or "Company_"
        /// prefixes the other text columns use. It is exposed as RoleName.
        /// </summary>
        [VirtualColumn("Name")]
        private string roleName = null;

        [VirtualColumn("Department_Name")]
        private string departmentName = null;

        [VirtualColumn("Department_Code")]
        private string departmentCode = null;

        [VirtualColumn("Department_Location")]
        private string departmentLocation = null;

        [VirtualColumn("Company_Name")]
        private string companyName = null;

        [VirtualColumn("Company_Code")]
        private string companyCode = null;

        [VirtualColumn("Company_Phone")]
        private string companyPhone = null;

        /// <summary>
        /// The column is spelled "Company_EMail", with a capital M, unlike the property
        /// CompanyEmail. Keep the attribute text exactly as the column is spelled.
        /// </summary>
        [VirtualColumn("Company_EMail")]
        private string companyEmail = null;

        /// <summary>
        /// The field is named for the company's financial year, but its column is
        /// "StartOfCurrentFinancialYear". It is nullable and defaults to null, so
        /// StartOfCompanyFinancialYear returns null whenever no date has been written.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCompanyFinancialYear = null;

        /// <summary>
        /// The amount fields are non-nullable decimals that default to 0, so a total of 0 cannot be
        /// told apart from one that was never filled. This class does not work the total out from
        /// the monthly fields; it only returns the stored value.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure = 0;

        /// <summary>
        /// First of twelve expenditure fields, suffixed 01 to 12, each mapped to a column of the
        /// same name. Adding another period would need a new field, its VirtualColumn attribute and
        /// a matching public getter.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01 = 0;

        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02 = 0;

        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03 = 0;

        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04 = 0;

        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05 = 0;

        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06 = 0;

        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07 = 0;

        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08 = 0;

        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09 = 0;

        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10 = 0;

        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11 = 0;

        /// <summary>
        /// Last of the expenditure set. Like the other eleven, it reads 0 unless a value is
        /// written.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12 = 0;

        /// <summary>
        /// The invoiced fields repeat the expenditure pattern: twelve decimals, suffixed 01 to 12,
        /// each mapped to a column of the same name, with a default of 0.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01 = 0;

        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02 = 0;

        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03 = 0;

        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04 = 0;

        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05 = 0;

        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06 = 0;

        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07 = 0;

        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08 = 0;

        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09 = 0;

        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10 = 0;

        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11 = 0;

        /// <summary>
        /// Last of the invoiced set. The suffixes in both sets are zero-padded to two digits, and
        /// the column names must match that padding exactly.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12 = 0;

        /// <summary>
        /// The three limit fields are nullable, unlike the amounts above. A null Limit means no
        /// value was written, which stays distinct from a limit of 0.
        /// </summary>
        [VirtualColumn("Limit")]
        private decimal? limit = null;

        /// <summary>
        /// Mapped to the "PeriodicLimit" column. It is nullable with a default of null, the same as
        /// Limit.
        /// </summary>
        [VirtualColumn("PeriodicLimit")]
        private decimal? periodicLimit = null;
 
        /// <summary>
        /// Mapped to the "TransactionLimit" column. It is also nullable, so callers comparing an
        /// amount against TransactionLimit must handle null before comparing.
        /// </summary>
        [VirtualColumn("TransactionLimit")]
        private decimal? transactionLimit = null;

        #endregion
    }
}
