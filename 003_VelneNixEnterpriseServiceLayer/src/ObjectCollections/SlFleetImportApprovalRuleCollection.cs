/*
 * Lets callers outside the business layer reach the approval-rule collection. Load, NextPage,
 * PreviousPage and GetAsDataTable each build a new business collection and copy sorting and paging
 * from the descriptor into it through SetLoadParameters. Each then runs one operation and writes
 * the row count back to the descriptor, plus the page number for page moves and the table form.
 * That descriptor is the only state kept between calls. A failed operation returns null and sets
 * RowCount to 0. AddItems fills a business collection from service-layer rules, and FillList does
 * the reverse.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Class that makes the access to Approval Rule's logic available outside the BusinessLayer assembly.
	/// </summary>
	public class SlFleetImportApprovalRuleCollection
	{
		/// <summary>
		/// Cast by underlying value to the business-layer filter in the second Load, so the order
		/// of these members decides which filter each one selects.
		/// </summary>
		public enum Filter
		{
			All,
			AllValid,
			BySearchParameters
		}

		/// <summary>
		/// Sort keys a caller can put in descriptor.OrderBy; SetLoadParameters hands them to the
		/// collection unchanged.
		/// </summary>
		public const string ORDER_BY_THRESHOLD = "threshold";
		public const string ORDER_BY_NUMBEROFAPPROVERSREQUIRED = "numberofapproversrequired";
		public const string ORDER_BY_NUMBEROFSUPPLIERAPPROVERSREQUIRED = "numberofsupplierapproversrequired";
		public const string ORDER_BY_STATUS = "isActive";

		public static IEnumerable<SlFleetImportApprovalRule> Load(SlObjectCollectionDescriptor descriptor)
		{
			FleetImportApprovalRuleCollection collection = new FleetImportApprovalRuleCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			// A failed load resets RowCount to 0 even if the descriptor held a count from an
			// earlier page.
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);

			if (loadCompleted)
			    return FillList(collection);
			return null;
		}

		public static IEnumerable<SlFleetImportApprovalRule> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and args are passed on together, and sorting and paging from the
			// descriptor are applied afterwards.
			FleetImportApprovalRuleCollection collection = new FleetImportApprovalRuleCollection((FleetImportApprovalRuleCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);

			if (loadCompleted)
			    return FillList(collection);
			return null;
		}

		public static IEnumerable<SlFleetImportApprovalRule> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetImportApprovalRuleCollection collection = new FleetImportApprovalRuleCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.NextPage(true);
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			// The page reached by the move is written back, so passing the same descriptor again
			// moves on from that page rather than repeating the same one.
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
			    return FillList(collection);
			return null;
		}

		public static IEnumerable<SlFleetImportApprovalRule> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetImportApprovalRuleCollection collection = new FleetImportApprovalRuleCollection();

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
			FleetImportApprovalRuleCollection collection = new FleetImportApprovalRuleCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			// Loads the same way as Load but returns the rows through ConvertToDataTable, and also
			// writes the page number back.
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
				return collection.ConvertToDataTable();

			return null;
		}

		/// <summary>
		/// Appends each given approval rule to a business collection in enumeration order.
		/// </summary>
		internal static void AddItems(FleetImportApprovalRuleCollection approvalRuleCollection, IEnumerable<SlFleetImportApprovalRule> approvals, bool clear)
		{
			if (approvalRuleCollection == null)
			{
				approvalRuleCollection = new FleetImportApprovalRuleCollection();
			}
			else if (clear)
			{
				// With clear set, existing rules are removed first, so the collection ends up
				// holding only the passed approvals; with clear false they stay and the new ones
				// follow them.
				approvalRuleCollection.Clear();
			}

			foreach (SlFleetImportApprovalRule approval in approvals)
				approvalRuleCollection.Add(approval);
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetImportApprovalRuleCollection approvalRules)
		{
			// Sorting and paging come only from the descriptor, so every public method calls this
			// before its load or page move.
			approvalRules.OrderBy = descriptor.OrderBy;
			approvalRules.OrderDirection = descriptor.OrderDirection;

			approvalRules.PageNumber = descriptor.PageNumber;
			approvalRules.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlFleetImportApprovalRule> FillList(FleetImportApprovalRuleCollection approvalRules)
		{
			List<SlFleetImportApprovalRule> list = new List<SlFleetImportApprovalRule>();

			// Each rule enumerated from the business collection is added to a new list, so the
			// result is a List separate from that collection.
			foreach (FleetImportApprovalRule approvalRule in approvalRules)
			    list.Add(approvalRule);

			return list;
		}
	}
}
