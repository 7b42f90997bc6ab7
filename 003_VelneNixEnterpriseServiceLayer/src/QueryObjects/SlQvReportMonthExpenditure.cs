/*
 * Adapts a monthly expenditure report query object for the service layer, exposing twelve monthly
 * decimals from Target as a formatted yearly total and as two parallel twelve-entry string arrays
 * for a graph. GraphValues formats the twelve amounts in field order 01 to 12. GraphNames builds
 * month/year labels for a rolling window that ends at the current UTC month, so index i of one
 * array pairs with index i of the other. The labels are computed once per instance and cached in
 * monthNames. The implicit conversions let callers pass either the wrapper or the business object
 * where the other is expected, with null mapping to null.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.WebCommon.Extensions;

    #endregion

    /// <summary>
    /// Class for serialize and deserialize a <see cref="QvReportMonthExpenditure"/>
    /// </summary>
    public class SlQvReportMonthExpenditure : SlObject<QvReportMonthExpenditure>
    {
        #region Properties

        #region Target Properties

        /// <summary>
        /// Private read-through accessors for the twelve monthly amounts; they feed the total below
        /// and read Target on every call instead of holding their own copy.
        /// </summary>
        private decimal MonthlyExpenditure01
        {
            get { return this.Target.MonthlyExpenditure01; }
        }
        
        private decimal MonthlyExpenditure02
        {
            get { return this.Target.MonthlyExpenditure02; }
        }

        private decimal MonthlyExpenditure03
        {
            get { return this.Target.MonthlyExpenditure03; }
        }

        private decimal MonthlyExpenditure04
        {
            get { return this.Target.MonthlyExpenditure04; }
        }

        private decimal MonthlyExpenditure05
        {
            get { return this.Target.MonthlyExpenditure05; }
        }

        private decimal MonthlyExpenditure06
        {
            get { return this.Target.MonthlyExpenditure06; }
        }

        private decimal MonthlyExpenditure07
        {
            get { return this.Target.MonthlyExpenditure07; }
        }

        private decimal MonthlyExpenditure08
        {
            get { return this.Target.MonthlyExpenditure08; }
        }

        private decimal MonthlyExpenditure09
        {
            get { return this.Target.MonthlyExpenditure09; }
        }

        private decimal MonthlyExpenditure10
        {
            get { return this.Target.MonthlyExpenditure10; }
        }

        private decimal MonthlyExpenditure11
        {
            get { return this.Target.MonthlyExpenditure11; }
        }

        private decimal MonthlyExpenditure12
        {
            get { return this.Target.MonthlyExpenditure12; }
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Adds all twelve monthly amounts in decimal arithmetic and formats the sum with
        /// ConvertToFormatedNumberAtViewPage, whereas the per-month graph strings use
        /// ConvertToFormatedNumber.
        /// </summary>
        public string TotalExpenditureForLastYearToString
        {
            get 
            {
                return (MonthlyExpenditure01 +
                        MonthlyExpenditure02 +
                        MonthlyExpenditure03 +
                        MonthlyExpenditure04 +
                        MonthlyExpenditure05 +
                        MonthlyExpenditure06 +
                        MonthlyExpenditure07 +
                        MonthlyExpenditure08 +
                        MonthlyExpenditure09 +
                        MonthlyExpenditure10 +
                        MonthlyExpenditure11 +
                        MonthlyExpenditure12).ConvertToFormatedNumberAtViewPage("");
            }
        }

        #endregion

        #region Graph Properties

        /// <summary>
        /// Per-month strings for the graph, each formatting one Target amount with
        /// ConvertToFormatedNumber and an empty argument; GraphValues collects them.
        /// </summary>
        private string MonthlyExpenditure01ToString
        {
            get { return this.Target.MonthlyExpenditure01.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure02ToString
        {
            get { return this.Target.MonthlyExpenditure02.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure03ToString
        {
            get { return this.Target.MonthlyExpenditure03.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure04ToString
        {
            get { return this.Target.MonthlyExpenditure04.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure05ToString
        {
            get { return this.Target.MonthlyExpenditure05.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure06ToString
        {
            get { return this.Target.MonthlyExpenditure06.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure07ToString
        {
            get { return this.Target.MonthlyExpenditure07.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure08ToString
        {
            get { return this.Target.MonthlyExpenditure08.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure09ToString
        {
            get { return this.Target.MonthlyExpenditure09.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure10ToString
        {
            get { return this.Target.MonthlyExpenditure10.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure11ToString
        {
            get { return this.Target.MonthlyExpenditure11.ConvertToFormatedNumber(""); }
        }

        private string MonthlyExpenditure12ToString
        {
            get { return this.Target.MonthlyExpenditure12.ConvertToFormatedNumber(""); }
        }

        /// <summary>
        /// Labels taken by position from GraphNames, index 0 through 11; each read goes through
        /// GraphNames and gets a new array, though the labels themselves are built only on the
        /// first call.
        /// </summary>
        private string ExpenditureMonth01
        {
            get { return this.GraphNames[0]; }
        }

        private string ExpenditureMonth02
        {
            get { return this.GraphNames[1]; }
        }

        private string ExpenditureMonth03
        {
            get { return this.GraphNames[2]; }
        }

        private string ExpenditureMonth04
        {
            get { return this.GraphNames[3]; }
        }

        private string ExpenditureMonth05
        {
            get { return this.GraphNames[4]; }
        }

        private string ExpenditureMonth06
        {
            get { return this.GraphNames[5]; }
        }

        private string ExpenditureMonth07
        {
            get { return this.GraphNames[6]; }
        }

        private string ExpenditureMonth08
        {
            get { return this.GraphNames[7]; }
        }

        private string ExpenditureMonth09
        {
            get { return this.GraphNames[8]; }
        }

        private string ExpenditureMonth10
        {
            get { return this.GraphNames[9]; }
        }

        private string ExpenditureMonth11
        {
            get { return this.GraphNames[10]; }
        }

        private string ExpenditureMonth12
        {
            get { return this.GraphNames[11]; }
        }

        /// <summary>
        /// Builds a new twelve-element array on each read, with MonthlyExpenditure01 first and
        /// MonthlyExpenditure12 last. This order is what ties each value to the label at the same
        /// index in GraphNames, so the two lists must be reordered together.
        /// </summary>
        [Invisible]
        public string[] GraphValues
        { 
            get
            {
                return new string[]
                {
                    this.MonthlyExpenditure01ToString,
                    this.MonthlyExpenditure02ToString,
                    this.MonthlyExpenditure03ToString,
                    this.MonthlyExpenditure04ToString,
                    this.MonthlyExpenditure05ToString,
                    this.MonthlyExpenditure06ToString,
                    this.MonthlyExpenditure07ToString,
                    this.MonthlyExpenditure08ToString,
                    this.MonthlyExpenditure09ToString,
                    this.MonthlyExpenditure10ToString,
                    this.MonthlyExpenditure11ToString,
                    this.MonthlyExpenditure12ToString
                };
            }
        }

        /// <summary>
        /// Returns twelve labels running from eleven months before the current UTC month up to the
        /// current month, oldest first. For example, if the current UTC month is March of year Y,
        /// index 0 is "04/" followed by Y-1 and index 11 is "03/" followed by Y.
        /// </summary>
        [Invisible]
        public string[] GraphNames
        {
            get
            {
                // The labels are built only on the first read, and later reads reuse the cached
                // list. An instance that lives past the end of a month therefore keeps the labels
                // from its first read.
                if (this.monthNames == null)
                {
                    this.monthNames = new List<string>();

                    // Taking one timestamp up front makes all twelve offsets relative to the same
                    // instant, so the labels cannot straddle a month change partway through the
                    // list. The current month is decided by UTC, not by the server's local clock.
                    var today = DateTime.UtcNow;
                    this.monthNames = new List<string>();
                    // Offsets run from -11 up to 0 so the list is oldest first; changing their
                    // order would change which label sits beside each value in GraphValues.
                    this.monthNames.Add(GetMonthName(today, -11));
                    this.monthNames.Add(GetMonthName(today, -10));
                    this.monthNames.Add(GetMonthName(today, -9));
                    this.monthNames.Add(GetMonthName(today, -8));
                    this.monthNames.Add(GetMonthName(today, -7));
                    this.monthNames.Add(GetMonthName(today, -6));
                    this.monthNames.Add(GetMonthName(today, -5));
                    this.monthNames.Add(GetMonthName(today, -4));
                    this.monthNames.Add(GetMonthName(today, -3));
                    this.monthNames.Add(GetMonthName(today, -2));
                    this.monthNames.Add(GetMonthName(today, -1));
                    this.monthNames.Add(GetMonthName(today, 0));
                }

                // ToArray copies the cached list, so a caller that changes the returned array
                // leaves the cached labels untouched.
                return this.monthNames.ToArray();
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Label cache for GraphNames; it stays null until that property is first read and is then
        /// kept for the lifetime of the instance.
        /// </summary>
        private List<string> monthNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportMonthExpenditure"/> class.
        /// </summary>
        public SlQvReportMonthExpenditure()
        {
            return;
        }

        /// <summary>
        /// Presets the report's company and department scope on Target, and either value may be
        /// null. C# runs the base parameterless constructor first, so these assignments rely on
        /// that constructor having created Target.
        /// </summary>
        public SlQvReportMonthExpenditure(int? companyId, int? departmentId)
        {
            this.Target.CompanyId = companyId;
            this.Target.DepartmentId = departmentId;

            return;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportMonthExpenditure"/> class.
        /// </summary>
        /// <param name="qvReport">The report query object.</param>
        public SlQvReportMonthExpenditure(QvReportMonthExpenditure qvReport)
            : base(qvReport)
        {
            return;
        }

        /// <summary>
        /// Implicit cast from <see cref="SlQvReportMonthExpenditure"/> to <see cref="QvReportMonthExpenditure"/>.
        /// </summary>
        /// <param name="slQvReport">The service layer entity.</param>
        public static implicit operator QvReportMonthExpenditure(SlQvReportMonthExpenditure slQvReport)
        {
            // Unwraps to the same Target object the wrapper holds; a null wrapper converts to null
            // instead of throwing.
            return slQvReport == null ? null : slQvReport.Target;
        }

        /// <summary>
        /// Implicit cast from <see cref="QvReportMonthExpenditure"/> to <see cref="SlQvReportMonthExpenditure"/>.
        /// </summary>
        /// <param name="qvReport">The business layer entity.</param>
        public static implicit operator SlQvReportMonthExpenditure(QvReportMonthExpenditure qvReport)
        {
            // Wraps through the constructor that hands the query object to the base class. Each
            // conversion creates a new wrapper, and null stays null.
            return qvReport == null ? null : new SlQvReportMonthExpenditure(qvReport);
        }

        /// <summary>
        /// Shifts the date by monthsChange months and formats it as a two-digit month, a slash and
        /// the year. For example, a date in July of year Y with monthsChange -8 gives "11/"
        /// followed by Y-1.
        /// </summary>
        private static string GetMonthName(DateTime date, int monthsChange)
        {
            var changedDate = date;
            // A zero offset skips AddMonths; the label would be the same either way, because only
            // Month and Year are read afterwards.
            if (monthsChange != 0)
            {
                // AddMonths carries the change across year boundaries and clamps the day to the
                // target month's length, so the 31st of May minus one month lands on the 30th of
                // April. Only month and year are used below, so the clamping never changes the
                // label.
                changedDate = changedDate.AddMonths(monthsChange);
            }

            var monthYearFormat = "{0}/{1}";
            // The switch supplies the zero-padded month text, while the year is passed to
            // string.Format with no format specifier.
            switch (changedDate.Month)
            {
                case 1:
                    return string.Format(monthYearFormat, "01", changedDate.Year);
                case 2:
                    return string.Format(monthYearFormat, "02", changedDate.Year);
                case 3:
                    return string.Format(monthYearFormat, "03", changedDate.Year);
                case 4:
                    return string.Format(monthYearFormat, "04", changedDate.Year);
                case 5:
                    return string.Format(monthYearFormat, "05", changedDate.Year);
                case 6:
                    return string.Format(monthYearFormat, "06", changedDate.Year);
                case 7:
                    return string.Format(monthYearFormat, "07", changedDate.Year);
                case 8:
                    return string.Format(monthYearFormat, "08", changedDate.Year);
                case 9:
                    return string.Format(monthYearFormat, "09", changedDate.Year);
                case 10:
                    return string.Format(monthYearFormat, "10", changedDate.Year);
                case 11:
                    return string.Format(monthYearFormat, "11", changedDate.Year);
                case 12:
                    return string.Format(monthYearFormat, "12", changedDate.Year);
                default:
                    return string.Empty;
            }
        }
    }
}
