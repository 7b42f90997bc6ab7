/*
 * Builds StockRequisitionReason collections, either unfiltered or restricted by type:
 * ConvertIntoMethodParams turns the filter and arguments into named parameters for the
 * PersistentEntityCollection base, and the constructor then names the load method after the
 * filter.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class StockRequisitionReasonCollection : PersistentEntityCollection<StockRequisitionReason>
    {
        public enum Filter
        {
            All,
            ByType
        }

        /// <summary>
        /// Same load method as Filter.All, though it passes an empty array where the filter
        /// constructor without arguments passes null.
        /// </summary>
        public StockRequisitionReasonCollection()
            : base(new KeyValuePair<String, Object>[] { })
        {
            this.LoadMethod = "All";
        }

        public StockRequisitionReasonCollection(StockRequisitionReasonCollection.Filter filter, params Object[] args)
            : base(StockRequisitionReasonCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByType: { this.LoadMethod = "ByType"; break; }
                // Reached only for undefined enum values, which fall back to "All".
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected StockRequisitionReasonCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected StockRequisitionReasonCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        internal struct SearchArgs
        {
            public const String TYPE = "Type";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(StockRequisitionReasonCollection.Filter filter, params Object[] args)
        {
            // With no arguments the result is null and ByType is not validated.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // All ignores arguments and returns an empty array.
                case StockRequisitionReasonCollection.Filter.All: break;

                case StockRequisitionReasonCollection.Filter.ByType:
                    {
                        // Example: (Filter.ByType, t) yields the single pair Type=t;
                        // (Filter.ByType, a, b) throws System.Exception.
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockRequisitionReasonCollection.SearchArgs.TYPE, args[0]));

                        break;
                    }
            }

            return methodParams.ToArray();
        }
    }
}
