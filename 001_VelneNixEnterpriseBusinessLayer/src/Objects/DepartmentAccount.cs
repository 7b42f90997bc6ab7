/*
 * Maps one row pairing a department id with an account id, with auditing inherited from
 * ShAuditBase. Id has no setter, so within this class only the id constructor assigns it.
 * AccountId and DepartmentId are plain settable ints, and nothing here checks that either one
 * exists.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Links a department to one of its budget accounts.
    /// </summary>
    [Table("DepartmentAccount")]
    public class DepartmentAccount : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("AccountId")]
        private int accountId;
        [Column("DepartmentId")]
        private int departmentId;

        #endregion

        #region Constructors

        public DepartmentAccount()
        {
        }

        /// <summary>
        /// Passing 0 leaves the object in the same state as the parameterless constructor, because
        /// 0 is the field's default.
        /// </summary>
        public DepartmentAccount(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        #endregion
    }
}
