/*
 * Wraps a group permission's location entry, which ties a group permission to a delivery location
 * and, optionally, to a department. Every key and navigation property reads and writes the wrapped
 * Target, and the class keeps no state of its own.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlGroupPermissionLocation
      : SlAuditBase<GroupPermissionLocation>, ISinglePrimaryKeyEntity
    {
        #region [ Constructors ]

        public SlGroupPermissionLocation() { }

        public SlGroupPermissionLocation(int id)
            : base(id)
        { }

        /// <summary>
        /// This constructor is protected internal, so code outside this assembly (other than
        /// subclasses) wraps an existing business object through the implicit conversion below.
        /// </summary>
        protected internal SlGroupPermissionLocation(GroupPermissionLocation groupPermissionLocation)
            : base(groupPermissionLocation)
        { }

        #endregion

        #region [ Public Properties ]

        public int Id => Target.Id;

        public int GroupPermissionId
        {
            get { return Target.GroupPermissionId; }
            set { Target.GroupPermissionId = value; }
        }

        /// <summary>
        /// Nullable, so an entry can name a location without a department. GroupPermissionId and
        /// LocationId are plain ints and always hold a value.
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

        #endregion

        #region [ Navigation Properties ]

        public SlGroupPermission GroupPermission
        {
            get { return Target.GroupPermission; }
            set { Target.GroupPermission = value; }
        }

        public SlDepartment Department
        {
            get { return Target.Department; }
            set { Target.Department = value; }
        }

        /// <summary>
        /// The property is named Location but is typed as SlDeliveryLocation.
        /// </summary>
        public SlDeliveryLocation Location
        {
            get { return Target.Location; }
            set { Target.Location = value; }
        }

        #endregion

        #region [ Implicit Converters ]

        public static implicit operator GroupPermissionLocation(SlGroupPermissionLocation groupPermissionLocation) =>
            groupPermissionLocation == null ? null : groupPermissionLocation.Target;

        /// <summary>
        /// Each conversion allocates a new wrapper, so reference equality between wrappers says
        /// nothing about whether they share one Target.
        /// </summary>
        public static implicit operator SlGroupPermissionLocation(GroupPermissionLocation groupPermissionLocation) =>
            groupPermissionLocation == null ? null : new SlGroupPermissionLocation(groupPermissionLocation);

        #endregion
    }
}
