/*
 * Builds a collection of QvDocumentInvoice records filtered by integration. The filter constructor
 * maps four positional arguments to named pairs and prepends a fixed EntityObjectType of
 * EntityType.Document. It hands the pairs to the base before setting LoadMethod to ByIntegration.
 * The parameterless constructor instead loads with All and an empty array.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvDocumentInvoiceCollection : PersistentEntityCollection<QvDocumentInvoice>
    {
        public enum Filter
        {
            ByIntegration
        }

        internal struct SearchArgs
        {
            public const string OBJECT_ID = "ObjectId";
            public const string OBJECT = "Object";
            public const string ENTITY_OBJECT_TYPE = "EntityObjectType";
            public const string INTEGRATION_TYPE = "IntegrationType";
            public const string FOREIGN_KEY = "ForeignKey";
            public const string SEARCH_STRING = "SearchString";
            public const string INCLUDE_INVOICED_DOCUMENTS = "IncludeInvoicedDocuments";
        }

        public QvDocumentInvoiceCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public QvDocumentInvoiceCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.ByIntegration:
                    LoadMethod = "ByIntegration";
                    break;
                // Every Filter value, including one cast from an out-of-range integer, loads as
                // ByIntegration.
                default: LoadMethod = "ByIntegration"; break;
            }
        }

        /// <summary>
        /// These let derived types supply named parameters, and optionally a method name, directly,
        /// bypassing the fixed entity type and the count check.
        /// </summary>
        protected QvDocumentInvoiceCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected QvDocumentInvoiceCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null, which skips both the count check and the fixed
            // EntityObjectType pair.
            if (args.Count() == 0) return null;

            var result = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.ByIntegration:
                    // Four arguments yield five pairs: EntityObjectType first, then
                    // IntegrationType, ForeignKey, SearchString and IncludeInvoicedDocuments from
                    // arguments 0 to 3.
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // The entity type is fixed here rather than taken from the caller, so whenever
                    // arguments are given the query is restricted to EntityType.Document.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_OBJECT_TYPE, EntityType.Document));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_TYPE, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.FOREIGN_KEY, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[2]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_INVOICED_DOCUMENTS, args[3]));
                    break;
            }
            return result.ToArray();
        }
    }
}
