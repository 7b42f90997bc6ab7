/*
 * Exposes one QvReportTopCategoriesNotInvoicedExpenditure row through the base Target, with each
 * property a direct get and set on that row, so nothing is stored in the wrapper. FormattedName
 * turns the row into a label: the localized "other" text when IsOther is true, else name and code.
 * Implicit conversions in both directions keep null as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopCategoriesNotInvoicedExpenditure : SlObject<QvReportTopCategoriesNotInvoicedExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// This text comes from ConvertToFormatedNumber; the raw decimal stays available as
        /// ExpenditureLastMonth.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumber();

        public string Name { get => base.Target.Name; set => base.Target.Name = value; }

        public string Code { get => base.Target.Code; set => base.Target.Code = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // For a row marked IsOther the localized text is returned whatever Name and Code
                // hold.
                if (IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // Example: Name "Fuel" and Code "F2" yield "Fuel (F2)"; a null Name or Code
                    // becomes an empty string, giving for instance "Fuel ()".
                    return string.Format("{0} ({1})", Name, Code);
                }
            }
        }

        public SlQvReportTopCategoriesNotInvoicedExpenditure() { }

        public SlQvReportTopCategoriesNotInvoicedExpenditure(QvReportTopCategoriesNotInvoicedExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopCategoriesNotInvoicedExpenditure(SlQvReportTopCategoriesNotInvoicedExpenditure slQvReport)
        {
            // Unwrapping a null wrapper returns null rather than throwing.
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopCategoriesNotInvoicedExpenditure(QvReportTopCategoriesNotInvoicedExpenditure qvReport)
        {
            // Every call creates a fresh wrapper around the row, so two conversions of one row are
            // not the same object.
            return qvReport == null ? null : new SlQvReportTopCategoriesNotInvoicedExpenditure(qvReport);
        }
    }
}
