/*
 * Wraps one row of the top items not-invoiced expenditure report. The amount, item name and
 * IsOther flag pass through to the business object, and the wrapper adds a formatted amount and a
 * display name. Implicit conversions link it to QvReportTopItemsNotInvoicedExpenditure and map
 * null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopItemsNotInvoicedExpenditure : SlObject<QvReportTopItemsNotInvoicedExpenditure>
    {
        #region Presentation properties

	public decimal ExpenditureLastMonth
	{
		get => Target.ExpenditureLastMonth;
		set => Target.ExpenditureLastMonth = value;
	}

	public string ExpenditureLastMonthToString => Target.ExpenditureLastMonth.ConvertToFormatedNumber();

	public string ItemName
	{
		get => Target.ItemName;
		set => Target.ItemName = value;
	}

	public bool IsOther
	{
		get => Target.IsOther;
		set => Target.IsOther = value;
	}

	/// <summary>
	/// When IsOther is set, the row shows the localized ExpenditureReport_Other_Text from the
	/// Report resources and ignores ItemName. Otherwise a null ItemName interpolates to an empty
	/// string, not null.
	/// </summary>
	public string FormattedName => IsOther ? StaticProxy.Local.GetString("Report", "ExpenditureReport_Other_Text") : $"{ItemName}";

        #endregion

        public SlQvReportTopItemsNotInvoicedExpenditure()
        {
        }

        public SlQvReportTopItemsNotInvoicedExpenditure(QvReportTopItemsNotInvoicedExpenditure qvReport) : base(qvReport)
        {
        }

        public static implicit operator QvReportTopItemsNotInvoicedExpenditure(SlQvReportTopItemsNotInvoicedExpenditure slQvReport)
        {
            return slQvReport?.Target;
        }

        public static implicit operator SlQvReportTopItemsNotInvoicedExpenditure(QvReportTopItemsNotInvoicedExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopItemsNotInvoicedExpenditure(qvReport);
        }
    }
}
