/*
 * Builds ImpUser collections by translating a Filter and positional arguments into named key/value
 * parameters for the PersistentEntityCollection base, then setting LoadMethod to the filter's
 * name. Of the four filters only ByIdCollection forwards an argument; All, AllValid and ByError
 * differ only in the load method name.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class ImpUserCollection : PersistentEntityCollection<ImpUser>
    {
        public enum Filter
        {
            All,
            ByIdCollection,
            AllValid,
            ByError
        }

        /// <summary>
        /// Gives the base an empty parameter array; no LoadMethod is assigned here.
        /// </summary>
        public ImpUserCollection()
            : base(new KeyValuePair<String, Object>[] { }) { }

        public ImpUserCollection(ImpUserCollection.Filter filter, params Object[] args)
            : base(ImpUserCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByIdCollection: { this.LoadMethod = "ByIdCollection"; break; }
                case Filter.AllValid: { this.LoadMethod = "AllValid"; break; }
                case Filter.ByError: { this.LoadMethod = "ByError"; break; }
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected ImpUserCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected ImpUserCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        internal struct SearchArgs
        {
            public const String ID_COLLECTION = "IdCollection";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(ImpUserCollection.Filter filter, params Object[] args)
        {
            // No arguments give null, while arguments with a parameterless filter give an empty
            // array, so the base can see either form for the same filter.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // All falls through to AllValid: both ignore their arguments and add no
                // parameters.
                case ImpUserCollection.Filter.All:
                case ImpUserCollection.Filter.AllValid: break;

                case ImpUserCollection.Filter.ByIdCollection:
                    {
                        // Exactly one argument; two or more throw System.Exception from within the
                        // base-constructor call.
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(ImpUserCollection.SearchArgs.ID_COLLECTION, args[0]));

                        break;
                    }

                // ByError ignores its arguments as well.
                case ImpUserCollection.Filter.ByError: break;
            }

            return methodParams.ToArray();
        }
    }
}
