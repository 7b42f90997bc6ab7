/*
 * Service-layer wrapper for a business DepartmentAccount that links a department id to an account
 * id. Both ids read and write through Target. It can be made blank, loaded by Id, or wrapped from
 * a business object, and implicit operators convert in both directions, with null mapping to null.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlDepartmentAccount : SlAuditBase<DepartmentAccount>, ISinglePrimaryKeyEntity
    {
        #region Attributes

        public Int32 Id => Target.Id;

        public Int32 DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }

        public Int32 AccountId
        {
            get { return Target.AccountId; }
            set { Target.AccountId = value; }
        }

        #endregion

        #region Life Cycle

        public SlDepartmentAccount()
        {
        }

        public SlDepartmentAccount(Int32 id)
            : base(id)
        {
        }

        protected internal SlDepartmentAccount(DepartmentAccount departmentAccount)
            : base(departmentAccount)
        {
        }

        #endregion

        #region Operators

        public static implicit operator DepartmentAccount(SlDepartmentAccount slDepartmentAccount)
        {
            return slDepartmentAccount == null ? null : slDepartmentAccount.Target;
        }

        /// <summary>
        /// Each conversion of a non-null business object builds a new wrapper around it.
        /// </summary>
        public static implicit operator SlDepartmentAccount(DepartmentAccount departmentAccount)
        {
            return departmentAccount == null ? null : new SlDepartmentAccount(departmentAccount);
        }

        #endregion
    }
}
