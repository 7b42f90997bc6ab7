/*
 * Loads shipment packages through the business-layer collection and hands them back as
 * service-layer objects. Each loader builds a fresh collection, copies ordering and paging from
 * the descriptor with SetLoadParameters, runs the load or page move, and writes RowCount back into
 * the same descriptor. The descriptor therefore carries state both ways between calls. FillList
 * converts the loaded items, and AddItems moves service-layer items into a business collection.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	using System.Collections.Generic;
	using System.Data;


	using Shared.ServiceLayer.Descriptors;

	using BusinessLayer.ObjectCollections;
	
	using BusinessLayer = BusinessLayer.ObjectCollections;
	
	using SlObjects = Objects;

	
	public static class SlShipmentPackageCollection
	{

		/// <summary>
		/// Sort key for ordering by id. Set as the descriptor's OrderBy, it reaches the business
		/// collection through SetLoadParameters.
		/// </summary>
		public const string ORDER_BY_ID = "id";

		/// <summary>
		/// The filtered Load casts this enum by numeric value onto the business collection's
		/// Filter, so each member must keep the same number as its counterpart there.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Load all <see cref="ShipmentPackageCollection"/> objects.
			/// </summary>
			All      = 0,
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentPackage"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static IEnumerable<SlObjects.SlShipmentPackage> Load(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentPackageCollection();
            // The fresh collection has no other link to the descriptor, so ordering and paging
            // must be copied before Load runs.
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			// If the load fails, RowCount becomes 0 and the method returns null rather than an
			// empty list. PageNumber is not written back here.
			descriptor.RowCount = result ? collection.RowCount : 0;
			return result ? FillList(collection): null;
		}
		
		/// <summary>
		/// Returns all <see cref="SlShipmentPackage"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>
		public static IEnumerable<SlObjects.SlShipmentPackage> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
            // The args pass through unchanged, so their count and order must match what the chosen
            // business filter expects.
            var collection = new BusinessLayer.ShipmentPackageCollection((ShipmentPackageCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			return result ? FillList(collection): null;
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentPackage"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static IEnumerable<SlObjects.SlShipmentPackage> NextPage(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentPackageCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			// The resulting page number is written back even when the move fails, so the
			// descriptor holds the page that the next call starts from.
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection): null;
		}
		
		/// <summary>
		/// Returns all <see cref="SlShipmentPackage"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>
		public static IEnumerable<SlObjects.SlShipmentPackage> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentPackageCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection): null;
		}

		/// <summary>
		/// Returns all <see cref="SlShipmentPackage"/> objects.
		/// </summary>
		/// <returns>The list with all objects.</returns>		
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
            var collection = new BusinessLayer.ShipmentPackageCollection();
            SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			// Returns the business collection's DataTable form instead of service-layer objects,
			// and null if the load fails.
			return result ? collection.ConvertToDataTable() : null;
		}

		/// <summary>
		/// When clear is true, the collection is emptied first and then holds only the given items.
		/// Otherwise the items are appended after the existing entries.
		/// </summary>
		public static void AddItems(BusinessLayer.ShipmentPackageCollection itemsCollection, IEnumerable<SlObjects.SlShipmentPackage> items, bool clear)
		{
			if(itemsCollection == null)
			{
				itemsCollection = new BusinessLayer.ShipmentPackageCollection();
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
		/// Copies every item of an already loaded collection into a new list, in enumeration order.
		/// </summary>
		public static IEnumerable<SlObjects.SlShipmentPackage> FillList(BusinessLayer.ShipmentPackageCollection collection)
		{
			List<SlObjects.SlShipmentPackage> items = 
				new List<SlObjects.SlShipmentPackage>();
			
			foreach (var item in collection)
			{
				// The direct cast throws InvalidCastException for any item that is not an
				// SlShipmentPackage.
				var slShipmentPackage = (SlObjects.SlShipmentPackage)item;
				items.Add(slShipmentPackage);
			}
			
			return items;
		}
		
		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ShipmentPackageCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}
		
	}
	
}
