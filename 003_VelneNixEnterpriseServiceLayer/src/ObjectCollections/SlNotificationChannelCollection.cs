using System; // required for Guid
using System.Web; // required for HttpContext
using System.Data;
using System.Collections;
using System.Collections.Generic;


using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;

using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// This class provides basic methods to manage a collection of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances. 
	/// Assure data consistency and provides services methods to be exposed to the subsystem client tier.
	/// </summary>
	public static class SlNotificationChannelCollection
	{
		/// <summary>
		/// This enumeration can be used to define types of list to be loaded.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Selects all notification channels.
			/// </summary>
			All = 0,

			/// <summary>
			/// Selects a list of notification channels filtered by search parameters.
			/// </summary>
			BySearchParameters = 1,
		} // enum Filter

		/// <summary>
		/// Id
		/// </summary>
		public const string ORDER_BY_ID = "id";

		/// <summary>
		/// Created on
		/// </summary>
		public const string ORDER_BY_CREADED_ON = "CreatedOn";

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// </returns>
		public static IEnumerable<SlNotificationChannel> Load(SlObjectCollectionDescriptor descriptor)
		{
			// Each call uses a new collection, so the descriptor is the only state kept between
			// calls.
			NotificationChannelCollection notificationChannels = new NotificationChannelCollection();

			// Paging and ordering must be set before Load, because the collection reads them while
			// loading.
			SetLoadParameters(descriptor, notificationChannels);

			// Descriptor receives RowCount:
			bool result = notificationChannels.Load();

			// A failed load reports zero rows rather than any count the collection held.
			descriptor.RowCount = result ? notificationChannels.RowCount : 0;

			// False yields null rather than an empty list, so callers must check for null.
			if (result)
			{
				return FillList(notificationChannels);
			} // if

			return null;
		} // Load

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances
		/// and applies filters and extra arguments passed as parameters.
		/// Normally the order of the parameters are determined by parameters declared in each filter.
		/// </summary>
		/// <param name="descriptor">
		/// A descriptor that defines the paging parameters.
		/// </param>
		/// <param name="filter">
		/// The filter.
		/// </param>
		/// <param name="args">
		/// Additional load parameters.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// </returns>
		public static IEnumerable<SlNotificationChannel> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// Filter and args are passed through unchanged; for BySearchParameters the args must
			// match what that filter expects, with no check here.
			NotificationChannelCollection notificationChannels = new NotificationChannelCollection((NotificationChannelCollection.Filter)filter, args);

			// Paging is applied to the filtered query, so the page is taken from the filtered
			// rows.
			SetLoadParameters(descriptor, notificationChannels);

			// Descriptor receives RowCount:
			bool result = notificationChannels.Load();

			descriptor.RowCount = result ? notificationChannels.RowCount : 0;

			if (result)
			{
				return FillList(notificationChannels);
			} // if

			return null;
		} // Load

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// </returns>
		public static IEnumerable<SlNotificationChannel> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			// NextPage moves relative to the descriptor's page number, since the new collection
			// has no page of its own.
			NotificationChannelCollection notificationChannels = new NotificationChannelCollection();

			SetLoadParameters(descriptor, notificationChannels);

			// Descriptor receives RowCount and PageNumber too:
			bool result = notificationChannels.NextPage(true);

			// RowCount is zero on failure, while PageNumber is copied back regardless of the
			// result.
			descriptor.RowCount = result ? notificationChannels.RowCount : 0;
			// Writing PageNumber back lets the next call continue from the page just reached.
			descriptor.PageNumber = notificationChannels.PageNumber;

			if (result)
			{
				return FillList(notificationChannels);
			} // if

			return null;
		} // NextPage

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// </returns>
		public static IEnumerable<SlNotificationChannel> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			// PreviousPage mirrors NextPage and depends on the descriptor's current page.
			NotificationChannelCollection notificationChannels = new NotificationChannelCollection();

			SetLoadParameters(descriptor, notificationChannels);

			// Descriptor receives RowCount and PageNumber too:
			bool result = notificationChannels.PreviousPage(true);

			// Same rule as NextPage: zero rows on failure, page number always copied back.
			descriptor.RowCount = result ? notificationChannels.RowCount : 0;
			descriptor.PageNumber = notificationChannels.PageNumber;

			if (result)
			{
				return FillList(notificationChannels);
			} // if

			return null;
		} // PreviousPage

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/> and return a <see cref="T:System.Data.DataTable"/> instance. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances .
		/// </returns>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			// The table is built from a freshly loaded collection with the same paging as Load.
			NotificationChannelCollection notificationChannels = new NotificationChannelCollection();

			SetLoadParameters(descriptor, notificationChannels);

			// Descriptor receives RowCount and PageNumber too:
			bool result = notificationChannels.Load();

			// Both RowCount and PageNumber are written back, unlike the list-returning Load.
			descriptor.RowCount = result ? notificationChannels.RowCount : 0;
			descriptor.PageNumber = notificationChannels.PageNumber;

			if (result)
			{
				// The table comes from the business collection directly, not from FillList's
				// converted items.
				return notificationChannels.ConvertToDataTable();
			} // if

			return null;
		} // GetAsDataTable

		/// <summary>
		/// This is an internal method used to set collection filters based on the descriptor object.
		/// </summary>
		/// <param name="descriptor">
		/// The descriptor that contains the load parameters.
		/// </param>
		/// <param name="notificationChannels">
		/// The collection for which the parameters will be set.
		/// </param>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, NotificationChannelCollection notificationChannels)
		{
			// Only ordering and paging are copied; the filter is fixed when the collection is
			// constructed.
			notificationChannels.OrderBy = descriptor.OrderBy;
			notificationChannels.OrderDirection = descriptor.OrderDirection;
			notificationChannels.PageNumber = descriptor.PageNumber;
			notificationChannels.RowsPerPage = descriptor.RowsPerPage;
		} // SetLoadParameters

		/// <summary>
		/// This method copies a list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.NotificationChannel"/> instances
		/// to a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// </summary>
		/// <param name="notificationChannels">
		/// A list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.NotificationChannel"/> instances you want to copy.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotificationChannel"/> instances.
		/// </returns>
		internal static IEnumerable<SlNotificationChannel> FillList(NotificationChannelCollection notificationChannels)
		{
			// An empty collection yields an empty list, never null.
			List<SlNotificationChannel> result = new List<SlNotificationChannel>();

			foreach (NotificationChannel notificationChannel in notificationChannels)
			{
				// Each channel is converted by an explicit cast, keeping the collection's order.
				result.Add((SlNotificationChannel)notificationChannel);
			} // foreach 

			return result;
		} // FillList
	} // SlNotificationChannelCollection
}
