/*
 * Carries one summary row from the source that the Table attribute names as
 * qvExpenditureGraphSummaryRow: a company id, a department id, a department budget and last year's
 * total spending. Callers can set the two ids, but the budget and the total are getters only.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// One row of the expenditure graph.
    /// </summary>
    [Table("qvExpenditureGraphSummaryRow")]
    public class QvExpenditureGraphSummaryRow : VolatileEntity
    {
        #region Fields

        [VirtualColumn("CompanyId")]
        private int? companyId;
        [VirtualColumn("DepartmentBudget")]
        private decimal? departmentBudget;
        [VirtualColumn("DepartmentId")]
        private int? departmentId;
        /// <summary>
        /// The total is a plain decimal and reads 0 when unset, while DepartmentBudget is nullable
        /// and reads null.
        /// </summary>
        [VirtualColumn("TotalExpenditureForLastYear")]
        private decimal totalExpenditureForLastYear;

        #endregion

        #region Constructors

        public QvExpenditureGraphSummaryRow()
        {
        }

        #endregion

        #region Properties

        public int? CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        public decimal? DepartmentBudget => departmentBudget;

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public decimal TotalExpenditureForLastYear => totalExpenditureForLastYear;

        #endregion
    }
}
