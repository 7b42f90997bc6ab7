/*
 * Wraps StockQueueDocumentTransactionLogCollection for service callers. Every loader creates a new
 * business collection, applies the descriptor's ordering and paging, and performs a single load or
 * page step. It then stores the row count back on the descriptor, plus the page number for paging
 * and DataTable calls. Loaded records are converted one by one into
 * SlStockQueueDocumentTransactionLog. A failed step returns null and sets RowCount to 0.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;


namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlStockQueueDocumentTransactionLogCollection
	{
        /// <summary>
        /// The conversion to the business-layer Filter goes through the underlying integer, so the
        /// member order must match there.
        /// </summary>
        public enum Filter
        {
			All
        }

		#region Loads

        public static IEnumerable<SlStockQueueDocumentTransactionLog> Load(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueDocumentTransactionLogCollection();

			SetLoadParameters(descriptor, collection);

            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;

            // Null means the load failed, while zero matching rows give an empty list, not null.
            return result ? FillList(collection) : null;
        }

        /// <summary>
        /// The filter and args together pick the query; args are forwarded to the business
        /// constructor without checks.
        /// </summary>
        public static IEnumerable<SlStockQueueDocumentTransactionLog> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var collection = new StockQueueDocumentTransactionLogCollection((StockQueueDocumentTransactionLogCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        #endregion

		#region Pagination

		public static IEnumerable<SlStockQueueDocumentTransactionLog> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueDocumentTransactionLogCollection();

			SetLoadParameters(descriptor, collection);			

            var result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			// Writing the page back means that if the collection moved from page 3 to 4, the
			// caller's descriptor reads 4 on its next request.
			descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }


		public static IEnumerable<SlStockQueueDocumentTransactionLog> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueDocumentTransactionLogCollection();

			SetLoadParameters(descriptor, collection);

            var result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

		#endregion

		/// <summary>
		/// Performs the same load as Load but returns a DataTable, and unlike Load it also copies
		/// the page number back.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockQueueDocumentTransactionLogCollection();

			SetLoadParameters(descriptor, collection);
			
            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

            return result ? collection.ConvertToDataTable() : null;
		}

        /// <summary>
        /// When clear is true, existing entries are removed before each item is explicitly
        /// converted and appended in input order.
        /// </summary>
        public static void AddItems(StockQueueDocumentTransactionLogCollection itemsCollection, IEnumerable<SlStockQueueDocumentTransactionLog> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockQueueDocumentTransactionLogCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var item in items)
            {
                itemsCollection.Add((StockQueueDocumentTransactionLog)item);
            }
        }

		/// <summary>
		/// Materializes into a List, so callers receive a complete snapshot rather than a lazy
		/// sequence.
		/// </summary>
		public static IEnumerable<SlStockQueueDocumentTransactionLog> FillList(StockQueueDocumentTransactionLogCollection collection)
		{
			var result = new List<SlStockQueueDocumentTransactionLog>();

			foreach (var stockQueueDocumentTransactionLog in collection)
			{
				var item = (SlStockQueueDocumentTransactionLog)stockQueueDocumentTransactionLog;
				result.Add(item);
			}
		
			return result;
		}

		/// <summary>
		/// OrderBy and OrderDirection are copied as given, with no check against the column
		/// constants.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueDocumentTransactionLogCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;

            collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
    }
}
