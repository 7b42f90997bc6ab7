/*
 * Wraps a QvReportCategoryExpenditureByDepartment row as a read-only service-layer object, and
 * every getter reads through the inherited Target on each call, with nothing cached. Each of the
 * twelve monthly decimals appears in three forms: the raw value, text from
 * ConvertToFormatedNumberAtViewPage tagged with a month offset, and one element of a twelve-item
 * list rebuilt by formatting and reparsing. The total has only the raw and text forms. Implicit
 * conversions let callers pass the wrapper and the wrapped row in place of each other, with null
 * mapping to null.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
     /// <summary>
     /// Links this wrapper to ReportEntityType.PurchaseInvoiceCategoryExpenditure. The class holds
     /// no state of its own beyond the Target supplied through SlObject, so every property shows
     /// the wrapped row as it is at the moment of reading.
     /// </summary>
     [EntityRelatedTo(BusinessLayer.Objects.Report.ReportEntityType.PurchaseInvoiceCategoryExpenditure)]
     public class SlQvReportCategoryExpenditureByDepartment : SlObject<QvReportCategoryExpenditureByDepartment>
    {
        #region Properties

        /// <summary>
        /// Expenditure Id
        /// </summary>
        [Invisible]
        public int Id { get { return Target.Id; } }

        /// <summary>
        /// Expenditure Name
        /// </summary>
        public string Name { get { return Target.Name; } }

        /// <summary>
        /// Expenditure Code
        /// </summary>
        public string Code { get { return Target.Code; } }

        /// <summary>
        /// Department Name
        /// </summary>
        public string DepartmentName { get { return Target.DepartmentName; } }

        /// <summary>
        /// Department Code
        /// </summary>
        public string DepartmentCode { get { return Target.DepartmentCode; } }

        /// <summary>
        /// Department Location
        /// </summary>
        public string DepartmentLocation { get { return Target.DepartmentLocation; } }

        /// <summary>
        /// Company Name
        /// </summary>
        public string CompanyName { get { return Target.CompanyName; } }

        /// <summary>
        /// Company Code
        /// </summary>
        public string CompanyCode { get { return Target.CompanyCode; } }

        /// <summary>
        /// Expenditure Value
        /// </summary>
        [Invisible]
        public decimal TotalExpenditure { get { return Target.TotalExpenditure; } }

        /// <summary>
        /// Monthly Expenditure 01
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure01 { get { return Target.MonthlyExpenditure01; } }

        /// <summary>
        /// Monthly Expenditure 02
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure02 { get { return Target.MonthlyExpenditure02; } }

        /// <summary>
        /// Monthly Expenditure 03
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure03 { get { return Target.MonthlyExpenditure03; } }

        /// <summary>
        /// Monthly Expenditure 04
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure04 { get { return Target.MonthlyExpenditure04; } }

        /// <summary>
        /// Monthly Expenditure 05
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure05 { get { return Target.MonthlyExpenditure05; } }

        /// <summary>
        /// Monthly Expenditure 06
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure06 { get { return Target.MonthlyExpenditure06; } }

        /// <summary>
        /// Monthly Expenditure 07
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure07 { get { return Target.MonthlyExpenditure07; } }

        /// <summary>
        /// Monthly Expenditure 08
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure08 { get { return Target.MonthlyExpenditure08; } }

        /// <summary>
        /// Monthly Expenditure 09
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure09 { get { return Target.MonthlyExpenditure09; } }

        /// <summary>
        /// Monthly Expenditure 10
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure10 { get { return Target.MonthlyExpenditure10; } }

        /// <summary>
        /// Monthly Expenditure 11
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure11 { get { return Target.MonthlyExpenditure11; } }

        /// <summary>
        /// Monthly Expenditure 12
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure12 { get { return Target.MonthlyExpenditure12; } }

        /// <summary>
        /// Formats on every read. Unlike the monthly strings, the total carries no month offset
        /// attribute.
        /// </summary>
        public string TotalExpenditureToString { get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Offsets follow the rule that slot N gets 1 - N. Slot 01 is 0, slot 05 is -4 and slot 12
        /// is -11, so the twelve slots cover 0 down to -11 in order. Renumbering a slot means
        /// moving its offset with it.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString { get { return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString { get { return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString { get { return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString { get { return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Slot 05 gives 1 - 5 = -4, keeping the one-step descent from the slots above.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString { get { return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString { get { return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString { get { return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString { get { return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Slot 09 gives 1 - 9 = -8.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString { get { return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString { get { return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString { get { return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Last slot, offset -11. The list built in MonthlyExpendituresForJson uses the same 01 to
        /// 12 order, so index 11 of that list matches this property's underlying value.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString { get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// The getter builds a new list on every read. Callers can change the returned list without
        /// touching the row, and each read repeats all twelve format-and-parse steps.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // Elements are added in slot order, so list index i holds MonthlyExpenditure(i+1).
                // For example, index 0 is slot 01, which pairs with offset 0.
                var monthlyExpendituresForAmCharts = new List<decimal>();

                // Each value is turned into text by ConvertToFormatedNumber and read back with
                // decimal.Parse, which applies the current culture's number rules. The list
                // therefore holds the value as that text shows it, so any rounding done by the
                // formatter carries into the list. The formatter's output must be text that
                // decimal.Parse accepts in that culture, or this getter throws FormatException.
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                // These calls read through the MonthlyExpenditureNN properties rather than Target
                // directly. The result is the same, because those properties only return Target's
                // fields.
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                monthlyExpendituresForAmCharts.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));

                // Always exactly twelve elements, one per slot, with no month skipped.
                return monthlyExpendituresForAmCharts;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Target as SlObject's parameterless constructor sets it. Every getter here reads
        /// Target, so a wrapper built this way needs its Target assigned before any property is
        /// read.
        /// </summary>
        public SlQvReportCategoryExpenditureByDepartment() { }

        /// <summary>
        /// Hands the row to SlObject, and every getter in this class then reads it back as Target.
        /// </summary>
        public SlQvReportCategoryExpenditureByDepartment(QvReportCategoryExpenditureByDepartment qvReportCategoryExpenditure)
            : base(qvReportCategoryExpenditure)
        {
        }

        #endregion

        #region Implicit Conversions

        /// <summary>
        /// Returns the wrapped row itself. The null check makes a null wrapper convert to null
        /// rather than fail on reading Target.
        /// </summary>
        public static implicit operator QvReportCategoryExpenditureByDepartment(SlQvReportCategoryExpenditureByDepartment slQvReportCategoryExpenditure)
        {
            return slQvReportCategoryExpenditure == null ? null : slQvReportCategoryExpenditure.Target;
        }

        /// <summary>
        /// Builds a fresh wrapper on each conversion, so converting the same row twice gives two
        /// distinct wrapper instances. A null row gives null and no wrapper.
        /// </summary>
        public static implicit operator SlQvReportCategoryExpenditureByDepartment(QvReportCategoryExpenditureByDepartment qvReportCategoryExpenditure)
        {
            return qvReportCategoryExpenditure == null ? null : new SlQvReportCategoryExpenditureByDepartment(qvReportCategoryExpenditure);
        }

        #endregion
    }
}
