/*
 * Builds a collection of SupplierCode entities whose load is picked by a Filter value. The
 * filtered constructor first turns its loose arguments into named key/value pairs through
 * ConvertIntoMethodParams and passes them to the base PersistentEntityCollection. Only then does
 * it set LoadMethod to a string spelled like the filter. The pair names come from SearchArgs, so a
 * load method and its parameter names must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class SupplierCodeCollection : PersistentEntityCollection<SupplierCode>
    {
        #region Embedded Types
        /// <summary>
        /// Each value selects a LoadMethod string spelled the same as the member name.
        /// </summary>
        public enum Filter
        {
            All,
            BySupplier,
            ByCompany
        }
        internal struct SearchArgs
        {
            public const string COMPANY_ID = "CompanyId";
            public const string SUPPLIER_ID = "SupplierId";
        }
        #endregion

        public SupplierCodeCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// ConvertIntoMethodParams runs in the base call before this body, so a wrong argument
        /// count throws before LoadMethod is set. For example, (Filter.BySupplier, 42) yields the
        /// single pair SupplierId=42 and LoadMethod "BySupplier".
        /// </summary>
        public SupplierCodeCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByCompany:
                    this.LoadMethod = "ByCompany";
                    break;
                case Filter.BySupplier:
                    this.LoadMethod = "BySupplier";
                    break;
                // Reached only by an integer cast to Filter that is outside the enum, which then
                // loads as All.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected SupplierCodeCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected SupplierCodeCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }


        #region STATIC PART
        /// <summary>
        /// Returns null when no arguments are given, even for ByCompany or BySupplier, because this
        /// check comes before their count checks. A non-empty call with All gives an empty array
        /// and drops its arguments.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> eventMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByCompany:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));

                    break;
                case Filter.BySupplier:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[0]));

                    break;
            }

            return eventMethodParams.ToArray();
        }
        #endregion
    }
}
