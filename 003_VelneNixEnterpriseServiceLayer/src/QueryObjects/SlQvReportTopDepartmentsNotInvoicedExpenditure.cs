/*
 * Wraps one QvReportTopDepartmentsNotInvoicedExpenditure row, forwarding every get and set to the
 * base Target, so edits land on the row itself. FormattedName builds a two-line label of
 * department name and code over the company code unless IsOther is set, in which case a localized
 * text replaces it. Implicit conversions map between wrapper and row, keeping null as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopDepartmentsNotInvoicedExpenditure : SlObject<QvReportTopDepartmentsNotInvoicedExpenditure>
    {
        public decimal ExpenditureLastMonth { get => base.Target.ExpenditureLastMonth; set => base.Target.ExpenditureLastMonth = value; }

        /// <summary>
        /// Uses ConvertToFormatedNumber, while the pending-expenditure department wrapper uses the
        /// view-page variant for the same property.
        /// </summary>
        public string ExpenditureLastMonthToString => base.Target.ExpenditureLastMonth.ConvertToFormatedNumber();

        public string DepartmentName { get => base.Target.DepartmentName; set => base.Target.DepartmentName = value; }

        public string DepartmentCode { get => base.Target.DepartmentCode; set => base.Target.DepartmentCode = value; }

        /// <summary>
        /// CompanyName is carried through but does not appear in FormattedName; only CompanyCode
        /// does.
        /// </summary>
        public string CompanyName { get => base.Target.CompanyName; set => base.Target.CompanyName = value; }

        public string CompanyCode { get => base.Target.CompanyCode; set => base.Target.CompanyCode = value; }

        public bool IsOther { get => base.Target.IsOther; set => base.Target.IsOther = value; }

        public string FormattedName
        {
            get
            {
                // IsOther overrides all four name and code fields.
                if (IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // Example: DepartmentName "Sales", DepartmentCode "S1" and CompanyCode "C01"
                    // give "Sales (S1)", a line break, then "C01"; Environment.NewLine is "\r\n"
                    // on Windows and "\n" elsewhere, and null values render as empty.
                    return string.Format("{0} ({1}){2}{3}", DepartmentName, DepartmentCode, Environment.NewLine, CompanyCode);
                }
            }
        }

        public SlQvReportTopDepartmentsNotInvoicedExpenditure() { }

        public SlQvReportTopDepartmentsNotInvoicedExpenditure(QvReportTopDepartmentsNotInvoicedExpenditure qvReport)
            : base(qvReport)
        {

        }

        public static implicit operator QvReportTopDepartmentsNotInvoicedExpenditure(SlQvReportTopDepartmentsNotInvoicedExpenditure slQvReport)
        {
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvReportTopDepartmentsNotInvoicedExpenditure(QvReportTopDepartmentsNotInvoicedExpenditure qvReport)
        {
            // Each conversion builds a new wrapper over the row; a null row stays null.
            return qvReport == null ? null : new SlQvReportTopDepartmentsNotInvoicedExpenditure(qvReport);
        }
    }
}
