/*
 * Holds one recorded rate of a currency, stored in shared.CurrencyRateAuditTrail, and Currency
 * writes these rows when a rate is created or changed. An instance loads by id or, through the
 * ByCurrency filter, by currency. Only CurrencyId, Date and Rate are mapped as columns. The code,
 * name and symbol of the currency are virtual columns with getters only, so this class never sets
 * them. The Currency property builds its object lazily from CurrencyId, and Create checks
 * CanInsert before saving in a transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One recorded change of a currency's rate.
    /// </summary>
    [Table("shared.CurrencyRateAuditTrail")]
    public class CurrencyRateAuditTrail : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        private const string BY_CURRENCY_FILTER = "ByCurrency";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Cached navigation object, not a column; it is created on first read of Currency.
        /// </summary>
        private Currency currency;
        /// <summary>
        /// Virtual columns with no setters; this class reads them but never assigns them.
        /// </summary>
        [VirtualColumn("CurrencyCode")]
        private int? currencyCode;
        [Column("CurrencyId")]
        private int currencyId;
        [VirtualColumn("CurrencyName")]
        private string currencyName;
        [VirtualColumn("CurrencySymbol")]
        private string currencySymbol;
        [Column("Date")]
        private DateTime date;
        [Column("Rate")]
        private decimal? rate;
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public CurrencyRateAuditTrail()
        {
        }

        public CurrencyRateAuditTrail(int id)
        {
            this.id = id;
        }

        public CurrencyRateAuditTrail(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Currency Currency
        {
            get
            {
                // The object is built from the id without calling Load, so only its Id is set
                // until the caller loads it. It is cached, and a later change to CurrencyId does
                // not replace it.
                if (currency == null && currencyId != 0)
                {
                    currency = new Currency(currencyId);
                }

                return currency;
            }
            set
            {
                // Keeps the id and the object in step; assigning null sets CurrencyId to 0.
                currencyId = value?.Id ?? 0;
                currency = value;
            }
        }

        public int? CurrencyCode => currencyCode;

        public int CurrencyId
        {
            get { return currencyId; }
            set { currencyId = value; }
        }

        public string CurrencyName => currencyName;

        public string CurrencySymbol => currencySymbol;

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public decimal? Rate
        {
            get { return rate; }
            set { rate = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Same order as Currency.Load: a known id goes to the primary key, otherwise the filter
        /// decides.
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
                case Filter.ByCurrency:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // args[0] is passed unchanged as the Currency parameter of the ByCurrency
                    // lookup.
                    return Load(BY_CURRENCY_FILTER, new KeyValuePair<string, object>("Currency", args[0]));
            }

            // Unhandled filter values load nothing and return false.
            return false;
        }

        /// <summary>
        /// Unlike Currency, only CanInsert is checked here, with no uniqueness rule, before the
        /// single Save in its own transaction.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "CurrencyRateAuditTrail_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "CurrencyRateAuditTrail_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "CurrencyRateAuditTrail_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            ByCurrency
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            /// <summary>
            /// Alias with the same value as NoPermission, so both names compare equal; Create
            /// returns this name.
            /// </summary>
            NoPermissions = NoPermission
        }
    }
}
