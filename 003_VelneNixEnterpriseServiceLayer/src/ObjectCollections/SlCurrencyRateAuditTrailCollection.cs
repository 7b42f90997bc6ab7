/*
 * Serves currency rate audit trail rows using the same load-and-convert pattern, and adds a helper
 * to push service-layer items back into a business-layer collection. Each public call builds a new
 * business collection, copies sort and paging from the descriptor, runs Load, NextPage or
 * PreviousPage, and writes RowCount back to the descriptor, plus PageNumber for paging and table
 * calls. Failure gives null, while FillList itself returns an empty list for a null collection.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;


namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlCurrencyRateAuditTrailCollection
	{
		/// <summary>
		/// Mapped by numeric value to the business-layer Filter: All is 0 and BySearchParameters is
		/// 1, so order must match that enum.
		/// </summary>
		public enum Filter
		{
			All,
			BySearchParameters
		}

		public const string ORDER_BY_DATE = "Date";
	    
		public static IEnumerable<SlCurrencyRateAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
		{
			var CurrencyRateAuditTrails=new BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection();
			SetLoadParameters(descriptor, CurrencyRateAuditTrails);
			var result = CurrencyRateAuditTrails.Load();
			// RowCount is zeroed on failure so a count from an earlier call is not left in the
			// descriptor.
			descriptor.RowCount=result ? CurrencyRateAuditTrails.RowCount : 0;

			return result ? FillList(CurrencyRateAuditTrails) : null;
		}
	    
		public static IEnumerable<SlCurrencyRateAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// args go to the business collection unchanged with the chosen filter; this layer does
			// not check their number or types.
			var CurrencyRateAuditTrails=new BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection((BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection.Filter)filter, args);
			SetLoadParameters(descriptor, CurrencyRateAuditTrails);
			var result = CurrencyRateAuditTrails.Load();
			descriptor.RowCount=result ? CurrencyRateAuditTrails.RowCount : 0;

			return result ? FillList(CurrencyRateAuditTrails) : null;
		}
	    
		public static IEnumerable<SlCurrencyRateAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			var CurrencyRateAuditTrails=new BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection();
			SetLoadParameters(descriptor, CurrencyRateAuditTrails);
			// The true flag is forwarded as is; afterwards the descriptor takes the collection's
			// PageNumber so repeated calls walk the pages.
			var result = CurrencyRateAuditTrails.NextPage(true);
			descriptor.RowCount=result ? CurrencyRateAuditTrails.RowCount : 0;
			descriptor.PageNumber=CurrencyRateAuditTrails.PageNumber;

			return result ? FillList(CurrencyRateAuditTrails) : null;
		}
	    
		public static IEnumerable<SlCurrencyRateAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var CurrencyRateAuditTrails=new BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection();
			SetLoadParameters(descriptor, CurrencyRateAuditTrails);
			var result = CurrencyRateAuditTrails.PreviousPage(true);
			descriptor.RowCount=result ? CurrencyRateAuditTrails.RowCount : 0;
			descriptor.PageNumber=CurrencyRateAuditTrails.PageNumber;

			return result ? FillList(CurrencyRateAuditTrails) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var CurrencyRateAuditTrails=new BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection();
			SetLoadParameters(descriptor, CurrencyRateAuditTrails);
			// Uses the same settings as Load but returns the collection's DataTable conversion
			// instead of service-layer objects.
			var result = CurrencyRateAuditTrails.Load();
			descriptor.RowCount=result ? CurrencyRateAuditTrails.RowCount : 0;
			descriptor.PageNumber=CurrencyRateAuditTrails.PageNumber;

			return result ? CurrencyRateAuditTrails.ConvertToDataTable() : null;
		}

		internal static void AddItems(BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection itemCollection, IEnumerable<SlCurrencyRateAuditTrail> orderItems, bool clear)
		{
			if (itemCollection == null)
			{
				itemCollection = new BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection();
			}

			// With clear false, incoming items are appended after whatever the collection already
			// holds.
			if (clear)
			{
				itemCollection.Clear();
			}

			foreach (var m in orderItems)
			{
				itemCollection.Add(m);
			}
		}

		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection items)
		{
			items.OrderBy=descriptor.OrderBy;
			items.OrderDirection=descriptor.OrderDirection;
			items.PageNumber=descriptor.PageNumber;
			items.RowsPerPage=descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlCurrencyRateAuditTrail> FillList(BusinessLayer.ObjectCollections.CurrencyRateAuditTrailCollection items)
		{
			var slItems = new List<SlCurrencyRateAuditTrail>();
			// A null collection gives an empty list rather than an exception.
			if (items != null)
			{
				foreach(var m in items) {slItems.Add(m);}
			}
			return slItems;
		}
	}
}
