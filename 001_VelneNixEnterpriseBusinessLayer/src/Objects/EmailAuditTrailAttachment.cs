/*
 * Maps one row of the table of files attached to sent e-mails, and saves, updates or loads that
 * row. Load reads by primary key when an id is set. Otherwise Filter and Args choose a lookup by
 * the parent e-mail audit trail's id. Save(out) and Update(out) wrap the base persistence calls
 * and turn their outcome into a ValidationResult plus localized messages. They log exceptions
 * rather than rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A file attached to an e-mail the system sent.
    /// </summary>
    [Table("shared.EmailAuditTrailAttachment")]
    public class EmailAuditTrailAttachment : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key. The constructor is the only code here that assigns it, and Id has no
        /// setter. A zero id makes Save(out) insert rather than update, and makes Load use the
        /// lookup path.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Not mapped to a column, like filter. The ByEmailAuditTrail lookup needs exactly one
        /// value, the parent e-mail audit trail's id.
        /// </summary>
        private object[] args;
        [Column("CurrentUserId")]
        private int currentUserId;
        [Column("DocumentId")]
        private int documentId;
        [Column("EmailAuditTrailId")]
        private int emailAuditTrailId;
        [Column("FileName")]
        private string fileName;
        private FilterEnum filter;
        [Column("IsArchived")]
        private bool isArchived;

        #endregion

        #region Constructors

        public EmailAuditTrailAttachment()
        {
        }

        public EmailAuditTrailAttachment(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public object[] Args
        {
            get { return args; }
            set { args = value; }
        }

        public int CurrentUserId
        {
            get { return currentUserId; }
            set { currentUserId = value; }
        }

        public int DocumentId
        {
            get { return documentId; }
            set { documentId = value; }
        }

        public int EmailAuditTrailId
        {
            get { return emailAuditTrailId; }
            set { emailAuditTrailId = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// The lookup Load runs when no id is set; Args holds its values.
        /// </summary>
        public FilterEnum Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public bool IsArchived
        {
            get { return isArchived; }
            set { isArchived = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inserts when Id is zero and updates otherwise. A false result and an exception both end
        /// in the edit-error message and Error; the exception is only logged.
        /// </summary>
        public ValidationResult Save(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                if (Id == 0 ? Save() : Update())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrailAttachment_EditError_Message"));
            return ValidationResult.Error;
        }

        /// <summary>
        /// Rights are checked before any write, so a caller without them gets NoPermissions and the
        /// row is untouched. The update then runs in a transaction that is committed only on a true
        /// result and rolled back on false or on an exception.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrailAttachment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrailAttachment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrailAttachment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Example: with Id 0, Filter ByEmailAuditTrail and Args {12}, the ByEmailAuditTrail lookup
        /// runs with EmailAuditTrailId = 12, while empty or two-value Args throw. ByEmailAuditTrail
        /// is the enum's only member and its default, so a record with id 0 takes the lookup branch
        /// unless Filter holds a value outside the enum. Only such a value reaches the final false.
        /// </summary>
        public override bool Load()
        {
            if (Id != 0)
            {
                return base.Load();
            }

            if (filter == FilterEnum.ByEmailAuditTrail)
            {
                if (args == null || args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                return Load("ByEmailAuditTrail", new KeyValuePair<string, object>("EmailAuditTrailId", args[0]));
            }

            return false;
        }

        #endregion

        public enum FilterEnum
        {
            ByEmailAuditTrail
        }

        /// <summary>
        /// NoPermissions is an alias with the same underlying value as NoPermission, so a
        /// comparison against either matches what Update(out) returns.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
