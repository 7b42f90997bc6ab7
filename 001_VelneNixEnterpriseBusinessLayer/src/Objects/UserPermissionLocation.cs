/*
 * Maps a row that links a user permission to a delivery location, optionally within a department.
 * The department id is nullable, so a row can name a location without a department. The location
 * and permission ids are plain integers where 0 means none. Each reference property builds its
 * object from the id on first read and keeps it, and assigning an object writes its Id back. The
 * delivery location name is a VirtualColumn exposed read-only.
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
    /// A user permission narrowed to a location.
    /// </summary>
    [Table("UserPermissionLocation")]
    public class UserPermissionLocation : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("DeliveryLocationName")]
        private string deliveryLocationName;
        private Department department;
        /// <summary>
        /// Null here means no department. The setter writes null, not 0, when it is given a null
        /// Department.
        /// </summary>
        [Column("DepartmentId")]
        private int? departmentId;
        private DeliveryLocation location;
        [Column("LocationId")]
        private int locationId;
        private UserPermission userPermission;
        [Column("UserPermissionId")]
        private int userPermissionId;

        #endregion

        #region Constructors

        public UserPermissionLocation()
        {
        }

        public UserPermissionLocation(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string DeliveryLocationName => deliveryLocationName;

        public Department Department
        {
            get
            {
                // Both null and 0 count as no department, so a row stored with 0 also returns
                // null.
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            set
            {
                // Clearing stores null here, unlike the int ids in this class. Assigning a
                // Department whose Id is 0 stores 0, which the getter then treats as none.
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            // Changing the id keeps any Department the getter has already cached.
            set { departmentId = value; }
        }

        public DeliveryLocation Location
        {
            get
            {
                // A LocationId of 0 gives null. The first DeliveryLocation built from a nonzero id
                // is reused on later reads.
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

        public UserPermission UserPermission
        {
            get
            {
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
