/*
 * Builds ImpSupplier collections by converting a Filter and its positional arguments into named
 * parameters for the PersistentEntityCollection base and then naming the load method after the
 * filter. The conversion is a static helper called inside the base-constructor argument, so its
 * exceptions prevent construction entirely.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class ImpSupplierCollection : PersistentEntityCollection<ImpSupplier>
    {
        public enum Filter
        {
            All,
            ByIdCollection,
            ByError
        }

        /// <summary>
        /// Hands the base an empty parameter array without choosing a LoadMethod.
        /// </summary>
        public ImpSupplierCollection()
            : base(new KeyValuePair<String, Object>[] { }) { }

        public ImpSupplierCollection(ImpSupplierCollection.Filter filter, params Object[] args)
            : base(ImpSupplierCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByIdCollection: { this.LoadMethod = "ByIdCollection"; break; }
                case Filter.ByError: { this.LoadMethod = "ByError"; break; }
                // Only undefined enum values land here.
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected ImpSupplierCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected ImpSupplierCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        internal struct SearchArgs
        {
            public const String ID_COLLECTION = "IdCollection";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(ImpSupplierCollection.Filter filter, params Object[] args)
        {
            // With no arguments the result is null, not an empty array, and no filter-specific
            // validation happens.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // All and ByError both discard any arguments and return an empty array.
                case ImpSupplierCollection.Filter.All: break;

                case ImpSupplierCollection.Filter.ByIdCollection:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        // Example: (Filter.ByIdCollection, ids) yields one pair IdCollection=ids,
                        // with LoadMethod "ByIdCollection".
                        methodParams.Add(new KeyValuePair<String, Object>(ImpSupplierCollection.SearchArgs.ID_COLLECTION, args[0]));

                        break;
                    }

                case ImpSupplierCollection.Filter.ByError: break;
            }

            return methodParams.ToArray();
        }
    }
}
