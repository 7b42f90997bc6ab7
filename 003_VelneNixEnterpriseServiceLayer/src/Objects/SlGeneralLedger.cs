/*
 * Wraps a business-layer GeneralLedger for the service layer, exposes its Id, and converts both
 * ways implicitly; a null on either side converts to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper over GeneralLedger.
    /// </summary>
    public class SlGeneralLedger : SlObject<GeneralLedger>
    {
        #region [ Properties ]

        public int Id => Target.Id;

        #endregion

        #region [ Constructors ]

        public SlGeneralLedger() { }
        public SlGeneralLedger(int id) : base(id) { }
        protected internal SlGeneralLedger(GeneralLedger blObject) : base(blObject) { }

        /// <summary>
        /// A null wrapper yields null instead of throwing.
        /// </summary>
        public static implicit operator GeneralLedger(SlGeneralLedger slObject) => slObject?.Target;
        public static implicit operator SlGeneralLedger(GeneralLedger blObject) => blObject == null ? null : new SlGeneralLedger(blObject);

        #endregion
    }
}
