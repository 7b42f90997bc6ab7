/*
 * Loads attribute values for a caller that keeps its ordering and paging state in a descriptor.
 * Each public method creates a new ShAttributeValueCollection and copies the descriptor's settings
 * into it. It then runs one load or page move and writes the row count back into the descriptor.
 * Results come back as a new list or a DataTable, or as null when the load reports failure.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Attributes.ObjectCollections
{
	public class ShSlAttributeValueCollection
	{
		#region Methods
		public static IEnumerable<ShSlAttributeValue> Load(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new ShAttributeValueCollection();
			SetLoadParameters(descriptor, collection);

			var ok = collection.Load();
			// On failure RowCount is set to 0, so the descriptor never keeps a count from an
			// earlier call.
			descriptor.RowCount = ok ? collection.RowCount : 0;

			if (ok)
			{
				return FillList(collection);
			}

			return null;
		}

		public static IEnumerable<ShSlAttributeValue> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// An enum cast converts by numeric value, so All (0) becomes whichever business-layer
			// filter has value 0. Reordering the members of Filter changes which filter is
			// applied.
			var collection = new ShAttributeValueCollection((ShAttributeValueCollection.Filter)filter, args);
			SetLoadParameters(descriptor, collection);

			var ok = collection.Load();
			descriptor.RowCount = ok ? collection.RowCount : 0;

			if (ok)
			{
				return FillList(collection);
			}

			return null;
		}

		/// <summary>
		/// The page to move from is read from descriptor.PageNumber. The collection's resulting
		/// page number is copied back even when the move fails.
		/// </summary>
		public static IEnumerable<ShSlAttributeValue> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new ShAttributeValueCollection();
			SetLoadParameters(descriptor, collection);
			var ok = collection.NextPage(true);
			descriptor.RowCount = ok ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			if (ok)
			{
				return FillList(collection);
			}

			return null;
		}

		public static IEnumerable<ShSlAttributeValue> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new ShAttributeValueCollection();
			SetLoadParameters(descriptor, collection);
			var ok = collection.PreviousPage(true);
			descriptor.RowCount = ok ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;
			if (ok)
			{
				return FillList(collection);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var collection = new ShAttributeValueCollection();
			SetLoadParameters(descriptor, collection);

			var ok = collection.Load();
			descriptor.RowCount = ok ? collection.RowCount : 0;
			descriptor.PageNumber = collection.PageNumber;

			if (ok)
			{
				return collection.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Runs before every load or page move. The class holds no state of its own, so each call
		/// starts only from the descriptor's ordering and paging values.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShAttributeValueCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Copies the enumerated items into a new list, so callers get a fixed snapshot of the
		/// loaded page.
		/// </summary>
		internal static IEnumerable<ShSlAttributeValue> FillList(ShAttributeValueCollection collection)
		{
			var list = new List<ShSlAttributeValue>();

			foreach (var item in collection)
			{
				list.Add(item);
			}

			return list;
		}
		#endregion

		#region Subclasses
		/// <summary>
		/// Values are passed to the business layer by their numeric value.
		/// </summary>
		public enum Filter
		{
			All,
			ByContainerTypeAndContainer,
			ByContainerTypeAndContainerAndDefinition,
		}
		#endregion
	}
}
