/*
 * Represents an item account in a parent–child tree, mapped to the ItemAccount table, with lookups
 * by id, by name or for the default account. Create, Update and Archive each check the current
 * user's permission first. Create and Update then check that no other account has the same name.
 * Each writes the row inside a transaction that is committed on success and rolled back on failure
 * or exception, and reports through a ValidationResult and localized messages. The tree itself is
 * not loaded: callers attach children with AddChild, which also sets each child's parent, and Path
 * walks the parent links upward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A node of the item account tree; children are attached in memory by the caller.
    /// </summary>
    [Table("ItemAccount")]
    public class ItemAccount : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Filter names handed to the base Load(string, ...) lookup; Load picks one from the Filter
        /// value.
        /// </summary>
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_DEFAULT_FILTER = "ByDefault";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Not mapped. It is filled only in memory through AddChild, so HasChildren and IsLeaf say
        /// nothing about stored children that were not attached.
        /// </summary>
        private readonly List<ItemAccount> children = new List<ItemAccount>();
        [Column("Description")]
        private string description;
        [Column("GLCodeName")]
        private string gLCodeName;
        [Column("GeneralLedgerId")]
        private int? generalLedgerId;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDefault")]
        private bool isDefault;
        [Column("IsDelete")]
        private bool isDelete;
        [Column("IsExpirationDateRequired")]
        private bool isExpirationDateRequired;
        [Column("IsIdentifierRequired")]
        private bool isIdentifierRequired;
        [Column("IsOperatorAvailable")]
        private bool isOperatorAvailable;
        [Column("IsOwnerAvailable")]
        private bool isOwnerAvailable;
        [Column("IsServiceDateRequired")]
        private bool isServiceDateRequired;
        [VirtualColumn("Level")]
        private int level;
        private ItemAccount masterItemAccount;
        [Column("MasterItemAccountId")]
        private int? masterItemAccountId;
        [Column("Name")]
        private string name;
        private ItemAccount parent;
        [Column("ParentId")]
        private int? parentId;
        [Column("ParentItemAccountName")]
        private string parentItemAccountName;
        /// <summary>
        /// Set only by the filter constructor and read by Load when no id is known. The other
        /// constructors leave args null.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public ItemAccount()
        {
        }

        public ItemAccount(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Prepares a lookup for Load: ByName needs exactly one argument, the name, and ByDefault
        /// needs none. A wrong count makes Load throw.
        /// </summary>
        public ItemAccount(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Child nodes added through AddChild or AddChildren; the tree is built in memory by the
        /// caller, not loaded here.
        /// </summary>
        public List<ItemAccount> Children => children;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string GLCodeName
        {
            get { return gLCodeName; }
            set { gLCodeName = value; }
        }

        public int? GeneralLedgerId
        {
            get { return generalLedgerId; }
            set { generalLedgerId = value; }
        }

        /// <summary>
        /// HasChildren and IsLeaf are exact opposites, both read from the in-memory children list
        /// only.
        /// </summary>
        public bool HasChildren => children.Count > 0;

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        public bool IsDelete
        {
            get { return isDelete; }
            set { isDelete = value; }
        }

        public bool IsExpirationDateRequired
        {
            get { return isExpirationDateRequired; }
            set { isExpirationDateRequired = value; }
        }

        public bool IsIdentifierRequired
        {
            get { return isIdentifierRequired; }
            set { isIdentifierRequired = value; }
        }

        public bool IsLeaf => children.Count == 0;

        public bool IsOperatorAvailable
        {
            get { return isOperatorAvailable; }
            set { isOperatorAvailable = value; }
        }

        public bool IsOwnerAvailable
        {
            get { return isOwnerAvailable; }
            set { isOwnerAvailable = value; }
        }

        public bool IsRoot => !ParentId.HasValue;

        public bool IsServiceDateRequired
        {
            get { return isServiceDateRequired; }
            set { isServiceDateRequired = value; }
        }

        public int Level => level;

        public ItemAccount MasterItemAccount
        {
            get
            {
                // Built lazily and cached; a null or 0 id gives null. There is no setter, so only
                // MasterItemAccountId decides which account is meant, and only before the first
                // read.
                if (masterItemAccount == null && masterItemAccountId.HasValue && masterItemAccountId.Value != 0)
                {
                    masterItemAccount = new ItemAccount(masterItemAccountId.Value);
                }

                return masterItemAccount;
            }
        }

        public int? MasterItemAccountId
        {
            get { return masterItemAccountId; }
            set { masterItemAccountId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ItemAccount Parent
        {
            get
            {
                if (parent == null && parentId.HasValue && parentId.Value != 0)
                {
                    parent = new ItemAccount(parentId.Value);
                }

                return parent;
            }
            set
            {
                // Assigning null clears ParentId, which makes the node a root. A parent that is
                // not yet saved passes its Id of 0.
                parentId = value?.Id;
                parent = value;
            }
        }

        public int? ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        public string ParentItemAccountName
        {
            get { return parentItemAccountName; }
            set { parentItemAccountName = value; }
        }

        /// <summary>
        /// The nodes from the root down to this one, following the parent links.
        /// </summary>
        public List<ItemAccount> Path
        {
            get
            {
                var path = new List<ItemAccount>();
                // Each step moves up through Parent, and Insert at 0 puts the node before those
                // already found, so the chain C to B to A gives [A, B, C]. A parent built lazily
                // from ParentId has no ParentId of its own until something fills it, so the walk
                // stops there.
                for (var node = this; node != null; node = node.Parent)
                {
                    path.Insert(0, node);
                }

                return path;
            }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                // A primary-key load takes precedence: with a nonzero id, the filter and args are
                // ignored.
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // The single argument becomes the Name parameter of the ByName lookup.
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByDefault:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_DEFAULT_FILTER);
            }

            // Only reached for a Filter value outside the cases above. No lookup runs and false is
            // returned.
            return false;
        }

        public void AddChild(ItemAccount child)
        {
            // Setting Parent first copies this node's current Id into the child's ParentId. Adding
            // the same child twice lists it twice.
            child.Parent = this;
            children.Add(child);
        }

        /// <summary>
        /// Attaches each child in turn through AddChild, so every one gets this node as its parent.
        /// An empty sequence does nothing.
        /// </summary>
        public void AddChildren(IEnumerable<ItemAccount> newChildren)
        {
            foreach (var child in newChildren)
            {
                AddChild(child);
            }
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The current user is cast to this assembly's User type to reach the item account
            // permissions. Without delete permission nothing is changed.
            if (!((User)User.CurrentUser).HasDeletePermissionForItemAccount)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The flags are changed on this object before the write, and they stay changed even if
            // the update fails and is rolled back.
            IsActive = false;
            IsDelete = true;
            AuditAction = AuditableAction.Archive;

            // Commits only after Update returns true. A false result or an exception rolls back;
            // the exception is logged and turned into the Error result.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForItemAccount)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Checked before the transaction opens, so a duplicate name returns NameNotUnique
            // without writing anything.
            if (!IsNameUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Create inserts through Save, while Update and Archive write through Update.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForItemAccount)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!IsNameUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemAccount_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// No other item account that is not archived carries this name.
        /// </summary>
        private bool IsNameUnique()
        {
            // Loads whichever account the ByName lookup finds for this name. It counts as unique
            // when nothing is found or the match has this Id. For a new account Id is 0, so any
            // match fails; when editing account 7, a match with Id 7 is the account itself and
            // passes.
            var sameName = new ItemAccount(Filter.ByName, Name);
            return !sameName.Load() || sameName.Id == Id;
        }

        #endregion

        public enum Filter
        {
            ByName,
            ByDefault
        }

        public enum ValidationResult
        {
            NoPermission,
            NameNotUnique,
            Error,
            Success,
            NoDefaultItemAccount,
            ItemAccountIsMaster,
            /// <summary>
            /// An alias: NoPermissions and NoPermission share the value 0, so either name compares
            /// equal to what the methods return.
            /// </summary>
            NoPermissions = NoPermission
        }
    }
}
