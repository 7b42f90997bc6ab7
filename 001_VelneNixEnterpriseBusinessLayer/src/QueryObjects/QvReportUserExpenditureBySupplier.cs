/*
 * Exposes one row of qvReportUserExpenditureBySupplier as a read-only object. It carries the same
 * user, role, department, company, financial-year, expenditure and limit columns as the company
 * report, plus a supplier name and code. Each private field is tagged with VirtualColumn naming
 * its column, and each property only returns its field, so the class neither calculates nor
 * validates anything. Because nothing here assigns the fields, an instance that is never filled
 * reads as Id 0, null text, zero amounts and null limits.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table name is unqualified, and the class derives from VolatileEntity, matching the
    /// company and department report classes.
    /// </summary>
    [Table("qvReportUserExpenditureBySupplier")]
    public class QvReportUserExpenditureBySupplier : VolatileEntity
    {
        // User_ID
        [VirtualColumn("User_ID")]
        int id = 0;

        /// <summary>
        /// Read from User_ID with an initializer of 0, so 0 can mean either a real value or an
        /// unfilled field.
        /// </summary>
        public int Id => id;

        // User_EmailId
        [VirtualColumn("User_EmailId")]
        string email = null;

        public string Email => email;

        // User_FirstName
        [VirtualColumn("User_FirstName")]
        string firstName = null;

        public string FirstName => firstName;

        // User_LastName
        [VirtualColumn("User_LastName")]
        string lastName = null;

        public string LastName => lastName;

        // Supplier_Name
        [VirtualColumn("Supplier_Name")]
        string supplierName = null;

        /// <summary>
        /// SupplierName and SupplierCode are the columns that set this report apart from the
        /// company one. They are plain strings, not references to a supplier object, and both are
        /// null when unfilled.
        /// </summary>
        public string SupplierName => supplierName;

        // Supplier_Code
        [VirtualColumn("Supplier_Code")]
        string supplierCode = null;

        public string SupplierCode => supplierCode;

        // Name
        [VirtualColumn("Name")]
        string roleName = null;

        /// <summary>
        /// Bound to the bare column Name even though the property is RoleName, so the binding does
        /// not show up under a search for "Role".
        /// </summary>
        public string RoleName => roleName;

        // Department_Name
        [VirtualColumn("Department_Name")]
        string departmentName = null;

        /// <summary>
        /// A single Department_ group, the same as the company report's and different from the
        /// department report's two groups.
        /// </summary>
        public string DepartmentName => departmentName;

        // Department_Code
        [VirtualColumn("Department_Code")]
        string departmentCode = null;

        public string DepartmentCode => departmentCode;

        // Department_Location
        [VirtualColumn("Department_Location")]
        string departmentLocation = null;

        public string DepartmentLocation => departmentLocation;

        // Company_Name
        [VirtualColumn("Company_Name")]
        string companyName = null;

        public string CompanyName => companyName;

        // Company_Code
        [VirtualColumn("Company_Code")]
        string companyCode = null;

        public string CompanyCode => companyCode;

        // Company_Phone
        [VirtualColumn("Company_Phone")]
        string companyPhone = null;

        public string CompanyPhone => companyPhone;

        // Company_EMail
        [VirtualColumn("Company_EMail")]
        string companyEmail = null;

        public string CompanyEmail => companyEmail;

        // StartOfCurrentFinancialYear
        [VirtualColumn("StartOfCurrentFinancialYear")]
        DateTime? startOfCompanyFinancialYear = null;

        /// <summary>
        /// The column is StartOfCurrentFinancialYear, although the property is named for the
        /// company financial year. The nullable type lets an absent date be null instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? StartOfCompanyFinancialYear => startOfCompanyFinancialYear;

        // TotalExpenditure
        [VirtualColumn("TotalExpenditure")]
        decimal totalExpenditure = 0;

        /// <summary>
        /// A decimal taken as it stands. Nothing here derives it from, or checks it against, the
        /// monthly figures that follow.
        /// </summary>
        public decimal TotalExpenditure => totalExpenditure;

        // MonthlyExpenditure01
        [VirtualColumn("MonthlyExpenditure01")]
        decimal monthlyExpenditure01 = 0;

        /// <summary>
        /// Twelve monthly figures numbered 01 to 12 in their column names, each defaulting to 0.
        /// The class assigns no calendar month to any number.
        /// </summary>
        public decimal MonthlyExpenditure01 => monthlyExpenditure01;

        // MonthlyExpenditure02
        [VirtualColumn("MonthlyExpenditure02")]
        decimal monthlyExpenditure02 = 0;

        public decimal MonthlyExpenditure02 => monthlyExpenditure02;

        // MonthlyExpenditure03
        [VirtualColumn("MonthlyExpenditure03")]
        decimal monthlyExpenditure03 = 0;

        public decimal MonthlyExpenditure03 => monthlyExpenditure03;

        // MonthlyExpenditure04
        [VirtualColumn("MonthlyExpenditure04")]
        decimal monthlyExpenditure04 = 0;

        public decimal MonthlyExpenditure04 => monthlyExpenditure04;

        // MonthlyExpenditure05
        [VirtualColumn("MonthlyExpenditure05")]
        decimal monthlyExpenditure05 = 0;

        public decimal MonthlyExpenditure05 => monthlyExpenditure05;

        // MonthlyExpenditure06
        [VirtualColumn("MonthlyExpenditure06")]
        decimal monthlyExpenditure06 = 0;

        public decimal MonthlyExpenditure06 => monthlyExpenditure06;

        // MonthlyExpenditure07
        [VirtualColumn("MonthlyExpenditure07")]
        decimal monthlyExpenditure07 = 0;

        public decimal MonthlyExpenditure07 => monthlyExpenditure07;

        // MonthlyExpenditure08
        [VirtualColumn("MonthlyExpenditure08")]
        decimal monthlyExpenditure08 = 0;

        public decimal MonthlyExpenditure08 => monthlyExpenditure08;

        // MonthlyExpenditure09
        [VirtualColumn("MonthlyExpenditure09")]
        decimal monthlyExpenditure09 = 0;

        public decimal MonthlyExpenditure09 => monthlyExpenditure09;

        // MonthlyExpenditure10
        [VirtualColumn("MonthlyExpenditure10")]
        decimal monthlyExpenditure10 = 0;

        public decimal MonthlyExpenditure10 => monthlyExpenditure10;

        // MonthlyExpenditure11
        [VirtualColumn("MonthlyExpenditure11")]
        decimal monthlyExpenditure11 = 0;

        public decimal MonthlyExpenditure11 => monthlyExpenditure11;

        // MonthlyExpenditure12
        [VirtualColumn("MonthlyExpenditure12")]
        decimal monthlyExpenditure12 = 0;

        public decimal MonthlyExpenditure12 => monthlyExpenditure12;

        // Limit
        [VirtualColumn("Limit")]
        decimal? limit = null;

        /// <summary>
        /// Limit, PeriodicLimit and TransactionLimit are nullable and, unlike the department
        /// report's Limit, carry no Invisible mark. A null limit makes comparisons such as
        /// TotalExpenditure &gt; Limit evaluate to false.
        /// </summary>
        public decimal? Limit => limit;

        // PeriodicLimit
        [VirtualColumn("PeriodicLimit")]
        decimal? periodicLimit = null;

        public decimal? PeriodicLimit => periodicLimit;

        // TransactionLimit
        [VirtualColumn("TransactionLimit")]
        decimal? transactionLimit = null;

        public decimal? TransactionLimit => transactionLimit;
    }
}
