/*
 * Wraps a per-user monthly expenditure query row and exposes its twelve monthly amounts as
 * read-only decimals. Besides wrapping an existing row, the wrapper can be built from a Filter
 * value and arguments, which are handed to the business-layer query constructor to produce the
 * row. Implicit conversions move between the wrapper and the row, with null passing through as
 * null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvUserExpenditure : SlObject<QvUserExpenditure>
    {
        #region Properties
        public decimal MonthlyExpenditure01 => Target.MonthlyExpenditure01;
        public decimal MonthlyExpenditure02 => Target.MonthlyExpenditure02;
        public decimal MonthlyExpenditure03 => Target.MonthlyExpenditure03;
        public decimal MonthlyExpenditure04 => Target.MonthlyExpenditure04;
        public decimal MonthlyExpenditure05 => Target.MonthlyExpenditure05;
        public decimal MonthlyExpenditure06 => Target.MonthlyExpenditure06;
        public decimal MonthlyExpenditure07 => Target.MonthlyExpenditure07;
        public decimal MonthlyExpenditure08 => Target.MonthlyExpenditure08;
        public decimal MonthlyExpenditure09 => Target.MonthlyExpenditure09;
        public decimal MonthlyExpenditure10 => Target.MonthlyExpenditure10;
        public decimal MonthlyExpenditure11 => Target.MonthlyExpenditure11;
        public decimal MonthlyExpenditure12 => Target.MonthlyExpenditure12;
        #endregion

        #region Enums
        /// <summary>
        /// The value is cast by number to QvUserExpenditure.Filter, so each member here must keep
        /// the same numeric value as its counterpart there.
        /// </summary>
        public enum Filter
        {
            ByMonths = 0
        }
        #endregion

        #region Constructors
        public SlQvUserExpenditure() : base() { }
        public SlQvUserExpenditure(QvUserExpenditure qvUserExpenditure) : base(qvUserExpenditure) { }
        /// <summary>
        /// This sets the targetEntity field directly instead of going through a base constructor.
        /// The number and types of args that the filter expects are decided by the
        /// QvUserExpenditure constructor.
        /// </summary>
        public SlQvUserExpenditure(Filter filter, params object[] args)
        {
            targetEntity = new QvUserExpenditure((QvUserExpenditure.Filter)filter, args);
        }
        #endregion

        #region "Utilities"
        /// <summary>
        /// A null input gives null, and a non-null row gets a new wrapper.
        /// </summary>
        public static implicit operator QvUserExpenditure(SlQvUserExpenditure slQvUserExpenditure) => slQvUserExpenditure == null ? null : slQvUserExpenditure.Target;
        public static implicit operator SlQvUserExpenditure(QvUserExpenditure qvUserExpenditure) => qvUserExpenditure == null ? null : new SlQvUserExpenditure(qvUserExpenditure);
        #endregion
    }
}
