/*
 * Wraps the business-layer DocumentCollection for service callers. Each public method builds a
 * fresh collection, copies sort and paging settings from the caller's descriptor into it, and runs
 * a load or a page move. It then either converts each loaded item to SlDocument or returns the
 * whole set as a DataTable. The descriptor is the only state that lasts between calls, so paging
 * works by passing the same descriptor back with the page number the previous call wrote into it.
 * AddDocuments works in the other direction, copying service objects into a business collection.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using System.Collections.Generic;
    using System.Data;

    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.ServiceLayer.Objects;
    using VelneNix.Shared.ServiceLayer.Descriptors;

    public static class SlDocumentCollection
    {
        #region Constants

        /// <summary>
        /// Sort keys for the descriptor's OrderBy; SetLoadParameters hands them to the business
        /// collection unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "size";

        #endregion

        #region Enumerators

        /// <summary>
        /// In the filtered Load these members are cast by numeric value to
        /// DocumentCollection.Filter, so their order must match that enum. For example,
        /// ByIntegration (value 2) selects whichever business filter has value 2.
        /// </summary>
        public enum Filter
        {
            All,
            ByObject,
            ByIntegration,
            ByObjectAndIntegration,
            BySearchParameters
        }

        #endregion

        #region Public methods

        public static IEnumerable<SlDocument> Load(SlObjectCollectionDescriptor descriptor)
        {
            var documents = new DocumentCollection();

            SetLoadParameters(descriptor, documents);

            if (documents.Load())
            {
                // Only RowCount is copied back here, so the descriptor's PageNumber stays as the
                // caller set it.
                descriptor.RowCount = documents.RowCount;

                return FillList(documents);
            }
            else
            {
                descriptor.RowCount = 0;
                // A failed load returns null rather than an empty sequence, so callers must check
                // before enumerating.
                return null;
            }
        }

        public static IEnumerable<SlDocument> Load(SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            // args are passed through unchanged; their number and meaning depend on the chosen
            // filter.
            var documents = new DocumentCollection((DocumentCollection.Filter)filter, args);

            SetLoadParameters(descriptor, documents);

            if (documents.Load())
            {
                descriptor.RowCount = documents.RowCount;

                return FillList(documents);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        public static IEnumerable<SlDocument> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var documents = new DocumentCollection();

            SetLoadParameters(descriptor, documents);

            if (documents.NextPage(true))
            {
                descriptor.RowCount = documents.RowCount;
                // The page number is written back so the next call with this descriptor moves on
                // from the page just returned.
                descriptor.PageNumber = documents.PageNumber;

                return FillList(documents);
            }
            else
            {
                descriptor.RowCount = 0;
                // PageNumber is written back even on failure, so the descriptor shows the
                // collection's page after the attempt.
                descriptor.PageNumber = documents.PageNumber;
                return null;
            }
        }

        public static IEnumerable<SlDocument> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var documents = new DocumentCollection();

            SetLoadParameters(descriptor, documents);

            if (documents.PreviousPage(true))
            {
                descriptor.RowCount = documents.RowCount;
                descriptor.PageNumber = documents.PageNumber;

                return FillList(documents);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = documents.PageNumber;
                return null;
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var documents = new DocumentCollection();

            SetLoadParameters(descriptor, documents);

            if (documents.Load())
            {
                descriptor.RowCount = documents.RowCount;
                descriptor.PageNumber = documents.PageNumber;

                return documents.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = documents.PageNumber;
                return null;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Casts each service document to the business type and adds it. With clear set to true the
        /// collection is emptied first, so it ends up holding only the given documents.
        /// </summary>
        internal static void AddDocuments(DocumentCollection documentCollection, IEnumerable<SlDocument> documents, bool clear)
        {
            if (documentCollection == null)
                documentCollection = new DocumentCollection();

            if (clear)
                documentCollection.Clear();

            // documents must not be null, because foreach over a null sequence throws.
            foreach (var document in documents)
                documentCollection.Add((BusinessLayer.Objects.Document)document);
        }

        #endregion

        #region Private methods

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            DocumentCollection documents)
        {
            documents.OrderBy = descriptor.OrderBy;
            documents.OrderDirection = descriptor.OrderDirection;
            documents.PageNumber = descriptor.PageNumber;
            documents.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list in the collection's enumeration order, casting each business Document
        /// to SlDocument. An empty collection gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<SlDocument> FillList(DocumentCollection documents)
        {
            var list = new List<SlDocument>();

            foreach (BusinessLayer.Objects.Document documentItem in documents)
                list.Add((SlDocument)documentItem);

            return list;
        }

        #endregion
    }
}
