/*
 * Holds a user group with its name, licence type, session setting and active and deleted flags,
 * plus its permissions and limits by department in collections built on first access. Load reads
 * by primary key when an id is known, and otherwise by the filter and arguments given to a
 * constructor. Create, Update and Archive each check one right of the current user first. Create
 * and Update then check that no other group uses the name. All three write inside a transaction,
 * committing on success and rolling back on a false result or an exception. SaveLinkedProperties
 * writes back only the permissions and the limits by department.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A user group (role) with its permissions and limits.
    /// </summary>
    [Table("Group")]
    public class Group : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// These are the names of the stored lookups. Load passes each one to the base Load with
        /// named parameters that match the filter's arguments.
        /// </summary>
        private const string ZENROVEX_ROLE_BY_NAME_FILTER = "ZenrovexRoleByName";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";
        private const string GET_BY_LICENSE_FILTER = "GetByLicense";
        private const string BY_NAME_FILTER = "ByName";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("AccountId")]
        private int? accountId;
        /// <summary>
        /// The account is cached here and built from accountId by the Account getter.
        /// </summary>
        private Account account;
        [Column("Description")]
        private string description;
        [Column("EnterpriseLicenceType")]
        private User.EnterpriseLicence enterpriseLicenceType;
        /// <summary>
        /// The collection fields stay null until their getter runs with a nonzero Id or a caller
        /// sets them. SaveLinkedProperties reads the permissions and limits fields directly, so a
        /// collection never touched is not written.
        /// </summary>
        private GroupPermissionCategoryCollection groupPermissionCategories;
        private GroupPermissionCompanyCollection groupPermissionCompanies;
        private GroupPermissionDepartmentCollection groupPermissionDepartments;
        private GroupPermissionLocationCollection groupPermissionLocations;
        private GroupPermissionCollection groupPermissions;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        private GroupLimitByDepartmentCollection limitsByDepartments;
        [Column("Name")]
        private string name;
        [Column("OrganizationUnitId")]
        private int? organizationUnitId;
        [Column("SessionExpiration")]
        private int sessionExpiration;
        /// <summary>
        /// A virtual column with no setter; no code in this class writes userCount.
        /// </summary>
        [VirtualColumn("UserCount")]
        private int userCount;
        /// <summary>
        /// Set only by the filter constructor, and used by Load when id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Group()
        {
        }

        public Group(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Builds a group to be found later by Load. The number of args must match the filter,
        /// which Load checks.
        /// </summary>
        public Group(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Passes one argument, as the ByGuid case of Load expects.
        /// </summary>
        public Group(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// Passes two arguments, guid first and company guid second, in the order the
        /// ByGuidAndCompanyGuid case reads them.
        /// </summary>
        public Group(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public Account Account
        {
            get
            {
                // A null or 0 accountId gives no account. The object is built from the id only,
                // with no Load call here.
                if (account == null && accountId.HasValue && accountId.Value != 0)
                {
                    account = new Account(accountId.Value);
                }

                return account;
            }
            set
            {
                // Unlike the vehicle links in the fleet classes, a null account stores a null id
                // rather than 0.
                accountId = value?.Id;
                account = value;
            }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public User.EnterpriseLicence EnterpriseLicenceType
        {
            get { return enterpriseLicenceType; }
            set { enterpriseLicenceType = value; }
        }

        public GroupPermissionCategoryCollection GroupPermissionCategories
        {
            get
            {
                // With Id 0 this returns null. The collection is built but not loaded, so callers
                // must call Load on it, as LoadLinkedDataForSaveGroup does. The company,
                // department and location getters work the same way.
                if (groupPermissionCategories == null && Id != 0)
                {
                    groupPermissionCategories = new GroupPermissionCategoryCollection(GroupPermissionCategoryCollection.Filter.ByGroup, Id);
                }

                return groupPermissionCategories;
            }
            set { groupPermissionCategories = value; }
        }

        public GroupPermissionCompanyCollection GroupPermissionCompanies
        {
            get
            {
                if (groupPermissionCompanies == null && Id != 0)
                {
                    groupPermissionCompanies = new GroupPermissionCompanyCollection(GroupPermissionCompanyCollection.Filter.ByGroup, Id);
                }

                return groupPermissionCompanies;
            }
            set { groupPermissionCompanies = value; }
        }

        public GroupPermissionDepartmentCollection GroupPermissionDepartments
        {
            get
            {
                if (groupPermissionDepartments == null && Id != 0)
                {
                    groupPermissionDepartments = new GroupPermissionDepartmentCollection(GroupPermissionDepartmentCollection.Filter.ByGroup, Id);
                }

                return groupPermissionDepartments;
            }
            set { groupPermissionDepartments = value; }
        }

        public GroupPermissionLocationCollection GroupPermissionLocations
        {
            get
            {
                if (groupPermissionLocations == null && Id != 0)
                {
                    groupPermissionLocations = new GroupPermissionLocationCollection(GroupPermissionLocationCollection.Filter.ByGroup, Id);
                }

                return groupPermissionLocations;
            }
            set { groupPermissionLocations = value; }
        }

        public GroupPermissionCollection GroupPermissions
        {
            get
            {
                if (groupPermissions == null && Id != 0)
                {
                    // Unlike the category, company, department and location collections, this one
                    // is loaded as soon as it is built.
                    groupPermissions = new GroupPermissionCollection(GroupPermissionCollection.Filter.ByGroup, Id);
                    groupPermissions.Load();
                }

                return groupPermissions;
            }
            set { groupPermissions = value; }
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

        public GroupLimitByDepartmentCollection LimitsByDepartments
        {
            get
            {
                if (limitsByDepartments == null && Id != 0)
                {
                    // Uses the ValidByGroup filter, the same one SaveLinkedProperties uses to find
                    // stored limits, and loads on first access.
                    limitsByDepartments = new GroupLimitByDepartmentCollection(GroupLimitByDepartmentCollection.Filter.ValidByGroup, Id);
                    limitsByDepartments.Load();
                }

                return limitsByDepartments;
            }
            set { limitsByDepartments = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int? OrganizationUnitId
        {
            get { return organizationUnitId; }
            set { organizationUnitId = value; }
        }

        public int SessionExpiration
        {
            get { return sessionExpiration; }
            set { sessionExpiration = value; }
        }

        public int UserCount => userCount;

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
                case Filter.ZenrovexRoleByName:
                    // A wrong argument count throws instead of returning false, so callers see it
                    // as an exception.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(ZENROVEX_ROLE_BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
                case Filter.GetByLicense:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(GET_BY_LICENSE_FILTER, new KeyValuePair<string, object>("License", args[0]));
                // Example: new Group(Filter.ByName, "Buyers") has one argument and loads the group
                // by Name.
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
            }

            // This line is reached only for a filter value outside the five named members.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Archive needs the delete right. Without it nothing on the object changes and
            // NoPermissions is returned.
            if (!((User)User.CurrentUser).HasDeletePermissionForRole)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The flags and the audit action are set on the object before the transaction opens.
            // They stay set in memory even if the update below fails and rolls back.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // Archive writes only the group row, with no name check and no linked collections.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // This calls the base Update with no parameters, not the overload that returns
                    // validation messages.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and turned into Error with the same message as a
                    // failed update, so callers get a result rather than an exception.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Create needs the add right.
            if (!((User)User.CurrentUser).HasAddPermissionForRole)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The name is checked before the transaction opens, so a name clash writes nothing.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The || stops at the first failure, so linked rows are written only after the
                    // group row is saved. This order matters because SaveLinkedProperties stamps
                    // each child with Id.
                    if (!Save() || !SaveLinkedProperties())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Loads the permission collections that a save of the group writes back.
        /// </summary>
        public void LoadLinkedDataForSaveGroup()
        {
            // Needs a nonzero Id: with Id 0 each getter returns null and these Load calls throw.
            // GroupPermissions and LimitsByDepartments are loaded by their getters when first
            // built, and this call loads them again.
            GroupPermissions.Load();
            GroupPermissionDepartments.Load();
            GroupPermissionLocations.Load();
            GroupPermissionCompanies.Load();
            GroupPermissionCategories.Load();
            LimitsByDepartments.Load();
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Update needs the edit right.
            if (!((User)User.CurrentUser).HasEditPermissionForRole)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // On an update the group's own row is excluded by id, so keeping the same name passes.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Updates the group row first, then the linked rows, and stops at the first
                    // false.
                    if (!Update() || !SaveLinkedProperties())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // Example: saving group 7 as "Buyers" passes if the stored match is group 7, and gives
            // NameNotUnique if the match is group 9. On Create, Id is 0, so any stored match
            // clashes.
            var sameName = new Group(Filter.ByName, Name);
            // When Load finds no group, the name counts as free.
            if (sameName.Load() && sameName.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Group_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Writes the permissions (each pointed at the catalogue's permission of its operation,
        /// object type and reach, with its scopes) and the limits by department the group holds,
        /// and deletes the stored ones it no longer holds. Collections never read or set are left
        /// as stored.
        /// </summary>
        private bool SaveLinkedProperties()
        {
            // Reads the field, not the property, so a collection never touched is neither loaded
            // nor written.
            if (groupPermissions != null)
            {
                var stored = new GroupPermissionCollection(GroupPermissionCollection.Filter.ByGroup, Id);
                stored.Load();
                // Stored permissions whose Id is missing from the current collection are deleted
                // before any save. New items have Id 0 and so match no stored row.
                foreach (GroupPermission permission in stored.Where(old => !groupPermissions.Any(item => item.Id == old.Id)))
                {
                    if (!permission.Delete())
                        return false;
                }

                var catalogue = new PermissionCollection(PermissionCollection.Filter.All);
                catalogue.Load();
                foreach (GroupPermission permission in groupPermissions)
                {
                    // A permission must match on operation, object type and access type together.
                    // One with no catalogue entry fails the whole method after stale rows were
                    // already deleted, and the caller then rolls back.
                    var match = catalogue.FirstOrDefault(item => item.Operation == permission.Operation
                        && item.ObjectType == permission.ObjectType && item.AccessType == permission.AccessType);
                    if (match == null)
                        return false;
                    permission.GroupId = Id;
                    permission.PermissionId = match.Id;
                    // A nonzero Id means an existing row to update; 0 means a new row to save.
                    if (!(permission.Id != 0 ? permission.Update() : permission.Save()))
                        return false;
                }
            }

            if (limitsByDepartments != null)
            {
                // Only limits that the ValidByGroup filter returns are compared, so stored limits
                // outside it are neither deleted nor updated here.
                var stored = new GroupLimitByDepartmentCollection(GroupLimitByDepartmentCollection.Filter.ValidByGroup, Id);
                stored.Load();
                foreach (GroupLimitByDepartment limit in stored.Where(old => !limitsByDepartments.Any(item => item.Id == old.Id)))
                {
                    if (!limit.Delete())
                        return false;
                }

                foreach (GroupLimitByDepartment limit in limitsByDepartments)
                {
                    limit.GroupId = Id;
                    // Every limit written is marked active, whatever the caller set.
                    limit.IsActive = true;
                    if (!(limit.Id != 0 ? limit.Update() : limit.Save()))
                        return false;
                }
            }

            // The result is also true when neither collection was touched, so the write then
            // covers the group row only.
            return true;
        }

        #endregion

        /// <summary>
        /// The members take the values 0 to 4 in this order, so a Group whose filter was never set
        /// holds ZenrovexRoleByName.
        /// </summary>
        public enum Filter
        {
            ZenrovexRoleByName,
            ByGuid,
            GetByLicense,
            ByGuidAndCompanyGuid,
            ByName
        }

        /// <summary>
        /// Success is the only value that follows a commit. NoPermissions and NameNotUnique are
        /// returned before any transaction opens.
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
