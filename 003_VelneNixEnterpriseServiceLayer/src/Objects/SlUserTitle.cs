/*
 * Wraps a business-layer UserTitle for the service layer, exposes its Id, and converts both ways
 * implicitly, with null mapping to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over UserTitle.
    /// </summary>
    public class SlUserTitle : SlObject<UserTitle>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlUserTitle() { }
        public SlUserTitle(int id) : base(id) { }
        protected internal SlUserTitle(UserTitle blObject) : base(blObject) { }

        public static implicit operator UserTitle(SlUserTitle slObject) => slObject?.Target;
        /// <summary>
        /// Every conversion creates a new wrapper around the same business object.
        /// </summary>
        public static implicit operator SlUserTitle(UserTitle blObject) => blObject == null ? null : new SlUserTitle(blObject);

        #endregion
    }
}
