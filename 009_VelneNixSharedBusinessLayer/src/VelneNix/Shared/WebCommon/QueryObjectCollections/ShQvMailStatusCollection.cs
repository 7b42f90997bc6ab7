/*
 * Loads ShQvMailStatus rows by unique identifier. The filter constructor first runs
 * ConvertIntoMethodParams, which turns the single argument into a "UniqueIdentifier" parameter for
 * the base class. The constructor body then picks the LoadMethod name from the filter. Both
 * filters build the same parameter and differ only in that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom;

using VelneNix.Shared.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.WebCommon.QueryObjectCollections
{
    public class ShQvMailStatusCollection : DynamicPersistentEntityCollection<ShQvMailStatus>
    {
        public enum Filter
        {
            ByUniqueIdentifier,
            TestByUniqueIdentifier
        }

        public struct SearchArgs
        {
            /// <summary>
            /// Matches the parameter name that ConvertIntoMethodParams writes.
            /// </summary>
            public const string FILTER_UNIQUE_IDENTIFIER = "UniqueIdentifier";
        }

        public ShQvMailStatusCollection(string connectionString)
            : base(connectionString)
        { }

        public ShQvMailStatusCollection(string connectionString, Filter filter, params object[] args)
            : base(connectionString, ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.ByUniqueIdentifier:
                    LoadMethod = "ByUniqueIdentifier";
                    break;
                case Filter.TestByUniqueIdentifier:
                    LoadMethod = "TestByUniqueIdentifier";
                    break;
                // A value outside the enum, cast from an integer, falls back to
                // ByUniqueIdentifier.
                default:
                    LoadMethod = "ByUniqueIdentifier";
                    break;
            }
        }
        
        protected ShQvMailStatusCollection(string connectionString, params KeyValuePair<string, object>[] methodParams)
            : base(connectionString, methodParams)
        { }

        protected ShQvMailStatusCollection(string connectionString, String methodName, params KeyValuePair<string, object>[] methodParams)
            : base(connectionString, methodName, methodParams)
        { }

        static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments, the base receives null rather than an empty array.
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();

            // Each filter needs exactly one argument, so (ByUniqueIdentifier, id) yields
            // [("UniqueIdentifier", id)] and two arguments throw. A filter value with no case here
            // yields an empty array.
            switch (filter)
            {
                case Filter.ByUniqueIdentifier:
                    if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }
                    list.Add(new KeyValuePair<string, object>("UniqueIdentifier", args[0]));
                    break;
                case Filter.TestByUniqueIdentifier:
                    if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }
                    list.Add(new KeyValuePair<string, object>("UniqueIdentifier", args[0]));
                    break;
            }

            return list.ToArray();
        }
    }
}
