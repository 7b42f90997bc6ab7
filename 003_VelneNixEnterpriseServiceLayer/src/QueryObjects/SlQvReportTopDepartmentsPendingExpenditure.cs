/*
 * Presents one QvReportTopDepartmentsPendingExpenditure row by forwarding each get and set to the
 * base Target, so the wrapper stores nothing itself. FormattedName gives a localized text for an
 * IsOther row, otherwise a two-line department and company-code label. Implicit conversions
 * between wrapper and row pass null through as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopDepartmentsPendingExpenditure : SlObject<QvReportTopDepartmentsPendingExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// Uses ConvertToFormatedNumberAtViewPage, unlike the not-invoiced department wrapper,
        /// which uses ConvertToFormatedNumber for the same property.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumberAtViewPage();

        public string DepartmentName { get => base.Target.DepartmentName; set => base.Target.DepartmentName = value; }

        public string DepartmentCode { get => base.Target.DepartmentCode; set => base.Target.DepartmentCode = value; }

        public string CompanyName { get => base.Target.CompanyName; set => base.Target.CompanyName = value; }

        /// <summary>
        /// CompanyCode, not CompanyName, is the company value placed in FormattedName.
        /// </summary>
        public string CompanyCode { get => base.Target.CompanyCode; set => base.Target.CompanyCode = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // A row marked IsOther gets the localized text and its department and company
                // fields are not read.
                if (IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // Example: "Ops", "O7" and "C02" produce "Ops (O7)" followed by a
                    // platform-dependent Environment.NewLine and "C02"; any null argument prints
                    // as an empty string.
                    return string.Format("{0} ({1}){2}{3}", DepartmentName, DepartmentCode, Environment.NewLine, CompanyCode);
                }
            }
        }

        public SlQvReportTopDepartmentsPendingExpenditure() { }

        public SlQvReportTopDepartmentsPendingExpenditure(QvReportTopDepartmentsPendingExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopDepartmentsPendingExpenditure(SlQvReportTopDepartmentsPendingExpenditure slQvReport)
        {
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopDepartmentsPendingExpenditure(QvReportTopDepartmentsPendingExpenditure qvReport)
        {
            // A new wrapper is made for each conversion; null gives null.
            return qvReport == null ? null : new SlQvReportTopDepartmentsPendingExpenditure(qvReport);
        }
    }
}
