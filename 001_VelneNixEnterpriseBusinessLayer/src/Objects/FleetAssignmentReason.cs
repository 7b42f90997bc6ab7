/*
 * Maps a row of the stockroom.FleetAssignmentReason table and provides two writes that check the
 * current user's permissions: Archive marks the row deleted and updates it, and Create inserts it.
 * Both methods follow the same path. They check the permission, open a transaction context and
 * call the inherited persistence method. They commit on success, or roll back and add a localized
 * message when that method returns false or throws. The messages list is always created, even on
 * success, so callers can read it without a null check.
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
    /// A reason that can be given for assigning or returning a vehicle.
    /// </summary>
    [Table("stockroom.FleetAssignmentReason")]
    public class FleetAssignmentReason : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Id has no setter, so outside this class the key can be set only through the int
        /// constructor.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        [Column("Type")]
        private FleetAssignment.FleetAssignmentType type;

        #endregion

        #region Constructors

        public FleetAssignmentReason()
        {
        }

        /// <summary>
        /// Sets only the key and leaves Name, Type and IsDeleted at their defaults.
        /// </summary>
        public FleetAssignmentReason(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public FleetAssignment.FleetAssignmentType Type
        {
            get { return type; }
            set { type = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Soft delete: the row is kept and IsDeleted is set to true, tagged with the Archive audit
        /// action. Neither value is reset on the failure paths, so after a failed update the object
        /// in memory still reads as archived.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The cast expects the current user to be a User. Any other type throws
            // InvalidCastException here, outside the try block, so no message is added.
            if (!((User)User.CurrentUser).HasDeletePermissionForFleetAssignmentReason)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignmentReason_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            IsDeleted = true;
            AuditAction = AuditableAction.Archive;

            // A false result from Update and a thrown exception both end in a rollback. Only a
            // true result reaches Commit.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignmentReason_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignmentReason_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the current field values through the inherited Save. Name is not checked here,
        /// and neither Archive nor Create returns NameNotUnique.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForFleetAssignmentReason)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignmentReason_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignmentReason_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignmentReason_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Error, NameNotUnique and Success have fixed values 0 to 2. NoPermissions takes the next
        /// value, 3.
        /// </summary>
        public enum ValidationResult
        {
            Error = 0,
            NameNotUnique = 1,
            Success = 2,
            NoPermissions
        }
    }
}
