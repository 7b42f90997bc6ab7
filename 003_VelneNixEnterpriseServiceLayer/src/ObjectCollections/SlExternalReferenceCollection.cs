/*
 * Lets callers outside the business layer load external references. Each public method creates a
 * new collection and copies sort and paging settings into it from the descriptor through
 * SetLoadParameters. It then runs one load or page move and writes RowCount back to the
 * descriptor, plus PageNumber for page moves and the table form. No state is kept between calls
 * except the descriptor, so a caller paging through results passes the same descriptor each time.
 * A failed load returns null, not an empty result, and sets RowCount to 0.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Class that makes the access to ExternalReferenceCollection's logic available outside the BusinessLayer assembly.
	/// </summary>
	public static class SlExternalReferenceCollection
	{
		/// <summary>
		/// The second Load casts this enum to the business-layer filter by underlying value, so
		/// each member's position decides which filter it selects, and reordering members changes
		/// that mapping.
		/// </summary>
		public enum Filter
		{
			All,
			ByIntegrationObject
		}

		/// <summary>
		/// A sort key a caller can put in descriptor.OrderBy; SetLoadParameters passes it on
		/// unchanged.
		/// </summary>
		public const string ORDER_BY_ID = "id";
		
		public static IEnumerable<SlExternalReference> Load(SlObjectCollectionDescriptor descriptor)
		{
			ExternalReferenceCollection collection = new ExternalReferenceCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			// When the load fails, RowCount is set to 0, so a descriptor that held 40 from an
			// earlier call reads 0 afterwards; the null return signals the same failure.
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);

			if (loadCompleted)
				return FillList(collection);
			return null;
		}

		public static IEnumerable<SlExternalReference> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and args go to the business collection together, and the descriptor's
			// sort and paging are applied on top of them.
			ExternalReferenceCollection collection = new ExternalReferenceCollection((ExternalReferenceCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);

			if (loadCompleted)
				return FillList(collection);
			return null;
		}

		public static IEnumerable<SlExternalReference> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			ExternalReferenceCollection collection = new ExternalReferenceCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.NextPage(true);
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			// The collection's page number after the move is stored in the descriptor, so the next
			// NextPage or PreviousPage call with this descriptor starts from there.
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
				return FillList(collection);
			return null;
		}

		public static IEnumerable<SlExternalReference> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			ExternalReferenceCollection collection = new ExternalReferenceCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.PreviousPage(true);
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
				return FillList(collection);
			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			ExternalReferenceCollection collection = new ExternalReferenceCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
				return collection.ConvertToDataTable();
			return null;
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ExternalReferenceCollection collection)
		{
			// Every public method calls this before loading, because each one works on a new
			// collection that must take the caller's sort order and page from the descriptor.
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;

			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlExternalReference> FillList(ExternalReferenceCollection collection)
		{
			List<SlExternalReference> list = new List<SlExternalReference>();

			// Each enumerated item is added to a new list, so callers get a List object separate
			// from the business collection.
			foreach (var item in collection)
				list.Add(item);

			return list;
		}
	}
}
