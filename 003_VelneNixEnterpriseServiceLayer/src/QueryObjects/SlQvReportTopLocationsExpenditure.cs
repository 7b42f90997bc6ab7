/*
 * Wraps one row of the top locations expenditure report. The amount, location name and IsOther
 * flag pass through to QvReportTopLocationsExpenditure, and the wrapper adds a formatted amount
 * and a display name. Implicit conversions map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopLocationsExpenditure : SlObject<QvReportTopLocationsExpenditure>
    {
        #region Presentation properties

	public decimal ExpenditureLastMonth
	{
		get => Target.ExpenditureLastMonth;
		set => Target.ExpenditureLastMonth = value;
	}

	/// <summary>
	/// Formats the decimal with ConvertToFormatedNumber on each read; nothing is cached.
	/// </summary>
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
	/// A row with IsOther set displays the localized Other text from the Report resources in place
	/// of LocationName.
	/// </summary>
	public string FormattedName => IsOther ? StaticProxy.Local.GetString("Report", "ExpenditureReport_Other_Text") : $"{LocationName}";

        #endregion

        public SlQvReportTopLocationsExpenditure()
        {
        }

        public SlQvReportTopLocationsExpenditure(QvReportTopLocationsExpenditure qvReport) : base(qvReport)
        {
        }

        public static implicit operator QvReportTopLocationsExpenditure(SlQvReportTopLocationsExpenditure slQvReport)
        {
            return slQvReport?.Target;
        }

        public static implicit operator SlQvReportTopLocationsExpenditure(QvReportTopLocationsExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopLocationsExpenditure(qvReport);
        }
    }
}
