/*
 * Maps a row that links a user permission to one department. Only the key, the department id and
 * the permission id are marked Column. The company, department code, location, name and master
 * department are VirtualColumn strings that the class exposes read-only and never writes itself.
 * The Department and UserPermission properties turn their ids into objects on first read and cache
 * them. Their setters keep the id in step with the assigned object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A user permission narrowed to a department.
    /// </summary>
    [Table("UserPermissionDepartment")]
    public class UserPermissionDepartment : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Set only through the int constructor; there is no property setter for it.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        private Department department;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        [Column("DepartmentId")]
        private int departmentId;
        [VirtualColumn("DepartmentLocation")]
        private string departmentLocation;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("MasterDepartment")]
        private string masterDepartment;
        private UserPermission userPermission;
        [Column("UserPermissionId")]
        private int userPermissionId;

        #endregion

        #region Constructors

        public UserPermissionDepartment()
        {
        }

        public UserPermissionDepartment(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string CompanyCode => companyCode;

        public string CompanyName => companyName;

        public Department Department
        {
            get
            {
                // An id of 0 stands for no department, so the getter returns null instead of a
                // Department built from 0. The first object built from a nonzero id is kept for
                // later reads.
                if (department == null && departmentId != 0)
                {
                    department = new Department(departmentId);
                }

                return department;
            }
            set
            {
                // Assigning null clears the id to 0, so a later read also returns null.
                departmentId = value?.Id ?? 0;
                department = value;
            }
        }

        public string DepartmentCode => departmentCode;

        public int DepartmentId
        {
            get { return departmentId; }
            // Writing the id leaves the cached Department untouched. After a change, the getter
            // still returns the object for the old id until the Department setter replaces it.
            set { departmentId = value; }
        }

        public string DepartmentLocation => departmentLocation;

        public string DepartmentName => departmentName;

        public string MasterDepartment => masterDepartment;

        public UserPermission UserPermission
        {
            get
            {
                // Follows the same rule as Department: 0 means no permission, and the first object
                // built is kept.
                if (userPermission == null && userPermissionId != 0)
                {
                    userPermission = new UserPermission(userPermissionId);
                }

                return userPermission;
            }
            set
            {
                userPermissionId = value?.Id ?? 0;
                userPermission = value;
            }
        }

        public int UserPermissionId
        {
            get { return userPermissionId; }
            set { userPermissionId = value; }
        }

        #endregion
    }
}
