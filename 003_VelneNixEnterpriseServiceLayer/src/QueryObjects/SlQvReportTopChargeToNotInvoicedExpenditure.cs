/*
 * Exposes one QvReportTopChargeToNotInvoicedExpenditure row by forwarding every get and set to the
 * base Target, so the wrapper holds no copy of the data. FormattedName supplies the row's display
 * label from IsOther and ChargeName. Implicit conversions let code hand over either the wrapper or
 * the row, and null converts to null both ways.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopChargeToNotInvoicedExpenditure : SlObject<QvReportTopChargeToNotInvoicedExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// Text form of ExpenditureLastMonth produced by ConvertToFormatedNumber on each read.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumber();

        public string ChargeName { get => base.Target.ChargeName; set => base.Target.ChargeName = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // When IsOther is true the label is the localized text and ChargeName is not
                // consulted.
                if (IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // Gives ChargeName as is, with a null name rendered as an empty string rather
                    // than returned as null.
                    return string.Format("{0}", ChargeName);
                }
            }
        }

        public SlQvReportTopChargeToNotInvoicedExpenditure() { }

        public SlQvReportTopChargeToNotInvoicedExpenditure(QvReportTopChargeToNotInvoicedExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopChargeToNotInvoicedExpenditure(SlQvReportTopChargeToNotInvoicedExpenditure slQvReport)
        {
            // Returns the wrapped row, or null when the wrapper itself is null.
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopChargeToNotInvoicedExpenditure(QvReportTopChargeToNotInvoicedExpenditure qvReport)
        {
            // Wraps the row in a new instance on every conversion; a null row gives null.
            return qvReport == null ? null : new SlQvReportTopChargeToNotInvoicedExpenditure(qvReport);
        }
    }
}
