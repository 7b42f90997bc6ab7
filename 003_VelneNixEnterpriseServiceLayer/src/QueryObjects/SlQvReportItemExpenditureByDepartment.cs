/*
 * Wraps one row of the item-expenditure-by-department report for the service layer, with read-only
 * properties that read through Target. It adds DepartmentName and DepartmentCode and spells the
 * item key ItemId. Each figure is exposed twice: as a raw decimal marked [Invisible] and as a
 * string from ConvertToFormatedNumberAtViewPage. The monthly strings carry DynamicMonthDisplayName
 * offsets 0 to -11. MonthlyExpendituresForJson lists the twelve raw months in reverse order, and
 * two implicit operators convert between wrapper and row, with null mapping to null.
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
    /// EntityRelatedTo links this wrapper to ReportEntityType.ItemExpenditureByDepartment. There is
    /// no state besides what the base class holds, and each getter reads Target afresh.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ItemExpenditureByDepartment)]
    public class SlQvReportItemExpenditureByDepartment : SlObject<QvReportItemExpenditureByDepartment>
    {
        /// <summary>
        /// The item key is spelled ItemId here, matching the name on the wrapped row.
        /// </summary>
        [Invisible]
        public int ItemId { get { return Target.ItemId; } }

        public string ItemName { get { return Target.ItemName; } }

        /// <summary>
        /// The department name and code sit next to CompanyName, so one row carries both the
        /// department and its company.
        /// </summary>
        public string DepartmentName { get { return Target.DepartmentName; } }

        public string DepartmentCode { get { return Target.DepartmentCode; } }

        public string CompanyName { get { return Target.CompanyName; } }

        public string CategoryName { get { return Target.CategoryName; } }

        public string CategoryCode { get { return Target.CategoryCode; } }

        /// <summary>
        /// The raw decimals stay [Invisible] and are what MonthlyExpendituresForJson reads. The
        /// string columns format the same values for display.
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
        /// The total column carries no DynamicMonthDisplayName attribute. Only the twelve monthly
        /// string columns do.
        /// </summary>
        public string TotalExpenditureToString { get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// The offset falls by one per column: MonthlyExpenditureNN uses -(NN-1). For example, 03
        /// gets -2, 10 gets -9 and 12 gets -11.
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
        /// The list runs from MonthlyExpenditure12, with offset -11, at index 0 to
        /// MonthlyExpenditure01, with offset 0, at index 11. A consumer reading it in order sees
        /// the offset-0 month last.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // The list is rebuilt on every get, and nothing is cached between reads.
                var result = new List<decimal>();
                // Each month goes through ConvertToFormatedNumber and then back to decimal with
                // decimal.Parse, which reads the text under the current culture. A string it
                // cannot read throws FormatException and aborts the whole getter.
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
                // MonthlyExpenditure01 is added last, which makes twelve entries in all.
                result.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));

                return result;
            }
        }

        /// <summary>
        /// With no row given, nothing is passed to the base class, so reading any property needs
        /// Target to have been set by other means first.
        /// </summary>
        public SlQvReportItemExpenditureByDepartment()
        {
        }
        /// <summary>
        /// The row is passed to the SlObject base constructor, and the getters reach it through
        /// Target.
        /// </summary>
        public SlQvReportItemExpenditureByDepartment(QvReportItemExpenditureByDepartment qvReportItemExpenditureByDepartment) : base(qvReportItemExpenditureByDepartment)
        {
        }

        /// <summary>
        /// A null wrapper converts to null. A non-null one gives back its Target.
        /// </summary>
        public static implicit operator QvReportItemExpenditureByDepartment(SlQvReportItemExpenditureByDepartment slQvReportItemExpenditureByDepartment)
        {
            return slQvReportItemExpenditureByDepartment == null
                       ? null
                       : slQvReportItemExpenditureByDepartment.Target;
        }

        /// <summary>
        /// A null row becomes a null wrapper. Any other row gets a new wrapper on every conversion,
        /// so no instance is shared between conversions.
        /// </summary>
        public static implicit operator SlQvReportItemExpenditureByDepartment(QvReportItemExpenditureByDepartment qvReportItemExpenditureByDepartment)
        {
            return qvReportItemExpenditureByDepartment == null ? null : new SlQvReportItemExpenditureByDepartment(qvReportItemExpenditureByDepartment);
        }
    }

}
