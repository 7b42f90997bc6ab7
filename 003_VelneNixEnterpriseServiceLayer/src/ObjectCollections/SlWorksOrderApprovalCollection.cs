/*
 * Exposes business-layer works order approval records to the service layer. Each public static
 * method creates a WorksOrderApprovalCollection, applies the descriptor's order and paging, loads
 * or moves a page, and converts the rows to SlWorksOrderApproval objects or a DataTable. Nothing
 * is cached between calls, so the caller keeps paging state by passing the same descriptor back
 * in. An empty result is signalled by null plus a RowCount of 0.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlWorksOrderApprovalCollection
    {
        /// <summary>
        /// Both ordering keys are plain strings; nothing in this class compares the descriptor's
        /// OrderBy with them before passing it on.
        /// </summary>
        public const string ORDER_BY_WORKS_ORDER_NUMBER = "number";
        public const string ORDER_BY_DATE = "date";

        /// <summary>
        /// Converted to WorksOrderApprovalCollection.Filter by underlying value, so adding or
        /// reordering members here changes which business filter each one picks.
        /// </summary>
        public enum Filter
        {
            All,
            ByWorksOrder,
            ByUser,
            ByWorksOrderStepApproved
        }

        public static IEnumerable<SlWorksOrderApproval> Load(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderApprovalCollection approvals = new WorksOrderApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            bool hasItems = approvals.Load();

            // Zero is written explicitly when nothing loads, so a stale count from an earlier call
            // on the same descriptor cannot survive.
            descriptor.RowCount = hasItems ? approvals.RowCount : 0;

            if (hasItems)
            {
                return FillList(approvals);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The filter and its args go into the business collection's constructor before paging is
        /// applied, so filtering and paging act on the same collection instance.
        /// </summary>
        public static IEnumerable<SlWorksOrderApproval> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            WorksOrderApprovalCollection approvals = new WorksOrderApprovalCollection((WorksOrderApprovalCollection.Filter)filter, args);

            SetLoadParameters(descriptor, approvals);

            bool hasItems = approvals.Load();

            descriptor.RowCount = hasItems ? approvals.RowCount : 0;

            if (hasItems)
            {
                return FillList(approvals);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlWorksOrderApproval> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderApprovalCollection approvals = new WorksOrderApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            bool hasItems = approvals.NextPage(true);

            descriptor.RowCount = hasItems ? approvals.RowCount : 0;
            // Read back after the move so that a following NextPage or PreviousPage call builds on
            // the page this call reached.
            descriptor.PageNumber = approvals.PageNumber;

            if (hasItems)
            {
                return FillList(approvals);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlWorksOrderApproval> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderApprovalCollection approvals = new WorksOrderApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            bool hasItems = approvals.PreviousPage(true);

            descriptor.RowCount = hasItems ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;

            if (hasItems)
            {
                return FillList(approvals);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Runs Load rather than a page move, so it exports the descriptor's requested page as a
        /// DataTable and also syncs PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderApprovalCollection approvals = new WorksOrderApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            bool hasItems = approvals.Load();

            descriptor.RowCount = hasItems ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;

            if (hasItems)
            {
                return approvals.ConvertToDataTable();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds the service objects to the caller's business collection, casting each one to
        /// WorksOrderApproval; with clear true, the existing contents are removed before the new
        /// ones go in.
        /// </summary>
        internal static void AddItems(WorksOrderApprovalCollection approvalCollection, IEnumerable<SlWorksOrderApproval> approvals, bool clear)
        {
            if (approvalCollection == null)
            {
                approvalCollection = new WorksOrderApprovalCollection();
            }

            if (clear)
            {
                approvalCollection.Clear();
            }

            foreach (SlWorksOrderApproval approval in approvals)
            {
                approvalCollection.Add((WorksOrderApproval)approval);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, WorksOrderApprovalCollection approvals)
        {
            approvals.OrderBy = descriptor.OrderBy;
            approvals.OrderDirection = descriptor.OrderDirection;
            approvals.PageNumber = descriptor.PageNumber;
            approvals.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies every approval into a new list in enumeration order, so the returned sequence
        /// keeps the business collection's ordering.
        /// </summary>
        internal static IEnumerable<SlWorksOrderApproval> FillList(WorksOrderApprovalCollection approvals)
        {
            List<SlWorksOrderApproval> list = new List<SlWorksOrderApproval>();

            foreach (WorksOrderApproval item in approvals)
            {
                SlWorksOrderApproval slApproval = (SlWorksOrderApproval)item;

                list.Add(slApproval);
            }

            return list;
        }
    }
}
