/*
 * Wraps a QvReportLocationExpenditure row so the service and view layers can read its location,
 * total and twelve monthly expenditure and invoiced amounts through Target, which the base
 * SlObject holds. The raw decimal figures are marked [Invisible], and formatted string versions
 * are built from them, each month column carrying a CurrentMonthSubstruction offset. Two list
 * properties reorder the monthly figures in reverse for JSON use, rounding each one through the
 * formatter first. Implicit conversions let callers pass either the entity or the wrapper, and
 * null maps to null in both directions.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Adds no state of its own: every property is computed from Target on each read, so values
    /// reflect the wrapped entity at the moment of access rather than a snapshot taken at
    /// construction.
    /// </summary>
    public class SlQvReportLocationExpenditure
        : SlObject<QvReportLocationExpenditure>
    {
        #region Properties

        /// <summary>
        /// The id and the raw amounts are [Invisible], while LocationName and the ToString
        /// properties below carry no such marker.
        /// </summary>
        [Invisible]
        public int LocationId => Target.LocationId;

        public string LocationName => Target.LocationName;

        [Invisible]
        public decimal TotalExpenditure => Target.TotalExpenditure;

        /// <summary>
        /// The twelve expenditure columns are numbered 01 to 12, and the
        /// DynamicMonthDisplayNameAttribute offsets further down pair 01 with offset 0 and 12 with
        /// offset -11.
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
        /// Invoiced amounts use the same 01 to 12 numbering as expenditure, but only expenditure
        /// gets formatted string properties here; invoiced values surface only through
        /// MonthlyInvoicedForJson.
        /// </summary>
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

        #endregion

        #region Properties (To String)

        /// <summary>
        /// The total has no month attribute, unlike the twelve monthly string properties that
        /// follow.
        /// </summary>
        public string TotalExpenditureToString
            => TotalExpenditure.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Offsets step down by one per column, from 0 on column 01 to -11 on column 12, so the
        /// twelve string columns cover offsets 0 through -11 with no gaps or repeats.
        /// </summary>
        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString
            => MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString
            => MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString
            => MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString
            => MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString
            => MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString
            => MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString
            => MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString
            => MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString
            => MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString
            => MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString
            => MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage();

        [DynamicMonthDisplayNameAttribute(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString
            => MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Index 0 holds MonthlyExpenditure12 (offset -11) and index 11 holds MonthlyExpenditure01
        /// (offset 0), which is the reverse of the column order above. Each value is turned into
        /// text by ConvertToFormatedNumber and read back with decimal.Parse, which uses the current
        /// culture; the formatted text must therefore parse under that culture, or Parse throws
        /// FormatException. A new list is built on every read.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson => new List<decimal>()
        {
            decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber())
        };

        /// <summary>
        /// Uses the same reversed order and format-then-parse round trip as
        /// MonthlyExpendituresForJson, so index i in both lists refers to the same month column.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyInvoicedForJson => new List<decimal>()
        {
            decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber()),
            decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber())
        };

        #endregion

        #region Constructors

        /// <summary>
        /// Passes nothing to the base, so Target is whatever the base default constructor leaves,
        /// and property reads depend on it being set before use.
        /// </summary>
        public SlQvReportLocationExpenditure() { }

        /// <summary>
        /// Hands the entity to the base, which exposes it as Target for every property above.
        /// </summary>
        public SlQvReportLocationExpenditure(QvReportLocationExpenditure qvReportLocationExpenditure)
            : base(qvReportLocationExpenditure) { }

        #endregion

        #region Cast

        /// <summary>
        /// The null-conditional access returns null for a null wrapper instead of throwing.
        /// </summary>
        public static implicit operator QvReportLocationExpenditure(SlQvReportLocationExpenditure slQvReportLocationExpenditure)
            => slQvReportLocationExpenditure?.Target;

        /// <summary>
        /// Builds a fresh wrapper on every conversion, so converting the same entity twice yields
        /// two distinct wrappers around the same Target.
        /// </summary>
        public static implicit operator SlQvReportLocationExpenditure(QvReportLocationExpenditure qvReportLocationExpenditure)
            => qvReportLocationExpenditure == null
                ? null : new SlQvReportLocationExpenditure(qvReportLocationExpenditure);

        #endregion
    }
}
