/*
 * Wraps one row of the item expenditure report query as a read-only view. It exposes the item
 * fields, a total, and twelve monthly expenditure and twelve monthly invoiced amounts, each read
 * from the wrapped object on every access. GraphLabel and GraphValue combine the key and value
 * columns named in the class-level report attribute. The ToString properties carry month-offset
 * attributes for display, where column 01 has offset 0 and column 12 has offset -11. The two JSON
 * lists return the monthly amounts in reverse column order as decimals. Implicit conversions map
 * between wrapper and query object, with null mapping to null.
 */
using System;
using System.Collections.Generic;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The key columns ItemName and ItemMake and the value column TotalExpenditure match what
    /// GraphLabel and GraphValue below build, so renaming any of those properties must also update
    /// this attribute.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ReportItemExpenditure)]
    [ReportGraphKeyAndValueColumns(new[] { "ItemName", "ItemMake" }, new[] { "TotalExpenditure" })]
    public class SlQvReportItemExpenditure : SlObject<QvReportItemExpenditure>
    {
        #region Attributes

        [Invisible]
        public Int32 ItemId
        {
            get { return Target.ItemId; }
        }

        // Combines name and make into one label. If both are null or empty, the result is
        // String.Empty. If only the make is missing, the result is just the name. Otherwise both
        // are shown, so "Chair" with make "X200" gives "Chair (X200)".
        [GraphLabel]
        public String GraphLabel
        {
            get
            {
                if (String.IsNullOrEmpty(ItemMake) && String.IsNullOrEmpty(ItemName))
                {
                    return String.Empty;
                }

                if (String.IsNullOrEmpty(ItemMake))
                {
                    return ItemName;
                }

                // Also reached when the name is empty but the make is set, which gives " (X200)"
                // with a leading space.
                return $"{ItemName} ({ItemMake})";
            }
        }

        // Produces the same string as TotalExpenditureToString, both derived from
        // Target.TotalExpenditure.
        [GraphValue]
        public String GraphValue
        {
            get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        public String ItemName
        {
            get { return Target.ItemName; }
        }

        public String CategoryName
        {
            get { return Target.CategoryName; }
        }

        public String CategoryCode
        {
            get { return Target.CategoryCode; }
        }

        // Raw total behind both GraphValue and TotalExpenditureToString.
        [Invisible]
        public Decimal TotalExpenditure
        {
            get { return Target.TotalExpenditure; }
        }

        // First of twelve raw monthly expenditure columns; the month each represents is given by
        // the offset on its ToString counterpart, 0 for 01 down to -11 for 12.
        [Invisible]
        public Decimal MonthlyExpenditure01
        {
            get { return Target.MonthlyExpenditure01; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure02
        {
            get { return Target.MonthlyExpenditure02; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure03
        {
            get { return Target.MonthlyExpenditure03; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure04
        {
            get { return Target.MonthlyExpenditure04; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure05
        {
            get { return Target.MonthlyExpenditure05; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure06
        {
            get { return Target.MonthlyExpenditure06; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure07
        {
            get { return Target.MonthlyExpenditure07; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure08
        {
            get { return Target.MonthlyExpenditure08; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure09
        {
            get { return Target.MonthlyExpenditure09; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure10
        {
            get { return Target.MonthlyExpenditure10; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure11
        {
            get { return Target.MonthlyExpenditure11; }
        }

        [Invisible]
        public Decimal MonthlyExpenditure12
        {
            get { return Target.MonthlyExpenditure12; }
        }

        // First of twelve raw monthly invoiced columns. They have no ToString counterparts here
        // and reach output only through MonthlyInvoicedForJson.
        [Invisible]
        public Decimal MonthlyInvoiced01
        {
            get { return Target.MonthlyInvoiced01; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced02
        {
            get { return Target.MonthlyInvoiced02; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced03
        {
            get { return Target.MonthlyInvoiced03; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced04
        {
            get { return Target.MonthlyInvoiced04; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced05
        {
            get { return Target.MonthlyInvoiced05; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced06
        {
            get { return Target.MonthlyInvoiced06; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced07
        {
            get { return Target.MonthlyInvoiced07; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced08
        {
            get { return Target.MonthlyInvoiced08; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced09
        {
            get { return Target.MonthlyInvoiced09; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced10
        {
            get { return Target.MonthlyInvoiced10; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced11
        {
            get { return Target.MonthlyInvoiced11; }
        }

        [Invisible]
        public Decimal MonthlyInvoiced12
        {
            get { return Target.MonthlyInvoiced12; }
        }

        public String ItemMake
        {
            get { return Target.ItemMake; }
        }

        #endregion

        #region ToStringProperties

        // Formats the raw total for display each time it is read; nothing is stored.
        public String TotalExpenditureToString
        {
            get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        // The offsets step down by one per column, from 0 here to -11 at
        // MonthlyExpenditure12ToString. Adding or reordering columns means keeping this sequence
        // in step with the numeric suffixes.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public String MonthlyExpenditure01ToString
        {
            get { return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public String MonthlyExpenditure02ToString
        {
            get { return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public String MonthlyExpenditure03ToString
        {
            get { return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public String MonthlyExpenditure04ToString
        {
            get { return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public String MonthlyExpenditure05ToString
        {
            get { return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public String MonthlyExpenditure06ToString
        {
            get { return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public String MonthlyExpenditure07ToString
        {
            get { return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public String MonthlyExpenditure08ToString
        {
            get { return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public String MonthlyExpenditure09ToString
        {
            get { return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public String MonthlyExpenditure10ToString
        {
            get { return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public String MonthlyExpenditure11ToString
        {
            get { return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); }
        }

        // Last column, carrying the largest offset, -11.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public String MonthlyExpenditure12ToString
        {
            get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); }
        }

        #endregion

        #region Json Format

        // Builds a new 12-element list on every read, in the reverse of the column numbering.
        // Index 0 holds MonthlyExpenditure12 (offset -11) and index 11 holds MonthlyExpenditure01
        // (offset 0).
        [Invisible]
        public List<Decimal> MonthlyExpendituresForJson
        {
            get
            {
                var expenditures = new List<Decimal>();

                // Each value goes through ConvertToFormatedNumber and back through Decimal.Parse.
                // The list therefore carries whatever that formatting produces, not the raw stored
                // decimal. Decimal.Parse uses the current culture, so the formatted text must
                // parse under it or a FormatException is thrown.
                expenditures.Add(Decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));

                return expenditures;
            }
        }

        // Same construction and reversed order as MonthlyExpendituresForJson, applied to the
        // invoiced columns, so the index positions of the two lists line up month for month.
        [Invisible]
        public List<Decimal> MonthlyInvoicedForJson
        {
            get
            {
                var expenditures = new List<Decimal>();

                // The same format-then-parse round trip as above, with the same current-culture
                // parsing rule.
                expenditures.Add(Decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber()));
                expenditures.Add(Decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber()));

                return expenditures;
            }
        }

        #endregion

        #region Constructors

        // Creates the wrapper without a target; property reads rely on Target being set by the
        // base class.
        public SlQvReportItemExpenditure() { }

        public SlQvReportItemExpenditure(QvReportItemExpenditure qvReportItemExpenditure) : base(qvReportItemExpenditure) { }

        #endregion

        #region Implicit Conversions

        // Unwraps to the query object; a null wrapper gives null.
        public static implicit operator QvReportItemExpenditure(SlQvReportItemExpenditure slQvReportItemExpenditure)
        {
            return slQvReportItemExpenditure == null ? null : slQvReportItemExpenditure.Target;
        }

        // Creates a fresh wrapper per conversion; a null source gives null rather than a wrapper
        // around null.
        public static implicit operator SlQvReportItemExpenditure(QvReportItemExpenditure qvReportItemExpenditure)
        {
            return qvReportItemExpenditure == null ? null : new SlQvReportItemExpenditure(qvReportItemExpenditure);
        }

        #endregion
    }
}
