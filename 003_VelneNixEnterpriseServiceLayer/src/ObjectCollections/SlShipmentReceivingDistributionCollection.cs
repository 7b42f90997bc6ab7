/*
 * Loads shipment receiving distributions and exposes them as service-layer objects or as a
 * DataTable. Each public loader creates a new business collection, lets SetLoadParameters apply
 * the descriptor's sort and page settings, runs a load or page move, and then records the row
 * count in the descriptor. The paging and DataTable variants also record the page number. The
 * descriptor is thus both input and output, and it carries paging state from one call to the next.
 * FillList and AddItems convert items between the two layers in each direction.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	using System.Collections.Generic;
	using System.Data;


	using Shared.ServiceLayer.Descriptors;

	using BusinessLayer.ObjectCollections;
	
	using BusinessLayer = BusinessLayer.ObjectCollections;
	
	using SlObjects = Objects;

	
	public static class SlShipmentReceivingDistributionCollection
	{

		public const string ORDER_BY_ID = "id";

		/// <summary>
		/// Sort key for ordering by receiving number. It is applied through the descriptor's
		/// OrderBy.
		/// </summary>
		public const string ORDER_BY_ReceivingNumber = "receivingnumber";

		/// <summary>
		/// Cast by numeric value to the business collection's Filter. Renumbering a member here
		/// without changing its counterpart would select a different filter there.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Load all <see cref="ShipmentReceivingDistributionCollection"/> objects.
			/// </summary>
			All      = 0,
			/// <summary>
			/// Load all <see cref="ShipmentReceivingDistributionCollection"/> objects by IdShipmentReceiving.
			/// </summary>
			ByShipmentReceiving      = 1,
			/// <summary>
			/// Load all <see cref="ShipmentReceivingDistributionCollection"/> objects by IdShipmentReceiving and stock requisition item.
			/// </summary>
			ByShipmentReceivingAndStockRequisitionItem      = 2,
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentReceivingDistribution"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static IEnumerable<SlObjects.SlShipmentReceivingDistribution> Load(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingDistributionCollection();
            // Ordering, direction, page number and rows per page must be on the collection before
            // Load, which only sees the collection.
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			return result ? FillList(collection): null;
		}
		
		/// <summary>
		/// Returns all <see cref="SlShipmentReceivingDistribution"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>
		public static IEnumerable<SlObjects.SlShipmentReceivingDistribution> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
            // The args are forwarded as given. For ByShipmentReceivingAndStockRequisitionItem (2),
            // they must supply what the business filter expects for both the shipment receiving
            // and the stock requisition item.
            var collection = new BusinessLayer.ShipmentReceivingDistributionCollection((ShipmentReceivingDistributionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			// Returns null, not an empty list, when the load fails, and resets RowCount to 0.
			// PageNumber keeps the caller's value.
			return result ? FillList(collection): null;
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentReceivingDistribution"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static IEnumerable<SlObjects.SlShipmentReceivingDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingDistributionCollection();
            SetLoadParameters(descriptor, collection);
			// The move begins at the descriptor's PageNumber.
			bool result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			// The collection's page number is stored back even on failure, so a following NextPage
			// or PreviousPage continues from the updated value.
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection): null;
		}
		
		/// <summary>
		/// Returns all <see cref="SlShipmentReceivingDistribution"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>
		public static IEnumerable<SlObjects.SlShipmentReceivingDistribution> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingDistributionCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection): null;
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentReceivingDistribution"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentReceivingDistributionCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			// The DataTable form of the loaded rows, or null if the load failed.
			return result ? collection.ConvertToDataTable() : null;
		}

		/// <summary>
		/// Fills a business collection from service-layer items, emptying it first only when clear
		/// is true.
		/// </summary>
		public static void AddItems(BusinessLayer.ShipmentReceivingDistributionCollection itemsCollection, IEnumerable<SlObjects.SlShipmentReceivingDistribution> items, bool clear)
		{
			if(itemsCollection == null)
			{
				itemsCollection = new BusinessLayer.ShipmentReceivingDistributionCollection();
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
		/// Returns a new list in the collection's enumeration order. Three loaded distributions
		/// give a three-element list.
		/// </summary>
		public static IEnumerable<SlObjects.SlShipmentReceivingDistribution> FillList(BusinessLayer.ShipmentReceivingDistributionCollection collection)
		{
			List<SlObjects.SlShipmentReceivingDistribution> items = 
				new List<SlObjects.SlShipmentReceivingDistribution>();
			
			foreach (var item in collection)
			{
				// Throws InvalidCastException if an element is not an
				// SlShipmentReceivingDistribution.
				var slShipmentReceivingDistribution = (SlObjects.SlShipmentReceivingDistribution)item;
				items.Add(slShipmentReceivingDistribution);
			}
			
			return items;
		}
		
		/// <summary>
		/// Shared by every loader in this class, so a change here alters the ordering and paging of
		/// each of them.
		/// </summary>
		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ShipmentReceivingDistributionCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
		
	}
	
}
