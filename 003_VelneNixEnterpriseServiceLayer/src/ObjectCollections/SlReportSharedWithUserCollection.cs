/*
 * Adapts business-layer collections of reports shared with users for service-layer callers. Every
 * public method starts from a new ReportSharedWithUserCollection and copies the descriptor's
 * ordering and paging onto it. It then runs Load, NextPage or PreviousPage and writes RowCount
 * back, plus PageNumber for paging and GetAsDataTable. Results come back as a list from FillList
 * or a DataTable, and as null when loading fails.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public class SlReportSharedWithUserCollection
	{
		#region Public Members
		/// <summary>
		/// Cast by number to ReportSharedWithUserCollection.Filter, so each member's value has to
		/// match the business member of the same meaning; All is 0 and ByReport is 1.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Retrieves all Report Shared With Users.
			/// </summary>
			All = 0,

			/// <summary>
			/// Retrieves a collection of Report Shared With Users by Report.
			/// </summary>
			ByReport
		}
		public const string ORDER_BY_ID = "id";
		public const string ORDER_BY_NAME = "ReportId";
		public const string ORDER_BY_USER_ID = "UserId";
		public const string ORDER_BY_CREATEDBY = "createdby";
		public const string ORDER_BY_CREATEDON = "createdon";
		public const string ORDER_BY_MODIFIEDBY = "modifiedby";
		public const string ORDER_BY_MODIFIEDON = "modifiedon";

		public static IEnumerable<SlReportSharedWithUser> Load(SlObjectCollectionDescriptor descriptor)
		{
			ReportSharedWithUserCollection results = new ReportSharedWithUserCollection();

			SetLoadParameters(descriptor, results);

			// On failure the method returns null and sets RowCount to 0; a load that succeeds with
			// no rows returns an empty list.
			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;

			return (loaded ? FillList(results) : null);
		}
		public static IEnumerable<SlReportSharedWithUser> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter keeps its integer value through the cast, and args reach the business
			// constructor unchanged for that filter to interpret.
			ReportSharedWithUserCollection results = new ReportSharedWithUserCollection((ReportSharedWithUserCollection.Filter)filter, args);

			SetLoadParameters(descriptor, results);

			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;

			return (loaded ? FillList(results) : null);
		}

		public static IEnumerable<SlReportSharedWithUser> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			ReportSharedWithUserCollection results = new ReportSharedWithUserCollection();

			SetLoadParameters(descriptor, results);

			// Moves forward from the descriptor's PageNumber, which SetLoadParameters has just
			// copied onto the collection.
			bool loaded = results.NextPage(true);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			// Written back even on failure, so the descriptor's page always matches what the
			// collection reports after the move.
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? FillList(results) : null);
		}

		public static IEnumerable<SlReportSharedWithUser> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			ReportSharedWithUserCollection results = new ReportSharedWithUserCollection();

			SetLoadParameters(descriptor, results);

			// Backward counterpart of NextPage, with the same RowCount and PageNumber handling.
			bool loaded = results.PreviousPage(true);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? FillList(results) : null);
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			ReportSharedWithUserCollection results = new ReportSharedWithUserCollection();

			SetLoadParameters(descriptor, results);

			// Unlike Load, this also returns the page number to the descriptor, and it hands back
			// ConvertToDataTable's result rather than a list.
			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? results.ConvertToDataTable() : null);
		}

		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			ReportSharedWithUserCollection reportSharedWithUsers)
		{
			// Called first by every public method, because each one works on a collection created
			// moments earlier with none of the caller's settings.
			reportSharedWithUsers.OrderBy = descriptor.OrderBy;
			reportSharedWithUsers.OrderDirection = descriptor.OrderDirection;
			reportSharedWithUsers.PageNumber = descriptor.PageNumber;
			reportSharedWithUsers.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Converte uma ReportSharedWithUserCollection em uma lista de SlReportSharedWithUser
		/// </summary>
		/// <param name="reportSharedWithUsers"></param>
		internal static IEnumerable<SlReportSharedWithUser> FillList(ReportSharedWithUserCollection reportSharedWithUsers)
		{
			// Each ReportSharedWithUser is added as an SlReportSharedWithUser, so the business
			// type must be assignable to it; a null argument makes the foreach throw
			// NullReferenceException, and the callers here pass only collections that loaded.
			List<SlReportSharedWithUser> result = new List<SlReportSharedWithUser>();

			foreach (BusinessLayer.Objects.ReportSharedWithUser rSWU in reportSharedWithUsers)
			{
				result.Add(rSWU);
			}

			return result;
		}
		#endregion
	}
}
