/*
 * Wraps a query row holding a user's total expenditure and exposes that total as a decimal. The
 * row is either passed in or built from a Filter and arguments that are forwarded to the
 * business-layer query. Implicit conversions map null to null in both directions.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvUserTotalExpenditure : SlObject<QvUserTotalExpenditure>
    {
        #region Properties
        public decimal TotalExpenditure => Target.TotalExpenditure;
        #endregion

        #region Enums
        /// <summary>
        /// ByUserAccount is cast by number to QvUserTotalExpenditure.Filter, so both enums must
        /// keep the same numeric values.
        /// </summary>
        public enum Filter
        {
            ByUserAccount = 0
        }
        #endregion

        #region Constructors
        public SlQvUserTotalExpenditure() : base() { }
        public SlQvUserTotalExpenditure(QvUserTotalExpenditure qvUserTotalExpenditure) : base(qvUserTotalExpenditure) { }
        /// <summary>
        /// This assigns targetEntity directly with a query built from the filter and args. What
        /// args must contain for ByUserAccount is set by the QvUserTotalExpenditure constructor.
        /// </summary>
        public SlQvUserTotalExpenditure(Filter filter, params object[] args)
        {
            targetEntity = new QvUserTotalExpenditure((QvUserTotalExpenditure.Filter)filter, args);
        }
        #endregion

        #region "Utilities"
        /// <summary>
        /// Each conversion from a non-null row creates a new wrapper, and a null input gives null.
        /// </summary>
        public static implicit operator QvUserTotalExpenditure(SlQvUserTotalExpenditure slQvUserTotalExpenditure) => slQvUserTotalExpenditure == null ? null : slQvUserTotalExpenditure.Target;
        public static implicit operator SlQvUserTotalExpenditure(QvUserTotalExpenditure qvUserTotalExpenditure) => qvUserTotalExpenditure == null ? null : new SlQvUserTotalExpenditure(qvUserTotalExpenditure);
        #endregion
    }
}
