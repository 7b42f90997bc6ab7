/*
 * Maps a stock holder's record to stockroom.Stock, where the owner is a department, a delivery
 * location or a user. Each owner is kept as a nullable id with a lazily built object. An instance
 * is found either by its key or, when built with a Filter and one argument, by the matching owner
 * column through Load. EnsureStock combines that lookup with creation, so callers get an existing
 * or newly saved active stock for an owner. Archive, Create and Update wrap a single row write in
 * a permission-checked transaction, and Archive first marks the record deleted and inactive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The stock held by a department, a location or a user; EnsureStock makes it on first use.
    /// </summary>
    [Table("stockroom.Stock")]
    public class Stock : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Names passed to the filtered Load overload, one per Filter member.
        /// </summary>
        private const string BY_DEPARTMENT_FILTER = "ByDepartment";
        private const string BY_LOCATION_FILTER = "ByLocation";
        private const string BY_USER_FILTER = "ByUser";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        private Department department;
        /// <summary>
        /// The owner ids are nullable: EnsureStock sets only the one matching the owner kind, and
        /// the others stay null.
        /// </summary>
        [Column("DepartmentId")]
        private int? departmentId;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        private DeliveryLocation location;
        [Column("LocationId")]
        private int? locationId;
        /// <summary>
        /// A plain holder with no lazy loading, unlike the owner properties; it stays null until
        /// assigned.
        /// </summary>
        private StockItemCollection stockItems;
        private User user;
        [Column("UserId")]
        private int? userId;
        /// <summary>
        /// Filter and args come from the filtered constructor and are read only by Load when id is
        /// 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Stock()
        {
        }

        public Stock(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Used for lookups by owner. Load expects args to hold exactly one value, the owner id.
        /// </summary>
        public Stock(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Department Department
        {
            get
            {
                // Both null and 0 mean no department. The object is built from the id on first
                // read and kept afterwards.
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            set
            {
                // Unlike the int links in the shipment classes, a null department stores null
                // rather than 0.
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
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

        public DeliveryLocation Location
        {
            get
            {
                // Same rule as Department: built from a nonzero location id on first read, then
                // kept.
                if (location == null && locationId.HasValue && locationId.Value != 0)
                {
                    location = new DeliveryLocation(locationId.Value);
                }

                return location;
            }
            set
            {
                // A null location stores null, not 0.
                locationId = value?.Id;
                location = value;
            }
        }

        public int? LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }

        public StockItemCollection StockItems
        {
            get { return stockItems; }
            set { stockItems = value; }
        }

        public User User
        {
            get
            {
                if (user == null && userId.HasValue && userId.Value != 0)
                {
                    user = new User(userId.Value);
                }

                return user;
            }
            set
            {
                userId = value?.Id;
                user = value;
            }
        }

        public int? UserId
        {
            get { return userId; }
            set { userId = value; }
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
                case Filter.ByDepartment:
                    // Each filter takes exactly one argument, the owner id. Any other count throws
                    // instead of returning false.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Looks up by the DepartmentId column. For example, new
                    // Stock(Filter.ByDepartment, 7).Load() loads the stock whose DepartmentId is
                    // 7.
                    return Load(BY_DEPARTMENT_FILTER, new KeyValuePair<string, object>("DepartmentId", args[0]));
                case Filter.ByLocation:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_LOCATION_FILTER, new KeyValuePair<string, object>("LocationId", args[0]));
                case Filter.ByUser:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_USER_FILTER, new KeyValuePair<string, object>("UserId", args[0]));
            }

            // Reached only for a filter value outside the three members.
            return false;
        }

        /// <summary>
        /// Soft delete: marks the record deleted and inactive and writes it with the archive audit
        /// action, under the update permission.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // These are set on the object before the transaction, so they stay set in memory even
            // when the write rolls back.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and turned into Error with the edit message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts under the insert permission. Unlike EnsureStock, it does not check whether the
        /// owner already has a stock.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The parameterless Save; Create adds the permission check, the transaction
                    // and the localized message around it.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// The stock of the given department, location or user, created when it does not exist
        /// yet. Null, with a message added, when the owner is missing or the stock cannot be made.
        /// </summary>
        public static Stock EnsureStock(Filter filter, int? ownerId, ref List<string> validationMessages)
        {
            // The list is passed by ref, so a null one is created here and handed back to the
            // caller. An existing list is appended to, not replaced.
            if (validationMessages == null)
            {
                validationMessages = new List<string>();
            }

            // A missing owner id yields null and the stock-not-found message.
            if (!ownerId.HasValue)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockNotFound_Message"));
                return null;
            }

            // Tries the existing stock first. For example, EnsureStock(Filter.ByUser, 42, ref
            // msgs) returns the stock whose UserId is 42 when one loads.
            var stock = new Stock(filter, ownerId.Value);
            if (stock.Load())
            {
                return stock;
            }

            // Otherwise a new active stock is made with only the owner column that matches the
            // filter set; a filter value outside the three sets none.
            stock = new Stock { IsActive = true };
            switch (filter)
            {
                case Filter.ByDepartment:
                    stock.DepartmentId = ownerId;
                    break;
                case Filter.ByLocation:
                    stock.LocationId = ownerId;
                    break;
                case Filter.ByUser:
                    stock.UserId = ownerId;
                    break;
            }

            // Saves directly, with no permission check and no transaction of its own. A failed
            // save reports the same message as a missing owner, so the caller cannot tell the two
            // cases apart.
            if (!stock.Save())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockNotFound_Message"));
                return null;
            }

            return stock;
        }

        /// <summary>
        /// Writes the current values under the update permission. Archive is this same write with
        /// the deleted, inactive and audit settings applied first.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Stock_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Chooses the owner column for Load and EnsureStock. As the first member, ByDepartment is
        /// also the default value of the filter field.
        /// </summary>
        public enum Filter
        {
            ByDepartment,
            ByLocation,
            ByUser
        }

        /// <summary>
        /// The values are explicit: Success is 3 here, while in the shipment entity enums in this
        /// document it is 2, so the numbers do not carry across types. NoPermissions aliases 0.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission = 0,
            StockNotUnique = 1,
            Error = 2,
            Success = 3,
            NoPermissions = NoPermission
        }
    }
}
