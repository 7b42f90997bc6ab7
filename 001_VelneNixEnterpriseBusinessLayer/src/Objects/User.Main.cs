namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Security.Cryptography;
    using OtpNet;
    using VelneNix.Enterprise.BusinessLayer.Base;
    using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.Audit.Metadata;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
    using VelneNix.Shared.BusinessLayer.Enums;
    using PermissionObjectType = Permission.PermissionObjectType;
    using PermissionOperation = Permission.PermissionOperation;
    using PermissionAccessType = Permission.PermissionAccessType;

    /// <summary>
    /// The rest of the user's mapped part: the key and the columns the other parts read, the
    /// constructors and lookups, the linked permissions, limits and accounts, and the permission
    /// checks everything else is built on.
    /// </summary>
    public partial class User
    {
        private const string BY_USERNAME_FILTER_NAME = BY_USERNAME_FILTER;
        private const int RESTORE_CODE_COUNT = 10;
        private const int RESTORE_CODE_LENGTH = 8;

        #region Mapped fields

        [Key]
        [Column("User_Id")]
        private int id;

        [Column("User_OffPhone")]
        [AuditableField(0x5, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string offPhone;

        [Column("User_IsAdmin")]
        [AuditableField(0x9, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private bool isAdmin;

        [Column("User_IsActive")]
        [AuditableField(0xa, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private bool isActive = true;

        [Column("IsDeleted")]
        private bool isDeleted;

        [Column("Guid")]
        private Guid guid = Guid.NewGuid();

        [Column("UseMFA")]
        private bool useMFA;

        [Column("LastLoginProxy")]
        private LoginProxy lastLoginProxy;

        #endregion

        private readonly Filter? filter;
        private ShAttributeCollection attributes;

        #region Constructors

        public User()
        {
        }

        public User(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// A user to be looked up by user name (the e-mail address).
        /// </summary>
        public User(string username)
        {
            this.email = username;
        }

        public User(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public User(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        public User(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        public LoginProxy LastLoginProxy { get { return lastLoginProxy; } set { lastLoginProxy = value; } }

        #region Linked records

        public Department Department
        {
            get
            {
                if (department == null && departmentId.HasValue)
                {
                    department = new Department(departmentId.Value);
                    department.Load();
                }
                return department;
            }
            set { department = value; departmentId = value?.Id; }
        }

        public User Supervisor
        {
            get
            {
                if (supervisor == null && supervisorId.HasValue)
                {
                    supervisor = new User(supervisorId.Value);
                    supervisor.Load();
                }
                return supervisor;
            }
            set { supervisor = value; supervisorId = value?.Id; }
        }

        public UserTitle Title
        {
            get
            {
                if (title == null && titleId.HasValue)
                {
                    title = new UserTitle(titleId.Value);
                    title.Load();
                }
                return title;
            }
            set { title = value; titleId = value?.Id; }
        }

        /// <summary>
        /// The user's budget account, loaded when first read; a new one while the user has none.
        /// </summary>
        public Account Account
        {
            get
            {
                if (account == null)
                {
                    account = new Account(accountId);
                    if (accountId != 0)
                        account.Load();
                }
                return account;
            }
            set { account = value; accountId = value?.Id ?? 0; }
        }

        public UserBccEmailHeader BccRights
        {
            get
            {
                if (bccRigts == null && id != 0)
                {
                    bccRigts = new UserBccEmailHeader(UserBccEmailHeader.Filter.ByUser, id);
                    bccRigts.Load();
                }
                return bccRigts;
            }
            set { bccRigts = value; }
        }

        public UserLimitByDepartmentCollection LimitsByDepartments
        {
            get { return limitsByDepartments ?? (id != 0 ? limitsByDepartments = new UserLimitByDepartmentCollection(UserLimitByDepartmentCollection.Filter.ValidByUser, id) : null); }
            set { limitsByDepartments = value; }
        }

        public AssetUsageCollection UserUsages
        {
            get { return userUsages ?? (id != 0 ? userUsages = new AssetUsageCollection(AssetUsageCollection.Filter.ByUser, id) : null); }
            set { userUsages = value; }
        }

        /// <summary>
        /// The user's permissions and their department, company, category and location subsets,
        /// loaded when first read; a collection assigned through the setter is used as it is.
        /// </summary>
        public UserPermissionCollection UserPermissions
        {
            get
            {
                if (userPermissions == null && id != 0)
                {
                    userPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, id);
                    userPermissions.Load();
                }
                return userPermissions;
            }
            set { userPermissions = value; }
        }

        public UserPermissionDepartmentCollection UserPermissionDepartments
        {
            get
            {
                if (userPermissionDepartments == null && id != 0)
                {
                    userPermissionDepartments = new UserPermissionDepartmentCollection(UserPermissionDepartmentCollection.Filter.ByUser, id);
                    userPermissionDepartments.Load();
                }
                return userPermissionDepartments;
            }
            set { userPermissionDepartments = value; }
        }

        public UserPermissionCompanyCollection UserPermissionCompanies
        {
            get
            {
                if (userPermissionCompanies == null && id != 0)
                {
                    userPermissionCompanies = new UserPermissionCompanyCollection(UserPermissionCompanyCollection.Filter.ByUser, id);
                    userPermissionCompanies.Load();
                }
                return userPermissionCompanies;
            }
            set { userPermissionCompanies = value; }
        }

        public UserPermissionCategoryCollection UserPermissionCategories
        {
            get
            {
                if (userPermissionCategories == null && id != 0)
                {
                    userPermissionCategories = new UserPermissionCategoryCollection(UserPermissionCategoryCollection.Filter.ByUser, id);
                    userPermissionCategories.Load();
                }
                return userPermissionCategories;
            }
            set { userPermissionCategories = value; }
        }

        public UserPermissionLocationCollection UserPermissionLocations
        {
            get
            {
                if (userPermissionLocations == null && id != 0)
                {
                    userPermissionLocations = new UserPermissionLocationCollection(UserPermissionLocationCollection.Filter.ByUser, id);
                    userPermissionLocations.Load();
                }
                return userPermissionLocations;
            }
            set { userPermissionLocations = value; }
        }

        public ShAttributeContainerDefinition ContainerDefinition
        {
            get => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);
        }

        /// <summary>
        /// The user-defined fields; none (an empty collection) when no active container is defined
        /// for the type, as the saves loop over them.
        /// </summary>
        public ShAttributeCollection Attributes
        {
            get { return attributes ?? (attributes = new ShAttributeCollection(this, default(int?))); }
        }

        #endregion

        #region Loading

        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        /// <summary>
        /// A known id wins; otherwise the user name given to the constructor, then the filter.
        /// </summary>
        public override bool Load()
        {
            if (id != 0)
                return base.Load();

            if (filter == null)
            {
                if (string.IsNullOrEmpty(email))
                    return false;
                return Load(BY_USERNAME_FILTER_NAME, new KeyValuePair<string, object>(FILTER_USERNAME, email));
            }

            switch (filter.Value)
            {
                case Filter.AccountOwner:
                    return Load(ACCOUNT_OWNER_FILTER);
                case Filter.ByGuid:
                    if (args == null || args.Length != 1)
                        throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>(FILTER_GUID, args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args == null || args.Length != 2)
                        throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID,
                        new KeyValuePair<string, object>(FILTER_GUID, args[0]),
                        new KeyValuePair<string, object>(FILTER_COMPANY_GUID, args[1]));
            }
            return false;
        }

        public void LoadLinkedUserPermissions()
        {
            UserPermissions?.Load();
        }

        public void LoadDepartmentAndLocationUserPermissions()
        {
            UserPermissionDepartments?.Load();
            UserPermissionLocations?.Load();
        }

        /// <summary>
        /// Loads the permissions with all their subsets.
        /// </summary>
        public void LoadAllLinkedUserPermissionData()
        {
            LoadLinkedUserPermissions();
            LoadDepartmentAndLocationUserPermissions();
            UserPermissionCompanies?.Load();
            UserPermissionCategories?.Load();
        }

        /// <summary>
        /// What a save of the user compares with and writes back: permissions, limits and the
        /// bcc rights.
        /// </summary>
        public void LoadLinkedDataForSaveUser()
        {
            LoadAllLinkedUserPermissionData();
            LimitsByDepartments?.Load();
            var rights = BccRights;
        }

        #endregion

        #region Permissions

        /// <summary>
        /// The user's first permission for the operation on the object type; with access type Any
        /// any reach matches. Null when the user has none.
        /// </summary>
        public UserPermission GetUserPermissionByPermission(PermissionOperation operation, PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
        {
            if (UserPermissions == null)
                return null;
            return UserPermissions.FirstOrDefault(item => item.Operation == operation && item.ObjectType == objectType
                                                          && (accessType == PermissionAccessType.Any || item.AccessType == accessType));
        }

        public bool HasAddPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.Add, objectType, accessType) != null;

        public bool HasEditPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.Edit, objectType, accessType) != null;

        public bool HasViewPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.View, objectType, accessType) != null;

        /// <summary>
        /// Deleting (archiving) is granted with Edit: the administration offers no separate delete
        /// permission.
        /// </summary>
        public bool HasDeletePermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.Edit, objectType, accessType) != null;

        public bool HasApprovePermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.Approve, objectType, accessType) != null;

        public bool HasCancelPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.Cancel, objectType, accessType) != null;

        public bool HasUseFreeTextPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.UseFreeText, objectType, accessType) != null;

        public bool HasManagePermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any)
            => GetUserPermissionByPermission(PermissionOperation.Manage, objectType, accessType) != null;

        /// <summary>
        /// The department rows of the user's specific-subset permission for the operation on the
        /// object type; null when the user has no such permission.
        /// </summary>
        public IEnumerable<UserPermissionDepartment> GetUserPermissionDepartmentsByPermission(PermissionOperation operation, PermissionObjectType objectType)
        {
            UserPermission permission = GetUserPermissionByPermission(operation, objectType, PermissionAccessType.SpecificSubset);
            if (permission == null || permission.Id == 0 || UserPermissionDepartments == null)
                return null;
            return UserPermissionDepartments.Where(item => item.UserPermissionId == permission.Id).ToList();
        }

        public IEnumerable<UserPermissionCompany> GetUserPermissionCompaniesByPermission(PermissionOperation operation, PermissionObjectType objectType)
        {
            UserPermission permission = GetUserPermissionByPermission(operation, objectType, PermissionAccessType.SpecificSubset);
            if (permission == null || permission.Id == 0 || UserPermissionCompanies == null)
                return null;
            return UserPermissionCompanies.Where(item => item.UserPermissionId == permission.Id).ToList();
        }

        public UserPermissionDepartment GetUserPermissionDepartmentByPermissionAndDepartment(PermissionOperation operation, PermissionObjectType objectType, int departmentId)
        {
            return GetUserPermissionDepartmentsByPermission(operation, objectType)?.FirstOrDefault(item => item.DepartmentId == departmentId);
        }

        public UserPermissionLocation GetUserPermissionLocationByPermissionAndLocation(PermissionOperation operation, PermissionObjectType objectType, int locationId)
        {
            UserPermission permission = GetUserPermissionByPermission(operation, objectType, PermissionAccessType.SpecificSubset);
            if (permission == null || permission.Id == 0 || UserPermissionLocations == null)
                return null;
            return UserPermissionLocations.FirstOrDefault(item => item.UserPermissionId == permission.Id && item.LocationId == locationId);
        }

        /// <summary>
        /// The categories the user's view of the object type is limited to; null when it is not
        /// limited (the system user, any other reach, or no category rows).
        /// </summary>
        public ICollection<int> GetPermittedCategoryIds(PermissionObjectType objectType)
        {
            if (IsSystem)
                return null;
            UserPermission permission = GetUserPermissionByPermission(PermissionOperation.View, objectType, PermissionAccessType.SpecificSubset);
            if (permission == null || permission.Id == 0 || UserPermissionCategories == null)
                return null;
            return new HashSet<int>(UserPermissionCategories.Where(item => item.UserPermissionId == permission.Id).Select(item => item.CategoryId));
        }

        /// <summary>
        /// Whether the user may do the operation on records (orders, requisitions, assignments,
        /// items) of the department: over all of them, over those of the user's own department,
        /// or through a subset naming the department.
        /// </summary>
        private bool HasPermissionByDepartment(PermissionOperation operation, PermissionObjectType objectType, int departmentId)
            => HasPermissionForRecord(operation, objectType, DepartmentId == departmentId, departmentId);

        /// <summary>
        /// Whether the user may do the operation on a record of the department: over all records,
        /// over their own (isOwn: as the caller counts it), or through a subset naming the department.
        /// </summary>
        public bool HasPermissionForRecord(PermissionOperation operation, PermissionObjectType objectType, bool isOwn, int departmentId)
        {
            return IsSystem
                   || GetUserPermissionByPermission(operation, objectType, PermissionAccessType.All) != null
                   || (isOwn && GetUserPermissionByPermission(operation, objectType, PermissionAccessType.Own) != null)
                   || GetUserPermissionDepartmentByPermissionAndDepartment(operation, objectType, departmentId) != null;
        }

        public bool CanOrderViewByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.View, PermissionObjectType.PurchaseOrderInstance, departmentId);

        /// <summary>
        /// Ordering on behalf of a department is the Add operation on orders.
        /// </summary>
        public bool CanOrderOnBehalfByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Add, PermissionObjectType.PurchaseOrderInstance, departmentId);

        public bool CanReceiveOrderByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Add, PermissionObjectType.PurchaseGoodsReceived, departmentId);

        /// <summary>
        /// Whether the user manages the stock of the location: over all locations, over the user's
        /// own, or through a subset naming it.
        /// </summary>
        public bool HasManagePermissionOnLocation(int locationId)
        {
            return IsSystem
                   || HasManagePermission(PermissionObjectType.StockInstance, PermissionAccessType.All)
                   || (LocationId == locationId && HasManagePermission(PermissionObjectType.StockInstance, PermissionAccessType.Own))
                   || GetUserPermissionLocationByPermissionAndLocation(PermissionOperation.Manage, PermissionObjectType.StockInstance, locationId) != null;
        }

        /// <summary>
        /// The label of a permission as the permission lists show it; empty when it has none.
        /// </summary>
        internal static string GetFullPermissionName(UserPermission userPermission, bool ignoreSpecificSubsetPermission)
        {
            return BuildPermissionName(userPermission, ignoreSpecificSubsetPermission);
        }

        /// <summary>
        /// The permission object type of the documents and records of an entity type.
        /// </summary>
        public static PermissionObjectType ConvertEntityTypeToPermissionObjectType(EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.PurchaseOrder: return PermissionObjectType.PurchaseOrderInstance;
                case EntityType.StockRequisition: return PermissionObjectType.StockRequisitionInstance;
                case EntityType.Invoice: return PermissionObjectType.InvoiceInstance;
                case EntityType.InvoiceDocument: return PermissionObjectType.InvoiceDocumentInstance;
                case EntityType.AssetAssignment: return PermissionObjectType.AssetAssignmentInstance;
                case EntityType.AssetItem: return PermissionObjectType.AssetItemInstance;
                case EntityType.FleetAssignment: return PermissionObjectType.FleetAssignmentInstance;
                case EntityType.FleetItem: return PermissionObjectType.FleetItemInstance;
                case EntityType.WorksOrder: return PermissionObjectType.WorksOrderInstance;
                case EntityType.Stock: return PermissionObjectType.StockInstance;
                case EntityType.ChargeTo: return PermissionObjectType.ChargeToAccount;
                case EntityType.Company: return PermissionObjectType.Company;
                case EntityType.Currency: return PermissionObjectType.Currency;
                case EntityType.DeliveryLocation: return PermissionObjectType.DeliveryLocation;
                case EntityType.Department: return PermissionObjectType.Department;
                case EntityType.GeneralLedger: return PermissionObjectType.GLCode;
                case EntityType.Item: return PermissionObjectType.Item;
                case EntityType.Role: return PermissionObjectType.Role;
                case EntityType.Supplier: return PermissionObjectType.Supplier;
                case EntityType.Tax: return PermissionObjectType.Tax;
                case EntityType.Term: return PermissionObjectType.Term;
                case EntityType.User: return PermissionObjectType.User;
                case EntityType.UnitOfMeasure: return PermissionObjectType.UnitOfMeasure;
                case EntityType.Category: return PermissionObjectType.Category;
                case EntityType.ItemAccount: return PermissionObjectType.ItemAccount;
                case EntityType.ItemBundle: return PermissionObjectType.ItemBundle;
                default: throw new ArgumentOutOfRangeException(nameof(entityType), entityType, null);
            }
        }

        #endregion

        #region Licence and second factor

        /// <summary>
        /// Reads the number of active users and the number of users the licence allows. A count
        /// the database does not give stays as it was.
        /// </summary>
        public static void GetUsersCount(ref int activeUsersCount, ref int maxUsersCount)
        {
            ExUser.GetUsersCount(new User(), ref activeUsersCount, ref maxUsersCount);
        }

        /// <summary>
        /// How many more active users the licence allows; 0 or less means none. Without a known
        /// maximum no seat is left.
        /// </summary>
        public static int GetLicenseUsersLeft()
        {
            int activeUsers = 0;
            int maxUsers = 0;
            GetUsersCount(ref activeUsers, ref maxUsers);
            return GetLicenseUsersLeft(activeUsers, maxUsers);
        }

        public static int GetLicenseUsersLeft(int activeUsers, int maxUsers)
        {
            return maxUsers - activeUsers;
        }

        /// <summary>
        /// A new authenticator secret (Base32).
        /// </summary>
        public static string GenerateSecret()
        {
            return Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(20));
        }

        /// <summary>
        /// Ten single-use restore codes of eight digits, separated by commas.
        /// </summary>
        public static string GenerateRestoreCodes()
        {
            var codes = new List<string>();
            using (var random = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                for (int i = 0; i < RESTORE_CODE_COUNT; i++)
                {
                    random.GetBytes(bytes);
                    uint value = BitConverter.ToUInt32(bytes, 0) % 100000000;
                    codes.Add(value.ToString().PadLeft(RESTORE_CODE_LENGTH, '0'));
                }
            }
            return string.Join(",", codes);
        }

        #endregion
    }
}
