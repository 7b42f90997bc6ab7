/*
 * Maps a row of the ChargeTo table and offers create, update and archive operations that check the
 * current user's permissions first. An instance gets either an id, which makes Load go by primary
 * key, or a Filter with arguments, kept in filter and args until Load turns them into a named
 * lookup with parameters. Create and Update then check that no other charge-to in the same company
 * has the same name, and only then save inside a transaction context. Account and DeliveryLocation
 * are built lazily from their ids. Attributes exists only while the type's attribute container is
 * active.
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
    /// A charge-to code that order lines are booked against.
    /// </summary>
    [Table("ChargeTo")]
    public class ChargeTo : IntegrationBase, ISinglePrimaryKeyEntity, IAttributeContainer, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Names of the lookups that Load passes to the inherited loader; each pairs with one
        /// Filter member and the fixed parameter names used in Load.
        /// </summary>
        private const string SINGLE_FILTER = "Single";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";
        private const string BY_NAME_AND_COMPANY_FILTER = "ByNameAndCompany";

        #endregion

        #region Fields

        /// <summary>
        /// Primary key, zero until it is given or loaded; Load switches on it, and a non-zero id
        /// means the filter is never consulted.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        private Account account;
        [Column("AccountId")]
        private int accountId;
        private ShAttributeCollection attributes;
        [Column("CompanyId")]
        private int? companyId;
        [VirtualColumn("CompanyName")]
        private string companyName;
        private DeliveryLocation deliveryLocation;
        [VirtualColumn("DeliveryLocationGuid")]
        private Guid? deliveryLocationGuid;
        [Column("DeliveryLocationId")]
        private int? deliveryLocationId;
        [VirtualColumn("DeliveryLocationName")]
        private string deliveryLocationName;
        [Column("Description")]
        private string description;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        [VirtualColumn("SpendThisPeriod")]
        private decimal spendThisPeriod;
        [VirtualColumn("TotalSpend")]
        private decimal totalSpend;
        /// <summary>
        /// The lookup and its arguments kept from the filter constructor until Load runs; they play
        /// no part once id is non-zero.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public ChargeTo()
        {
        }

        public ChargeTo(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Because of params, callers pass the lookup values directly; with none, args is an empty
        /// array rather than null, which Filter.Single requires.
        /// </summary>
        public ChargeTo(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Both Guid constructors only record a filter and its arguments; nothing is read until
        /// Load is called.
        /// </summary>
        public ChargeTo(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        public ChargeTo(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Id has no setter; it changes only through the id constructor or loading.
        /// </summary>
        public int Id => id;

        public Account Account
        {
            get
            {
                // Built from the id on first read and cached; an id of 0 means no account, so the
                // getter returns null.
                if (account == null && accountId != 0)
                {
                    account = new Account(accountId);
                }

                return account;
            }
            set
            {
                // Keeps the id in step with the object; assigning null resets the id to 0, so the
                // getter then returns null instead of rebuilding one.
                accountId = value?.Id ?? 0;
                account = value;
            }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // The null-conditional makes this a no-op while the container is inactive and
            // Attributes is null.
            Attributes?.Load(loadValues);
        }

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
        /// Looked up again on every access by the runtime type's full name, so a subclass would get
        /// its own container rather than ChargeTo's.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public DeliveryLocation DeliveryLocation
        {
            get
            {
                // Unlike Account, the id is nullable here: both null and 0 mean no delivery
                // location.
                if (deliveryLocation == null && deliveryLocationId.HasValue && deliveryLocationId.Value != 0)
                {
                    deliveryLocation = new DeliveryLocation(deliveryLocationId.Value);
                }

                return deliveryLocation;
            }
            set
            {
                // Null clears the id to null rather than to 0, matching the nullable field.
                deliveryLocationId = value?.Id;
                deliveryLocation = value;
            }
        }

        /// <summary>
        /// Read-only, and the DeliveryLocation setter does not change it, so it can disagree with a
        /// newly assigned location until the object is loaded again.
        /// </summary>
        public Guid? DeliveryLocationGuid => deliveryLocationGuid;

        public int? DeliveryLocationId
        {
            get { return deliveryLocationId; }
            set { deliveryLocationId = value; }
        }

        public string DeliveryLocationName
        {
            get { return deliveryLocationName; }
            set { deliveryLocationName = value; }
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

        /// <summary>
        /// The spend figures have only getters, so nothing in this class changes them once the
        /// object is populated.
        /// </summary>
        public decimal SpendThisPeriod => spendThisPeriod;

        public decimal TotalSpend => totalSpend;

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                // The inherited Load handles the primary-key case, and any filter given to the
                // constructor is ignored.
                return base.Load();
            }

            switch (filter)
            {
                case Filter.Single:
                    // Each case checks the argument count first and throws
                    // WRONG_NUMBER_OF_PARAMETERS on a mismatch, before any lookup runs.
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(SINGLE_FILTER);
                case Filter.ByExternalReference:
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Expects the integration type, the external reference id and the external
                    // foreign key, in that order; the entity type is fixed to ChargeTo here.
                    return Load(BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]), new KeyValuePair<string, object>(FILTER_ENTITY_OBJECT_TYPE, EntityType.ChargeTo), new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]), new KeyValuePair<string, object>(FILTER_BY_EXTERNAL_FOREIGN_KEY, args[2]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
                case Filter.ByNameAndCompany:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // args[1] is the company id; CheckUniqueness passes a nullable int, so a
                    // charge-to without a company searches with a null company.
                    return Load(BY_NAME_AND_COMPANY_FILTER, new KeyValuePair<string, object>("Name", args[0]), new KeyValuePair<string, object>("CompanyId", args[1]));
            }

            // Reached only for a value outside the enum, and reports that nothing was loaded.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The permission check comes first, so a user without delete rights gets NoPermissions
            // and the object's flags are left untouched.
            if (!((User)User.CurrentUser).HasDeletePermissionForChargeTo)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Archiving updates the row with both flags and an Archive audit action instead of
            // removing it.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // Commits only when Update reports success; a false result rolls back with the edit
            // error message, and an exception does the same and is also logged.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Update() here resolves to the inherited parameterless overload, not to
                    // Update(out ...) below.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForChargeTo)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Runs after the permission check and before the transaction, so a duplicate name
            // returns NameNotUnique without opening one.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Save rather than Update writes the new record, and its failure reports the
                    // add error message instead of the edit one.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForChargeTo)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Archive skips this check, but an edit runs it again because the name or the company
            // may have changed.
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
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // Example: creating Marketing for company 5 while row 12 already has that name and
            // company loads row 12; 12 differs from this object's Id of 0, so the result is
            // NameNotUnique. Editing row 12 itself finds row 12 and passes.
            var sameName = new ChargeTo(Filter.ByNameAndCompany, Name, CompanyId);
            if (sameName.Load() && sameName.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ChargeTo_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// The only charge-to code, for installations that keep a single one.
        /// </summary>
        public static ChargeTo SingleChargeTo
        {
            get
            {
                // Filter.Single with no arguments. The result of Load is discarded, so callers get
                // the object whether or not a row was found.
                var chargeTo = new ChargeTo(Filter.Single);
                chargeTo.Load();
                return chargeTo;
            }
        }

        #endregion

        public enum Filter
        {
            Single,
            ByExternalReference,
            ByGuid,
            ByGuidAndCompanyGuid,
            ByNameAndCompany
        }

        /// <summary>
        /// Returned by Create, Update and Archive, along with the localized messages in the out
        /// list.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success
        }
    }
}
