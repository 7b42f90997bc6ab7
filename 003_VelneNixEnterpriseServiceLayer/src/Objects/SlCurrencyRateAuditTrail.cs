/*
 * Service-layer view of one currency-rate audit entry: which currency, the rate, the date, and
 * read-only details such as creator name and currency name, code and symbol. Properties read or
 * write through Target, and Currency swaps between the service and business currency types on each
 * access. An entry is built blank, loaded by Id, loaded through a Filter, or wrapped from a
 * business object. Create converts the business result through EnumMap.ByName.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlCurrencyRateAuditTrail : SlAuditBase<CurrencyRateAuditTrail>
    {
        #region Enumerators

        /// <summary>
        /// Cast to the business Filter by numeric value, so ByCurrency must keep the same position
        /// as its business counterpart.
        /// </summary>
        public enum Filter
        {
            ByCurrency
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
        #endregion

        #region Attributes


        public Int32 Id => Target.Id;


        public Int32 CurrencyId
        {
            get { return Target.CurrencyId; }
            set { Target.CurrencyId = value; }
        }

        public Decimal? Rate
        {
            get { return Target.Rate; }
            set { Target.Rate = value; }
        }

        public DateTime Date
        {
            get { return Target.Date; }
            set { Target.Date = value; }
        }

        public String CreatedByName => Target.CreatedByName;

        public String CurrencyName => Target.CurrencyName;

        public int? CurrencyCode => Target.CurrencyCode;

        public String CurrencySymbol => Target.CurrencySymbol;

        /// <summary>
        /// Each get wraps the business Currency as SlCurrency and each set unwraps it, so no
        /// wrapper is stored on this object.
        /// </summary>
        public SlCurrency Currency
        {
            get { return (SlCurrency) Target.Currency; }
            set { Target.Currency = (Currency) value; }
        }

        #endregion

        #region Life Cycle

        public SlCurrencyRateAuditTrail()
        {
        }

        public SlCurrencyRateAuditTrail(Int32 id)
            : base(id)
        {
        }

        public SlCurrencyRateAuditTrail(Filter filter, params object[] args)
        {
            targetEntity = new CurrencyRateAuditTrail((CurrencyRateAuditTrail.Filter)filter, args);
        }

        protected internal SlCurrencyRateAuditTrail(CurrencyRateAuditTrail currencyRateAuditTrail)
            : base(currencyRateAuditTrail)
        {
        }

        #endregion

        #region Operators

        public static implicit operator CurrencyRateAuditTrail(SlCurrencyRateAuditTrail slCurrencyRateAuditTrail)
        {
            return slCurrencyRateAuditTrail == null ? null : slCurrencyRateAuditTrail.Target;
        }

        public static implicit operator SlCurrencyRateAuditTrail(
            CurrencyRateAuditTrail currencyRateAuditTrail)
        {
            return currencyRateAuditTrail == null ? null : new SlCurrencyRateAuditTrail(currencyRateAuditTrail);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Here the business result is mapped with EnumMap.ByName, not cast by number as the other
        /// wrappers in this folder do.
        /// </summary>
        public SlCurrencyRateAuditTrail.ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        #endregion
    }
}
