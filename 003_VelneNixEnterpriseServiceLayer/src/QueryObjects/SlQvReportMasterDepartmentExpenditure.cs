/*
 * Wraps one row of the department-expenditure report for the service layer, exposing department,
 * company and master-department details as read-only properties that read through Target. The
 * money figures are given only as strings from ConvertToFormatedNumberAtViewPage. Nullable values,
 * Level and MasterDepartmentTotalBudget, turn into String.Empty when absent. Two implicit
 * operators convert between wrapper and row, and null maps to null.
 */
using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The class is tied to ReportEntityType.DepartmentExpenditure. Only Id is marked [Invisible],
    /// and every other column here is a string.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.DepartmentExpenditure)]
    public class SlQvReportMasterDepartmentExpenditure : SlObject<QvReportMasterDepartmentExpenditure>
    {
        [Invisible]
        public int Id { get { return Target.Id; } }

        public string Name { get { return Target.Name; } }

        public string Location { get { return Target.Location; } }

        public string Code { get { return Target.Code; } }

        public string CompanyName { get { return Target.CompanyName; } }

        public string CompanyCode { get { return Target.CompanyCode; } }

        public string CompanyPhone { get { return Target.CompanyPhone; } }

        public string CompanyEmail { get { return Target.CompanyEmail; } }

        public string MasterDepartmentName { get { return Target.MasterDepartmentName; } }

        public string MasterDepartmentCode { get { return Target.MasterDepartmentCode; } }

        /// <summary>
        /// A Level with no value gives String.Empty, not "0". For example, Level 2 gives "2".
        /// </summary>
        public string LevelToString { get { return Target.Level.HasValue ? Target.Level.Value.ToString() : String.Empty; } }

        public string DepartmentTotalExpenditureToString { get { return Target.DepartmentTotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        public string MasterDepartmentTotalExpenditureToString { get { return Target.MasterDepartmentTotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// When the master department has no budget, the column is String.Empty rather than a
        /// formatted zero.
        /// </summary>
        public string MasterDepartmentTotalBudget { get { return Target.MasterDepartmentTotalBudget.HasValue ? Target.MasterDepartmentTotalBudget.ConvertToFormatedNumberAtViewPage() : String.Empty; } }

        /// <summary>
        /// The remaining budget is worked out on each read from two Target values, not stored.
        /// </summary>
        public string MasterDepartmentTotalBudgetRemaining
        {
            get
            {
                // It is the budget minus MasterDepartmentTotalExpenditure. For example, a budget
                // of 1000 and an expenditure of 1250 give -250 before formatting. With no budget
                // the result is String.Empty, and the expenditure is not read.
                return Target.MasterDepartmentTotalBudget.HasValue
                           ? (Target.MasterDepartmentTotalBudget.Value - Target.MasterDepartmentTotalExpenditure).ConvertToFormatedNumberAtViewPage()
                           : String.Empty;
            }
        }

        /// <summary>
        /// The monthly columns have no DynamicMonthDisplayName attribute and no raw decimal
        /// counterparts in this class, and each one formats Target's value directly.
        /// </summary>
        public string MonthlyExpenditure01ToString { get { return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure02ToString { get { return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure03ToString { get { return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure04ToString { get { return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure05ToString { get { return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure06ToString { get { return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure07ToString { get { return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure08ToString { get { return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure09ToString { get { return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure10ToString { get { return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure11ToString { get { return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); } }

        public string MonthlyExpenditure12ToString { get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// No row reaches the base class here, so the getters depend on Target being set elsewhere
        /// before use.
        /// </summary>
        public SlQvReportMasterDepartmentExpenditure()
        {
        }
        /// <summary>
        /// The row is handed to the SlObject base constructor, and Target is how the getters reach
        /// it.
        /// </summary>
        public SlQvReportMasterDepartmentExpenditure(QvReportMasterDepartmentExpenditure qvReportDepartmentExpenditure) : base(qvReportDepartmentExpenditure)
        {
        }

        /// <summary>
        /// A null wrapper converts to null. Otherwise the conversion returns the wrapper's Target.
        /// </summary>
        public static implicit operator QvReportMasterDepartmentExpenditure(SlQvReportMasterDepartmentExpenditure slQvReportMasterDepartmentExpenditure)
        {
            return slQvReportMasterDepartmentExpenditure == null
                       ? null
                       : slQvReportMasterDepartmentExpenditure.Target;
        }

        /// <summary>
        /// A null row yields null. Any other row is wrapped in a newly created instance on each
        /// conversion.
        /// </summary>
        public static implicit operator SlQvReportMasterDepartmentExpenditure(QvReportMasterDepartmentExpenditure qvReportMasterDepartmentExpenditure)
        {
            return qvReportMasterDepartmentExpenditure == null ? null : new SlQvReportMasterDepartmentExpenditure(qvReportMasterDepartmentExpenditure);
        }
    }

}
