/*
 * Wraps StockRequisitionAuditTrailCollection in static calls that service-layer callers can use.
 * Each call creates a new business collection and applies the descriptor's order, direction, page
 * and page size through SetLoadParameters. It then performs one Load, NextPage or PreviousPage and
 * reports the outcome back into the descriptor. Results come back as a list of
 * SlStockRequisitionAuditTrail or a DataTable, or null when loading fails. The descriptor is the
 * only state that survives between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockRequisitionAuditTrailCollection
    {
        #region Public Constants
        /// <summary>
        /// This is the only ordering value the class offers; it is passed through SetLoadParameters
        /// as descriptor.OrderBy without change.
        /// </summary>
        public const String ORDER_BY_DATE = "EventDate";
        #endregion
        #region Public Enums
        /// <summary>
        /// The seven members are converted to the business-layer Filter by an integer cast, so
        /// their order must match that enum exactly; for example, ByEvent (4) must line up with
        /// value 4 there.
        /// </summary>
        public enum Filter
        {
            All,
            ByStockRequisition,
            ByUser,
            BySecondaryUser,
            ByEvent,
            ByPurchaseOrder,
            ByStockRequisitionAndDistribution
        }
        #endregion
        #region Public Static Methods
        public static IEnumerable<SlStockRequisitionAuditTrail> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionAuditTrailCollection auditTrails = new StockRequisitionAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            // A false result leaves RowCount at 0 and returns null, so callers must check for null
            // before enumerating.
            Boolean result = auditTrails.Load();
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            return (result ? FillList(auditTrails) : null);
        }
        public static IEnumerable<SlStockRequisitionAuditTrail> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            // The args array is handed to the business collection along with the cast filter; this
            // method does not check that its count or types match the filter.
            StockRequisitionAuditTrailCollection auditTrails = new StockRequisitionAuditTrailCollection((StockRequisitionAuditTrailCollection.Filter)filter, args);

            SetLoadParameters(descriptor, auditTrails);

            Boolean result = auditTrails.Load();
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            return (result ? FillList(auditTrails) : null);
        }
        public static IEnumerable<SlStockRequisitionAuditTrail> NextPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionAuditTrailCollection auditTrails = new StockRequisitionAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            // This writes back the PageNumber the collection holds after the move, so a successful
            // call leaves the descriptor ready for the next NextPage or PreviousPage.
            Boolean result = auditTrails.NextPage(true);
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            descriptor.PageNumber = auditTrails.PageNumber;
            return (result ? FillList(auditTrails) : null);
        }
        public static IEnumerable<SlStockRequisitionAuditTrail> PreviousPage(
            Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionAuditTrailCollection auditTrails = new StockRequisitionAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            Boolean result = auditTrails.PreviousPage(true);
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            descriptor.PageNumber = auditTrails.PageNumber;
            return (result ? FillList(auditTrails) : null);
        }
        public static DataTable GetAsDataTable(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionAuditTrailCollection auditTrails = new StockRequisitionAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            Boolean result = auditTrails.Load();
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            // PageNumber is copied back here as well, although this path calls Load rather than a
            // paging method.
            descriptor.PageNumber = auditTrails.PageNumber;
            return result ? auditTrails.ConvertToDataTable() : null;
        }
        #endregion
        #region Internal Static Methods
        internal static void AddItems(StockRequisitionAuditTrailCollection auditTrailCollection, IEnumerable<SlStockRequisitionAuditTrail> auditTrails, Boolean clear)
        {
            if (auditTrailCollection == null)
            {
                auditTrailCollection = new StockRequisitionAuditTrailCollection();
            }

            if (clear)
            {
                // With clear true, the existing entries are dropped before the new ones are added;
                // otherwise the audit trails are appended.
                auditTrailCollection.Clear();
            }

            foreach (SlStockRequisitionAuditTrail auditTrail in auditTrails)
            {
                auditTrailCollection.Add(auditTrail);
            }
        }
        #endregion
        #region Private Static Methods
        private static void SetLoadParameters(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor,
            StockRequisitionAuditTrailCollection auditTrails)
        {
            // These values come straight from the descriptor with no defaults, so the descriptor's
            // paging fields decide which page and how many rows load.
            auditTrails.OrderBy = descriptor.OrderBy;
            auditTrails.OrderDirection = descriptor.OrderDirection;
            auditTrails.PageNumber = descriptor.PageNumber;
            auditTrails.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
        #region Internal Static Methods
        internal static IEnumerable<SlStockRequisitionAuditTrail> FillList(StockRequisitionAuditTrailCollection auditTrails)
        {
            // The business objects are enumerated in collection order and collected into a new
            // List that the caller owns.
            var list = new List<SlStockRequisitionAuditTrail>();

            foreach (StockRequisitionAuditTrail auditTrail in auditTrails)
            {
                list.Add(auditTrail);
            }

            return list;
        }
        #endregion
    }
}
