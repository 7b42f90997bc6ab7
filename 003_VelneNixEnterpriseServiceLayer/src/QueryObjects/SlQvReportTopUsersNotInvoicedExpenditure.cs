/*
 * Wraps one row of the top users not-invoiced expenditure report. The amount, first, middle and
 * last names and IsOther flag read and write through to QvReportTopUsersNotInvoicedExpenditure.
 * The wrapper adds a formatted amount and a full-name display. Implicit conversions map null to
 * null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopUsersNotInvoicedExpenditure : SlObject<QvReportTopUsersNotInvoicedExpenditure>
    {
        #region Presentation properties

	public decimal ExpenditureLastMonth
	{
		get => Target.ExpenditureLastMonth;
		set => Target.ExpenditureLastMonth = value;
	}

	public string ExpenditureLastMonthToString => Target.ExpenditureLastMonth.ConvertToFormatedNumber();

	public string FirstName
	{
		get => Target.FirstName;
		set => Target.FirstName = value;
	}

	public string MiddleName
	{
		get => Target.MiddleName;
		set => Target.MiddleName = value;
	}

	public string LastName
	{
		get => Target.LastName;
		set => Target.LastName = value;
	}

        public bool IsOther
        {
            get => Target.IsOther;
            set => Target.IsOther = value;
        }

	/// <summary>
	/// Other rows show the localized Other text and ignore the names. A MiddleName made only of
	/// spaces counts as missing, giving "A C" rather than a name with extra spaces, while a real
	/// middle name B gives "A B C".
	/// </summary>
	public string FormattedName => IsOther ? StaticProxy.Local.GetString("Report", "ExpenditureReport_Other_Text") : string.IsNullOrWhiteSpace(MiddleName) ? $"{FirstName} {LastName}" : $"{FirstName} {MiddleName} {LastName}";

        #endregion

        public SlQvReportTopUsersNotInvoicedExpenditure()
        {
        }

        /// <summary>
        /// Hands the business object to the base, and the conversion operators expose it again as
        /// Target.
        /// </summary>
        public SlQvReportTopUsersNotInvoicedExpenditure(QvReportTopUsersNotInvoicedExpenditure qvReport) : base(qvReport)
        {
        }

        public static implicit operator QvReportTopUsersNotInvoicedExpenditure(SlQvReportTopUsersNotInvoicedExpenditure slQvReport)
        {
            return slQvReport?.Target;
        }

        public static implicit operator SlQvReportTopUsersNotInvoicedExpenditure(QvReportTopUsersNotInvoicedExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopUsersNotInvoicedExpenditure(qvReport);
        }
    }
}
