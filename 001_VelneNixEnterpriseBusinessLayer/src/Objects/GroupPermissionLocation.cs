/*
 * Maps one row of GroupPermissionLocation, which ties a group permission to a delivery location
 * and optionally a department. It derives from PersistentEntity directly, while the other scope
 * classes derive from ShAuditBase. Department, GroupPermission and Location are built lazily from
 * their ids and cached.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A group permission narrowed to a location.
    /// </summary>
    [Table("GroupPermissionLocation")]
    public class GroupPermissionLocation : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private Department department;
        /// <summary>
        /// Nullable, as the department is optional; null and 0 both make Department return null.
        /// </summary>
        [Column("DepartmentId")]
        private int? departmentId;
        private GroupPermission groupPermission;
        [Column("GroupPermissionId")]
        private int groupPermissionId;
        private DeliveryLocation location;
        [Column("LocationId")]
        private int locationId;

        #endregion

        #region Constructors

        public GroupPermissionLocation()
        {
        }

        public GroupPermissionLocation(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Department Department
        {
            get
            {
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            set
            {
                // Null is stored as null rather than 0.
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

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
        /// GroupPermission.SaveScopes fills this with the owning permission's Id before Save.
        /// </summary>
        public int GroupPermissionId
        {
            get { return groupPermissionId; }
            set { groupPermissionId = value; }
        }

        /// <summary>
        /// Built as a DeliveryLocation from locationId, returning null while locationId is 0;
        /// setting null stores 0.
        /// </summary>
        public DeliveryLocation Location
        {
            get
            {
                if (location == null && locationId != 0)
                {
                    location = new DeliveryLocation(locationId);
                }

                return location;
            }
            set
            {
                locationId = value?.Id ?? 0;
                location = value;
            }
        }

        public int LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }

        #endregion
    }
}
