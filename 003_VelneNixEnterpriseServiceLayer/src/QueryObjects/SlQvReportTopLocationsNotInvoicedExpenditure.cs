/*
 * Wraps one row of the top locations not-invoiced expenditure report. The amount, location name
 * and IsOther flag read and write through to QvReportTopLocationsNotInvoicedExpenditure, and the
 * wrapper adds a formatted amount and a display name. Implicit conversions map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopLocationsNotInvoicedExpenditure : SlObject<QvReportTopLocationsNotInvoicedExpenditure>
    {
        #region Presentation properties

	public decimal ExpenditureLastMonth
	{
		get => Target.ExpenditureLastMonth;
		set => Target.ExpenditureLastMonth = value;
	}

	public string ExpenditureLastMonthToString => Target.ExpenditureLastMonth.ConvertToFormatedNumber();

	public string LocationName
	{
		get => Target.LocationName;
		set => Target.LocationName = value;
	}

	public bool IsOther
	{
		get => Target.IsOther;
		set => Target.IsOther = value;
	}

	/// <summary>
	/// IsOther takes precedence over LocationName. For a normal row, a null LocationName
	/// interpolates to an empty string rather than null.
	/// </summary>
	public string FormattedName => IsOther ? StaticProxy.Local.GetString("Report", "ExpenditureReport_Other_Text") : $"{LocationName}";

        #endregion

        /// <summary>
        /// Parameterless construction leaves Target to the base class.
        /// </summary>
        public SlQvReportTopLocationsNotInvoicedExpenditure()
        {
        }

        public SlQvReportTopLocationsNotInvoicedExpenditure(QvReportTopLocationsNotInvoicedExpenditure qvReport) : base(qvReport)
        {
        }

        public static implicit operator QvReportTopLocationsNotInvoicedExpenditure(SlQvReportTopLocationsNotInvoicedExpenditure slQvReport)
        {
            return slQvReport?.Target;
        }

        public static implicit operator SlQvReportTopLocationsNotInvoicedExpenditure(QvReportTopLocationsNotInvoicedExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopLocationsNotInvoicedExpenditure(qvReport);
        }
    }
}
