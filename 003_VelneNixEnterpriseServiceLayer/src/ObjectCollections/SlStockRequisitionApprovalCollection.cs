/*
 * Exposes stock requisition approvals to service-layer callers as static calls over
 * StockRequisitionApprovalCollection. Each public method builds a fresh business collection and
 * copies ordering and paging from the caller's descriptor through SetLoadParameters. It then runs
 * one load or page move, writes the row count back to the descriptor, and converts the result with
 * FillList or ConvertToDataTable. No state is kept between calls, so the descriptor carries the
 * current page from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlStockRequisitionApprovalCollection
    {
        #region Public Constants
        /// <summary>
        /// These are candidate values for descriptor.OrderBy, which SetLoadParameters hands to the
        /// business collection unchanged.
        /// </summary>
        public const String ORDER_BY_STOCKREQUISITION = "stockrequisitionid";
        public const String ORDER_BY_USER = "userid";
        public const String ORDER_BY_DATE = "date";
        #endregion
        #region Public Enums
        /// <summary>
        /// This enum is turned into the business-layer Filter by a numeric enum cast, so member
        /// order must stay aligned with that enum; reordering or inserting a member here would
        /// select a different filter there.
        /// </summary>
        public enum Filter
        {
            All,
            ByStockRequisition,
            ByUser
        }
        #endregion
        #region Public Static Methods
        public static IEnumerable<SlStockRequisitionApproval> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionApprovalCollection approvals = new StockRequisitionApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            // The one Boolean decides both outputs. On true the descriptor gets the collection's
            // RowCount and the caller gets a list; on false RowCount becomes 0 and the caller gets
            // null rather than an empty list.
            Boolean result = approvals.Load();
            descriptor.RowCount = result ? approvals.RowCount : 0;
            return (result ? FillList(approvals) : null);
        }
        public static IEnumerable<SlStockRequisitionApproval> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor,
            Filter filter, params Object[] args)
        {
            // The cast maps by underlying value, so ByUser (2) becomes whichever business filter
            // has value 2. The args pass through untouched as that filter's arguments.
            StockRequisitionApprovalCollection approvals = new StockRequisitionApprovalCollection((StockRequisitionApprovalCollection.Filter)filter, args);

            SetLoadParameters(descriptor, approvals);

            Boolean result = approvals.Load();
            descriptor.RowCount = result ? approvals.RowCount : 0;
            return (result ? FillList(approvals) : null);
        }
        public static IEnumerable<SlStockRequisitionApproval> NextPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionApprovalCollection approvals = new StockRequisitionApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            // PageNumber is read back from the collection after the move, so the descriptor
            // follows whatever page the collection ended on, even when the move fails.
            Boolean result = approvals.NextPage(true);
            descriptor.RowCount = result ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;
            return (result ? FillList(approvals) : null);
        }
        public static IEnumerable<SlStockRequisitionApproval> PreviousPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionApprovalCollection approvals = new StockRequisitionApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            Boolean result = approvals.PreviousPage(true);
            descriptor.RowCount = result ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;
            return (result ? FillList(approvals) : null);
        }
        public static DataTable GetAsDataTable(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionApprovalCollection approvals = new StockRequisitionApprovalCollection();

            SetLoadParameters(descriptor, approvals);

            Boolean result = approvals.Load();
            descriptor.RowCount = result ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;
            // Unlike Load, this also copies PageNumber back, and it returns the page as a
            // DataTable instead of service objects.
            return result ? approvals.ConvertToDataTable() : null;
        }
        #endregion
        #region Internal Static Methods
        internal static void AddItems(StockRequisitionApprovalCollection approvalCollection,
            IEnumerable<SlStockRequisitionApproval> approvals, Boolean clear)
        {
            if (approvalCollection == null)
            {
                approvalCollection = new StockRequisitionApprovalCollection();
            }

            if (clear)
            {
                // Clearing runs before the loop, so with clear false the approvals are appended
                // after the existing entries.
                approvalCollection.Clear();
            }

            foreach (SlStockRequisitionApproval approval in approvals)
            {
                approvalCollection.Add(approval);
            }
        }
        #endregion
        #region Private Static Methods
        private static void SetLoadParameters(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor,
            StockRequisitionApprovalCollection approvals)
        {
            // Every public method depends on these four properties being set before it calls Load,
            // NextPage or PreviousPage.
            approvals.OrderBy = descriptor.OrderBy;
            approvals.OrderDirection = descriptor.OrderDirection;
            approvals.PageNumber = descriptor.PageNumber;
            approvals.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
        #region Internal Static Methods
        internal static IEnumerable<SlStockRequisitionApproval> FillList(StockRequisitionApprovalCollection approvals)
        {
            // Each business object is copied into a new List, so callers hold a separate list
            // rather than the collection itself.
            var list = new List<SlStockRequisitionApproval>();

            foreach (StockRequisitionApproval approval in approvals)
            {
                list.Add(approval);
            }

            return list;
        }
        #endregion
    }
}
