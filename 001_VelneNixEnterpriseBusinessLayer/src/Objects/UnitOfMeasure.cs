/*
 * Maps a unit-of-measure row and loads it either by primary key or by one of seven named lookups
 * chosen at construction. The constructors store an id, or a Filter with its arguments. Load
 * checks the id first, and only when it is 0 turns the filter into a named query with key/value
 * parameters. Create, Update and Archive each check a permission of the current user, then run the
 * base Save or Update inside a new transaction context, and report through a ValidationResult plus
 * localized messages. DefaultUnitOfMeasure builds and loads a ByDefault lookup on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A unit items are counted in, with its rate to the base unit of its type.
    /// </summary>
    [Table("UnitOfMeasure")]
    public class UnitOfMeasure : ShAuditBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Query names passed to the base Load, one per Filter member; Load pairs each with the
        /// parameter names that query expects.
        /// </summary>
        private const string BY_SYMBOL_FILTER = "BySymbol";
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_DEFAULT_FILTER = "ByDefault";
        private const string BY_TYPE_AND_IS_BASE_UNIT_OF_MEASURE_FILTER = "ByTypeAndIsBaseUnitOfMeasure";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";
        private const string BY_U_N_U_O_M_FILTER = "ByUNUOM";

        #endregion

        #region Fields

        /// <summary>
        /// Primary key; while it is 0, Load falls back to the filter lookup.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The base-unit pair carries virtual-column marks instead of Column and has only getters,
        /// so callers can read it but this class never assigns it.
        /// </summary>
        [VirtualColumn("BaseUnitOfMeasureId")]
        private int baseUnitOfMeasureId;
        [VirtualColumn("BaseUnitOfMeasureSymbol")]
        private string baseUnitOfMeasureSymbol;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsBaseUnitOfMeasure")]
        private bool isBaseUnitOfMeasure;
        [Column("IsDefault")]
        private bool isDefault;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Decimal, so a rate such as 0.001 is held exactly rather than as a binary fraction.
        /// </summary>
        [Column("RateOfConversion")]
        private decimal rateOfConversion;
        [Column("Symbol")]
        private string symbol;
        /// <summary>
        /// The ByTypeAndIsBaseUnitOfMeasure lookup matches on this key together with
        /// IsBaseUnitOfMeasure.
        /// </summary>
        [Column("Type")]
        private int type;
        [VirtualColumn("TypeName")]
        private string typeName;
        [Column("UNUOM")]
        private string uNUOM;
        /// <summary>
        /// Set only by the filter constructors; an instance built by id or with no arguments leaves
        /// both at their defaults.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public UnitOfMeasure()
        {
        }

        public UnitOfMeasure(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Stores the lookup only; nothing is read until Load. args must hold as many values as
        /// Load expects for the filter, e.g. two for ByTypeAndIsBaseUnitOfMeasure (type first, then
        /// the base-unit flag).
        /// </summary>
        public UnitOfMeasure(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public UnitOfMeasure(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// The unit guid comes first and the company guid second, the order Load binds them in.
        /// </summary>
        public UnitOfMeasure(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public int BaseUnitOfMeasureId => baseUnitOfMeasureId;

        public string BaseUnitOfMeasureSymbol => baseUnitOfMeasureSymbol;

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

        public bool IsBaseUnitOfMeasure
        {
            get { return isBaseUnitOfMeasure; }
            set { isBaseUnitOfMeasure = value; }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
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

        public decimal RateOfConversion
        {
            get { return rateOfConversion; }
            set { rateOfConversion = value; }
        }

        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        public string UNUOM
        {
            get { return uNUOM; }
            set { uNUOM = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the base loader's result, or false when no case matches. Each case checks the
        /// argument count first and throws on a mismatch, so new UnitOfMeasure(Filter.ByGuid) with
        /// no guid throws instead of querying.
        /// </summary>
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
                case Filter.BySymbol:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_SYMBOL_FILTER, new KeyValuePair<string, object>("Symbol", args[0]));
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByDefault:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_DEFAULT_FILTER);
                case Filter.ByTypeAndIsBaseUnitOfMeasure:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Arguments are positional: args[0] binds to Type and args[1] to
                    // IsBaseUnitOfMeasure, so swapping them binds the wrong values.
                    return Load(BY_TYPE_AND_IS_BASE_UNIT_OF_MEASURE_FILTER, new KeyValuePair<string, object>("Type", args[0]), new KeyValuePair<string, object>("IsBaseUnitOfMeasure", args[1]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
                case Filter.ByUNUOM:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_U_N_U_O_M_FILTER, new KeyValuePair<string, object>("UNUOM", args[0]));
            }

            // A filter value outside the cases above reports nothing loaded instead of throwing.
            return false;
        }

        /// <summary>
        /// Soft delete: the row is marked deleted and inactive and written back, not removed.
        /// Without the current user's delete permission for units of measure, nothing changes and
        /// NoPermissions comes back with one message.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasDeletePermissionForUnitOfMeasure)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The flags and the Archive audit action are set on this object before the write, and
            // they stay set even when the update fails and is rolled back.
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
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // An exception is rolled back, logged and reported with the same message as a
                    // failed update, so callers see Error either way and never the exception
                    // itself.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts through the base Save under the add permission, in its own transaction; it uses
        /// the add-error message where Archive and Update use the edit one.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForUnitOfMeasure)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes changes through the base Update under the edit permission, with the same
        /// transaction and message handling as Archive but without touching the flags.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForUnitOfMeasure)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "UnitOfMeasure_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// The unit marked as default, read through the ByDefault lookup on each access.
        /// </summary>
        public static UnitOfMeasure DefaultUnitOfMeasure
        {
            // Load's result is discarded, so the caller gets an instance whether or not a default
            // row was found.
            get
            {
                var unit = new UnitOfMeasure(Filter.ByDefault);
                unit.Load();
                return unit;
            }
        }

        #endregion

        /// <summary>
        /// Members take numbers in declaration order, so ByUNUOM is 5 and ByGuidAndCompanyGuid is
        /// 6; inserting or reordering members renumbers them.
        /// </summary>
        public enum Filter
        {
            BySymbol,
            ByName,
            ByDefault,
            ByTypeAndIsBaseUnitOfMeasure,
            ByGuid,
            ByUNUOM,
            ByGuidAndCompanyGuid
        }

        /// <summary>
        /// Create, Update and Archive return only NoPermissions, Error or Success. NoPermissions is
        /// 0 here, while 0 is Error in UnitOfMeasureType.ValidationResult, so the two enums cannot
        /// be compared by number.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            SymbolNotUnique,
            NameNotUnique,
            Error,
            Success
        }
    }
}
