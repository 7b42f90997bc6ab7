/*
 * Stores item categories as rows with a code, name, guid, parent link and template ids, and lets a
 * caller assemble the category tree in memory by attaching children. Load finds a row by primary
 * key when the id is set, otherwise through one of the named filters chosen at construction; the
 * guid constructors are shortcuts for two of those filters. Create and Update check the current
 * user's category permission, then confirm that no other row uses the same code before writing
 * inside a transaction. Archive marks the row deleted and inactive instead of removing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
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
    /// A node of the item category tree; children are attached in memory by the caller.
    /// </summary>
    [Table("Category")]
    public class Category : ShAuditBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Query names passed to the base Load, one for each Filter member handled there.
        /// </summary>
        private const string SINGLE_FILTER = "Single";
        private const string BY_CODE_FILTER = "ByCode";
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_IS_ROOT_FILTER = "ByIsRoot";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Filled only through AddChild. The field is readonly, so the list instance never changes,
        /// though its contents do.
        /// </summary>
        private readonly List<Category> children = new List<Category>();
        [Column("Code")]
        private string code;
        [Column("Description")]
        private string description;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("IsRootCategory")]
        private bool isRootCategory;
        [Column("ItemTemplateId")]
        private int? itemTemplateId;
        private ItemCollection items;
        /// <summary>
        /// Level and ParentCategoryCode are virtual columns with getters only, so code here never
        /// sets them.
        /// </summary>
        [VirtualColumn("Level")]
        private int level;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Built lazily from parentId. AddChild sets it directly so that a child points at the
        /// in-memory parent.
        /// </summary>
        private Category parent;
        [VirtualColumn("ParentCategoryCode")]
        private string parentCategoryCode;
        [Column("ParentCategoryName")]
        private string parentCategoryName;
        [Column("ParentId")]
        private int? parentId;
        [Column("TemplateId")]
        private int? templateId;
        /// <summary>
        /// Filter and args are set only by the filter constructors and are read by Load when id is
        /// 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Category()
        {
        }

        public Category(int id)
        {
            this.id = id;
        }

        public Category(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Shortcut for the ByGuid filter, passing the single argument that Load requires.
        /// </summary>
        public Category(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// Shortcut for ByGuidAndCompanyGuid, passing both guids in the order Load reads them.
        /// </summary>
        public Category(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Child nodes added through AddChild or AddChildren; the tree is built in memory by the
        /// caller, not loaded here.
        /// </summary>
        public List<Category> Children => children;

        public string Code
        {
            get { return code; }
            set { code = value; }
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

        /// <summary>
        /// HasChildren and IsLeaf count only children attached in memory, so a freshly loaded
        /// category reads as a leaf until the caller adds its children.
        /// </summary>
        public bool HasChildren => children.Count > 0;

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

        public bool IsLeaf => children.Count == 0;

        /// <summary>
        /// Derived from the parent link, unlike the stored IsRootCategory flag; the two are not
        /// kept in step here. A ParentId of 0 still has a value, so it does not count as root.
        /// </summary>
        public bool IsRoot => !ParentId.HasValue;

        public bool IsRootCategory
        {
            get { return isRootCategory; }
            set { isRootCategory = value; }
        }

        public int? ItemTemplateId
        {
            get { return itemTemplateId; }
            set { itemTemplateId = value; }
        }

        public ItemCollection Items
        {
            get
            {
                // An unsaved category (Id 0) returns null. Otherwise the collection is built once,
                // filtered by this id, and kept until it is replaced through the setter.
                if (items == null && Id != 0)
                {
                    items = new ItemCollection(ItemCollection.Filter.ByCategory, Id);
                }

                return items;
            }
            set { items = value; }
        }

        public int Level => level;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Category Parent
        {
            get
            {
                // Builds an unloaded Category from parentId on first read; a null or 0 id gives no
                // parent.
                if (parent == null && parentId.HasValue && parentId.Value != 0)
                {
                    parent = new Category(parentId.Value);
                }

                return parent;
            }
            set
            {
                // A null parent clears ParentId to null, not 0.
                parentId = value?.Id;
                parent = value;
            }
        }

        public string ParentCategoryCode => parentCategoryCode;

        public string ParentCategoryName
        {
            get { return parentCategoryName; }
            set { parentCategoryName = value; }
        }

        public int? ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        /// <summary>
        /// The nodes from the root down to this one, following the parent links.
        /// </summary>
        public List<Category> Path
        {
            get
            {
                var path = new List<Category>();
                // Each node is inserted at the front, so the list ends up root first. For C, whose
                // parent is B, whose parent is A, the loop visits C, B, A and returns [A, B, C].
                // The walk stops when Parent returns null.
                for (var node = this; node != null; node = node.Parent)
                {
                    path.Insert(0, node);
                }

                return path;
            }
        }

        public int? TemplateId
        {
            get { return templateId; }
            set { templateId = value; }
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

            // Argument counts are fixed per filter: none for Single, two for ByGuidAndCompanyGuid
            // and one for the rest. A mismatch throws.
            switch (filter)
            {
                case Filter.Single:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(SINGLE_FILTER);
                case Filter.ByCode:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_CODE_FILTER, new KeyValuePair<string, object>("Code", args[0]));
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByIsRoot:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_IS_ROOT_FILTER, new KeyValuePair<string, object>("IsRoot", args[0]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
            }

            // A filter value without a case here reports that no row was found.
            return false;
        }

        public void AddChild(Category child)
        {
            // Setting Parent writes this node's Id into the child's ParentId. When this node is
            // unsaved, the child gets ParentId 0, not null, so its IsRoot reads false.
            child.Parent = this;
            // There is no duplicate check, so adding the same child twice lists it twice.
            children.Add(child);
        }

        public void AddChildren(IEnumerable<Category> newChildren)
        {
            foreach (var child in newChildren)
            {
                // Each child goes through AddChild, so every one gets its parent link set.
                AddChild(child);
            }
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Category operations use the current user's per-action category flags instead of the
            // base CanUpdate or CanInsert checks. The cast requires CurrentUser to be a User.
            if (!((User)User.CurrentUser).HasDeletePermissionForCategory)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Archiving keeps the row. It is marked deleted and inactive, and the audit action is
            // tagged as an archive before Update writes it.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // The transaction commits only when Update returns true. A false result or an
            // exception rolls back and returns Error with the edit-error message.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForCategory)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Uniqueness is checked before the transaction opens. A code clash returns
            // CodeNotUnique with its message and writes nothing.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The insert runs inside the transaction; a failure rolls back and reports the
                    // add-error message rather than the edit-error one.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForCategory)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Same uniqueness check as Create. This category's own row passes because its Id
            // matches.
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
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // Looks up any category with this code. For example, on Create the Id is 0, so an
            // existing row with the same code has a different Id and the code is refused. On
            // Update of category 7, finding row 7 itself passes.
            var sameCode = new Category(Filter.ByCode, Code);
            if (sameCode.Load() && sameCode.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Category_CodeNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }
            return ValidationResult.Success;
        }

        public static Category RootCategory
        {
            get
            {
                var category = new Category(Filter.ByIsRoot);
                category.Load();
                return category;
            }
        }

        #endregion

        public enum Filter
        {
            Single = 0,
            ByCode = 1,
            ByName = 2,
            ByIsRoot = 3,
            ByGuid = 4,
            ByGuidAndCompanyGuid = 5
        }

        /// <summary>
        /// The members carry explicit values, and NoPermissions aliases NoPermission (0), so both
        /// names compare equal.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission = 0,
            CodeNotUnique = 1,
            Error = 2,
            Success = 3,
            NoPermissions = NoPermission
        }
    }
}
