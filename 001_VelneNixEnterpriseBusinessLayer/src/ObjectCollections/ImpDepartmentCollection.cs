/*
 * Builds ImpDepartment collections: ConvertIntoMethodParams turns a Filter and positional
 * arguments into named parameters for the PersistentEntityCollection base, and the constructor
 * body then sets LoadMethod to the filter's name. Only ByIdCollection carries a parameter; All and
 * ByError load without any.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class ImpDepartmentCollection : PersistentEntityCollection<ImpDepartment>
    {
        public enum Filter
        {
            All,
            ByIdCollection,
            ByError
        }

        /// <summary>
        /// Passes an empty parameter array and leaves LoadMethod unassigned here, unlike the filter
        /// constructor.
        /// </summary>
        public ImpDepartmentCollection()
            : base(new KeyValuePair<String, Object>[] { }) { }

        public ImpDepartmentCollection(ImpDepartmentCollection.Filter filter, params Object[] args)
            : base(ImpDepartmentCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByIdCollection: { this.LoadMethod = "ByIdCollection"; break; }
                case Filter.ByError: { this.LoadMethod = "ByError"; break; }
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected ImpDepartmentCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected ImpDepartmentCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        internal struct SearchArgs
        {
            public const String ID_COLLECTION = "IdCollection";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(ImpDepartmentCollection.Filter filter, params Object[] args)
        {
            // No arguments return null before the filter is checked; one or more arguments produce
            // a non-null array, possibly empty.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                case ImpDepartmentCollection.Filter.All: break;

                case ImpDepartmentCollection.Filter.ByIdCollection:
                    {
                        // Example: two arguments with ByIdCollection throw System.Exception here,
                        // inside the base-constructor call, so no instance is created.
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        // The single argument is passed through as given under the IdCollection
                        // key; its type is not checked here.
                        methodParams.Add(new KeyValuePair<String, Object>(ImpDepartmentCollection.SearchArgs.ID_COLLECTION, args[0]));

                        break;
                    }

                // Arguments passed with ByError are accepted but discarded, giving an empty array.
                case ImpDepartmentCollection.Filter.ByError: break;
            }

            return methodParams.ToArray();
        }
    }
}
