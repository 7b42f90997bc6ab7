/*
 * Wraps a business-layer SupplierItem for the service layer, exposes its Id, and converts both
 * ways implicitly, with null mapping to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over SupplierItem.
    /// </summary>
    public class SlSupplierItem : SlObject<SupplierItem>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlSupplierItem() { }
        public SlSupplierItem(int id) : base(id) { }
        protected internal SlSupplierItem(SupplierItem blObject) : base(blObject) { }

        public static implicit operator SupplierItem(SlSupplierItem slObject) => slObject?.Target;
        /// <summary>
        /// Every conversion creates a new wrapper around the same business object.
        /// </summary>
        public static implicit operator SlSupplierItem(SupplierItem blObject) => blObject == null ? null : new SlSupplierItem(blObject);

        #endregion
    }
}
