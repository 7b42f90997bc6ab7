using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using OtpNet;
using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.Extensions;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class User : ShAuditBase, IUser, IGroup
    {
        #region Public Methods
        /// <summary>
        /// Runs the edit checks, then writes the account, attribute values, user row and linked
        /// permission data in one transaction, so any failing step rolls all of them back. The
        /// result tells the caller which check failed, and the list carries the localized messages
        /// to show. Batch callers either copy permissions from the group or skip linked properties,
        /// while single edits save the linked properties taken from this object.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages, bool isBatch = false, bool copyPermissionsFromRole = false)
        {
            validationMessages = new List<string>();
            // The acting user decides the permission check, not the user being edited.
            User currentUser = (User)CurrentUser;

            // Check if the user doesn't exist in the database
            if (!this.Exists)
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NotExists_Message"));

            // Check if user has the right permissions
            if (!currentUser.HasEditPermissionForUser)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Check if the username is unique
            User userWithSameName = new User(this.Username);
            // A match on the same username only counts as a clash when it is a different row;
            // loading this very user back by its own name passes.
            if (userWithSameName.Load() && userWithSameName.Id != this.Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            // Check that admin user is active
            if (this.IsAdmin && !this.IsActive)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CantSetAdminAsInactive_Message"));
                return ValidationResult.NoPermissions;
            }

            // The update runs in its own transaction context, which gives the caller's context back
            // as the current one when it is disposed.
            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // We need the oldObject for the audit trail permissions
                    var oldObject = new User(this.Id);
                    oldObject.LoadAllLinkedUserPermissionData();

                    // Remembers whether the account was inserted, because the creation audit trail
                    // can only be written after the user row is also updated.
                    bool accountCreated = false;

                    // Update account or save the new one if account id is empty
                    if (this.Account.Id == 0)
                    {
                        this.Account.Save();
                        this.AccountId = this.Account.Id;
                        accountCreated = true;
                    }
                    else
                    {
                        // Runs before the account is written, while the stored row still holds the
                        // earlier values.
                        CreateAccountUpdateAuditTrail(validationMessages);
                        this.Account.Update();
                    }

                    // Save Attributes
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute castedAttribute = (ShSlAttribute)attribute;
                        foreach (ShSlAttributeValue attributeValue in castedAttribute.GetValues(false))
                        {
                            ShAttributeValue castedAttributeValue = (ShAttributeValue)attributeValue;

                            // both edit and create attribute values, only there is no delete
                            if (castedAttributeValue.Id == 0)
                                castedAttributeValue.Save();
                            else
                                castedAttributeValue.Update();
                        }
                    }
                    

                    // Calls the base persistence update for the user row itself, not this
                    // validating overload.
                    if (!this.Update())
                    {
                        // We have to roll back because we already updated the account
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    if (accountCreated)
                    {
                        // Create the new account audit trail
                        CreateNewAccountAuditTrail(validationMessages);
                    }

                    // Three cases: batch with copy takes permissions from the group in groupId;
                    // any non-batch call saves the linked properties held on this object; batch
                    // without copy touches neither.
                    if (isBatch && copyPermissionsFromRole)
                    {
                        if (!this.CopyPermissionsFromGroup(this.groupId))
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CopyPermissionsError_Message"));
                            context.Transaction.Rollback();
                            return ValidationResult.Error;
                        }
                    }
                    else if (!isBatch)
                    {
                        if (!this.SaveLinkedProperties(ref validationMessages))
                        {
                            context.Transaction.Rollback();
                            return ValidationResult.Error;
                        }
                    }

                    // Load current permissions
                    this.LoadAllLinkedUserPermissionData();

                    CreateUserPermissionAuditTrail(oldObject, this, validationMessages);

                    context.Transaction.Commit();

                    // A non-batch call never copies from the group above, so this reload only
                    // refreshes the in-memory linked data after commit.
                    if (!isBatch && copyPermissionsFromRole)
                        LoadLinkedData();

                    return ValidationResult.Success;
                }
                catch (Exception x)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(x);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Soft-deletes the user by marking it inactive and deleted and writing that in its own
        /// transaction. Users that still have asset usages, and admins, are refused with
        /// NoPermissions before any write.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User currentUser = (User)CurrentUser;

            // Check if the user doesn't exist in the database
            if (!this.Exists)
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NotExists_Message"));

            // Check if user has the right permissions
            if (!currentUser.HasDeletePermissionForUser)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Load asset usages by this user and check if there are any
            this.UserUsages.Load();
            if (UserUsages.Any())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                    "User_HasAssetUsage_Message"));
                return ValidationResult.NoPermissions;
            }

            // Check that the user is not an admin
            if (this.IsAdmin)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CantArchiveAdmin_Message"));
                return ValidationResult.NoPermissions;
            }

            // Inactive explicitly
            this.IsActive = false;
            this.IsDeleted = true;
            // Archive the user
            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Tags the following update as an archive action rather than a plain edit.
                    this.AuditAction = AuditableAction.Archive;
                    if (!this.Update())
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    context.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception x)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(x);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Clears the locked flag and writes the user row in its own transaction. The gate is the
        /// delete permission, the same one Archive uses, not the edit permission.
        /// </summary>
        public ValidationResult Unlock(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User currentUser = (User)CurrentUser;

            // Check if the user doesn't exist in the database
            if (!this.Exists)
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NotExists_Message"));

            // Check if user has the right permissions
            if (!currentUser.HasDeletePermissionForUser)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Unlock explicitly
            this.IsLocked = false;

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!this.Update())
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    context.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception x)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(x);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts a new account and user in one transaction, then records the creation audit trail
        /// and creates the default notification channels before committing. Only a system user may
        /// call it, and a license seat is needed unless the email ends with one of the two domain
        /// constants.
        /// </summary>
        public ValidationResult CreateAdmin(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Check if the user has permissions
            var currentUser = (User)CurrentUser;
            if (!currentUser.IsSystem)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Both sides are lowercased, so an email with upper-case letters in its domain still
            // matches the constant and skips the license count.
            if (!this.Email.ToLower().EndsWith(OMITTED_PCMAIL_DOMAIN) && !this.Email.ToLower().EndsWith(OMITTED_PLMAIL_DOMAIN))
            {
                //Check for user licenses
                if (GetLicenseUsersLeft() <= 0)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_LicenseLimitReached_Message"));
                    return ValidationResult.LicenseLimitReached;
                }
            }
            

            // Check if the username is unique
            User userWithSameName = new User(this.Username);
            if (userWithSameName.Load() && userWithSameName.Id != this.Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            // Check that admin user is active
            if (this.IsAdmin && !this.IsActive)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CantSetAdminAsInactive_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // New account must be inserted
                    this.Account.Save();

                    // Update account id in this object
                    this.AccountId = this.Account.Id;

                    if (!this.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_AddError_Message"));
                        context.Transaction.Rollback();
                        return ValidationResult.Error;
                    }

                    // Create the new account audit trail
                    this.CreateNewAccountAuditTrail(validationMessages);

                    // Runs inside the same transaction, so a failure here rolls back the user and
                    // account too.
                    CreateDefaultNotificationChannels();

                    context.Transaction.Commit();

                    return ValidationResult.Success;
                }
                catch (Exception x)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_AddError_Message"));
                    StaticProxy.Logger.Log(x);
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Applies the pending changes and the password change in one transaction, and writes an
        /// audit trail that carries the password value as stored before the change. Returns true
        /// only after commit; any exception is logged, rolled back and gives false.
        /// </summary>
        public bool ChangePassword()
        {
            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    ApplyUpdateChanges();

                    // A fresh copy is read from the database before the change, so
                    // userObject.password is the stored value, not the one on this object.
                    var userObject = new User(this.id);
                    userObject.Load();

                    var result = this.ExChangePassword();

                    var auditTrail = new ShAuditTrail(this, string.Empty, userObject.password, AuditableAction.ChangePassword);
                    auditTrail.Save();

                    context.Transaction.Commit();
                    return true;
                }
                catch (Exception x)
                {
                    StaticProxy.Logger.Log(x);
                    context.Transaction.Rollback();
                }
                return false;
            }
        }

        /// <summary>
        /// Records a logout audit entry carrying the key and, only when that save succeeds, clears
        /// the cached session for this username and key. A failed save or an exception leaves the
        /// cache untouched and returns false.
        /// </summary>
        public bool LogOut(string key)
        {
            try
            {
                ShAuditTrail auditTrail = new ShAuditTrail(this, string.Empty, key, AuditableAction.LogOut);
                if (auditTrail.Save())
                {
                    // Runs only after the audit entry is stored.
                    StaticProxy.CacheLogout(this.Username, key, true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }
            
            return false;
        }

        /// <summary>
        /// Looks up an audit entry through the filter on this user's Id and the given token. Any
        /// match gives true, and no match gives false.
        /// </summary>
        public bool IsUserLoggedOutOfSession(string authTokenValue)
        {
            ShAuditTrail auditTrail = new ShAuditTrail(ShAuditTrail.Filter.ByUserAuthToken, new object[] { Id, authTokenValue});

            if (auditTrail.Load())
                return true;

            return false;
        }

        /// <summary>
        /// Builds a semicolon-separated audit text from the account limits and then each department
        /// limit, appends it to LastAuditTrailMessage and saves it as a create entry when auditing
        /// is enabled. Limits are formatted with the configured decimal format.
        /// </summary>
        private void CreateNewAccountAuditTrail(List<string> validationMessages)
        {
            string decimalFormat = ShConfigurationManager.Instance.Formatting.DecimalFormat;
            this.AuditAction = AuditableAction.Create;
            this.AuditMessage = string.Format("{0};",
                StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_Create_Message"));

            // A null limit makes the null-conditional call yield null, which string.Format prints
            // as empty, giving for example "label = [];".
            this.AuditMessage = string.Format("{0}{1}",
                this.AuditMessage,
                string.Format("{0} = [{1}];",
                StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_TransactionLimit_DisplayName"),
                this.Account.TransactionLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));

            this.AuditMessage = string.Format("{0}{1}",
                this.AuditMessage,
                string.Format("{0} = [{1}];",
                StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_PeriodicLimit_DisplayName"),
                this.Account.PeriodicLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));

            this.AuditMessage = string.Format("{0}{1}",
                this.AuditMessage,
                string.Format("{0} = [{1}];",
                StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_LowerLimit_DisplayName"),
                this.Account.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));

            // Each department adds its own header segment followed by its three limit segments, so
            // two departments add eight segments after the three account ones.
            if (this.LimitsByDepartments != null)
            {
                foreach (var limit in this.LimitsByDepartments)
                {
                    // Load Department name
                    limit.Department.Load();

                    this.AuditMessage = string.Format("{0}{1}",
                        this.AuditMessage,
                        string.Format("{0};",
                        string.Format(
                            StaticProxy.Local.GetString("Admin", "UserAccountByDepartmentAuditTrail_Create_Message"),
                             limit.Department.Name)));

                    this.AuditMessage = string.Format("{0}{1}",
                         this.AuditMessage,
                         string.Format("{0} = [{1}];",
                         StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_TransactionLimit_DisplayName"),
                         limit.TransactionLimit.ConvertToFormatedNumberAtViewPage(decimalFormat)));

                    this.AuditMessage = string.Format("{0}{1}",
                        this.AuditMessage,
                        string.Format("{0} = [{1}];",
                        StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_PeriodicLimit_DisplayName"),
                        limit.PeriodicLimit.ConvertToFormatedNumberAtViewPage(decimalFormat)));

                    this.AuditMessage = string.Format("{0}{1}",
                        this.AuditMessage,
                        string.Format("{0} = [{1}];",
                        StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_LowerLimit_DisplayName"),
                        limit.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));
                }
            }

            if (!string.IsNullOrWhiteSpace(this.AuditMessage))
            {
                // Joins with an extra ';' even though each segment already ends with one, so "A;"
                // followed by "B;" becomes "A;;B;".
                if (string.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                {
                    this.LastAuditTrailMessage = this.AuditMessage;
                }
                else
                {
                    this.LastAuditTrailMessage = string.Format("{0};{1}",
                        this.LastAuditTrailMessage,
                        this.AuditMessage);
                }
            }

            if (!string.IsNullOrWhiteSpace(this.AuditMessage))
            {
                ShAuditTrail auditTrail = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);
                // The && short-circuits, so with auditing disabled Save is never called and no
                // message is added; only a failed save adds the warning, and the edit itself is
                // not failed by it.
                if (this.IsAuditTrailEnabled && !auditTrail.Save())
                {
                    validationMessages.Add(StaticProxy.Local.GetString(
                        "Admin", "UserAccountAuditTrail_Error_Message"));
                }
                // Cleared whether or not the entry was saved, so a later audit step on this object
                // starts from an empty message.
                this.AuditMessage = null;
            }
        }
        #endregion

    }
}
