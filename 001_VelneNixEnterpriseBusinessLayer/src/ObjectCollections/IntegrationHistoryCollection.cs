/*
 * Builds a collection of IntegrationHistory entities described by a load method name and named
 * parameters. The filter constructor converts loose arguments into key/value pairs in
 * ConvertIntoMethodParams during the base call, then sets LoadMethod from the Filter value. The
 * parameterless constructor sets "All" with an empty pair array. BySearchParameters maps six
 * positional arguments to fixed names and replaces nulls with DBNull.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Coleção para IntegrationHistoryCollection
    /// </summary>	
    public class IntegrationHistoryCollection : PersistentEntityCollection<IntegrationHistory>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeração dos tipos de filtro que podem ser feitos nesta coleção.
        /// </summary>
        public enum Filter
        {
            All,
            BySearchParameters
        }
        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public IntegrationHistoryCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.BySearchParameters, a, null, c, null, null, null) passes six pairs and
        /// sets LoadMethod "BySearchParameters". A count error thrown in the base call stops
        /// construction first.
        /// </summary>
        public IntegrationHistoryCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected IntegrationHistoryCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected IntegrationHistoryCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }
        #endregion

        #region [ MÉTODOS ]

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Returns null for no arguments before the count check, so BySearchParameters called
            // with nothing does not throw.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.BySearchParameters:
                    // All six positions are required: a position without a value must still be
                    // given as null. Five or seven arguments throw a plain System.Exception.
                    if (args.Count() != 6)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }

                    // The ?? turns each null argument into DBNull.Value, so all six pairs carry a
                    // non-null value. The position in args alone decides which name gets which
                    // value.
                    methodParams.Add(new KeyValuePair<string, object>("Integration", args[0] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Object", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("OPERATION", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[3] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("IntegrationNameLocalizedValues", args[4] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("EntityNameLocalizedValues", args[5] ?? DBNull.Value));

                    break;

            }

            return methodParams.ToArray();
        }
        #endregion

        #region [ SUBPROPRIEDADES ]

        internal struct SearchArgs
        {
            internal const string INTEGRATION = "Integration";
            internal const string OBJECT = "Object";
            /// <summary>
            /// Key text is upper-case, matching the name written for args[2].
            /// </summary>
            internal const string OPERATION = "OPERATION";
            internal const string SEARCH_STRING = "SearchString";
            internal const string INTEGRATION_NAME_LOCALIZED_VALUES = "IntegrationNameLocalizedValues";
            internal const string ENTITY_NAME_LOCALIZED_VALUES = "EntityNameLocalizedValues";
        }

        #endregion
    }
}
