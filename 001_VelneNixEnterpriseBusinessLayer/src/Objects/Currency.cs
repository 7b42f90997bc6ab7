/*
 * Holds one row of the Currency table and runs the create, update and archive workflows for it. An
 * instance starts either from an id, which Load fetches by primary key, or from a Filter and its
 * arguments, which Load turns into a named lookup with one parameter. Create and Update check the
 * current user's permission, then check that name and code are unique through CurrencyCollection,
 * then save inside a transaction together with a CurrencyRateAuditTrail row when the rate is new
 * or changed. Archive clears the active flag, sets the deleted flag and updates the row in its own
 * transaction. Every failure or exception rolls back and adds a message looked up by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A currency with its code, symbol and rate.
    /// </summary>
    [Table("Currency")]
    public class Currency : ShAuditBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Lookup names handed to the base Load with a single key/value pair, one per Filter value
        /// in Load.
        /// </summary>
        private const string BY_CODE_FILTER = "ByCode";
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_THREE_LETTER_CODE_FILTER = "ByThreeLetterCode";
        private const string BY_USAGE_FILTER = "ByUsage";
        private const string BY_GUID_FILTER = "ByGuid";

        #endregion

        #region Fields

        /// <summary>
        /// An id of 0 means the row is not identified yet, and Load then takes the filter path
        /// instead of the primary key.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("Code")]
        private int? code;
        [Column("Guid")]
        private Guid guid;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        [Column("Rate")]
        private decimal? rate;
        [Column("Symbol")]
        private string symbol;
        [Column("ThreeLetterCode")]
        private string threeLetterCode;
        /// <summary>
        /// Set only by the filter constructor and carry no Column attribute, so they steer Load and
        /// are not stored.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Currency()
        {
        }

        /// <summary>
        /// Update uses this constructor to read the stored copy of a row before overwriting it.
        /// </summary>
        public Currency(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Every filter in Load expects exactly one argument; any other count makes Load throw.
        /// </summary>
        public Currency(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Id stays 0, so Load looks the row up by the Guid column.
        /// </summary>
        public Currency(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Has no setter: only the id constructor and loading give it a value.
        /// </summary>
        public int Id => id;

        public int? Code
        {
            get { return code; }
            set { code = value; }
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

        public decimal? Rate
        {
            get { return rate; }
            set { rate = value; }
        }

        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public string ThreeLetterCode
        {
            get { return threeLetterCode; }
            set { threeLetterCode = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The id wins over any filter, so an instance built with an id never uses filter or args.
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
                case Filter.ByCode:
                    // For example new Currency(Filter.ByName, "Euro") loads with the pair ("Name",
                    // "Euro"); passing two values throws before any lookup.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_CODE_FILTER, new KeyValuePair<string, object>("Code", args[0]));
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByThreeLetterCode:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_THREE_LETTER_CODE_FILTER, new KeyValuePair<string, object>("ThreeLetterCode", args[0]));
                case Filter.ByUsage:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_USAGE_FILTER, new KeyValuePair<string, object>("Usage", args[0]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
            }

            // A filter value not handled above loads nothing and reports false.
            return false;
        }

        /// <summary>
        /// Soft delete: the row is kept, and no uniqueness check and no rate trail entry take
        /// place.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The permission check comes before any change, so a refused call leaves this object
            // untouched.
            if (!((User)User.CurrentUser).HasDeletePermissionForCurrency)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // These flags are set on this instance before the transaction and stay set in memory
            // even when the update fails.
            IsDeleted = true;
            IsActive = false;
            // Tags the following Update with the Archive action rather than a plain edit.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        // Update reported failure without throwing; undo the transaction and
                        // report a generic edit error.
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and turned into Error, so callers get a result value
                    // and no exception.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Adds the currency together with its first rate entry, both in one transaction or
        /// neither.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForCurrency)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Runs before the transaction opens; CheckUniqueness has already added its own message
            // when it fails.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Short-circuit order: a failed Save skips the trail entry. With a null
                    // previous rate, a Rate of 1.25 records one trail row, while a null Rate
                    // records none.
                    if (!Save() || !SaveRateAuditTrail(null))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Records the rate with the date it took effect, when it is new or differs from the
        /// stored one (the currency's rate history, CurrencyRateAuditTrail).
        /// </summary>
        private bool SaveRateAuditTrail(decimal? previousRate)
        {
            // Lifted decimal comparison: null equals null and 1.10 equals 1.1, so neither writes a
            // row, while 1.10 against 1.12 does.
            if (Rate == previousRate)
                return true;
            // The entry is stamped with the UTC time of the call and linked through this
            // currency's Id.
            return new CurrencyRateAuditTrail { CurrencyId = Id, Date = DateTime.UtcNow, Rate = Rate }.Save();
        }

        /// <summary>
        /// Saves edits and records the rate in the trail only when it differs from the stored rate.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForCurrency)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The stored row must be read before Update overwrites it; if the load finds
                    // nothing, stored.Rate stays null and any non-null rate is recorded.
                    var stored = new Currency(Id);
                    stored.Load();
                    // Both writes share the transaction, so a failed trail save also undoes the
                    // update.
                    if (!Update() || !SaveRateAuditTrail(stored.Rate))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Rows with the same Id are ignored so an edit does not clash with itself, and deleted
        /// rows are ignored so archived currencies free their name and code. The name is checked
        /// first, so when both clash only NameNotUnique is returned.
        /// </summary>
        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            var sameName = new CurrencyCollection(CurrencyCollection.Filter.ByName, Name);
            sameName.Load();
            if (sameName.Any(currency => currency.Id != Id && !currency.IsDeleted))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            // Code may be null and is passed to the collection filter as it is.
            var sameCode = new CurrencyCollection(CurrencyCollection.Filter.ByCode, Code);
            sameCode.Load();
            if (sameCode.Any(currency => currency.Id != Id && !currency.IsDeleted))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Currency_CodeNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }
            return ValidationResult.Success;
        }

        #endregion

        /// <summary>
        /// Each value has a matching branch and lookup name in Load.
        /// </summary>
        public enum Filter
        {
            ByCode = 0,
            ByName = 1,
            ByThreeLetterCode = 2,
            ByUsage = 3,
            ByGuid = 4
        }

        public enum ValidationResult
        {
            NoPermissions,
            CodeNotValid,
            CodeNotUnique,
            NameNotUnique,
            Error,
            Success
        }
    }
}
