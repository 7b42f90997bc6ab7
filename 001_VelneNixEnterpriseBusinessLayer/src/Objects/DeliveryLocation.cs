/*
 * Maps a delivery or storage location to its table and wraps its lookups and guarded edits. A new
 * object either gets an id, which Load reads by primary key, or a Filter plus arguments, which are
 * kept until Load turns them into a named query with named parameters. Related objects
 * (attributes, charge-to entries, sections, the managing department) are built on first read and
 * cached in their fields. Create, Update and Archive each check one permission of the current
 * user. Create and Update then check that the name is unique in the company. All three write
 * inside a transaction that is rolled back on a false result or an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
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
    /// A place goods are delivered to or stored at: an address, a warehouse or a stockroom.
    /// </summary>
    [Table("DeliveryLocation")]
    public class DeliveryLocation : IntegrationBase, ISinglePrimaryKeyEntity, IAttributeContainer, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Query names passed to Load, one per Filter member except ByExternalReference, whose
        /// query name BY_EXTERNAL_REFERENCE_FILTER is not one of these.
        /// </summary>
        private const string SINGLE_FILTER = "Single";
        private const string BY_NAME_FILTER = "ByName";
        private const string DEFAULT_STOCK_ROOM_SUPPLY_LOCATION_FILTER = "DefaultStockRoomSupplyLocation";
        private const string BY_DEPARTMENT_LOCATION_USER_FILTER = "ByDepartmentLocationUser";
        private const string BY_COMPANY_FILTER = "ByCompany";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";
        private const string BY_NAME_AND_COMPANY_FILTER = "ByNameAndCompany";

        #endregion

        #region Fields

        /// <summary>
        /// Primary key; while it is 0, Load falls through to the filter lookup instead of reading
        /// by key.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("Address")]
        private string address;
        /// <summary>
        /// No Column attribute: this and the other collection and object fields below are not
        /// columns of the row, and each stays null until its getter builds it or a setter assigns
        /// it.
        /// </summary>
        private ShAttributeCollection attributes;
        private ChargeToCollection chargeToes;
        [Column("Code")]
        private string code;
        [Column("CompanyId")]
        private int? companyId;
        /// <summary>
        /// Marked VirtualColumn rather than Column, like ManagingDepartmentName and the two address
        /// fields below; DeliveryLocationAddress and SupplyLocationAddress have no setter, so
        /// nothing in this class writes them.
        /// </summary>
        [VirtualColumn("CompanyName")]
        private string companyName;
        [Column("CustomAddress")]
        private string customAddress;
        [VirtualColumn("DeliveryLocationAddress")]
        private string deliveryLocationAddress;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDefaultStockRoomSupplyLocation")]
        private bool isDefaultStockRoomSupplyLocation;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("IsStorageLocation")]
        private bool isStorageLocation;
        private LocationSectionCollection locationSections;
        private Department managingDepartment;
        [Column("ManagingDepartmentId")]
        private int? managingDepartmentId;
        [VirtualColumn("ManagingDepartmentName")]
        private string managingDepartmentName;
        [Column("Name")]
        private string name;
        [Column("Phone")]
        private string phone;
        [Column("RequiresOutwardApproval")]
        private bool requiresOutwardApproval;
        [VirtualColumn("SupplyLocationAddress")]
        private string supplyLocationAddress;
        /// <summary>
        /// Stored as the enum's number; a new object holds 0, which no DeliveryLocationType member
        /// names, until Type is set.
        /// </summary>
        [Column("Type")]
        private DeliveryLocation.DeliveryLocationType type;
        [Column("UseSpecialPermission")]
        private bool useSpecialPermission;
        /// <summary>
        /// The lookup chosen by the filter constructor and its arguments; Load reads them only
        /// while id is 0. The Guid constructors fill them too, with the Guid values as args.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public DeliveryLocation()
        {
        }

        public DeliveryLocation(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Builds an unloaded object; the argument count is checked only when Load runs, so a wrong
        /// count surfaces there as an exception rather than here.
        /// </summary>
        public DeliveryLocation(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// The guid field is left at Guid.Empty by this constructor; the value becomes the single
        /// ByGuid argument instead.
        /// </summary>
        public DeliveryLocation(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// Both values become ByGuidAndCompanyGuid arguments in the order guid, companyGuid, which
        /// Load binds to Guid and CompanyGuid.
        /// </summary>
        public DeliveryLocation(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Address
        {
            get { return address; }
            set { address = value; }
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
            // When Attributes is null because the container is inactive, the call does nothing.
            Attributes?.Load(loadValues);
        }

        public ChargeToCollection ChargeToes
        {
            get
            {
                // Only a stored location (Id not 0) gets a collection, built with the filter and
                // Id but not loaded here; for a new one this returns null until a caller assigns
                // one through the setter.
                if (chargeToes == null && Id != 0)
                {
                    chargeToes = new ChargeToCollection(ChargeToCollection.Filter.ByDeliveryLocation, Id);
                }

                return chargeToes;
            }
            set { chargeToes = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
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

        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public string CustomAddress
        {
            get { return customAddress; }
            set { customAddress = value; }
        }

        public string DeliveryLocationAddress => deliveryLocationAddress;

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

        public bool IsDefaultStockRoomSupplyLocation
        {
            get { return isDefaultStockRoomSupplyLocation; }
            set { isDefaultStockRoomSupplyLocation = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public bool IsStorageLocation
        {
            get { return isStorageLocation; }
            set { isStorageLocation = value; }
        }

        /// <summary>
        /// The sections of the location (stored with them, not in a column); read by the caller.
        /// </summary>
        public LocationSectionCollection LocationSections
        {
            // Same rule as ChargeToes in one expression: the cached value if any, else null
            // without caching when Id is 0, else a new by-location collection that is cached.
            get { return locationSections ?? (Id != 0 ? locationSections = new LocationSectionCollection(LocationSectionCollection.Filter.ByLocation, Id) : null); }
            set { locationSections = value; }
        }

        public Department ManagingDepartment
        {
            get
            {
                // Builds a Department holding only the id, without calling Load on it, so its
                // other fields stay unset until the caller loads it; an id of null or 0 gives
                // null.
                if (managingDepartment == null && managingDepartmentId.HasValue && managingDepartmentId.Value != 0)
                {
                    managingDepartment = new Department(managingDepartmentId.Value);
                }

                return managingDepartment;
            }
            set
            {
                // Keeps the id in step with the object; assigning null clears both, so a later id
                // set through ManagingDepartmentId makes the getter build a fresh object.
                managingDepartmentId = value?.Id;
                managingDepartment = value;
            }
        }

        public int? ManagingDepartmentId
        {
            get { return managingDepartmentId; }
            set { managingDepartmentId = value; }
        }

        public string ManagingDepartmentName
        {
            get { return managingDepartmentName; }
            set { managingDepartmentName = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        public bool RequiresOutwardApproval
        {
            get { return requiresOutwardApproval; }
            set { requiresOutwardApproval = value; }
        }

        public string SupplyLocationAddress => supplyLocationAddress;

        public DeliveryLocation.DeliveryLocationType Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool UseSpecialPermission
        {
            get { return useSpecialPermission; }
            set { useSpecialPermission = value; }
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

            // Each case checks the exact argument count, then passes the query name and named
            // parameters. Example: new DeliveryLocation(guid, companyGuid) has filter
            // ByGuidAndCompanyGuid and two args, so it passes the check and loads with Guid = guid
            // and CompanyGuid = companyGuid.
            switch (filter)
            {
                case Filter.Single:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(SINGLE_FILTER);
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.DefaultStockRoomSupplyLocation:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(DEFAULT_STOCK_ROOM_SUPPLY_LOCATION_FILTER, new KeyValuePair<string, object>("DefaultStockRoomSupplyLocation", args[0]));
                case Filter.ByDepartmentLocationUser:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_DEPARTMENT_LOCATION_USER_FILTER, new KeyValuePair<string, object>("DepartmentLocationUser", args[0]));
                case Filter.ByCompany:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_COMPANY_FILTER, new KeyValuePair<string, object>("Company", args[0]));
                case Filter.ByExternalReference:
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Three args in the order integration type, external reference id, foreign
                    // key; the entity type parameter is fixed to DeliveryLocation rather than
                    // taken from args.
                    return Load(BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]), new KeyValuePair<string, object>(FILTER_ENTITY_OBJECT_TYPE, EntityType.DeliveryLocation), new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]), new KeyValuePair<string, object>(FILTER_BY_EXTERNAL_FOREIGN_KEY, args[2]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
                case Filter.ByNameAndCompany:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // CompanyId is passed as given, null included; CheckUniqueness builds its
                    // lookup through this case.
                    return Load(BY_NAME_AND_COMPANY_FILTER, new KeyValuePair<string, object>("Name", args[0]), new KeyValuePair<string, object>("CompanyId", args[1]));
            }

            // A Filter value with no case here loads nothing and reports false.
            return false;
        }

        /// <summary>
        /// Soft-deletes the location: no row is removed, the flags are changed and written with the
        /// base Update. Unlike Create and Update, it skips the uniqueness check.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasDeletePermissionForDelivery)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The flags change on this object before the write and stay changed if the write
            // fails, so the object shows IsDeleted true even when Error is returned.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // Both failure paths roll back before returning Error; an exception is logged and
            // turned into a message rather than thrown to the caller, and the using block disposes
            // the context on every path.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Permission, then name uniqueness, then Save; the first failing step decides the result,
        /// and its message is the only one added.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForDelivery)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Runs before the transaction is opened, so the duplicate check and the insert are
            // separate steps.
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
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Same order as Create, but it checks the edit permission, writes with Update and reports
        /// the edit-error message; the uniqueness check lets this object match itself by Id.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForDelivery)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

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
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Looks up another location with this Name and CompanyId. Example: editing location 7
        /// named Dock A finds location 7 itself, so the Ids match and Success is returned; creating
        /// a new one (Id 0) with the same name and company finds 7, so NameNotUnique is returned.
        /// </summary>
        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // The lookup object has id 0, so its Load goes through the ByNameAndCompany filter.
            var sameName = new DeliveryLocation(Filter.ByNameAndCompany, Name, CompanyId);
            if (sameName.Load() && sameName.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "DeliveryLocation_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Static, so one cached value is shared by every caller in the process.
        /// </summary>
        private static DeliveryLocation defaultStockroomSupplyLocation;

        /// <summary>
        /// The stockroom that supplies requisitions by default; read once and kept until set.
        /// </summary>
        public static DeliveryLocation DefaultStockroomSupplyLocation
        {
            get
            {
                // A failed Load leaves the cache null, so the next read queries again; assigning
                // null through the setter forces the same.
                if (defaultStockroomSupplyLocation == null)
                {
                    var location = new DeliveryLocation(Filter.DefaultStockRoomSupplyLocation);
                    if (location.Load())
                    {
                        defaultStockroomSupplyLocation = location;
                    }
                }

                return defaultStockroomSupplyLocation;
            }
            set { defaultStockroomSupplyLocation = value; }
        }

        /// <summary>
        /// Builds and loads a fresh object on each read without caching it, and returns it even
        /// when Load reports false.
        /// </summary>
        public static DeliveryLocation SingleDeliveryLocation
        {
            get
            {
                var location = new DeliveryLocation(Filter.Single);
                location.Load();
                return location;
            }
        }

        #endregion

        /// <summary>
        /// Stored by number in the Type column; numbering starts at 1.
        /// </summary>
        public enum DeliveryLocationType
        {
            Generic = 1,
            Warehouse = 2,
            StockRoom = 3,
            Locker = 4,
            Parking = 5
        }

        /// <summary>
        /// Single is 0, so an object built without a filter has filter Single; the id constructor
        /// is unaffected because Load takes the primary-key path when id is not 0.
        /// </summary>
        public enum Filter
        {
            Single = 0,
            ByName = 1,
            DefaultStockRoomSupplyLocation = 2,
            ByDepartmentLocationUser = 3,
            ByCompany = 4,
            ByExternalReference = 5,
            ByGuid = 6,
            ByGuidAndCompanyGuid = 7,
            ByNameAndCompany = 8
        }

        /// <summary>
        /// Success is 4, not 0, so callers must test for Success by name; default(ValidationResult)
        /// is NoPermissions.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions = 0,
            NameNotUnique = 1,
            NoManagingDepartment = 2,
            Error = 3,
            Success = 4
        }
    }
}
