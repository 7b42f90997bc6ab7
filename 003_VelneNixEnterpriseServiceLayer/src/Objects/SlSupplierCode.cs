/*
 * Wraps a business-layer SupplierCode for the service layer, exposes its Id, and converts both
 * ways implicitly, with null mapping to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over SupplierCode.
    /// </summary>
    public class SlSupplierCode : SlObject<SupplierCode>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlSupplierCode() { }
        public SlSupplierCode(int id) : base(id) { }
        protected internal SlSupplierCode(SupplierCode blObject) : base(blObject) { }

        /// <summary>
        /// A null wrapper converts to null instead of throwing.
        /// </summary>
        public static implicit operator SupplierCode(SlSupplierCode slObject) => slObject?.Target;
        public static implicit operator SlSupplierCode(SupplierCode blObject) => blObject == null ? null : new SlSupplierCode(blObject);

        #endregion
    }
}
