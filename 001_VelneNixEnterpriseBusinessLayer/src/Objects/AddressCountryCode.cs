/*
 * Maps one AddressCountryCode row and lets callers read it by key or by its alpha-2 code, and then
 * add, edit or archive it. Create, Update and Archive follow the same path. Each checks a
 * permission first and returns NoPermissions with a localized message when the check fails. Each
 * then writes inside a transaction context, commits only when the write returns true, and
 * otherwise rolls back, logs any exception and returns Error with a message from the "Admin"
 * resource group. Results come back as the nested ValidationResult, with the messages in an out
 * list that is always created new.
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
    /// An ISO country code pair (alpha-2 and alpha-3) used on addresses.
    /// </summary>
    [Table("AddressCountryCode")]
    public class AddressCountryCode : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Query name passed to the inherited Load together with the single "Alpha2Code" parameter.
        /// </summary>
        private const string BY_ALPHA2_CODE_FILTER = "ByAlpha2Code";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Alpha2Code")]
        private string alpha2Code;
        [Column("Alpha3Code")]
        private string alpha3Code;
        [Column("CountryCode")]
        private string countryCode;
        [Column("DropDownDisplayName")]
        private string dropDownDisplayName;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Set only by the filter constructor. ByAlpha2Code is the only member, so it is also the
        /// field's default.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public AddressCountryCode()
        {
        }

        public AddressCountryCode(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// For ByAlpha2Code, args holds the one alpha-2 code that Load sends to the query.
        /// </summary>
        public AddressCountryCode(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only: the int constructor is the only code in this class that sets the key.
        /// </summary>
        public int Id => id;

        public string Alpha2Code
        {
            get { return alpha2Code; }
            set { alpha2Code = value; }
        }

        public string Alpha3Code
        {
            get { return alpha3Code; }
            set { alpha3Code = value; }
        }

        public string CountryCode
        {
            get { return countryCode; }
            set { countryCode = value; }
        }

        public string DropDownDisplayName
        {
            get { return dropDownDisplayName; }
            set { dropDownDisplayName = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        /// <summary>
        /// Archive sets this to true and IsActive to false together.
        /// </summary>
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

            // With no id, only the filter decides the lookup; the switch has a single case.
            switch (filter)
            {
                case Filter.ByAlpha2Code:
                    // Exactly one argument is accepted; passing none or two throws before the
                    // query runs.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ALPHA2_CODE_FILTER, new KeyValuePair<string, object>("Alpha2Code", args[0]));
            }

            // Reached only by a filter value that has no case above.
            return false;
        }

        /// <summary>
        /// Soft delete by way of an update: the permission checked is CanUpdate. The row is changed
        /// through Update() rather than removed.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // These flags and the audit action are set on the object before the transaction opens.
            // When permission is refused, control returns earlier and nothing changes.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // The using block disposes the context on every return path, after the commit or
            // rollback.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged, not rethrown. The caller sees only Error and the
                    // edit-error message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Adding is gated by CanInsert, where Archive and Update use CanUpdate.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false return from Save rolls back and reports the add-error message, the
                    // same outcome as an exception.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Same steps as Archive, without changing the flags or the audit action.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "AddressCountryCode_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            ByAlpha2Code
        }

        /// <summary>
        /// Members take 0, 1 and 2 by position, so an unset ValidationResult reads as
        /// NoPermissions, not Success.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
