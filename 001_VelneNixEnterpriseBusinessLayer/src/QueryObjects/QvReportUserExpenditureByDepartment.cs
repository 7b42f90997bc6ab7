/*
 * Exposes one row of qvReportUserExpenditureByDepartment as a read-only object. It carries the
 * same user, role, company, financial-year, expenditure and limit columns as the company report,
 * plus a second set of department columns. Each private field is tagged with VirtualColumn naming
 * its source column, and each property just returns that field. Nothing here assigns or derives a
 * value, so an unfilled instance reads as Id 0, null text, zero amounts and null limits. Unlike
 * its company and supplier counterparts, this class also marks Limit with Invisible.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table name has no schema prefix, and the base class is VolatileEntity, as in the other
    /// two expenditure reports.
    /// </summary>
    [Table("qvReportUserExpenditureByDepartment")]
    public class QvReportUserExpenditureByDepartment : VolatileEntity
    {
        // User_ID
        [VirtualColumn("User_ID")]
        int id = 0;

        /// <summary>
        /// Read from User_ID, with 0 as its initializer, so a 0 here is indistinguishable from an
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

        // UserDepartmentName
        [VirtualColumn("UserDepartmentName")]
        string userDepartmentName = null;

        /// <summary>
        /// UserDepartmentName, UserDepartmentCode and UserDepartmentLocation come from columns
        /// without the Department_ prefix. They sit beside the Department_Name, Department_Code and
        /// Department_Location group below. Nothing in the class requires the two groups to hold
        /// the same department, so each must be read from its own properties.
        /// </summary>
        public string UserDepartmentName => userDepartmentName;

        // UserDepartmentCode
        [VirtualColumn("UserDepartmentCode")]
        string userDepartmentCode = null;

        public string UserDepartmentCode => userDepartmentCode;

        // UserDepartmentLocation
        [VirtualColumn("UserDepartmentLocation")]
        string userDepartmentLocation = null;

        public string UserDepartmentLocation => userDepartmentLocation;

        // Name
        [VirtualColumn("Name")]
        string roleName = null;

        /// <summary>
        /// Bound to the bare column Name, as in the other reports, even though the property is
        /// called RoleName.
        /// </summary>
        public string RoleName => roleName;

        // Department_Name
        [VirtualColumn("Department_Name")]
        string departmentName = null;

        /// <summary>
        /// This Department_ group has the same column names as the only department group in the
        /// company and supplier reports. It is kept separate from the UserDepartment properties
        /// above, and editing one group does not affect the other.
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
        /// The column is StartOfCurrentFinancialYear, while the field and property say company
        /// financial year. Being nullable, it can be null where no date is present.
        /// </summary>
        public DateTime? StartOfCompanyFinancialYear => startOfCompanyFinancialYear;

        // TotalExpenditure
        [VirtualColumn("TotalExpenditure")]
        decimal totalExpenditure = 0;

        /// <summary>
        /// Taken as it stands, with 0 as its default. The class does not compute it from the
        /// monthly figures or compare it with them.
        /// </summary>
        public decimal TotalExpenditure => totalExpenditure;

        // MonthlyExpenditure01
        [VirtualColumn("MonthlyExpenditure01")]
        decimal monthlyExpenditure01 = 0;

        /// <summary>
        /// Twelve monthly figures follow, numbered 01 to 12 in their column names, each defaulting
        /// to 0. Nothing here ties a number to a calendar month.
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
        /// Only Limit carries Invisible in this class, and the property still just returns its
        /// nullable field like the others. Where Limit is null, comparisons such as
        /// TotalExpenditure &gt; Limit are false.
        /// </summary>
        [Invisible]
        public decimal? Limit => limit;

        // PeriodicLimit
        [VirtualColumn("PeriodicLimit")]
        decimal? periodicLimit = null;

        /// <summary>
        /// PeriodicLimit and TransactionLimit stay nullable and unmarked. A missing limit is
        /// therefore null, which is distinct from a limit of 0.
        /// </summary>
        public decimal? PeriodicLimit => periodicLimit;

        // TransactionLimit
        [VirtualColumn("TransactionLimit")]
        decimal? transactionLimit = null;

        public decimal? TransactionLimit => transactionLimit;
    }
}
