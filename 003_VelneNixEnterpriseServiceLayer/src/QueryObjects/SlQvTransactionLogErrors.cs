/*
 * Wraps a business-layer QvTransactionLogErrors row, exposing its inventory job error code,
 * message and parameter string as read-only properties that read Target.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.ServiceLayer.Base;
using BusinessEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvTransactionLogErrors : SlObject<BusinessEntities.QvTransactionLogErrors>
    {
        #region Properties

        public InventoryJobErrorCode ErrorCode
        {
            get { return Target.ErrorCode; }
        }

        public string ErrorMessage
        {
            get { return Target.ErrorMessage; }
        }

        public string ErrorParameters
        {
            get { return Target.ErrorParameters; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// This is the only constructor, so every wrapper is built from a passed entity; there is
        /// no parameterless form as in the other query objects.
        /// </summary>
        public SlQvTransactionLogErrors(BusinessEntities.QvTransactionLogErrors qvTransactionLogErrors)
            : base(qvTransactionLogErrors)
        {}

        #endregion
        #region Conversion operators

        /// <summary>
        /// A null wrapper converts to null instead of reading Target on it.
        /// </summary>
        public static implicit operator BusinessEntities.QvTransactionLogErrors(SlQvTransactionLogErrors slQvTransactionLogErrors)
        {
            return slQvTransactionLogErrors == null ? null : slQvTransactionLogErrors.Target;
        }

        /// <summary>
        /// Null stays null, so this constructor is never reached with null from here; otherwise a
        /// new wrapper is built.
        /// </summary>
        public static implicit operator SlQvTransactionLogErrors(BusinessEntities.QvTransactionLogErrors qvTransactionLogErrors)
        {
            return qvTransactionLogErrors == null ? null : new SlQvTransactionLogErrors(qvTransactionLogErrors);
        }

        #endregion
    }
}
