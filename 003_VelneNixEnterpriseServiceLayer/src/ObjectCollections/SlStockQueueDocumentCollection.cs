/*
 * Acts as a service-layer facade over StockQueueDocumentCollection. Each public loader builds a
 * fresh business collection, copies sort and paging settings from the caller's descriptor through
 * SetLoadParameters, and runs one query step. It then writes the outcome back into that same
 * descriptor. Nothing is kept between calls, so the descriptor alone carries the page position and
 * row count from one request to the next. A failed query returns null with RowCount 0; a
 * successful one returns a fully built list or a DataTable.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.WebCommon.Enums;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;


namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlStockQueueDocumentCollection
	{
       /// <summary>
       /// Column names a caller can place in the descriptor's OrderBy; SetLoadParameters passes
       /// them to the business collection unchanged.
       /// </summary>
       public const string ORDER_BY_ID = "Id";

        public const string ORDER_BY_CREATED_BY_NAME = "CreatedByName";

        public const string ORDER_BY_CREATED_ON = "CreatedOn";

        public const string ORDER_BY_OBJECT_ID = "ObjectId";
        
        public const string ORDER_BY_BATCH_GID = "BatchGID";
        
        public const string ORDER_BY_GROUP_GID = "GroupGID";
        
        public const string ORDER_BY_IS_MAIN_DOCUMENT = "IsMainDocument";

        /// <summary>
        /// These are static fields rather than constants because their SQL ordering text is
        /// computed once, at type initialization, from the localized values of the named enum. Both
        /// this field and the next are built from InventoryDocumentType.
        /// </summary>
        public static string ORDER_BY_OBJECT = OrderByEnum.GetOrderByLocalizedEnumValuesSQLQuery<StockQueueDocument.InventoryDocumentType>("[Object]");
        public static string ORDER_BY_DOCUMENT_TYPE = OrderByEnum.GetOrderByLocalizedEnumValuesSQLQuery<StockQueueDocument.InventoryDocumentType>("[InventoryDocumentType]");
        public static string ORDER_BY_STOCK_QUEUE_ACTION = OrderByEnum.GetOrderByLocalizedEnumValuesSQLQuery<StockQueue.StockQueueAction>("[StockQueueAction]");

        /// <summary>
        /// Cast to the business-layer Filter by numeric value, so members here must keep the same
        /// order as there; All maps to 0.
        /// </summary>
        public enum Filter
        {
			All
        }

		#region Loads

        public static IEnumerable<SlStockQueueDocument> Load(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueDocumentCollection();

			SetLoadParameters(descriptor, collection);

            var result = collection.Load();
			// Resetting to 0 on failure keeps the descriptor from holding a count left over from
			// an earlier call.
			descriptor.RowCount = result ? collection.RowCount : 0;

            // Null signals a failed load, whereas a successful load with no rows yields an empty
            // list.
            return result ? FillList(collection) : null;
        }

        /// <summary>
        /// args go unchanged to the business collection's constructor, and their meaning depends on
        /// the chosen filter.
        /// </summary>
        public static IEnumerable<SlStockQueueDocument> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var collection = new StockQueueDocumentCollection((StockQueueDocumentCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        #endregion

		#region Pagination

		public static IEnumerable<SlStockQueueDocument> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueDocumentCollection();

			SetLoadParameters(descriptor, collection);			

            var result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			// The page number is copied back so the next call starts where the collection ended;
			// the Load overloads leave it unchanged.
			descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }


		public static IEnumerable<SlStockQueueDocument> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var collection = new StockQueueDocumentCollection();

			SetLoadParameters(descriptor, collection);

            var result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

		#endregion

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new StockQueueDocumentCollection();

			SetLoadParameters(descriptor, collection);
			
            var result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

            return result ? collection.ConvertToDataTable() : null;
		}

        /// <summary>
        /// Applies an explicit conversion to each item and appends it, removing existing entries
        /// first when clear is set. A null items sequence throws on enumeration.
        /// </summary>
        public static void AddItems(StockQueueDocumentCollection itemsCollection, IEnumerable<SlStockQueueDocument> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockQueueDocumentCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var item in items)
            {
                itemsCollection.Add((StockQueueDocument)item);
            }
        }

		public static IEnumerable<SlStockQueueDocument> FillList(StockQueueDocumentCollection collection)
		{
			var result = new List<SlStockQueueDocument>();

			foreach (var stockQueueDocument in collection)
			{
				var item = (SlStockQueueDocument)stockQueueDocument;
				result.Add(item);
			}
		
			return result;
		}

		/// <summary>
		/// Must run before the query call, since every loader starts from a newly constructed
		/// collection that has no sort or paging set.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueDocumentCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;

            collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
    }
}
