/*
 * Wraps a business-layer MasterCurrency for the service layer, exposes its Id, and converts both
 * ways implicitly, with null mapping to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over MasterCurrency.
    /// </summary>
    public class SlMasterCurrency : SlObject<MasterCurrency>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlMasterCurrency() { }
        public SlMasterCurrency(int id) : base(id) { }
        protected internal SlMasterCurrency(MasterCurrency blObject) : base(blObject) { }

        public static implicit operator MasterCurrency(SlMasterCurrency slObject) => slObject?.Target;
        /// <summary>
        /// A new wrapper is made on every conversion, so converting the same object twice gives two
        /// distinct wrappers.
        /// </summary>
        public static implicit operator SlMasterCurrency(MasterCurrency blObject) => blObject == null ? null : new SlMasterCurrency(blObject);

        #endregion
    }
}
