/*
 * Holds one row from the source that the Table attribute names as
 * qvPendingExpenditureByDepartment: a department's id, code and name, its company code, and a
 * pending expenditure amount. Unlike the read-only rows beside it, every property here has a
 * setter, so callers can fill in or change any value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// A department's spending on orders not yet received.
    /// </summary>
    [Table("qvPendingExpenditureByDepartment")]
    public class QvPendingExpenditureByDepartment : VolatileEntity
    {
        #region Fields

        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        /// <summary>
        /// DepartmentId and PendingExpenditure are not nullable, so an unfilled row reads 0 for
        /// both. A 0 amount therefore cannot be told apart from an amount that was never set.
        /// </summary>
        [VirtualColumn("DepartmentId")]
        private int departmentId;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("PendingExpenditure")]
        private decimal pendingExpenditure;

        #endregion

        #region Constructors

        public QvPendingExpenditureByDepartment()
        {
        }

        #endregion

        #region Properties

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string DepartmentCode
        {
            get { return departmentCode; }
            set { departmentCode = value; }
        }

        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public decimal PendingExpenditure
        {
            get { return pendingExpenditure; }
            set { pendingExpenditure = value; }
        }

        #endregion
    }
}
