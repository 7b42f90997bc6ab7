/*
 * Wraps a business-layer UserApplication for the service layer, exposes its Id, and converts both
 * ways implicitly, with null mapping to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over UserApplication.
    /// </summary>
    public class SlUserApplication : SlObject<UserApplication>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlUserApplication() { }
        public SlUserApplication(int id) : base(id) { }
        protected internal SlUserApplication(UserApplication blObject) : base(blObject) { }

        public static implicit operator UserApplication(SlUserApplication slObject) => slObject?.Target;
        /// <summary>
        /// Every conversion creates a new wrapper around the same business object.
        /// </summary>
        public static implicit operator SlUserApplication(UserApplication blObject) => blObject == null ? null : new SlUserApplication(blObject);

        #endregion
    }
}
