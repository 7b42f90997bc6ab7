/*
 * Builds ImpItem collections from a Filter choice: positional arguments become named key/value
 * pairs for the PersistentEntityCollection base, and LoadMethod is then set to the filter's name.
 * ByIdCollection is the only filter that forwards an argument.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class ImpItemCollection : PersistentEntityCollection<ImpItem>
    {
        public enum Filter
        {
            All,
            ByIdCollection,
            ByError
        }

        /// <summary>
        /// Only supplies an empty parameter array; LoadMethod is not set by this constructor.
        /// </summary>
        public ImpItemCollection()
            : base(new KeyValuePair<String, Object>[] { }) { }

        public ImpItemCollection(ImpItemCollection.Filter filter, params Object[] args)
            : base(ImpItemCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByIdCollection: { this.LoadMethod = "ByIdCollection"; break; }
                case Filter.ByError: { this.LoadMethod = "ByError"; break; }
                // Taken only by undefined enum values, which fall back to the "All" load method.
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected ImpItemCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected ImpItemCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        internal struct SearchArgs
        {
            public const String ID_COLLECTION = "IdCollection";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(ImpItemCollection.Filter filter, params Object[] args)
        {
            // An empty argument list returns null and bypasses the count check, whatever the
            // filter.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                case ImpItemCollection.Filter.All: break;

                case ImpItemCollection.Filter.ByIdCollection:
                    {
                        // Exactly one argument is required; zero was already handled above, so
                        // this rejects two or more.
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(ImpItemCollection.SearchArgs.ID_COLLECTION, args[0]));

                        break;
                    }

                // Any ByError arguments are ignored; the result is an empty array.
                case ImpItemCollection.Filter.ByError: break;
            }

            return methodParams.ToArray();
        }
    }
}
