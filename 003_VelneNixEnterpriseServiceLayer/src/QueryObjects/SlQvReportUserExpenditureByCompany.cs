/*
 * Adapts one row of the per-company user expenditure report for display and export, with every
 * property reading from the wrapped Target that the base SlObject holds. Raw numbers and the
 * financial-year date are marked [Invisible]. Paired string properties format them through
 * ConvertToFormatedNumberAtViewPage or the configured CSV date format. Twelve monthly display
 * columns carry DynamicMonthDisplayName offsets from 0 down to -11, and two list properties
 * repackage the months and the periodic limit as twelve-element series for JSON. Implicit
 * conversions let callers pass either the wrapper or the underlying row, with null mapping to null
 * in both directions.
 */
using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using System.Collections.Generic;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The attribute ties this wrapper to the ReportUserExpenditureByCompanyCsv report entity type.
    /// The class keeps no state beyond the inherited Target, so each getter reads the current value
    /// of that object rather than a copy taken at construction.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ReportUserExpenditureByCompanyCsv)]
    public class SlQvReportUserExpenditureByCompany : SlObject<QvReportUserExpenditureByCompany>
    {
        /// <summary>
        /// Id carries [Invisible] like the raw numeric values further down. The unmarked string
        /// properties that follow return Target's values unchanged, whatever they hold.
        /// </summary>
        [Invisible] public int Id { get { return Target.Id; } }
        public string Email { get { return Target.Email; } }
        public string FirstName { get { return Target.FirstName; } }
        public string LastName { get { return Target.LastName; } }
        public string RoleName { get { return Target.RoleName; } }
        public string DepartmentName { get { return Target.DepartmentName; } }
        public string DepartmentCode { get { return Target.DepartmentCode; } }
        public string DepartmentLocation { get { return Target.DepartmentLocation; } }
        public string CompanyName { get { return Target.CompanyName; } }
        public string CompanyCode { get { return Target.CompanyCode; } }
        public string CompanyPhone { get { return Target.CompanyPhone; } }
        public string CompanyEmail { get { return Target.CompanyEmail; } }

        /// <summary>
        /// The nullable date is exposed raw here and turned into text by the next property.
        /// </summary>
        [Invisible] public DateTime? StartOfCompanyFinancialYear { get { return Target.StartOfCompanyFinancialYear; } }
        public string StartOfCompanyFinancialYearToString
        {
            get
            {
                // A missing date yields an empty string instead of a formatted one. Otherwise the
                // pattern is looked up from ShConfigurationManager on every read rather than
                // cached in this class.
                if (Target.StartOfCompanyFinancialYear != null)
                    return Target.StartOfCompanyFinancialYear.Value.ToString(
                        ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        [Invisible] public decimal TotalExpenditure { get { return Target.TotalExpenditure; } }

        /// <summary>
        /// MonthlyExpenditure01 through 12 each hold one month. In the display columns below, 01 is
        /// paired with CurrentMonthSubstruction 0 and 12 with -11.
        /// </summary>
        [Invisible] public decimal MonthlyExpenditure01 { get { return Target.MonthlyExpenditure01; } }

        [Invisible] public decimal MonthlyExpenditure02 { get { return Target.MonthlyExpenditure02; } }

        [Invisible] public decimal MonthlyExpenditure03 { get { return Target.MonthlyExpenditure03; } }

        [Invisible] public decimal MonthlyExpenditure04 { get { return Target.MonthlyExpenditure04; } }

        [Invisible] public decimal MonthlyExpenditure05 { get { return Target.MonthlyExpenditure05; } }

        [Invisible] public decimal MonthlyExpenditure06 { get { return Target.MonthlyExpenditure06; } }

        [Invisible] public decimal MonthlyExpenditure07 { get { return Target.MonthlyExpenditure07; } }

        [Invisible] public decimal MonthlyExpenditure08 { get { return Target.MonthlyExpenditure08; } }

        [Invisible] public decimal MonthlyExpenditure09 { get { return Target.MonthlyExpenditure09; } }

        [Invisible] public decimal MonthlyExpenditure10 { get { return Target.MonthlyExpenditure10; } }

        [Invisible] public decimal MonthlyExpenditure11 { get { return Target.MonthlyExpenditure11; } }

        [Invisible] public decimal MonthlyExpenditure12 { get { return Target.MonthlyExpenditure12; } }

        /// <summary>
        /// The three limits are nullable, and their ToString counterparts pass the nullable value
        /// straight to ConvertToFormatedNumberAtViewPage, so a null limit is rendered however that
        /// extension treats null.
        /// </summary>
        [Invisible] public decimal? Limit { get { return Target.Limit; } }

        [Invisible] public decimal? PeriodicLimit { get { return Target.PeriodicLimit; } }

        [Invisible] public decimal? TransactionLimit { get { return Target.TransactionLimit; } }

        public string TotalExpenditureToString { get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// The CurrentMonthSubstruction value, not the number in the property name, is what pairs a
        /// column with a month offset. Keep the two in step when editing: 01 with 0, 02 with -1,
        /// and so on down to 12 with -11.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString { get { return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString { get { return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString { get { return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString { get { return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString { get { return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString { get { return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString { get { return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString { get { return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString { get { return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString { get { return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString { get { return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString { get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); } }

        public string LimitToString { get { return Target.Limit.ConvertToFormatedNumberAtViewPage(); } }

        public string PeriodicLimitToString { get { return Target.PeriodicLimit.ConvertToFormatedNumberAtViewPage(); } }

        public string TransactionLimitToString { get { return Target.TransactionLimit.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// The series runs from MonthlyExpenditure12 down to 01, so index 0 holds the value paired
        /// with offset -11 and index 11 the value paired with offset 0. For example, 12 = 5 and 01
        /// = 9 give a list that starts with 5 and ends with 9.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // Each value is turned into text by ConvertToFormatedNumber and read back by
                // decimal.Parse, which uses the current culture's number format. If that text does
                // not parse under the culture, the getter throws FormatException.
                var monthlyExpenditureList = new List<decimal>();
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                monthlyExpenditureList.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));

                return monthlyExpenditureList;
            }
        }

        /// <summary>
        /// Builds twelve copies of PeriodicLimit so that the list lines up index for index with
        /// MonthlyExpendituresForJson. A null PeriodicLimit gives twelve nulls; a limit of 100
        /// gives twelve entries, each equal to the parsed formatted text of 100.
        /// </summary>
        [Invisible]
        public List<decimal?> MonthlyLimitesForJson
        {
            get
            {
                var monthlyLimitesList = new List<decimal?>();
                // PeriodicLimit is read and reformatted on every one of the twelve passes. Limit
                // and TransactionLimit play no part in this series.
                for (int i = 0; i < 12; i++)
                    monthlyLimitesList.Add(PeriodicLimit == null ? (decimal?)null : decimal.Parse(PeriodicLimit.Value.ConvertToFormatedNumber()));

                return monthlyLimitesList;
            }
        }
        #region Life Cycle

        /// <summary>
        /// No Target is assigned in this constructor's body. Since every property dereferences
        /// Target, the getters rely on whatever the base class provides.
        /// </summary>
        public SlQvReportUserExpenditureByCompany()
        {
        }
        /// <summary>
        /// Hands the row to the base constructor, and all properties read through it from then on.
        /// </summary>
        public SlQvReportUserExpenditureByCompany(QvReportUserExpenditureByCompany qvReportUserExpenditureByCompany) : base(qvReportUserExpenditureByCompany) { }
        #endregion
        #region Conversions

        /// <summary>
        /// Unwraps to the underlying row. A null wrapper returns null instead of being dereferenced
        /// for Target.
        /// </summary>
        public static implicit operator QvReportUserExpenditureByCompany(SlQvReportUserExpenditureByCompany slQvReportUserExpenditureByCompany)
        {
            return slQvReportUserExpenditureByCompany == null ? null : slQvReportUserExpenditureByCompany.Target;
        }

        /// <summary>
        /// Creates a new wrapper on each conversion, so converting the same row twice gives two
        /// distinct instances over one Target; null stays null.
        /// </summary>
        public static implicit operator SlQvReportUserExpenditureByCompany(QvReportUserExpenditureByCompany qvReportUserExpenditureByCompany)
        {
            return qvReportUserExpenditureByCompany == null ? null : new SlQvReportUserExpenditureByCompany(qvReportUserExpenditureByCompany);
        }

        #endregion
    }
}
