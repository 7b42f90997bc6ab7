/*
 * Loads shipment receivings for service-layer callers, either unfiltered or through a filter
 * mapped onto the business collection. Every loader follows the same order of steps: create the
 * business collection, apply the descriptor's ordering and paging, load or move a page, then write
 * the row count back. The paging and DataTable methods also write the page number back. The
 * returned objects come from FillList, and AddItems moves items from the service layer back into a
 * business collection.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	using System.Collections.Generic;
	using System.Data;


	using Shared.ServiceLayer.Descriptors;

	using BusinessLayer.ObjectCollections;
	
	using BusinessLayer = BusinessLayer.ObjectCollections;
	
	using SlObjects = Objects;

	
	public static class SlShipmentReceivingCollection
	{

		public const string ORDER_BY_ID = "id";

		/// <summary>
		/// Sort key for ordering by shipment number. It takes effect only when placed in the
		/// descriptor's OrderBy before a load.
		/// </summary>
		public const string ORDER_BY_SHIPMENTNUMBER = "shipmentnumber";

		/// <summary>
		/// Values are cast numerically to the business collection's Filter. For example, ByShipment
		/// (1) arrives there as the member whose value is 1.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Load all <see cref="ShipmentReceivingCollection"/> objects.
			/// </summary>
			All      = 0,
			/// <summary>
			/// Load all <see cref="ShipmentReceivingCollection"/> objects by IdShipment.
			/// </summary>
			ByShipment      = 1,
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentReceiving"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static IEnumerable<SlObjects.SlShipmentReceiving> Load(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingCollection();
            // Must run before Load, because the new collection starts without the caller's
            // ordering, page number or rows per page.
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			return result ? FillList(collection): null;
		}
		
		/// <summary>
		/// Returns all <see cref="SlShipmentReceiving"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>
		public static IEnumerable<SlObjects.SlShipmentReceiving> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
            // For ByShipment, args carries the filter values, which are forwarded untouched to the
            // business collection constructor.
            var collection = new BusinessLayer.ShipmentReceivingCollection((ShipmentReceivingCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			// A failed load gives RowCount 0 and a null result, so callers must test for null
			// before enumerating.
			return result ? FillList(collection): null;
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentReceiving"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static IEnumerable<SlObjects.SlShipmentReceiving> NextPage(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingCollection();
            SetLoadParameters(descriptor, collection);
			// The move starts from the descriptor's PageNumber, copied in just before it.
			bool result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			// The page number is copied back regardless of the result, keeping the descriptor in
			// step with the collection for the next call.
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection): null;
		}
		
		/// <summary>
		/// Returns all <see cref="SlShipmentReceiving"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>
		public static IEnumerable<SlObjects.SlShipmentReceiving> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection): null;
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentReceiving"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			// Exposes the loaded rows as a DataTable, or null on failure.
			return result ? collection.ConvertToDataTable() : null;
		}

		/// <summary>
		/// Passing clear as false keeps the existing entries and appends the new ones after them.
		/// </summary>
		public static void AddItems(BusinessLayer.ShipmentReceivingCollection itemsCollection, IEnumerable<SlObjects.SlShipmentReceiving> items, bool clear)
		{
			if(itemsCollection == null)
			{
				itemsCollection = new BusinessLayer.ShipmentReceivingCollection();
			}
			
			if(clear)
			{
				itemsCollection.Clear();
			}
			foreach (var item in items)
			{
				itemsCollection.Add(item);
			}
		}
		
		/// <summary>
		/// Builds a new list from the loaded collection. An empty collection yields an empty list,
		/// never null.
		/// </summary>
		public static IEnumerable<SlObjects.SlShipmentReceiving> FillList(BusinessLayer.ShipmentReceivingCollection collection)
		{
			List<SlObjects.SlShipmentReceiving> items = 
				new List<SlObjects.SlShipmentReceiving>();
			
			foreach (var item in collection)
			{
				// Each element must already be an SlShipmentReceiving, or the cast throws
				// InvalidCastException.
				var slShipmentReceiving = (SlObjects.SlShipmentReceiving)item;
				items.Add(slShipmentReceiving);
			}
			
			return items;
		}
		
		/// <summary>
		/// Copies only the four settings below. Filter and args reach the collection through its
		/// constructor instead.
		/// </summary>
		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ShipmentReceivingCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
		
	}
	
}
