/*
 * Wraps a business-layer ApplicationVersion for the service layer, exposes its Id, and converts to
 * and from the wrapped object implicitly, with null mapping to null both ways.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over ApplicationVersion.
    /// </summary>
    public class SlApplicationVersion : SlObject<ApplicationVersion>
    {
        #region [ Properties ]

        /// <summary>
        /// Read from the wrapped object on each access; this class caches nothing.
        /// </summary>
        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlApplicationVersion() { }
        public SlApplicationVersion(int id) : base(id) { }
        /// <summary>
        /// Code outside the assembly reaches this constructor only through the implicit conversion
        /// below.
        /// </summary>
        protected internal SlApplicationVersion(ApplicationVersion blObject) : base(blObject) { }

        public static implicit operator ApplicationVersion(SlApplicationVersion slObject) => slObject?.Target;
        /// <summary>
        /// Each conversion builds a new wrapper, so converting the same object twice gives two
        /// distinct wrappers.
        /// </summary>
        public static implicit operator SlApplicationVersion(ApplicationVersion blObject) => blObject == null ? null : new SlApplicationVersion(blObject);

        #endregion
    }
}
