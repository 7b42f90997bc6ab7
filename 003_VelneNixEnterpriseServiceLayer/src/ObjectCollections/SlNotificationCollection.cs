using System; // required for Guid
using System.Web; // required for HttpContext
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;


using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;

using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// This class provides basic methods to manage a collection of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances. 
	/// Assure data consistency and provides services methods to be exposed to the subsystem client tier.
	/// </summary>
	public static class SlNotificationCollection
	{
		/// <summary>
		/// This enumeration can be used to define types of list to be loaded.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Selects all notifications.
			/// </summary>
			All = 0,

			/// <summary>
			/// Selects a list of notifications filtered by search parameters.
			/// </summary>
			ByUISearchParameters = 1,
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
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		public static IEnumerable<SlNotification> Load(SlObjectCollectionDescriptor descriptor)
		{
			// Each call uses a new collection; paging state lives only in the descriptor.
			NotificationCollection notifications = new NotificationCollection();

			// Paging and ordering must be set before Load, because the collection reads them while
			// loading.
			SetLoadParameters(descriptor, notifications);

			// Descriptor receives RowCount:
			bool result = notifications.Load();

			// A failed load reports zero rows instead of any count the collection held.
			descriptor.RowCount = result ? notifications.RowCount : 0;

			// False yields null rather than an empty list.
			if (result)
			{
				return FillList(notifications);
			} // if

			return null;
		} // Load

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> objects asynchronously. 
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/>
		/// and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The load descriptor. 
		/// </param>
		/// <param name="cancellationToken">
		/// A cancellation token that can be used to cancel the task.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		public static async Task<IEnumerable<SlNotification>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken)
		{
			// The async path sets parameters the same way as Load, so both return the same page
			// for the same descriptor.
			NotificationCollection notifications = new NotificationCollection();

			SetLoadParameters(descriptor, notifications);

			// Cancellation is left to the business collection; whether it throws or returns false
			// is decided there, and the descriptor is updated only after the await finishes.
			bool result = await notifications.LoadAsync(cancellationToken);

			// The descriptor is written after the await, so callers must not read RowCount until
			// the task completes.
			descriptor.RowCount = result ? notifications.RowCount : 0;

			if (result)
			{
				// Conversion runs on the continuation after the await, on whatever context it
				// resumes on.
				return FillList(notifications);
			} // if

			// Null is returned, not an empty list, when the async load reports failure.
			return null;
		} // LoadAsync

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances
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
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		public static IEnumerable<SlNotification> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// Filter and args are passed through unchanged; for ByUISearchParameters the args must
			// match what that filter expects.
			NotificationCollection notifications = new NotificationCollection((NotificationCollection.Filter)filter, args);

			// Paging is applied to the filtered query.
			SetLoadParameters(descriptor, notifications);

			// Descriptor receives RowCount:
			bool result = notifications.Load();

			// Zero rows on failure, as in the unfiltered load.
			descriptor.RowCount = result ? notifications.RowCount : 0;

			if (result)
			{
				return FillList(notifications);
			} // if

			return null;
		} // Load

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> objects asynchronously applying a filter. 
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/>
		/// and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The load descriptor. 
		/// </param>
		/// <param name="filter">
		/// The filter.
		/// </param>
		/// <param name="cancellationToken">
		/// A cancellation token that can be used to cancel the task.
		/// </param>
		/// <param name="args">
		/// Additional load parameters.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		public async static Task<IEnumerable<SlNotification>> LoadAsync(SlObjectCollectionDescriptor descriptor, Filter filter, CancellationToken cancellationToken, params object[] args)
		{
			// The cancellation token comes before args because a params array must be the last
			// parameter.
			NotificationCollection notifications = new NotificationCollection((NotificationCollection.Filter)filter, args);

			// Parameters are set before the await, so the descriptor is only read on the calling
			// side.
			SetLoadParameters(descriptor, notifications);

			// Cancellation behavior depends on the business collection's LoadAsync.
			bool result = await notifications.LoadAsync(cancellationToken);

			// RowCount is written only after the await, so it is not valid while the task is
			// pending.
			descriptor.RowCount = result ? notifications.RowCount : 0;

			if (result)
			{
				return FillList(notifications);
			} // if

			return null;
		} // LoadAsync

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		public static IEnumerable<SlNotification> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			// NextPage moves relative to the descriptor's page number.
			NotificationCollection notifications = new NotificationCollection();

			SetLoadParameters(descriptor, notifications);

			// Descriptor receives RowCount and PageNumber too:
			bool result = notifications.NextPage(true);

			// RowCount is zero on failure; PageNumber is copied back either way.
			descriptor.RowCount = result ? notifications.RowCount : 0;
			// Writing PageNumber back lets the next call continue from the page just reached.
			descriptor.PageNumber = notifications.PageNumber;

			if (result)
			{
				return FillList(notifications);
			} // if

			return null;
		} // NextPage

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		public static IEnumerable<SlNotification> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			// PreviousPage mirrors NextPage and depends on the descriptor's current page.
			NotificationCollection notifications = new NotificationCollection();

			SetLoadParameters(descriptor, notifications);

			// Descriptor receives RowCount and PageNumber too:
			bool result = notifications.PreviousPage(true);

			// Zero rows on failure, page number always copied back.
			descriptor.RowCount = result ? notifications.RowCount : 0;
			descriptor.PageNumber = notifications.PageNumber;

			if (result)
			{
				return FillList(notifications);
			} // if

			return null;
		} // PreviousPage

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/> and return a <see cref="T:System.Data.DataTable"/> instance. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances .
		/// </returns>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			// The table is built from a freshly loaded collection with the same paging as Load.
			NotificationCollection notifications = new NotificationCollection();

			SetLoadParameters(descriptor, notifications);

			// Descriptor receives RowCount and PageNumber too:
			bool result = notifications.Load();

			// Both RowCount and PageNumber are written back, unlike the list-returning Load.
			descriptor.RowCount = result ? notifications.RowCount : 0;
			descriptor.PageNumber = notifications.PageNumber;

			if (result)
			{
				// The table comes from the business collection directly, not from FillList's
				// converted items.
				return notifications.ConvertToDataTable();
			} // if

			return null;
		} // GetAsDataTable

		/// <summary>
		/// This is an internal method used to set collection filters based on the descriptor object.
		/// </summary>
		/// <param name="descriptor">
		/// The descriptor that contains the load parameters.
		/// </param>
		/// <param name="notifications">
		/// The collection for which the parameters will be set.
		/// </param>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, NotificationCollection notifications)
		{
			// Only ordering and paging are copied; the filter is fixed in the constructor.
			notifications.OrderBy = descriptor.OrderBy;
			notifications.OrderDirection = descriptor.OrderDirection;
			notifications.PageNumber = descriptor.PageNumber;
			notifications.RowsPerPage = descriptor.RowsPerPage;
		} // SetLoadParameters

		/// <summary>
		/// This method copies a list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.Notification"/> instances
		/// to a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </summary>
		/// <param name="notifications">
		/// A list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.Notification"/> instances you want to copy.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlNotification"/> instances.
		/// </returns>
		internal static IEnumerable<SlNotification> FillList(NotificationCollection notifications)
		{
			// An empty collection yields an empty list, never null.
			List<SlNotification> result = new List<SlNotification>();

			foreach (Notification log in notifications)
			{
				// Each notification is converted by an explicit cast, keeping the collection's
				// order.
				result.Add((SlNotification)log);
			} // foreach 

			return result;
		} // FillList
	} // SlNotificationCollection
}
