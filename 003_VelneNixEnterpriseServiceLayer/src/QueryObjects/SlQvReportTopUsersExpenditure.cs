/*
 * Wraps one row of the top users expenditure report. The amount, name parts and IsOther flag read
 * and write through to QvReportTopUsersExpenditure. The wrapper adds a formatted amount and a
 * full-name display built from the name parts. Implicit conversions map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopUsersExpenditure : SlObject<QvReportTopUsersExpenditure>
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
	/// Other rows show the localized Other text. Otherwise a null, empty or whitespace MiddleName
	/// is dropped: first name A and last name C give "A C", and with middle name B the result is "A
	/// B C", with single spaces.
	/// </summary>
	public string FormattedName => IsOther ? StaticProxy.Local.GetString("Report", "ExpenditureReport_Other_Text") : string.IsNullOrWhiteSpace(MiddleName) ? $"{FirstName} {LastName}" : $"{FirstName} {MiddleName} {LastName}";

        #endregion

        public SlQvReportTopUsersExpenditure()
        {
        }

        public SlQvReportTopUsersExpenditure(QvReportTopUsersExpenditure qvReport) : base(qvReport)
        {
        }

        public static implicit operator QvReportTopUsersExpenditure(SlQvReportTopUsersExpenditure slQvReport)
        {
            return slQvReport?.Target;
        }

        public static implicit operator SlQvReportTopUsersExpenditure(QvReportTopUsersExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopUsersExpenditure(qvReport);
        }
    }
}
