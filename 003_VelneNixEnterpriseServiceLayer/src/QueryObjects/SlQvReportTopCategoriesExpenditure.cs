/*
 * Wraps one QvReportTopCategoriesExpenditure row for the service layer, reading and writing every
 * value straight through the base Target, so its setters change the wrapped row itself.
 * FormattedName builds the row's label from IsOther, Name and Code, and implicit conversions move
 * between wrapper and row with null kept as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopCategoriesExpenditure : SlObject<QvReportTopCategoriesExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// Formats with ConvertToFormatedNumber, not the view-page variant used by the supplier
        /// report strings.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumber();

        public string Name { get => base.Target.Name; set => base.Target.Name = value; }

        public string Code { get => base.Target.Code; set => base.Target.Code = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // IsOther takes precedence, and Name and Code are not read for such a row.
                if(IsOther)
				{
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
				else
				{
                    // Example: Name "Paper" and Code "P01" give "Paper (P01)"; string.Format
                    // renders a null argument as empty, so a null Name gives " (P01)".
                    return string.Format("{0} ({1})", Name, Code);
                }
            }
        }

        public SlQvReportTopCategoriesExpenditure() { }

        public SlQvReportTopCategoriesExpenditure(QvReportTopCategoriesExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopCategoriesExpenditure(SlQvReportTopCategoriesExpenditure slQvReport)
        {
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopCategoriesExpenditure(QvReportTopCategoriesExpenditure qvReport)
        {
            // Builds a new wrapper per conversion; null maps to null.
            return qvReport == null ? null : new SlQvReportTopCategoriesExpenditure(qvReport);
        }
    }
}
