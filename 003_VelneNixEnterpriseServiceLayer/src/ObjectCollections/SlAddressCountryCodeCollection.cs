/*
 * Serves address country codes to service-layer callers. Each call builds a new business-layer
 * collection, copies sort and paging settings from the caller's descriptor into it, loads, and
 * returns the rows as service-layer objects or as a DataTable. The descriptor is both input and
 * output: it receives RowCount, and for paging and table calls also PageNumber, so paging state
 * lives only in the descriptor the caller passes back.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlAddressCountryCodeCollection
	{
		/// <summary>
		/// Converted by number into the business layer's Filter, so members here must keep the same
		/// order as that enum.
		/// </summary>
		public enum Filter
		{
			All,
			AllValidBySearchParameters
		}
		public const string ORDER_BY_ID = "Id";
		public const string ORDER_BY_NAME = "Name";

		public static IEnumerable<SlAddressCountryCode> Load(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.AddressCountryCodeCollection addressCountryCodes=new BusinessLayer.ObjectCollections.AddressCountryCodeCollection();
			// Settings are copied before Load so the query uses the caller's sort and page; Load
			// on its own leaves the descriptor's PageNumber as it was.
			SetLoadParameters(descriptor, addressCountryCodes);
			var result = addressCountryCodes.Load();
			// A failed load sets RowCount to 0 and returns null rather than an empty list, so
			// callers must test for null.
			descriptor.RowCount=result ? addressCountryCodes.RowCount : 0;
			return result ? FillList(addressCountryCodes) : null;
		}

		public static IEnumerable<SlAddressCountryCode> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The cast maps by underlying value: Filter.AllValidBySearchParameters (1) picks
			// whichever business-layer member has value 1, and args are passed through unchanged.
			var addressCountryCodes=new BusinessLayer.ObjectCollections.AddressCountryCodeCollection((BusinessLayer.ObjectCollections.AddressCountryCodeCollection.Filter)filter, args);
			SetLoadParameters(descriptor, addressCountryCodes);
			var result = addressCountryCodes.Load();
			descriptor.RowCount=result ? addressCountryCodes.RowCount : 0;
			return result ? FillList(addressCountryCodes) : null;
		}

		public static IEnumerable<SlAddressCountryCode> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.AddressCountryCodeCollection addressCountryCodes=new BusinessLayer.ObjectCollections.AddressCountryCodeCollection();
			SetLoadParameters(descriptor, addressCountryCodes);
			var result = addressCountryCodes.NextPage(true);
			descriptor.RowCount=result ? addressCountryCodes.RowCount : 0;
			// Copies back the page the collection ended on, so passing the same descriptor to
			// NextPage again moves on from there.
			descriptor.PageNumber=addressCountryCodes.PageNumber;
			return result ? FillList(addressCountryCodes) : null;
		}

		public static IEnumerable<SlAddressCountryCode> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.AddressCountryCodeCollection addressCountryCodes=new BusinessLayer.ObjectCollections.AddressCountryCodeCollection();
			SetLoadParameters(descriptor, addressCountryCodes);
			var result = addressCountryCodes.PreviousPage(true);
			descriptor.RowCount=result ? addressCountryCodes.RowCount : 0;
			descriptor.PageNumber=addressCountryCodes.PageNumber;
			return result ? FillList(addressCountryCodes) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.AddressCountryCodeCollection addressCountryCodes=new BusinessLayer.ObjectCollections.AddressCountryCodeCollection();
			SetLoadParameters(descriptor, addressCountryCodes);
			var result = addressCountryCodes.Load();
			descriptor.RowCount=result ? addressCountryCodes.RowCount : 0;
			descriptor.PageNumber=addressCountryCodes.PageNumber;
			return result ? addressCountryCodes.ConvertToDataTable() : null;
		}

		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.AddressCountryCodeCollection addressCountryCodes)
		{
			addressCountryCodes.OrderBy=descriptor.OrderBy;
			addressCountryCodes.OrderDirection=descriptor.OrderDirection;
			addressCountryCodes.PageNumber=descriptor.PageNumber;
			addressCountryCodes.RowsPerPage=descriptor.RowsPerPage;
		}

		/// <summary>
		/// Adding each business-layer item to the list relies on an implicit conversion to the
		/// service-layer type; each call returns a new list.
		/// </summary>
		internal static IEnumerable<SlAddressCountryCode> FillList(BusinessLayer.ObjectCollections.AddressCountryCodeCollection addressCountryCodes)
		{
			List<SlAddressCountryCode> slAddressCountryCodes = new List<SlAddressCountryCode>();
			foreach(var addressCountryCode in addressCountryCodes)
				slAddressCountryCodes.Add(addressCountryCode);
			return slAddressCountryCodes;
		}
	}
}
