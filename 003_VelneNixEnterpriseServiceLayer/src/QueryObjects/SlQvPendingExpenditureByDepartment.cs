/*
 * Wraps a per-department pending expenditure row, tagged with the PendingExpenditureByDepartment
 * report entity type. It exposes the department id, name and code, the company code and the
 * pending amount as read-write pass-throughs to Target. The row is built empty or around an
 * existing query object, and the implicit operators convert between the two types, mapping null to
 * null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    [EntityRelatedTo(ReportEntityType.PendingExpenditureByDepartment)]
    public class SlQvPendingExpenditureByDepartment : SlObject<QvPendingExpenditureByDepartment>
    {
        #region Properties

        public int DepartmentId
        {
            get => Target.DepartmentId;
            set => Target.DepartmentId = value;
        }

        public string DepartmentName
        {
            get => Target.DepartmentName;
            set => Target.DepartmentName = value;
        }

        public string DepartmentCode
        {
            get => Target.DepartmentCode;
            set => Target.DepartmentCode = value;
        }

        public string CompanyCode
        {
            get => Target.CompanyCode;
            set => Target.CompanyCode = value;
        }

        /// <summary>
        /// The amount is passed through as stored, with no rounding or formatting.
        /// </summary>
        public decimal PendingExpenditure
        {
            get => Target.PendingExpenditure;
            set => Target.PendingExpenditure = value;
        }
        #endregion

        #region Constructors
        public SlQvPendingExpenditureByDepartment()
        {
        }

        public SlQvPendingExpenditureByDepartment(QvPendingExpenditureByDepartment blObject) : base(blObject)
        {
        }
        #endregion

        #region Operators

        /// <summary>
        /// A null wrapper converts to null instead of reaching Target.
        /// </summary>
        public static implicit operator QvPendingExpenditureByDepartment(SlQvPendingExpenditureByDepartment slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        /// <summary>
        /// Each conversion creates a new wrapper around the same query object.
        /// </summary>
        public static implicit operator SlQvPendingExpenditureByDepartment(QvPendingExpenditureByDepartment blObject)
        {
            return blObject == null ? null : new SlQvPendingExpenditureByDepartment(blObject);
        }


        #endregion
    }
}
