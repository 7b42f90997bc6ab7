using System.Data;
using System.Linq;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Objects;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// This class gets objects from a collectionFilter of ShSlDocument objects
    /// </summary>
    public static class ShShSlDocumentCollection
    {
        public enum Filter
        {
            All = 0,
            ByObject,
            ByIntegration
        }
        /// <summary>
        /// The value is the string handed on as the sort key, not a copy of the constant's name.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "size";
        /// <summary>
        /// This method gets all system documents
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShDocument objects</returns>
        public static IEnumerable<ShSlDocument> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A new collection is built on every call, so no state is kept between calls except
            // what the descriptor carries.
            var documents = new ShDocumentCollection();
            // This must run before Load so that the descriptor's caching, ordering and paging
            // settings apply to the query.
            Base.Utils.SetLoadParameters(descriptor, documents);
            // If Load returns false, the caller gets null rather than an empty list, so callers
            // must check for null.
            if (documents.Load())
            {
                // Only RowCount is copied back here; the descriptor's PageNumber is left as the
                // caller set it.
                descriptor.RowCount = documents.RowCount;
                return FillList(documents);
            }
            // RowCount is reset so a failed load never reports the count of an earlier call.
            descriptor.RowCount = 0;
            return null;
        }
        /// <summary>
        /// This method gets the system documents matching a filter
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <param name="filter">the filter to apply</param>
        /// <param name="args">the filter arguments</param>
        /// <returns>a collection of ShDocument objects</returns>
        public static IEnumerable<ShSlDocument> Load(SlObjectCollectionDescriptor descriptor, ShShSlDocumentCollection.Filter filter, params object[] args)
        {
            // The filter and its args are passed on as given; how many args each filter needs, and
            // their order, is decided by the collection.
            var documents = new ShDocumentCollection((ShDocumentCollection.Filter)filter, args);
            // This is applied after the filter, so paging and ordering work within the filtered
            // set.
            Base.Utils.SetLoadParameters(descriptor, documents);
            if (documents.Load())
            {
                descriptor.RowCount = documents.RowCount;
                return FillList(documents);
            }
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the next page of documents
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShDocument objects</returns>
        public static IEnumerable<ShSlDocument> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Paging uses the unfiltered collection, so the next page of a filtered Load is taken
            // from all documents.
            var documents = new ShDocumentCollection();
            Base.Utils.SetLoadParameters(descriptor, documents);
            // The position comes only from the descriptor, so the caller must pass back the same
            // descriptor that the earlier call filled in.
            if (documents.NextPage(true))
            {
                descriptor.RowCount = documents.RowCount;
                descriptor.PageNumber = documents.PageNumber;
                return FillList(documents);
            }
            descriptor.RowCount = 0;
            // PageNumber is copied back even on failure, so the caller sees where paging stopped,
            // for example on the last page.
            descriptor.PageNumber = documents.PageNumber;
            return null;
        }
        /// <summary>
        /// This method gets the previous page of documents
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShDocument objects</returns>
        public static IEnumerable<ShSlDocument> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var documents = new ShDocumentCollection();
            Base.Utils.SetLoadParameters(descriptor, documents);
            // If there is no earlier page, this branch is skipped and null is returned.
            if (documents.PreviousPage(true))
            {
                descriptor.RowCount = documents.RowCount;
                descriptor.PageNumber = documents.PageNumber;
                return FillList(documents);
            }
            descriptor.RowCount = 0;
            descriptor.PageNumber = documents.PageNumber;
            return null;
        }
        /// <summary>
        /// This method gets all documents as a DataTable
        /// </summary>
        /// <param name="descriptor">definition of how the data should be retrieved from the database</param>
        /// <returns>a DataTable with the documents, or null</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var documents = new ShDocumentCollection();
            Base.Utils.SetLoadParameters(descriptor, documents);
            // Unlike Load, this also reports the page number, so a grid bound to the table can
            // show its position.
            if (documents.Load())
            {
                descriptor.RowCount = documents.RowCount;
                descriptor.PageNumber = documents.PageNumber;
                // The table is built from the loaded collection itself, not from FillList.
                return documents.ConvertToDataTable();
            }
            descriptor.RowCount = 0;
            descriptor.PageNumber = documents.PageNumber;
            return null;
        }

        #region internals

        /// <summary>
        /// The items are added to the given collection, so the caller sees the change.
        /// </summary>
        internal static void AddDocuments(ShDocumentCollection documentCollection, IEnumerable<ShSlDocument> documents, bool clear)
        {
            if (documentCollection == null)
                documentCollection = new ShDocumentCollection();
            // If clear is false, the documents are appended, and a document already present may be
            // added twice.
            if (clear)
                documentCollection.Clear();
            foreach (var document in documents)
                documentCollection.Add(document);
        }

        /// <summary>
        /// The items are copied into a new list, so the result stays the same after the collection
        /// is gone or reused.
        /// </summary>
        internal static IEnumerable<ShSlDocument> FillList(ShDocumentCollection documents)
        {
            var conditions = new List<ShSlDocument>();
            foreach (var document in documents)
            {
                conditions.Add(document);
            }
            return conditions;
        }
        #endregion
    }
}
