/*
 * Wraps one row of the user expenditure query so that the report for orders by user can show it as
 * columns and as a graph. Raw values such as the decimals and the financial year date carry
 * [Invisible], and most are paired with string versions formatted for the view page. The twelve
 * monthly spend columns get month names from offsets. Three list properties turn the monthly
 * spend, the monthly invoiced amounts and the periodic limit into twelve-point series for JSON.
 * Two implicit conversions let the wrapper and the wrapped row stand in for each other, with null
 * passing through as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The graph attribute names its key and value columns with nameof, so renaming Email or
    /// TotalExpenditure updates these names at compile time.
    /// </summary>
    [EntityRelatedTo(BusinessLayer.Objects.Report.ReportEntityType.OrderReportByUser)]
    [ReportGraphKeyAndValueColumns(new[] { nameof(Email) }, new[] { nameof(TotalExpenditure) })]
    public class SlQvReportUserExpenditure : SlObject<QvReportUserExpenditure>
    {
        #region ReportDataSource Properties
        [Invisible]
        public int Id => Target.Id;
        // The graph label is the user's email, the same column the graph attribute names as the
        // key.
        [GraphLabel]
        public string GraphLabel => Email;

        // GraphValue is the same formatted string as TotalExpenditureToString, so the graph value
        // arrives as display text and not as a number.
        [GraphValue]
        public string GraphValue => TotalExpenditure.ConvertToFormatedNumberAtViewPage();
        public string Email => Target.Email;
        public string FirstName => Target.FirstName;
        public string LastName => Target.LastName;
        public string RoleName => Target.RoleName;
        public string DepartmentName => Target.DepartmentName;
        public string DepartmentCode => Target.DepartmentCode;
        public string DepartmentLocation => Target.DepartmentLocation;
        public string CompanyName => Target.CompanyName;
        public string CompanyCode => Target.CompanyCode;
        public string CompanyPhone => Target.CompanyPhone;
        public string CompanyEmail => Target.CompanyEmail;
        [Invisible]
        public DateTime? StartOfCompanyFinancialYear => Target.StartOfCompanyFinancialYear;
        // A null date gives an empty string. Otherwise the date is formatted with the CSV table
        // date format from the configuration singleton, which is read again on every get.
        public string StartOfCompanyFinancialYearToString => StartOfCompanyFinancialYear.HasValue ? StartOfCompanyFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        [Invisible]
        public decimal TotalExpenditure => Target.TotalExpenditure;
        [Invisible]
        public decimal MonthlyExpenditure01 => Target.MonthlyExpenditure01;
        [Invisible]
        public decimal MonthlyExpenditure02 => Target.MonthlyExpenditure02;
        [Invisible]
        public decimal MonthlyExpenditure03 => Target.MonthlyExpenditure03;
        [Invisible]
        public decimal MonthlyExpenditure04 => Target.MonthlyExpenditure04;
        [Invisible]
        public decimal MonthlyExpenditure05 => Target.MonthlyExpenditure05;
        [Invisible]
        public decimal MonthlyExpenditure06 => Target.MonthlyExpenditure06;
        [Invisible]
        public decimal MonthlyExpenditure07 => Target.MonthlyExpenditure07;
        [Invisible]
        public decimal MonthlyExpenditure08 => Target.MonthlyExpenditure08;
        [Invisible]
        public decimal MonthlyExpenditure09 => Target.MonthlyExpenditure09;
        [Invisible]
        public decimal MonthlyExpenditure10 => Target.MonthlyExpenditure10;
        [Invisible]
        public decimal MonthlyExpenditure11 => Target.MonthlyExpenditure11;
        [Invisible]
        public decimal MonthlyExpenditure12 => Target.MonthlyExpenditure12;
        [Invisible]
        public decimal MonthlyInvoiced01 => Target.MonthlyInvoiced01;
        [Invisible]
        public decimal MonthlyInvoiced02 => Target.MonthlyInvoiced02;
        [Invisible]
        public decimal MonthlyInvoiced03 => Target.MonthlyInvoiced03;
        [Invisible]
        public decimal MonthlyInvoiced04 => Target.MonthlyInvoiced04;
        [Invisible]
        public decimal MonthlyInvoiced05 => Target.MonthlyInvoiced05;
        [Invisible]
        public decimal MonthlyInvoiced06 => Target.MonthlyInvoiced06;
        [Invisible]
        public decimal MonthlyInvoiced07 => Target.MonthlyInvoiced07;
        [Invisible]
        public decimal MonthlyInvoiced08 => Target.MonthlyInvoiced08;
        [Invisible]
        public decimal MonthlyInvoiced09 => Target.MonthlyInvoiced09;
        [Invisible]
        public decimal MonthlyInvoiced10 => Target.MonthlyInvoiced10;
        [Invisible]
        public decimal MonthlyInvoiced11 => Target.MonthlyInvoiced11;
        [Invisible]
        public decimal MonthlyInvoiced12 => Target.MonthlyInvoiced12;
        [Invisible]
        public decimal? Limit => Target.Limit;
        [Invisible]
        public decimal? PeriodicLimit => Target.PeriodicLimit;
        [Invisible]
        public decimal? TransactionLimit => Target.TransactionLimit;

        public string TotalExpenditureToString => TotalExpenditure.ConvertToFormatedNumberAtViewPage();

        // The offsets run from 0 for suffix 01 down to -11 for suffix 12. Each column's month name
        // therefore steps back one month per suffix from the current month.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString => MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString => MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString => MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString => MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString => MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString => MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString => MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString => MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString => MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString => MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString => MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString => MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public string LimitToString => Limit.ConvertToFormatedNumberAtViewPage();
        public string PeriodicLimitToString => PeriodicLimit.ConvertToFormatedNumberAtViewPage();
        public string TransactionLimitToString => TransactionLimit.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                var result = new List<decimal>();
                // Each amount is formatted to text and parsed back, so the JSON value carries
                // whatever rounding ConvertToFormatedNumber applies. decimal.Parse reads with the
                // current culture, so the formatted text must be parseable under it, or the getter
                // throws FormatException.
                result.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
                return result;
            }
        }
        [Invisible]
        public List<decimal> MonthlyInvoicedForJson
        {
            get
            {
                var result = new List<decimal>();
                result.Add(decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber()));
                result.Add(decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber()));
                return result;
            }
        }
        [Invisible]
        public List<decimal?> MonthlyLimitesForJson
        {
            get
            {
                var result = new List<decimal?>();
                for (int i = 0; i < 12; i++)
                {
                    // The limit is formatted and parsed once per iteration. The null check keeps
                    // .Value from being read when there is no limit.
                    result.Add(PeriodicLimit.HasValue ? decimal.Parse(PeriodicLimit.Value.ConvertToFormatedNumber()) : (decimal?)null);
                }
                return result;
            }
        }
        #endregion

        // Both constructors only forward to SlObject. The second one makes the given query row the
        // Target that every property above reads from.
        public SlQvReportUserExpenditure() : base() { }
        public SlQvReportUserExpenditure(QvReportUserExpenditure QvReportUserExpenditure) : base(QvReportUserExpenditure) { }

        // Converting a null wrapper gives null, and converting a null row gives null instead of a
        // wrapper around nothing. Each conversion from a row makes a new wrapper.
        public static implicit operator QvReportUserExpenditure(SlQvReportUserExpenditure slQvReportUserExpenditure) => slQvReportUserExpenditure == null ? null : slQvReportUserExpenditure.Target;
        public static implicit operator SlQvReportUserExpenditure(QvReportUserExpenditure qvReportUserExpenditure) => qvReportUserExpenditure == null ? null : new SlQvReportUserExpenditure(qvReportUserExpenditure);
    }
}
