/*
 * Wraps one QvReportTopItemsExpenditure row, forwarding every get and set to the base Target, so
 * assigning a property changes the wrapped row. FormattedName yields the localized "other" text
 * for an IsOther row or the item name otherwise, and implicit conversions move between wrapper and
 * row with null preserved.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopItemsExpenditure : SlObject<QvReportTopItemsExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// Text produced by ConvertToFormatedNumber from the row's current value each time it is
        /// read.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumber();

        public string ItemName { get => base.Target.ItemName; set => base.Target.ItemName = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // IsOther is checked first, so ItemName plays no part in such a row's label.
                if (IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // Returns ItemName, with a null name turned into an empty string by
                    // string.Format.
                    return string.Format("{0}", ItemName);
                }
            }
        }

        public SlQvReportTopItemsExpenditure() { }

        public SlQvReportTopItemsExpenditure(QvReportTopItemsExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopItemsExpenditure(SlQvReportTopItemsExpenditure slQvReport)
        {
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopItemsExpenditure(QvReportTopItemsExpenditure qvReport)
        {
            // Every conversion wraps the row in a new instance; a null row converts to null.
            return qvReport == null ? null : new SlQvReportTopItemsExpenditure(qvReport);
        }
    }
}
