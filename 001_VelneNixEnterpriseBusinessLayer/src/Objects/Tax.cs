/*
 * Maps a tax rate row and wraps its loading and its create, update and archive operations with
 * permission checks, a uniqueness check and transactions. An instance built with an id loads by
 * primary key. One built with a Filter and arguments has Load turn them into a named lookup, and
 * the Guid constructors are shortcuts for the two Guid filters. Create and Update first check the
 * current user's permission, then reject a code already used by another tax of the same company,
 * and only then write inside a transaction. That transaction is committed on success and rolled
 * back on a false result or an exception, and custom attributes hang off a lazily built collection
 * tied to the type's container definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A tax rate that lines are charged at.
    /// </summary>
    [Table("Tax")]
    public class Tax : IntegrationBase, ISinglePrimaryKeyEntity, IAttributeContainer, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Lookup names handed to the base Load; each pairs with the Filter member of the same
        /// name.
        /// </summary>
        private const string BY_DEFAULT_FILTER = "ByDefault";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";
        private const string BY_CODE_AND_COMPANY_FILTER = "ByCodeAndCompany";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Built on the first read of Attributes and kept afterwards.
        /// </summary>
        private ShAttributeCollection attributes;
        [Column("Code")]
        private string code;
        /// <summary>
        /// codeCompanyCode and companyCode are virtual columns filled on load; their properties
        /// have no setters.
        /// </summary>
        [VirtualColumn("CodeCompanyCode")]
        private string codeCompanyCode;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [Column("CompanyId")]
        private int? companyId;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [Column("DefaultTax")]
        private bool defaultTax;
        [Column("Description")]
        private string description;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsArchived")]
        private bool isArchived;
        [Column("Label")]
        private string label;
        [Column("Rate")]
        private decimal rate;
        [Column("TaxCodeForSage")]
        private int taxCodeForSage;
        /// <summary>
        /// Set only by the filter constructor and read by Load when id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Tax()
        {
        }

        public Tax(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Stores the lookup for Load, where args must match the expected count: none for
        /// ByDefault, one for ByGuid, two for ByGuidAndCompanyGuid and ByCodeAndCompany, and three
        /// for ByExternalReference.
        /// </summary>
        public Tax(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// For example, new Tax(g) becomes filter ByGuid with args [g], so Load queries ByGuid with
        /// Guid = g.
        /// </summary>
        public Tax(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        public Tax(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    // Once created, the collection is returned on every later read without
                    // checking the container again.
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing while the container is inactive, because Attributes is then null.
            Attributes?.Load(loadValues);
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string CodeCompanyCode => codeCompanyCode;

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

        /// <summary>
        /// Looked up again on each access and keyed by the runtime type's full name, so a subclass
        /// resolves its own container.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public bool DefaultTax
        {
            get { return defaultTax; }
            set { defaultTax = value; }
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

        public bool IsArchived
        {
            get { return isArchived; }
            set { isArchived = value; }
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public decimal Rate
        {
            get { return rate; }
            set { rate = value; }
        }

        public int TaxCodeForSage
        {
            get { return taxCodeForSage; }
            set { taxCodeForSage = value; }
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
                case Filter.ByDefault:
                    // ByDefault takes no arguments; passing any throws.
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_DEFAULT_FILTER);
                case Filter.ByExternalReference:
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The arguments are the integration type, the external reference id and the
                    // foreign key value, in that order; the entity type is always Tax.
                    return Load(BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]), new KeyValuePair<string, object>(FILTER_ENTITY_OBJECT_TYPE, EntityType.Tax), new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]), new KeyValuePair<string, object>(FILTER_BY_EXTERNAL_FOREIGN_KEY, args[2]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
                case Filter.ByCodeAndCompany:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Matches on Code and CompanyId; CheckUniqueness depends on this lookup.
                    return Load(BY_CODE_AND_COMPANY_FILTER, new KeyValuePair<string, object>("Code", args[0]), new KeyValuePair<string, object>("CompanyId", args[1]));
            }

            // Reached only for a filter value without a case; nothing is loaded.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Archiving is gated by the delete permission, not the edit permission.
            if (!((User)User.CurrentUser).HasDeletePermissionForTax)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The flags change on the in-memory object before the write and are not reset if the
            // update fails.
            IsArchived = true;
            IsActive = false;
            // Marks this update for the audit trail as an archive rather than an ordinary edit.
            AuditAction = AuditableAction.Archive;

            // The update runs inside this transaction, which is committed only when Update returns
            // true and rolled back when it returns false or throws.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    // The exception is logged and not rethrown; the caller sees only Error and the
                    // message.
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForTax)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Runs before the transaction opens, so a duplicate code returns NameNotUnique without
            // any write; the message lands in the same out list.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForTax)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The tax's own id is excluded from the check, so an update that keeps the current
            // code passes.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // Looks up any tax with the same code in the same company; a null CompanyId is passed
            // through as the value.
            var sameCode = new Tax(Filter.ByCodeAndCompany, Code, CompanyId);
            // Example: creating a tax (Id 0) with code V1 in company 3 while tax 7 already has
            // that code loads tax 7, and because 7 differs from 0 the result is NameNotUnique;
            // updating tax 7 itself finds 7 and passes.
            if (sameCode.Load() && sameCode.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Tax_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            return ValidationResult.Success;
        }

        #endregion

        public enum Filter
        {
            ByDefault,
            ByExternalReference,
            ByGuid,
            ByGuidAndCompanyGuid,
            ByCodeAndCompany
        }

        /// <summary>
        /// NoPermissions is the first member and so the default value of this enum.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success,
            NameNotUnique
        }
    }
}
