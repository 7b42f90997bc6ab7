/*
 * Wraps an expenditure summary query row for display, turning its last-year expenditure, its
 * optional department budget and the budget left after that expenditure into formatted strings. A
 * row is built empty, seeded with a company and department id, or wrapped around an existing query
 * object, and the implicit operators let it be passed where either type is expected.
 */
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvExpenditureGraphSummaryRow : SlObject<QvExpenditureGraphSummaryRow>
    {
        #region Private Members

        private decimal TotalExpenditureForLastYear => Target.TotalExpenditureForLastYear;

        private decimal? DepartmentBudget => Target.DepartmentBudget;

        #endregion

        #region Properties

        public string TotalExpenditureForLastYearToString =>
            TotalExpenditureForLastYear.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// A null budget yields an empty string rather than a formatted zero.
        /// </summary>
        public string DepartmentBudgetToString => DepartmentBudget?.ConvertToFormatedNumberAtViewPage() ?? string.Empty;

        public string RemainingDepartmentBudgetToString
        {
            get
            {
                // Without a budget there is no remainder, so an empty string is returned.
                // Overspending is not clamped: a budget of 1000 with 1200 spent formats -200.
                if(Target.DepartmentBudget != null) return (Target.DepartmentBudget.Value - Target.TotalExpenditureForLastYear).ConvertToFormatedNumberAtViewPage();

                return string.Empty;
            }
        }

        #endregion

        #region Constructors

        public SlQvExpenditureGraphSummaryRow()
        {
            
        }

        /// <summary>
        /// Writes the ids straight onto Target, so Target must already exist after the base class's
        /// parameterless construction.
        /// </summary>
        public SlQvExpenditureGraphSummaryRow(int? companyId, int? departmentId)
        {
            Target.CompanyId = companyId;
            Target.DepartmentId = departmentId;
        }

        public SlQvExpenditureGraphSummaryRow(QvExpenditureGraphSummaryRow qvReport)
            : base(qvReport)
        {
        }
        #endregion

        #region Operators

        public static implicit operator QvExpenditureGraphSummaryRow(SlQvExpenditureGraphSummaryRow slQvReport)
        {
            // A null wrapper converts to null instead of reaching Target.
            return slQvReport == null ? null : slQvReport.Target;
        }

        public static implicit operator SlQvExpenditureGraphSummaryRow(QvExpenditureGraphSummaryRow qvReport)
        {
            // Each conversion builds a new wrapper, so two conversions of the same query object
            // never give the same reference.
            return qvReport == null ? null : new SlQvExpenditureGraphSummaryRow(qvReport);
        }
        #endregion
    }
}
