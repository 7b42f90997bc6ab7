/*
 * Serves stock requisitions through the service layer by wrapping the business-layer
 * StockRequisitionCollection. Load, NextPage, PreviousPage and GetAsDataTable each build a new
 * business collection, pass it the descriptor's ordering and paging, and run the operation. Each
 * then reports RowCount back on the descriptor, plus PageNumber when paging or exporting, before
 * FillList turns the rows into SlStockRequisition objects. The class is not static but has no
 * instance state, so the descriptor alone carries a caller's position between calls. AddItems goes
 * the other way, casting service objects into a business collection, and is internal like
 * FillList.
 */
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlStockRequisitionCollection
    {
        #region Public Enums

        /// <summary>
        /// Eight members cast by numeric value to StockRequisitionCollection.Filter, so the two
        /// enums must keep the same order; the args each filter reads are passed through untouched.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            Revisions,
            ByStatus,
            ByStockRequisitionNumber,
            AllAuthorizedBySearchParameters,
            Duplicates
        }

        #endregion

        #region Public Constants

        public const string ORDER_BY_REQUISITION_NUMBER = "RequisitionNumber";
        public const string ORDER_BY_DATE_REQUESTED = "RequestedDate";
        public const string ORDER_BY_DATE_REJECTED = "RejectedDate";
        /// <summary>
        /// Unlike the plain column names, this and the next three sort by a joined first name,
        /// space and last name, so people are ordered by full name.
        /// </summary>
        public const string ORDER_BY_REQUESTED_BY = "RequestedFirstName + ' ' + RequestedLastName";
        public const string ORDER_BY_AUTHORISED_BY = "AuthorizedFirstName + ' ' + AuthorizedLastName";
        public const string ORDER_BY_FORWARD_TO = "ForwardToFirstName + ' ' + ForwardToLastName";
        public const string ORDER_BY_REJECT_BY = "RejectedByFirstName + ' ' + RejectedByLastName";
        public const string ORDER_BY_DELIVERY_LOCATION = "DeliveryLocationName";
        public const string ORDER_BY_SUPPLY_LOCATION = "SupplyLocationName";
        public const string ORDER_BY_DEPARTMENT = "DepartmentName";
        public const string ORDER_BY_DATE_AUTHORISED = "AuthorizedDate";

        #endregion

        #region Public Static Methods

        public static IEnumerable<SlStockRequisition> Load(SlObjectCollectionDescriptor descriptor)
        {
            var requisitions = new StockRequisitionCollection();

            SetLoadParameters(descriptor, requisitions);

            var result = requisitions.Load();

            descriptor.RowCount = result ? requisitions.RowCount : 0;

            // Null rather than an empty list marks a failed load, so callers must check for it
            // before enumerating.
            return result ? FillList(requisitions) : null;
        }

        public static IEnumerable<SlStockRequisition> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            // For example, Filter.ByStatus has value 4 and becomes the business filter with value
            // 4, whatever that one is named.
            var requisitions = new StockRequisitionCollection((StockRequisitionCollection.Filter)filter, args);

            SetLoadParameters(descriptor, requisitions);

            bool result = requisitions.Load();

            descriptor.RowCount = result ? requisitions.RowCount : 0;

            return result ? FillList(requisitions) : null;
        }

        public static IEnumerable<SlStockRequisition> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var requisitions = new StockRequisitionCollection();

            SetLoadParameters(descriptor, requisitions);

            // Paging starts from the descriptor's PageNumber as copied by SetLoadParameters, and
            // the page the collection ends on is written back below.
            var result = requisitions.NextPage(true);

            descriptor.RowCount = result ? requisitions.RowCount : 0;

            descriptor.PageNumber = requisitions.PageNumber;

            return result ? FillList(requisitions) : null;
        }

        public static IEnumerable<SlStockRequisition> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var requisitions = new StockRequisitionCollection();

            SetLoadParameters(descriptor, requisitions);

            var result = requisitions.PreviousPage(true);

            descriptor.RowCount = result ? requisitions.RowCount : 0;

            descriptor.PageNumber = requisitions.PageNumber;

            return result ? FillList(requisitions) : null;
        }

        /// <summary>
        /// Like the other GetAsDataTable methods, this one loads through Load, so the table holds
        /// the descriptor's current page and the descriptor's page number stays as it is.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var requisitions = new StockRequisitionCollection();

            SetLoadParameters(descriptor, requisitions);

            var result = requisitions.Load();

            descriptor.RowCount = result ? requisitions.RowCount : 0;

            descriptor.PageNumber = requisitions.PageNumber;

            return result ? requisitions.ConvertToDataTable() : null;
        }

        #endregion

        #region Internal Static Methods

        internal static void AddItems(StockRequisitionCollection requisitionCollection, IEnumerable<SlStockRequisition> requisitions, bool clear)
        {
            if (requisitionCollection == null) { requisitionCollection = new StockRequisitionCollection(); }

            if (clear) { requisitionCollection.Clear(); }

            // With clear true the collection's contents are replaced and with false they are
            // appended to; each item needs an explicit conversion to StockRequisition.
            foreach (SlStockRequisition requisition in requisitions) { requisitionCollection.Add((StockRequisition)requisition); }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockRequisitionCollection requisitions)
        {
            // Only ordering and paging are copied; filter and args are set when the collection is
            // constructed.
            requisitions.OrderBy = descriptor.OrderBy;
            requisitions.OrderDirection = descriptor.OrderDirection;
            requisitions.PageNumber = descriptor.PageNumber;
            requisitions.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlStockRequisition> FillList(StockRequisitionCollection requisitions)
        {
            var list = new List<SlStockRequisition>();

            // Each element is cast to StockRequisition by the foreach and then to
            // SlStockRequisition, keeping the collection's order.
            foreach (StockRequisition requisition in requisitions) { list.Add((SlStockRequisition)requisition); }

            return list;
        }

        #endregion
    }
}
