/*
 * Builds a collection of IntegrationHistoryDetail entities described by a load method name and
 * named parameters. The filter constructor runs ConvertIntoMethodParams in its base call, then
 * sets LoadMethod from the Filter value. The parameterless constructor sets "All". ByObject takes
 * four positional arguments and ByHistoryMaster takes three. Both end with a search string and a
 * success validation message, with nulls replaced by DBNull.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Coleção para IntegrationHistoryDetailCollection
    /// </summary>	
    public class IntegrationHistoryDetailCollection : PersistentEntityCollection<IntegrationHistoryDetail>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeração dos tipos de filtro que podem ser feitos nesta coleção.
        /// </summary>
        public enum Filter
        {
            All,
            ByHistoryMaster,
            ByObject
        }
        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public IntegrationHistoryDetailCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByHistoryMaster, 12, "abc", null) gives IntegrationHistoryId 12,
        /// SearchString "abc", SuccessValidationMessage DBNull.Value, and LoadMethod
        /// "ByHistoryMaster".
        /// </summary>
        public IntegrationHistoryDetailCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByHistoryMaster:
                    LoadMethod = "ByHistoryMaster";
                    break;
                case Filter.ByObject:
                    LoadMethod = "ByObject";
                    break;

                // Only a Filter value outside the three members reaches this branch.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected IntegrationHistoryDetailCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected IntegrationHistoryDetailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }
        #endregion

        #region [ MÉTODOS ]

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null before any count check, so ByObject or ByHistoryMaster
            // called bare reaches the base as null instead of throwing.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByObject:
                    // Exactly four arguments are required; any other count throws a plain
                    // System.Exception before a pair is added.
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }

                    // SearchString and SuccessValidationMessage sit at positions 2 and 3 here but
                    // at 1 and 2 under ByHistoryMaster, so argument lists cannot be reused between
                    // the two filters.
                    methodParams.Add(new KeyValuePair<string, object>("ObjectId", args[0] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Object", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SuccessValidationMessage", args[3] ?? DBNull.Value));

                    break;
                case Filter.ByHistoryMaster:
                    // ByHistoryMaster has no ObjectId or Object pair; its first argument becomes
                    // IntegrationHistoryId.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }

                    methodParams.Add(new KeyValuePair<string, object>("IntegrationHistoryId", args[0] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SuccessValidationMessage", args[2] ?? DBNull.Value));

                    break;

            }

            return methodParams.ToArray();
        }
        #endregion

        #region [ SUBPROPRIEDADES ]

        internal struct SearchArgs
        {
            internal const string OBJECT_ID = "ObjectId";
            internal const string OBJECT = "Object";
            internal const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            internal const string SEARCH_STRING = "SearchString";
            internal const string SUCCESS_VALIDATION_MESSAGE = "SuccessValidationMessage";
        }
        #endregion
    }
}
