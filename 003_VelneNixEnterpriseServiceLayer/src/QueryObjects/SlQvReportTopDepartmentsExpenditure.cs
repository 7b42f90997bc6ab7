/*
 * Adapts one entry of the top departments expenditure report for the service layer, with
 * read-write pass-through properties on Target, a formatted last-month amount and a display name.
 * FormattedName replaces the department details with a localized text when IsOther is set. The
 * implicit conversions map between wrapper and business object, with null staying null.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    #region Using Directives

    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using static VelneNix.Shared.BusinessLayer.StaticProxy;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.WebCommon.Extensions;

    #endregion

    /// <summary>
    /// Class for serialize and deserialize a <see cref="QvReportTopDepartmentsExpenditure"/>
    /// </summary>
    public class SlQvReportTopDepartmentsExpenditure : SlObject<QvReportTopDepartmentsExpenditure>
    {
        #region Properties

        public decimal ExpenditureLastMonth
        {
            get { return this.Target.ExpenditureLastMonth; }
            set { this.Target.ExpenditureLastMonth = value; }
        }

        /// <summary>
        /// Formats the same value as ExpenditureLastMonth with ConvertToFormatedNumber. It has no
        /// setter and reads Target on each access, so it reflects any value set through
        /// ExpenditureLastMonth.
        /// </summary>
        public string ExpenditureLastMonthToString
        {
            get { return this.Target.ExpenditureLastMonth.ConvertToFormatedNumber(""); }
        }

        public string DepartmentName
        {
            get { return this.Target.DepartmentName; }
            set { this.Target.DepartmentName = value; }
        }

        public string DepartmentCode
        {
            get { return this.Target.DepartmentCode; }
            set { this.Target.DepartmentCode = value; }
        }

        public string CompanyName
        {
            get { return this.Target.CompanyName; }
            set { this.Target.CompanyName = value; }
        }

        public string CompanyCode
        {
            get { return this.Target.CompanyCode; }
            set { this.Target.CompanyCode = value; }
        }

        /// <summary>
        /// When true, FormattedName ignores the department and company fields and returns the
        /// localized string under the key ExpenditureReport_Other_Text instead.
        /// </summary>
        public bool IsOther
        {
            get { return this.Target.IsOther; }
            set { this.Target.IsOther = value; }
        }

        /// <summary>
        /// Builds a two-line label: the department name with its code in brackets, then the company
        /// code on the next line. CompanyName is not part of the label.
        /// </summary>
        public string FormattedName
        {
            get
            {
                if (this.IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // For example, name "Sales", code "S1" and company code "C9" give "Sales (S1)"
                    // and "C9" joined by Environment.NewLine, which differs between platforms; a
                    // null name or code becomes empty text in string.Format.
                    return string.Format("{0} ({1}){2}{3}", this.DepartmentName, this.DepartmentCode, System.Environment.NewLine, this.CompanyCode);
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportTopDepartmentsExpenditure"/> class.
        /// </summary>
        public SlQvReportTopDepartmentsExpenditure()
        {
            return;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportTopDepartmentsExpenditure"/> class.
        /// </summary>
        /// <param name="qvReport">The report query object.</param>
        public SlQvReportTopDepartmentsExpenditure(QvReportTopDepartmentsExpenditure qvReport)
            : base(qvReport)
        {
            return;
        }

        /// <summary>
        /// Implicit cast from <see cref="SlQvReportTopDepartmentsExpenditure"/> to <see cref="QvReportTopDepartmentsExpenditure"/>.
        /// </summary>
        /// <param name="slQvReport">The service layer entity.</param>
        public static implicit operator QvReportTopDepartmentsExpenditure(SlQvReportTopDepartmentsExpenditure slQvReport)
        {
            // Returns the wrapped Target itself; a null wrapper gives null.
            return slQvReport == null ? null : slQvReport.Target;
        }

        /// <summary>
        /// Implicit cast from <see cref="QvReportTopDepartmentsExpenditure"/> to <see cref="SlQvReportTopDepartmentsExpenditure"/>.
        /// </summary>
        /// <param name="qvReport">The business layer entity.</param>
        public static implicit operator SlQvReportTopDepartmentsExpenditure(QvReportTopDepartmentsExpenditure qvReport)
        {
            // Creates a new wrapper on each conversion, or returns null for null input.
            return qvReport == null ? null : new SlQvReportTopDepartmentsExpenditure(qvReport);
        }
    }
}
