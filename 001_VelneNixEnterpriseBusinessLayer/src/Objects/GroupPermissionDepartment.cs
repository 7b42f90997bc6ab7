/*
 * Maps one row of GroupPermissionDepartment, which ties a group permission to a department. Only
 * the key, DepartmentId and GroupPermissionId are Column fields; the company, department and
 * master-department strings are VirtualColumn fields exposed read-only. Department and
 * GroupPermission are built lazily from their ids.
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
    /// A group permission narrowed to a department.
    /// </summary>
    [Table("GroupPermissionDepartment")]
    public class GroupPermissionDepartment : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// None of these VirtualColumn strings has a setter or is assigned in this class, so each
        /// stays null unless filled from outside it.
        /// </summary>
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        private Department department;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        /// <summary>
        /// Not nullable, unlike the department id on category and location scopes; 0 means no
        /// department and makes Department return null.
        /// </summary>
        [Column("DepartmentId")]
        private int departmentId;
        [VirtualColumn("DepartmentLocation")]
        private string departmentLocation;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        private GroupPermission groupPermission;
        [Column("GroupPermissionId")]
        private int groupPermissionId;
        [VirtualColumn("MasterDepartment")]
        private string masterDepartment;

        #endregion

        #region Constructors

        public GroupPermissionDepartment()
        {
        }

        public GroupPermissionDepartment(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string CompanyCode => companyCode;

        public string CompanyName => companyName;

        /// <summary>
        /// Built from departmentId on first read and cached; changing DepartmentId afterwards does
        /// not replace the cached object.
        /// </summary>
        public Department Department
        {
            get
            {
                if (department == null && departmentId != 0)
                {
                    department = new Department(departmentId);
                }

                return department;
            }
            set
            {
                departmentId = value?.Id ?? 0;
                department = value;
            }
        }

        public string DepartmentCode => departmentCode;

        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public string DepartmentLocation => departmentLocation;

        public string DepartmentName => departmentName;

        public GroupPermission GroupPermission
        {
            get
            {
                if (groupPermission == null && groupPermissionId != 0)
                {
                    groupPermission = new GroupPermission(groupPermissionId);
                }

                return groupPermission;
            }
            set
            {
                groupPermissionId = value?.Id ?? 0;
                groupPermission = value;
            }
        }

        /// <summary>
        /// GroupPermission.SaveScopes overwrites this with the owner's Id before saving, so any
        /// value set earlier is replaced there.
        /// </summary>
        public int GroupPermissionId
        {
            get { return groupPermissionId; }
            set { groupPermissionId = value; }
        }

        public string MasterDepartment => masterDepartment;

        #endregion
    }
}
