/*
 * Wraps one QvReportTopChargeToExpenditure row, passing every read and write straight to the base
 * Target, so setting a property changes the wrapped row. FormattedName gives either the localized
 * "other" text or the charge name alone, and implicit conversions swap between wrapper and row
 * with null mapped to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopChargeToExpenditure : SlObject<QvReportTopChargeToExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// Formatting goes through ConvertToFormatedNumber; the decimal itself is read from Target
        /// on each access.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumber();

        public string ChargeName { get => base.Target.ChargeName; set => base.Target.ChargeName = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // IsOther decides the label first, and ChargeName is ignored for such a row.
                if (IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // The single-placeholder format returns ChargeName unchanged, except that a
                    // null ChargeName becomes an empty string instead of null.
                    return string.Format("{0}", ChargeName);
                }
            }
        }

        public SlQvReportTopChargeToExpenditure() { }

        public SlQvReportTopChargeToExpenditure(QvReportTopChargeToExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopChargeToExpenditure(SlQvReportTopChargeToExpenditure slQvReport)
        {
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopChargeToExpenditure(QvReportTopChargeToExpenditure qvReport)
        {
            // A new wrapper is created for each conversion; null stays null.
            return qvReport == null ? null : new SlQvReportTopChargeToExpenditure(qvReport);
        }
    }
}
