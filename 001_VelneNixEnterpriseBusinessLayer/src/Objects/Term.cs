/*
 * Maps a payment term row, loads it by id or by a filtered lookup, and wraps its create, update
 * and archive operations. Load prefers the primary key and otherwise turns the Filter and
 * arguments given to the constructor into a named lookup, with the Guid constructors as shortcuts.
 * Create, Update and Archive check the current user's add, edit or delete permission, then write
 * inside a transaction that is committed on success and rolled back on a false result or an
 * exception. No uniqueness check runs before writing. Results come back as a ValidationResult with
 * localized Term_ messages in the out list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Payment terms a supplier is paid on.
    /// </summary>
    [Table("Term")]
    public class Term : IntegrationBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Lookup names passed to the base Load, one for each Filter member of the same name.
        /// </summary>
        private const string BY_VALUE_FILTER = "ByValue";
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// companyCode is filled on load and has no setter; companyName is also a virtual column
        /// but can be set.
        /// </summary>
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [Column("CompanyId")]
        private int? companyId;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [Column("Description")]
        private string description;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        /// <summary>
        /// Archive sets this flag together with IsActive false.
        /// </summary>
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        [Column("Value")]
        private int? value;
        /// <summary>
        /// Set only by the filter constructor and read by Load when id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Term()
        {
        }

        public Term(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// args must match what Load expects: one for ByValue, ByName and ByGuid, two for
        /// ByGuidAndCompanyGuid, and three for ByExternalReference.
        /// </summary>
        public Term(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// new Term(g) becomes filter ByGuid with args [g].
        /// </summary>
        public Term(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        public Term(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string CompanyCode => companyCode;

        public int? CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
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

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int? Value
        {
            get { return value; }
            set { value = value; }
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

            switch (filter)
            {
                case Filter.ByValue:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The single argument is passed to the lookup as Value.
                    return Load(BY_VALUE_FILTER, new KeyValuePair<string, object>("Value", args[0]));
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The single argument is passed to the lookup as Name.
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByExternalReference:
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The arguments are the integration type, the external reference id and the
                    // foreign key value, in that order; the entity type is always Term.
                    return Load(BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]), new KeyValuePair<string, object>(FILTER_ENTITY_OBJECT_TYPE, EntityType.Term), new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]), new KeyValuePair<string, object>(FILTER_BY_EXTERNAL_FOREIGN_KEY, args[2]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The arguments are the term's Guid and then the company's Guid.
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
            }

            // Reached only for a filter value without a case; nothing is loaded.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Archiving is gated by the delete permission.
            if (!((User)User.CurrentUser).HasDeletePermissionForTerm)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The in-memory flags change before the transaction and stay set if the update fails.
            IsDeleted = true;
            IsActive = false;
            // Tags the update as an archive for the audit trail.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Runs inside the transaction, which is committed only when Update returns
                    // true.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    // Logged and not rethrown; the caller receives Error with the edit error
                    // message.
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // No uniqueness check follows this permission check, so duplicate names or values are
            // not rejected here.
            if (!((User)User.CurrentUser).HasAddPermissionForTerm)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        // A false result from Save rolls the transaction back and reports the add
                        // error message.
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Update uses the edit permission, separate from the delete permission that Archive
            // uses.
            if (!((User)User.CurrentUser).HasEditPermissionForTerm)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Rolls back, logs, and returns Error instead of rethrowing.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Term_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            ByValue,
            ByName,
            ByExternalReference,
            ByGuid,
            ByGuidAndCompanyGuid
        }

        /// <summary>
        /// NoPermissions is the first member and so the default value of this enum.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            CodeNotUnique,
            Error,
            Success,
            IsNameValid
        }
    }
}
