/*
 * Wraps UserPermissionLocation for the service layer, tying a user permission to a delivery
 * location and, optionally, a department. It derives from SlAuditBase rather than SlObject. The
 * ids and the navigation properties all delegate to the wrapped Target. Navigation getters cast
 * business objects to their Sl wrapper types and setters pass wrappers back, so both forms edit
 * the same underlying record.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlUserPermissionLocation : SlAuditBase<UserPermissionLocation>, ISinglePrimaryKeyEntity
    {
        public SlUserPermissionLocation() { }
        public SlUserPermissionLocation(int id) : base(id) { }
        protected internal SlUserPermissionLocation(UserPermissionLocation userPermissionLocation) : base(userPermissionLocation) { }

        public int Id { get { return Target.Id; } }
        public int UserPermissionId
        {
            get { return Target.UserPermissionId; }
            set { Target.UserPermissionId = value; }
        }
        /// <summary>
        /// Nullable, so a permission location may exist with no department, while UserPermissionId
        /// and LocationId are plain ints that always hold some value.
        /// </summary>
        public int? DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }
        public int LocationId
        {
            get { return Target.LocationId; }
            set { Target.LocationId = value; }
        }
        public SlUserPermission UserPermission
        {
            get { return (SlUserPermission)Target.UserPermission; }
            set { Target.UserPermission = value; }
        }
        public SlDepartment Department
        {
            get { return (SlDepartment)Target.Department; }
            set { Target.Department = value; }
        }
        /// <summary>
        /// The property is named Location but typed as SlDeliveryLocation; the getter cast needs
        /// Target.Location to be convertible to that wrapper.
        /// </summary>
        public SlDeliveryLocation Location
        {
            get { return (SlDeliveryLocation)Target.Location; }
            set { Target.Location = value; }
        }

        public static implicit operator UserPermissionLocation(SlUserPermissionLocation userPermissionLocation)
        {
            return userPermissionLocation == null ? null as UserPermissionLocation : userPermissionLocation.Target;
        }
        /// <summary>
        /// Each call wraps the same business object in a new SlUserPermissionLocation; null maps to
        /// null rather than to an empty wrapper.
        /// </summary>
        public static implicit operator SlUserPermissionLocation(UserPermissionLocation userPermissionLocation)
        {
            return userPermissionLocation == null ? null as SlUserPermissionLocation : new SlUserPermissionLocation(userPermissionLocation);
        }
    }
}
