/*
 * Wraps one query row of department expenditure by supplier so that report pages can show and
 * chart it. Each raw property reads the wrapped Target on every access, with nothing cached. Many
 * of the raw values carry Invisible and are paired with string properties that format them for
 * display. Twelve monthly expenditure slots and twelve nullable monthly limit slots also feed two
 * JSON lists. Implicit operators convert between the wrapper and the wrapped row in both
 * directions, and both map null to null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Ties this wrapper to the DepartmentExpenditureBySupplier report entity type. Code that works
    /// from that enum value can find this class through the attribute.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.DepartmentExpenditureBySupplier)]
    public class SlQvReportDepartmentExpenditureBySupplier : SlObject<QvReportDepartmentExpenditureBySupplier>
    {
        #region Base Properties

        /// <summary>
        /// Like every raw property here, Id reads straight from Target on each get. A change to the
        /// wrapped row shows up at once and is never held in the wrapper.
        /// </summary>
        [Invisible]
        public int Id { get { return Target.Id; } }

        public string Name { get { return Target.Name; } }

        public string Location { get { return Target.Location; } }

        public string Code { get { return Target.Code; } }

        public string CompanyName { get { return Target.CompanyName; } }

        public string CompanyCode { get { return Target.CompanyCode; } }

        public string CompanyPhone { get { return Target.CompanyPhone; } }

        public string CompanyEmail { get { return Target.CompanyEmail; } }

        /// <summary>
        /// The nullable date is kept apart from its text form below, so that code reading it as a
        /// date still gets the value.
        /// </summary>
        [Invisible]
        public DateTime? StartOfCompanyFinancialYear { get { return Target.StartOfCompanyFinancialYear; } }

        public string StartOfCompanyFinancialYearToString
        {
            // Yields an empty string when the date is missing, never null. Otherwise the date is
            // formatted with the CSV table date pattern from the configuration singleton. The
            // pattern is read on every get, and DateTime.ToString with a format uses the current
            // culture for names and separators.
            get { return StartOfCompanyFinancialYear.HasValue ? StartOfCompanyFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; }
        }

        public string SupplierName { get { return Target.SupplierName; } }

        public string SupplierCode { get { return Target.SupplierCode; } }

        [Invisible]
        public decimal TotalExpenditure { get { return Target.TotalExpenditure; } }

        [Invisible]
        public decimal MonthlyExpenditure01 { get { return Target.MonthlyExpenditure01; } }

        [Invisible]
        public decimal MonthlyExpenditure02 { get { return Target.MonthlyExpenditure02; } }

        [Invisible]
        public decimal MonthlyExpenditure03 { get { return Target.MonthlyExpenditure03; } }

        [Invisible]
        public decimal MonthlyExpenditure04 { get { return Target.MonthlyExpenditure04; } }

        [Invisible]
        public decimal MonthlyExpenditure05 { get { return Target.MonthlyExpenditure05; } }

        [Invisible]
        public decimal MonthlyExpenditure06 { get { return Target.MonthlyExpenditure06; } }

        [Invisible]
        public decimal MonthlyExpenditure07 { get { return Target.MonthlyExpenditure07; } }

        [Invisible]
        public decimal MonthlyExpenditure08 { get { return Target.MonthlyExpenditure08; } }

        [Invisible]
        public decimal MonthlyExpenditure09 { get { return Target.MonthlyExpenditure09; } }

        [Invisible]
        public decimal MonthlyExpenditure10 { get { return Target.MonthlyExpenditure10; } }

        [Invisible]
        public decimal MonthlyExpenditure11 { get { return Target.MonthlyExpenditure11; } }

        [Invisible]
        public decimal MonthlyExpenditure12 { get { return Target.MonthlyExpenditure12; } }

        /// <summary>
        /// Limit is nullable, unlike the expenditure totals, so a row with no limit is kept apart
        /// from a row with a limit of zero.
        /// </summary>
        [Invisible]
        public decimal? Limit { get { return Target.Limit; } }

        #endregion

        #region Calculated Properties

        public string TotalExpenditureToString
        {
            // The formatting is left to the ConvertToFormatedNumberAtViewPage extension. The same
            // call formats every monthly slot and limit, so all of them show alike.
            get { return TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        /// <summary>
        /// Slot N carries the offset -(N-1). The offsets run from 0 for slot 01 down to -11 for
        /// slot 12, so slot 04, for example, carries -3. If you add, remove or reorder slots, keep
        /// this pairing so that each column keeps its month label.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString
        {
            get { return MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString
        {
            get { return MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString
        {
            get { return MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString
        {
            get { return MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString
        {
            get { return MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString
        {
            get { return MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString
        {
            get { return MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString
        {
            get { return MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString
        {
            get { return MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString
        {
            get { return MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString
        {
            get { return MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString
        {
            get { return MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); }
        }

        /// <summary>
        /// This is a plain pass-through from Target, though it sits in the calculated region. Its
        /// text form comes from the property below.
        /// </summary>
        [Invisible]
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType { get { return Target.CurrentFinancialPeriodType; } }

        public string CurrentFinancialPeriodTypeToString
        {
            // Turns the enum into display text through the localization extension, so the label
            // follows the localized resources rather than the enum member name.
            get { return CurrentFinancialPeriodType.ToLocalizedString(); }
        }

        #endregion

        /// <summary>
        /// Monthly limits are nullable, while monthly expenditures are not. A slot with no limit
        /// stays null all the way through to the JSON list.
        /// </summary>
        [Invisible]
        public decimal? MonthlyLimit01 { get { return Target.MonthlyLimit01; } }

        [Invisible]
        public decimal? MonthlyLimit02 { get { return Target.MonthlyLimit02; } }

        [Invisible]
        public decimal? MonthlyLimit03 { get { return Target.MonthlyLimit03; } }

        [Invisible]
        public decimal? MonthlyLimit04 { get { return Target.MonthlyLimit04; } }

        [Invisible]
        public decimal? MonthlyLimit05 { get { return Target.MonthlyLimit05; } }

        [Invisible]
        public decimal? MonthlyLimit06 { get { return Target.MonthlyLimit06; } }

        [Invisible]
        public decimal? MonthlyLimit07 { get { return Target.MonthlyLimit07; } }

        [Invisible]
        public decimal? MonthlyLimit08 { get { return Target.MonthlyLimit08; } }

        [Invisible]
        public decimal? MonthlyLimit09 { get { return Target.MonthlyLimit09; } }

        [Invisible]
        public decimal? MonthlyLimit10 { get { return Target.MonthlyLimit10; } }

        [Invisible]
        public decimal? MonthlyLimit11 { get { return Target.MonthlyLimit11; } }

        [Invisible]
        public decimal? MonthlyLimit12 { get { return Target.MonthlyLimit12; } }

        /// <summary>
        /// Only the limit strings for slots 01 to 03 lack the Invisible attribute. The strings for
        /// slots 04 to 12 carry it.
        /// </summary>
        public string MonthlyLimit01ToString { get { return MonthlyLimit01.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyLimit02ToString { get { return MonthlyLimit02.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyLimit03ToString { get { return MonthlyLimit03.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit04ToString { get { return MonthlyLimit04.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit05ToString { get { return MonthlyLimit05.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit06ToString { get { return MonthlyLimit06.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit07ToString { get { return MonthlyLimit07.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit08ToString { get { return MonthlyLimit08.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit09ToString { get { return MonthlyLimit09.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit10ToString { get { return MonthlyLimit10.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit11ToString { get { return MonthlyLimit11.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public string MonthlyLimit12ToString { get { return MonthlyLimit12.ConvertToFormatedNumberAtViewPage(); } }
        
        /// <summary>
        /// Builds a new list on each get, with exactly twelve entries in slot order 01 to 12.
        /// Callers can change the returned list without affecting the wrapper.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // The list is filled in fixed order, so index i holds slot i+1. Anything reading
                // this list by position depends on that order.
                var monthlyExpenditures = new List<decimal>();

                // Each value goes through ConvertToFormatedNumber and then back through
                // decimal.Parse. The JSON therefore carries the formatted value rather than the
                // raw decimal. decimal.Parse reads the text in the current culture, so the
                // formatted text must parse in that culture, or the getter throws FormatException.
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));

                return monthlyExpenditures;
            }
        }

        /// <summary>
        /// Also builds a new list on each get, always with twelve entries in slot order 01 to 12.
        /// Unlike the expenditure list, its entries can be null.
        /// </summary>
        [Invisible]
        public List<decimal?> MonthlyLimitesForJson
        {
            get
            {
                var monthlyLimites = new List<decimal?>();

                // The HasValue check comes first because formatting needs the underlying decimal,
                // and a missing limit has no text to parse. Missing limits go in as null rather
                // than zero, so a chart can tell "no limit" from "limit of 0". For example, if
                // only MonthlyLimit01 is set, index 0 holds the round-tripped value and the other
                // eleven entries are null.
                monthlyLimites.Add(MonthlyLimit01.HasValue ? decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit02.HasValue ? decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit03.HasValue ? decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit04.HasValue ? decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit05.HasValue ? decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit06.HasValue ? decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit07.HasValue ? decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit08.HasValue ? decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit09.HasValue ? decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit10.HasValue ? decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit11.HasValue ? decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber()) : (decimal?)null);
                monthlyLimites.Add(MonthlyLimit12.HasValue ? decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber()) : (decimal?)null);

                // The returned list holds one entry per slot even when every limit is missing, so
                // its length never depends on the data.
                return monthlyLimites;
            }
        }

        #region Constructors

        /// <summary>
        /// Creates a wrapper without passing a row to the base.
        /// </summary>
        public SlQvReportDepartmentExpenditureBySupplier() { }

        /// <summary>
        /// Hands the query row to the base. The base supplies the Target that every pass-through
        /// property reads.
        /// </summary>
        public SlQvReportDepartmentExpenditureBySupplier(QvReportDepartmentExpenditureBySupplier qvReportDepartmentExpenditureBySupplier) : base(qvReportDepartmentExpenditureBySupplier) { }

        #endregion

        #region Cast Operators

        /// <summary>
        /// Unwraps to the underlying row. A null wrapper gives null instead of throwing, so callers
        /// can pass possibly-null wrappers where the row type is expected.
        /// </summary>
        public static implicit operator QvReportDepartmentExpenditureBySupplier(SlQvReportDepartmentExpenditureBySupplier slQvReportDepartmentExpenditureBySupplier)
        {
            // The wrapped row is returned itself, so any change to it is seen by every wrapper
            // around it.
            return slQvReportDepartmentExpenditureBySupplier == null ? null : slQvReportDepartmentExpenditureBySupplier.Target;
        }

        /// <summary>
        /// Wraps a row, mapping null to null.
        /// </summary>
        public static implicit operator SlQvReportDepartmentExpenditureBySupplier(QvReportDepartmentExpenditureBySupplier qvReportDepartmentExpenditureBySupplier)
        {
            // Builds a new wrapper on every conversion. Two conversions of the same row give two
            // separate wrapper objects that share one Target.
            return qvReportDepartmentExpenditureBySupplier == null ? null : new SlQvReportDepartmentExpenditureBySupplier(qvReportDepartmentExpenditureBySupplier);
        }

        #endregion
    }
}
