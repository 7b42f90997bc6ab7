/*
 * Wraps a business-layer UserGroup for the service layer, exposes its Id, and converts both ways
 * implicitly, with null mapping to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over UserGroup.
    /// </summary>
    public class SlUserGroup : SlObject<UserGroup>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlUserGroup() { }
        public SlUserGroup(int id) : base(id) { }
        protected internal SlUserGroup(UserGroup blObject) : base(blObject) { }

        public static implicit operator UserGroup(SlUserGroup slObject) => slObject?.Target;
        /// <summary>
        /// Every conversion creates a new wrapper around the same business object.
        /// </summary>
        public static implicit operator SlUserGroup(UserGroup blObject) => blObject == null ? null : new SlUserGroup(blObject);

        #endregion
    }
}
