/*
 * Prepares the parameters and LoadMethod name for loading currency-rate audit trail entries,
 * either all of them or those for one currency. ConvertIntoMethodParams runs inside the
 * base-constructor call, so arguments are validated before the body picks LoadMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class CurrencyRateAuditTrailCollection : PersistentEntityCollection<CurrencyRateAuditTrail>
    {
        #region Constants

        internal struct SearchArgs
        {
            public const string CURRENCY_ID = "CurrencyId";
        }

        #endregion Constants

        public enum Filter
        {
            All,
            BySearchParameters
        }
        /// <summary>
        /// Leaves LoadMethod to the base constructor.
        /// </summary>
        public CurrencyRateAuditTrailCollection()
            : base()
        {
        }

        public CurrencyRateAuditTrailCollection(CurrencyRateAuditTrailCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;
                // BySearchParameters takes a single currency id as its only search value.
                case Filter.BySearchParameters:
                    base.LoadMethod = "BySearchParameters";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected overloads pass ready parameter pairs, with or without a method name,
        /// straight to the base.
        /// </summary>
        protected CurrencyRateAuditTrailCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected CurrencyRateAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(CurrencyRateAuditTrailCollection.Filter filter, params object[] args)
        {
            // Empty arguments return null, so BySearchParameters with no currency id does not
            // throw here.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.BySearchParameters:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    // For example, (Filter.BySearchParameters, id) yields one pair, CurrencyId =
                    // id.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.CURRENCY_ID, args[0]));
                    break;
            }
            return vars.ToArray();
        }
    }
}
