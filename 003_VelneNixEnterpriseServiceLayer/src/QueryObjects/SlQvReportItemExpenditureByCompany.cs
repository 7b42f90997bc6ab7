/*
 * Wraps one row of the item-expenditure-by-company report for the service layer and exposes its
 * fields as read-only properties that read through the wrapped object, Target. Each column comes
 * in two forms: a raw decimal marked [Invisible] and a string passed through
 * ConvertToFormatedNumberAtViewPage. The twelve monthly string columns carry
 * DynamicMonthDisplayName offsets from 0 down to -11. MonthlyExpendituresForJson puts the twelve
 * raw monthly values into one list in reverse order. Two implicit operators convert between the
 * wrapper and the wrapped row, and a null on either side converts to null.
 */
using System.Collections.Generic;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The class holds no fields of its own: every property reads Target on each access, so a
    /// change to the wrapped row shows through at once. The EntityRelatedTo attribute ties the
    /// class to ReportEntityType.ItemExpenditureByCompany.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ItemExpenditureByCompany)]
    public class SlQvReportItemExpenditureByCompany : SlObject<QvReportItemExpenditureByCompany>
    {
        /// <summary>
        /// The item key stays an int and is marked [Invisible], like the raw decimal columns below,
        /// while the name, code and category columns carry no attribute.
        /// </summary>
        [Invisible]
        public int ItemID { get { return Target.ItemID; } }

        public string ItemName { get { return Target.ItemName; } }

        public string CompanyCode { get { return Target.CompanyCode; } }

        public string CompanyName { get { return Target.CompanyName; } }

        public string CategoryName { get { return Target.CategoryName; } }

        public string CategoryCode { get { return Target.CategoryCode; } }

        /// <summary>
        /// The raw total is kept next to TotalExpenditureToString. The raw monthly values below are
        /// the ones MonthlyExpendituresForJson reads.
        /// </summary>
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
        /// Unlike the monthly string columns, the total has no DynamicMonthDisplayName attribute.
        /// </summary>
        public string TotalExpenditureToString { get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// The offsets follow one pattern: MonthlyExpenditureNN gets CurrentMonthSubstruction
        /// -(NN-1), so 01 gets 0, 05 gets -4 and 12 gets -11. A new month column must keep this
        /// spacing.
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

        /// <summary>
        /// The list is built from MonthlyExpenditure12 down to MonthlyExpenditure01. Index 0 holds
        /// the column with offset -11, and index 11 holds the column with offset 0.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // A new list is built on every read, so callers get a separate list each time.
                var result = new List<decimal>();
                // Each value is turned into a string by ConvertToFormatedNumber and parsed back
                // with decimal.Parse. The list therefore holds whatever that string parses to
                // under the current culture, and decimal.Parse throws FormatException on a string
                // it cannot read.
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
                // The last element added is MonthlyExpenditure01, so the list always has exactly
                // twelve entries and ends on the offset-0 column.
                result.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));

                return result;
            }
        }

        /// <summary>
        /// The parameterless constructor passes no row to the base class, so every getter here
        /// depends on Target being set some other way before it is read.
        /// </summary>
        public SlQvReportItemExpenditureByCompany()
        {
        }
        /// <summary>
        /// The wrapped row goes straight to the SlObject base constructor, which is where Target
        /// comes from.
        /// </summary>
        public SlQvReportItemExpenditureByCompany(QvReportItemExpenditureByCompany qvReportItemExpenditure) : base(qvReportItemExpenditure)
        {
        }

        /// <summary>
        /// A null wrapper converts to null instead of throwing. Any other wrapper hands back its
        /// Target.
        /// </summary>
        public static implicit operator QvReportItemExpenditureByCompany(SlQvReportItemExpenditureByCompany slQvReportItemExpenditureByCompany)
        {
            return slQvReportItemExpenditureByCompany == null
                       ? null
                       : slQvReportItemExpenditureByCompany.Target;
        }

        /// <summary>
        /// A null row converts to a null wrapper. Otherwise each conversion builds a fresh wrapper,
        /// so converting the same row twice gives two different wrapper instances.
        /// </summary>
        public static implicit operator SlQvReportItemExpenditureByCompany(QvReportItemExpenditureByCompany qvReportItemExpenditureByCompany)
        {
            return qvReportItemExpenditureByCompany == null ? null : new SlQvReportItemExpenditureByCompany(qvReportItemExpenditureByCompany);
        }
    }

}
