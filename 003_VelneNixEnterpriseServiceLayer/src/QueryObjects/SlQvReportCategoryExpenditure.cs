/*
 * Wraps one row of a category expenditure report view and exposes its category name, code, total,
 * and twelve monthly expenditure and invoiced amounts. Raw decimals are marked Invisible.
 * Formatted text counterparts exist for the total and for the expenditure slots, and each slot is
 * tagged with a month offset through DynamicMonthDisplayName. GraphLabel and GraphValue pair the
 * category Code with its formatted TotalExpenditure, matching the column names given to
 * ReportGraphKeyAndValueColumns. Two list properties return the monthly figures as decimals for
 * JSON: expenditures run from slot 01 to 12, and invoiced amounts from 12 down to 01. The implicit
 * operators convert between wrapper and view row, with null mapping to null.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using Common.Infrastructure;
    using Common.Infrastructure.ReportAttributes;
    using static BusinessLayer.Objects.Report;
    using BusinessLayer.QueryObjects;
    using Shared.BusinessLayer.Entities.Metadata;
    using Shared.ServiceLayer.Base;
    using System.Collections.Generic;
    using Shared.WebCommon.Extensions;


    /// <summary>
    /// The graph attribute names its key and value columns by string, so these strings must be kept
    /// in step with the Code and TotalExpenditure property names when either is renamed.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.CategoryExpenditureView)]
    [ReportGraphKeyAndValueColumns(new[] { "Code" }, new[] { "TotalExpenditure" })]
    public class SlQvReportCategoryExpenditure: SlObject<QvReportCategoryExpenditure>
    {
        #region Id + Identificadores

        [Invisible]
        public int Id { get { return Target.Id; } }

        #endregion

        #region Metodos

        [GraphLabel]
        public string GraphLabel
        {
            // Reads through the Code property, so the graph label and the key column always carry
            // the same value.
            get { return Code; }
        }

        [GraphValue]
        public string GraphValue
        {
            // Formats TotalExpenditure with the view-page formatter, producing the same text as
            // TotalExpenditureToString.
            get { return TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        #endregion

        #region Labels

        
        public string Name { get { return Target.Name; } }

        public string Code { get { return Target.Code; } }

        [Invisible]
        public decimal TotalExpenditure { get { return Target.TotalExpenditure; } }

        // Slot numbers are positions rather than calendar months: the ToString attributes below
        // give slot 01 offset 0 and lower the offset by one for each later slot.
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

        // The invoiced slots have no formatted ToString counterparts and reach callers only raw or
        // through MonthlyInvoicedForJson.
        [Invisible]
        public decimal MonthlyInvoiced01 { get { return Target.MonthlyInvoiced01; } }

        [Invisible]
        public decimal MonthlyInvoiced02 { get { return Target.MonthlyInvoiced02; } }

        [Invisible]
        public decimal MonthlyInvoiced03 { get { return Target.MonthlyInvoiced03; } }

        [Invisible]
        public decimal MonthlyInvoiced04 { get { return Target.MonthlyInvoiced04; } }

        [Invisible]
        public decimal MonthlyInvoiced05 { get { return Target.MonthlyInvoiced05; } }

        [Invisible]
        public decimal MonthlyInvoiced06 { get { return Target.MonthlyInvoiced06; } }

        [Invisible]
        public decimal MonthlyInvoiced07 { get { return Target.MonthlyInvoiced07; } }

        [Invisible]
        public decimal MonthlyInvoiced08 { get { return Target.MonthlyInvoiced08; } }

        [Invisible]
        public decimal MonthlyInvoiced09 { get { return Target.MonthlyInvoiced09; } }

        [Invisible]
        public decimal MonthlyInvoiced10 { get { return Target.MonthlyInvoiced10; } }

        [Invisible]
        public decimal MonthlyInvoiced11 { get { return Target.MonthlyInvoiced11; } }

        [Invisible]
        public decimal MonthlyInvoiced12 { get { return Target.MonthlyInvoiced12; } }
        
        // CompanyCode is exposed only raw and marked Invisible, with no formatted counterpart.
        [Invisible]
        public string CompanyCode { get { return Target.CompanyCode; } }

        #endregion

        #region Labels format and sub format

        public string TotalExpenditureToString { get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }
        
        // Slot NN carries CurrentMonthSubstruction = -(NN - 1): slot 01 gets 0, slot 05 gets -4,
        // and slot 12 gets -11. Keep this pattern when adding or reordering slots.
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

        // The last slot carries offset -11, the furthest from slot 01.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString { get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); } }

        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // Builds a new list on every read, so callers can change it without affecting the
                // wrapper. It always holds twelve entries, with index 0 being slot 01 and index 11
                // being slot 12.
                List<decimal> expenditures = new List<decimal>();

                // Each amount is turned into text by ConvertToFormatedNumber and then parsed back
                // with decimal.Parse, which uses the current culture. The list therefore holds the
                // values as that formatter renders them, and any formatted string the culture
                // cannot parse raises FormatException.
                expenditures.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                expenditures.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));

                // Returns exactly twelve decimals, in the same order as the
                // MonthlyExpenditureNNToString columns.
                return expenditures;
            }
        }

        [Invisible]
        public List<decimal> MonthlyInvoicedForJson
        {
            get
            {
                // Holds twelve entries in the opposite order to MonthlyExpendituresForJson: index
                // 0 is slot 12 and index 11 is slot 01. Matching indexes in the two lists
                // therefore refer to different slots.
                List<decimal> invoices = new List<decimal>();

                // Uses the same text round trip through ConvertToFormatedNumber and decimal.Parse
                // as the expenditure list, so the same culture and FormatException rules apply.
                invoices.Add(decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber()));
                invoices.Add(decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber()));

                // A fresh list is returned on each read, always with twelve entries.
                return invoices;
            }
        }


        #endregion

        #region Constructors

        // Adds nothing beyond the base parameterless constructor.
        public SlQvReportCategoryExpenditure()
        {

        }

        // Passes the view row to the base, which supplies the Target that every getter, including
        // the graph and JSON properties, reads.
        public SlQvReportCategoryExpenditure(QvReportCategoryExpenditure qvReportCategoryExpenditure) : base(qvReportCategoryExpenditure)
        {

        }

        #endregion

        #region Cast Operators

        /// <summary>
        ///     Cast SlQvReportCategoryExpenditure object to QvReportCategoryExpenditure
        /// </summary>
        /// <param name="slQvReportCategoryExpenditure">
        ///     The SL Category Expenditure.
        /// </param>
        /// <returns>
        ///     The wrapped query view object.
        /// </returns>
        public static implicit operator QvReportCategoryExpenditure(SlQvReportCategoryExpenditure slQvReportCategoryExpenditure)
        {
            // A null wrapper converts to null through the null-conditional access instead of
            // throwing.
            return slQvReportCategoryExpenditure?.Target;
        }

        public static implicit operator SlQvReportCategoryExpenditure(QvReportCategoryExpenditure qvReportCategoryExpenditure)
        {
            // The cast on null gives the conditional a type. Each non-null conversion creates a
            // new wrapper, so two conversions of one row give distinct objects.
            return qvReportCategoryExpenditure == null
                ? (SlQvReportCategoryExpenditure)null
                : new SlQvReportCategoryExpenditure(qvReportCategoryExpenditure);
        }

        #endregion
    }
}
