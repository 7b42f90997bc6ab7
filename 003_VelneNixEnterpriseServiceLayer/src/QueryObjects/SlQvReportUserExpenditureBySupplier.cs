/*
 * Wraps one row of the user expenditure by supplier report for the service layer, reading every
 * value from Target and adding no state of its own. Raw values such as the amounts, limits, Id and
 * financial year start are marked Invisible, while parallel ToString properties give the same
 * values as formatted strings. Two list properties reshape the twelve monthly amounts and the
 * periodic limit into two twelve-entry series for JSON. Implicit conversions let the report query
 * object and this wrapper stand in for each other, passing null through unchanged.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Ties the wrapper to the UserExpenditureBySupplier report type through EntityRelatedTo.
    /// </summary>
    [EntityRelatedTo(BusinessLayer.Objects.Report.ReportEntityType.UserExpenditureBySupplier)]
    public class SlQvReportUserExpenditureBySupplier : SlObject<QvReportUserExpenditureBySupplier>
    {
        [Invisible]
        public int Id => Target.Id;
        public string Email => Target.Email;
        public string FirstName => Target.FirstName;
        public string LastName => Target.LastName;
        public string SupplierName => Target.SupplierName;
        public string SupplierCode => Target.SupplierCode;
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
        /// <summary>
        /// Gives an empty string when the financial year start is null. Otherwise the date is
        /// formatted with CsvTableDateFormat from ShConfigurationManager.Instance, so this text
        /// changes with that configuration setting.
        /// </summary>
        public string StartOfCompanyFinancialYearToString => Target.StartOfCompanyFinancialYear.HasValue ?
            Target.StartOfCompanyFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        [Invisible]
        public decimal TotalExpenditure => Target.TotalExpenditure;

        /// <summary>
        /// There are twelve raw monthly amounts, numbered 01 to 12. Each has a formatted
        /// counterpart further down, and MonthlyExpendituresForJson reads them in reverse order.
        /// </summary>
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

        /// <summary>
        /// These are the nullable limits. Only PeriodicLimit feeds a JSON series, but all three
        /// have formatted string counterparts.
        /// </summary>
        [Invisible]
        public decimal? Limit => Target.Limit;
        [Invisible]
        public decimal? PeriodicLimit => Target.PeriodicLimit;
        [Invisible]
        public decimal? TransactionLimit => Target.TransactionLimit;

        /// <summary>
        /// The total and column 01 both use offset 0, and each later column lowers the offset by
        /// one, so column 12 carries -11. Keep this pairing when adding or reordering columns.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string TotalExpenditureToString => Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString => Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString => Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString => Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString => Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString => Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString => Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString => Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString => Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString => Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString => Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString => Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString => Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// These pass nullable decimals to ConvertToFormatedNumberAtViewPage, whereas the monthly
        /// columns and the total pass non-null amounts.
        /// </summary>
        public string LimitToString => Target.Limit.ConvertToFormatedNumberAtViewPage();
        public string PeriodicLimitToString => Target.PeriodicLimit.ConvertToFormatedNumberAtViewPage();
        public string TransactionLimitToString => Target.TransactionLimit.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// The getter builds a new list on every read, so each caller gets its own twelve entries.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                List<decimal> monthlyExpendituresForJson = new List<decimal>();

                // The order is reversed: entry 0 is MonthlyExpenditure12 (offset -11) and entry 11
                // is MonthlyExpenditure01 (offset 0). Each amount is formatted with
                // ConvertToFormatedNumber and then parsed back with decimal.Parse under the
                // current culture. The list therefore holds the reformatted value, not the raw
                // one, and a formatted string that the culture cannot parse makes the getter
                // throw.
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                monthlyExpendituresForJson.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));

                return monthlyExpendituresForJson;
            }
        }

        [Invisible]
        public List<decimal?> MonthlyLimitesForJson
        {
            get
            {
                List<decimal?> monthlyLimitsForJson = new List<decimal?>();

                // Repeats the same periodic limit twelve times so this series lines up index by
                // index with MonthlyExpendituresForJson. When PeriodicLimit is null, the result is
                // twelve null entries, not an empty list.
                for (int i = 0; i < 12; i++)
                {
                    monthlyLimitsForJson.Add(PeriodicLimit.HasValue ? decimal.Parse(PeriodicLimit.Value.ConvertToFormatedNumber()) : (decimal?)null);
                }

                return monthlyLimitsForJson;
            }
        }

        public SlQvReportUserExpenditureBySupplier() { }

        public SlQvReportUserExpenditureBySupplier(QvReportUserExpenditureBySupplier QvReportUserExpenditure) : base(QvReportUserExpenditure) { }

        /// <summary>
        /// Unwraps to the underlying report object. A null wrapper yields null instead of throwing.
        /// </summary>
        public static implicit operator QvReportUserExpenditureBySupplier(SlQvReportUserExpenditureBySupplier slQvReportUserExpenditureBySupplier)
        {
            return slQvReportUserExpenditureBySupplier?.Target;
        }

        /// <summary>
        /// Creates a new wrapper on every conversion, and null stays null.
        /// </summary>
        public static implicit operator SlQvReportUserExpenditureBySupplier(QvReportUserExpenditureBySupplier qvReportUserExpenditureBySupplier)
        {
            return qvReportUserExpenditureBySupplier == null ? null : new SlQvReportUserExpenditureBySupplier(qvReportUserExpenditureBySupplier);
        }
    }
}
