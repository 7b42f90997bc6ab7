/*
 * Holds one department's spending limits for a group, optionally for a single user, as a row of
 * the GroupLimitByDepartment table, and loads, creates, updates and archives it. A row is read
 * either by primary key or through a named filter, where the Filter and arguments given to the
 * constructor decide which base Load overload runs. Department and User are built lazily from
 * their stored ids on first read. Create, Update and Archive check the base insert or update
 * permission, run the base Save or Update inside a transaction context, and report a
 * ValidationResult with localized messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A group's spending limits in one department.
    /// </summary>
    [Table("GroupLimitByDepartment")]
    public class GroupLimitByDepartment : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Filter names that Load() hands to the base Load overload, one per Filter member; the
        /// named parameters sent with them are User and/or Department.
        /// </summary>
        private const string ALL_FILTER = "All";
        private const string ALL_VALID_FILTER = "AllValid";
        private const string VALID_BY_USER_FILTER = "ValidByUser";
        private const string BY_DEPARTMENT_FILTER = "ByDepartment";
        private const string BY_USER_AND_DEPARTMENT_FILTER = "ByUserAndDepartment";

        #endregion

        #region Fields

        /// <summary>
        /// A non-zero value makes Load() read by key and ignore filter and args.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Cache behind the Department property; it has no Column attribute, so only departmentId
        /// is mapped.
        /// </summary>
        private Department department;
        [Column("DepartmentId")]
        private int departmentId;
        [Column("GroupId")]
        private int groupId;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        /// <summary>
        /// Nullable, unlike the periodic and transaction limits, so a row may carry no lower limit.
        /// </summary>
        [Column("LowerLimit")]
        private decimal? lowerLimit;
        [Column("PeriodicLimit")]
        private decimal periodicLimit;
        [Column("TransactionLimit")]
        private decimal transactionLimit;
        /// <summary>
        /// Nullable because a limit need not name a user; the User getter treats both null and 0 as
        /// no user.
        /// </summary>
        [Column("UserId")]
        private int? userId;
        private User user;
        /// <summary>
        /// Set only by the filter constructor and read by Load() when id is 0; neither is mapped to
        /// a column.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves args null, so Load() on this instance needs a non-zero Id first.
        /// </summary>
        public GroupLimitByDepartment()
        {
        }

        public GroupLimitByDepartment(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Prepares a filtered Load(); args are the filter's values in order, so new
        /// GroupLimitByDepartment(Filter.ByUserAndDepartment, 3, 8) makes Load() pass User = 3 and
        /// Department = 8. With no extra values args is an empty array, not null.
        /// </summary>
        public GroupLimitByDepartment(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Creates the Department from departmentId on first read and caches it, returning null
        /// while departmentId is 0. The setter copies the Id (0 for null); setting DepartmentId
        /// later leaves a cached Department unchanged.
        /// </summary>
        public Department Department
        {
            get
            {
                if (department == null && departmentId != 0)
                {
                    department = new Department(departmentId);
                }

                return department;
            }
            set
            {
                departmentId = value?.Id ?? 0;
                department = value;
            }
        }

        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public decimal? LowerLimit
        {
            get { return lowerLimit; }
            set { lowerLimit = value; }
        }

        public decimal PeriodicLimit
        {
            get { return periodicLimit; }
            set { periodicLimit = value; }
        }

        public decimal TransactionLimit
        {
            get { return transactionLimit; }
            set { transactionLimit = value; }
        }

        /// <summary>
        /// Same lazy pattern as Department, except that setting null stores null rather than 0 in
        /// the nullable user id.
        /// </summary>
        public User User
        {
            get
            {
                if (user == null && userId.HasValue && userId.Value != 0)
                {
                    user = new User(userId.Value);
                }

                return user;
            }
            set
            {
                userId = value?.Id;
                user = value;
            }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            // Each case checks the argument count for its filter before calling the base Load; a
            // wrong count throws with the inherited WRONG_NUMBER_OF_PARAMETERS message.
            switch (filter)
            {
                case Filter.All:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(ALL_FILTER);
                case Filter.AllValid:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(ALL_VALID_FILTER);
                case Filter.ValidByUser:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(VALID_BY_USER_FILTER, new KeyValuePair<string, object>("User", args[0]));
                case Filter.ByDepartment:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_DEPARTMENT_FILTER, new KeyValuePair<string, object>("Department", args[0]));
                case Filter.ByUserAndDepartment:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_USER_AND_DEPARTMENT_FILTER, new KeyValuePair<string, object>("User", args[0]), new KeyValuePair<string, object>("Department", args[1]));
            }

            // Reached only for a Filter value outside the five named members, such as a cast
            // integer.
            return false;
        }

        /// <summary>
        /// Soft-deletes the limit by setting IsDeleted, clearing IsActive and marking the audit
        /// action as Archive, then writing the row with Update(), so the row stays in the table.
        /// The flags change on this instance before the write and keep their new values even when
        /// Error is returned.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The permission check runs before any field is touched, so NoPermissions leaves the
            // object as it was.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // A false result or an exception rolls the transaction back; an exception is logged
            // and reported as Error instead of being thrown.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the limit with Save() after a CanInsert check. Success is returned only after
        /// commit; validationMessages is always a new list, empty on Success and holding one
        /// localized message otherwise.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes changed values with the same permission check and transaction handling as
        /// Archive, without touching the flags or the audit action.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "GroupLimitByDepartment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Argument counts Load() expects: All and AllValid take none, ValidByUser and ByDepartment
        /// take one, ByUserAndDepartment takes the user and then the department.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ValidByUser,
            ByDepartment,
            ByUserAndDepartment
        }

        /// <summary>
        /// Only Success means the transaction was committed.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
