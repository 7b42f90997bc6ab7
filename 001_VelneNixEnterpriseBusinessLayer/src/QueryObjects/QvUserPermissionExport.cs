/*
 * Represents one flat row of qvUserPermissionExport. The row holds a user's contact and login
 * details, one permission with its scope columns, and the related department and company. Every
 * field is tagged with its VirtualColumn name and exposed through a getter-only property. The
 * class has no filter and no Load override, and nothing can be set on it after it is filled.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvUserPermissionExport")]
    public class QvUserPermissionExport : VolatileEntity
    {
        [VirtualColumn("User_ID")]
        private int userId;

        [VirtualColumn("Email")]
        private string email;

        [VirtualColumn("User_FirstName")]
        private string firstName;

        [VirtualColumn("User_MiddleName")]
        private string middleName;

        [VirtualColumn("User_LastName")]
        private string lastName;

        [VirtualColumn("User_Off_Phone")]
        private string phone;

        [VirtualColumn("User_Comment")]
        private string comment;

        /// <summary>
        /// The three dates are nullable, so a row can leave any of them empty.
        /// </summary>
        [VirtualColumn("FirstLoginDate")]
        private DateTime? firstLoginDate;

        [VirtualColumn("LastLoginDate")]
        private DateTime? lastLoginDate;

        [VirtualColumn("PasswordDate")]
        private DateTime? passwordDate;

        [VirtualColumn("Permission_Name")]
        private string permissionName;

        /// <summary>
        /// All, Own and the two scope columns are strings rather than booleans, and this class
        /// passes their text through unchanged.
        /// </summary>
        [VirtualColumn("All")]
        private string all;

        [VirtualColumn("Own")]
        private string own;

        /// <summary>
        /// These column names contain spaces and are given exactly as the source writes them.
        /// </summary>
        [VirtualColumn("For Selected Departments")]
        private string forSelectedDepartments;

        [VirtualColumn("For Selected Companies")]
        private string forSelectedCompanies;

        /// <summary>
        /// The Department_Company_* columns belong with the department. Company_Code and
        /// Company_Name below are separate columns with their own values.
        /// </summary>
        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("Department_Company_Name")]
        private string departmentCompanyName;

        [VirtualColumn("Department_Company_Code")]
        private string departmentCompanyCode;

        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("User_FullName")]
        private string userFullName;

        /// <summary>
        /// Each property returns its field directly, with no conversion or null handling.
        /// </summary>
        public int UserId { get { return userId; } }

        public string Email { get { return email; } }

        public string FirstName { get { return firstName; } }

        public string MiddleName { get { return middleName; } }

        public string LastName { get { return lastName; } }

        public string Phone { get { return phone; } }

        public string Comment { get { return comment; } }

        public DateTime? FirstLoginDate { get { return firstLoginDate; } }

        public DateTime? LastLoginDate { get { return lastLoginDate; } }

        public DateTime? PasswordDate { get { return passwordDate; } }

        public string PermissionName { get { return permissionName; } }

        /// <summary>
        /// The four scope properties add a Permission suffix, so their names no longer match the
        /// field or column names.
        /// </summary>
        public string AllPermission { get { return all; } }

        public string OwnPermission { get { return own; } }

        public string ForSelectedDepartmentsPermission { get { return forSelectedDepartments; } }

        public string ForSelectedCompaniesPermission { get { return forSelectedCompanies; } }

        public string DepartmentCode { get { return departmentCode; } }

        public string DepartmentName { get { return departmentName; } }

        public string DepartmentCompanyCode { get { return departmentCompanyCode; } }

        public string DepartmentCompanyName { get { return departmentCompanyName; } }

        public string CompanyCode { get { return companyCode; } }

        public string CompanyName { get { return companyName; } }

        public string UserFullName { get { return userFullName; } }
    }
}
