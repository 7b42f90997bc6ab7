/*
 * Holds one staged user row of a data import, mapped to the ImpUser table, and offers two ways to
 * act on it. Update writes edited staging fields back inside a transaction context after CanUpdate
 * passes. Import passes the row's Id and the acting user's id to the table's Import load. It
 * counts as a success only when that load succeeds and leaves ErrorMessage empty. Limits are kept
 * as strings and the department code and name come from virtual columns, so nothing here parses
 * them. Both methods return a ValidationResult and fill a new message list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A staged user row of a data import; Import applies it.
    /// </summary>
    [Table("ImpUser")]
    public class ImpUser : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Name passed to Load in Import to pick the table's Import procedure instead of a plain
        /// load by key.
        /// </summary>
        private const string IMPORT = "Import";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Comment")]
        private string comment;
        [Column("CompanyCode")]
        private string companyCode;
        /// <summary>
        /// A virtual column read next to DepartmentId, which is the mapped column; setting this
        /// string does not change DepartmentId.
        /// </summary>
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        [Column("DepartmentId")]
        private int departmentId;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [Column("Email")]
        private string email;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("FirstName")]
        private string firstName;
        /// <summary>
        /// Group is a string and GroupId an int; they are separate fields and neither setter
        /// updates the other.
        /// </summary>
        [Column("Group")]
        private string group;
        [Column("GroupId")]
        private int groupId;
        [Column("ImpAction")]
        private string impAction;
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;
        [Column("LastName")]
        private string lastName;
        [Column("Location")]
        private string location;
        /// <summary>
        /// The three limits are strings, so non-numeric text can be staged; nothing in this class
        /// converts them.
        /// </summary>
        [Column("LowerLimit")]
        private string lowerLimit;
        [Column("PeriodicLimit")]
        private string periodicLimit;
        [Column("Phone")]
        private string phone;
        [Column("TransactionLimit")]
        private string transactionLimit;

        #endregion

        #region Constructors

        public ImpUser()
        {
        }

        public ImpUser(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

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

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        public string ImpAction
        {
            get { return impAction; }
            set { impAction = value; }
        }

        public bool IsValid => isValid;

        public bool IsValidated
        {
            get { return isValidated; }
            set { isValidated = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        public string LowerLimit
        {
            get { return lowerLimit; }
            set { lowerLimit = value; }
        }

        public string PeriodicLimit
        {
            get { return periodicLimit; }
            set { periodicLimit = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        public string TransactionLimit
        {
            get { return transactionLimit; }
            set { transactionLimit = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Applies this staged row through the table's Import procedure, which creates or updates
        /// the user and writes back the row's result; an error message on the row means the row
        /// was not applied.
        /// </summary>
        public ValidationResult Import(out List<string> validationMessages, int currentUserId)
        {
            validationMessages = new List<string>();

            // The check uses the current user's add-user right, not CanUpdate as Update does. A
            // refused caller gets NoPermissions before anything is loaded.
            if (!((User)User.CurrentUser).HasAddPermissionForUser)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Unlike Update, Import opens no transaction context.
            try
            {
                // Both conditions must hold: Load must return true and ErrorMessage must be empty
                // after the load. For example, a load that returns true but leaves ErrorMessage
                // set to a message gives Error, and that message reaches the caller.
                if (Load(IMPORT, new KeyValuePair<string, object>("Id", Id), new KeyValuePair<string, object>("CurrentUserId", currentUserId)) && string.IsNullOrEmpty(ErrorMessage))
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and falls through to the shared error path; ErrorMessage
                // then holds whatever it held before the failed call.
                StaticProxy.Logger.Log(ex);
            }

            // A row message wins over the generic one. A null or empty ErrorMessage gives the
            // localized User_ImportError_Message; otherwise the row's own text is passed to the
            // caller.
            validationMessages.Add(string.IsNullOrEmpty(ErrorMessage) ? StaticProxy.Local.GetString("Admin", "User_ImportError_Message") : ErrorMessage);
            return ValidationResult.Error;
        }

        /// <summary>
        /// Follows the same pattern as the other staged rows. It creates a new message list, checks
        /// CanUpdate first and runs the base Update in a transaction context. On false or on an
        /// exception it rolls back and adds the EditError message; only the exception is logged.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpUser_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpUser_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpUser_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Declaration order gives NoPermissions 0, Error 1 and Success 2; both Import and Update
        /// return this enum.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
