/*
 * Gives service callers access to StockQueueInstanceTransactionLogCollection. Each loader starts
 * from an empty business collection, feeds it the descriptor's sort and paging values, and runs
 * one load, next-page or previous-page step. Each loader then updates the descriptor with the
 * resulting row count, and with the page number for paging and DataTable calls. Success returns
 * the records as SlStockQueueInstanceTransactionLog objects or a DataTable, and failure returns
 * null.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;


namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlStockQueueInstanceTransactionLogCollection
	{
        /// <summary>
        /// The business-layer Filter receives this value numerically, so both enums must list their
        /// members in the same order.
        /// </summary>
        public enum Filter
        {
			All
        }

		#region Loads

        public static IEnumerable<SlStockQueueInstanceTransactionLog> Load(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueInstanceTransactionLogCollection();

			SetLoadParameters(descriptor, collection);

            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;

            // A null return is reserved for failure; an empty result still produces a list.
            return result ? FillList(collection) : null;
        }

        /// <summary>
        /// args are forwarded unchanged to the business collection, which interprets them according
        /// to filter.
        /// </summary>
        public static IEnumerable<SlStockQueueInstanceTransactionLog> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var collection = new StockQueueInstanceTransactionLogCollection((StockQueueInstanceTransactionLogCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        #endregion

		#region Pagination

		public static IEnumerable<SlStockQueueInstanceTransactionLog> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueInstanceTransactionLogCollection();

			SetLoadParameters(descriptor, collection);			

            var result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			// Copying the page number back keeps the descriptor in step with the page actually
			// reached.
			descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }


		public static IEnumerable<SlStockQueueInstanceTransactionLog> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueInstanceTransactionLogCollection();

			SetLoadParameters(descriptor, collection);

            var result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

		#endregion

		/// <summary>
		/// Follows the Load path, then converts the rows to a DataTable and also records the page
		/// number.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockQueueInstanceTransactionLogCollection();

			SetLoadParameters(descriptor, collection);
			
            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

            return result ? collection.ConvertToDataTable() : null;
		}

        /// <summary>
        /// Each item passes through an explicit conversion to the business type before being added;
        /// clear empties the target first.
        /// </summary>
        public static void AddItems(StockQueueInstanceTransactionLogCollection itemsCollection, IEnumerable<SlStockQueueInstanceTransactionLog> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockQueueInstanceTransactionLogCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var item in items)
            {
                itemsCollection.Add((StockQueueInstanceTransactionLog)item);
            }
        }

		/// <summary>
		/// Fully enumerates the collection before returning, converting each record to the service
		/// type.
		/// </summary>
		public static IEnumerable<SlStockQueueInstanceTransactionLog> FillList(StockQueueInstanceTransactionLogCollection collection)
		{
			var result = new List<SlStockQueueInstanceTransactionLog>();

			foreach (var stockQueueInstanceTransactionLog in collection)
			{
				var item = (SlStockQueueInstanceTransactionLog)stockQueueInstanceTransactionLog;
				result.Add(item);
			}
		
			return result;
		}

		/// <summary>
		/// Every loader relies on this call happening before the query, since the collection it
		/// receives is always new.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueInstanceTransactionLogCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;

            collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
    }
}
