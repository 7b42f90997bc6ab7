/*
 * Loads stock audit trail records for service callers and converts them from business-layer
 * objects to service objects. Each public loader creates a fresh business collection, copies
 * ordering and paging from the descriptor through SetLoadParameters, and runs one load or page
 * step. It then writes the row count back to the descriptor, or zero on failure. A successful call
 * returns a new list or a DataTable, and a failed one returns null. The descriptor is the only
 * state kept between calls, so paging needs the same descriptor passed back each time.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BlStockAuditTrailCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.StockAuditTrailCollection;
using BlStockAuditTrail = VelneNix.Enterprise.BusinessLayer.Objects.StockAuditTrail;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockAuditTrailCollection
    {
        /// <summary>
        /// Column names a caller can put in descriptor.OrderBy; SetLoadParameters passes that
        /// string to the business collection unchanged.
        /// </summary>
        public const string ORDER_BY_EVENT = "StockRequisitionEventId";
        public const string ORDER_BY_EVENTDATE = "EventDate";
        public const string ORDER_BY_USERNAME = "UserName";
        public const string ORDER_BY_USERCOMMENT = "EventUserComment";
        public const string ORDER_BY_SYSTEMCOMMENT = "EventSystemComment";

        /// <summary>
        /// The filtered Load casts this enum to the business Filter by numeric value, so member
        /// order must match that enum; ByEvent, for example, is 2 and selects whichever business
        /// filter has value 2.
        /// </summary>
        public enum Filter
        {
            All,
            ByUser,
            ByEvent,
            BySearchParameters,
            ByItemLocationAndAccount,
            ByInstance
        }

        public static IEnumerable<SlStockAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            BlStockAuditTrailCollection auditTrails = new BlStockAuditTrailCollection();
            SetLoadParameters(descriptor, auditTrails);

            // On failure RowCount is set to zero and the method returns null rather than an empty
            // list, so callers must check for null.
            bool flag = auditTrails.Load();
            descriptor.RowCount = flag ? auditTrails.RowCount : 0;

            return flag ? FillList(auditTrails) : null;
        }

        /// <summary>
        /// args go to the business collection together with the filter, and their count and meaning
        /// depend on that filter.
        /// </summary>
        public static IEnumerable<SlStockAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BlStockAuditTrailCollection auditTrails = new BlStockAuditTrailCollection((BlStockAuditTrailCollection.Filter)filter, args);
            SetLoadParameters(descriptor, auditTrails);

            bool flag = auditTrails.Load();
            descriptor.RowCount = flag ? auditTrails.RowCount : 0;

            return flag ? FillList(auditTrails) : null;
        }

        public static IEnumerable<SlStockAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // The collection is built without a filter or args, so a page step does not apply the
            // filter given to the filtered Load.
            BlStockAuditTrailCollection auditTrails = new BlStockAuditTrailCollection();
            SetLoadParameters(descriptor, auditTrails);

            bool flag = auditTrails.NextPage(true);
            descriptor.RowCount = flag ? auditTrails.RowCount : 0;
            // PageNumber is copied back whether or not the step succeeded, so the next paging call
            // starts from the page the business collection ended on.
            descriptor.PageNumber = auditTrails.PageNumber;

            return flag ? FillList(auditTrails) : null;
        }

        public static IEnumerable<SlStockAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BlStockAuditTrailCollection auditTrails = new BlStockAuditTrailCollection();
            SetLoadParameters(descriptor, auditTrails);

            bool flag = auditTrails.PreviousPage(true);
            descriptor.RowCount = flag ? auditTrails.RowCount : 0;
            descriptor.PageNumber = auditTrails.PageNumber;

            return flag ? FillList(auditTrails) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BlStockAuditTrailCollection auditTrails = new BlStockAuditTrailCollection();
            SetLoadParameters(descriptor, auditTrails);

            // This uses Load rather than a page step, but the page number and rows per page copied
            // from the descriptor still apply.
            bool flag = auditTrails.Load();
            descriptor.RowCount = flag ? auditTrails.RowCount : 0;
            descriptor.PageNumber = auditTrails.PageNumber;

            return flag ? auditTrails.ConvertToDataTable() : null;
        }

        internal static void AddItems(BlStockAuditTrailCollection auditTrailCollection, IEnumerable<SlStockAuditTrail> auditTrails, bool clear)
        {
            if (auditTrailCollection == null)
            {
                auditTrailCollection = new BlStockAuditTrailCollection();
            }
            // When clear is false, the items are appended after whatever the collection already
            // holds.
            if (clear)
            {
                auditTrailCollection.Clear();
            }

            foreach (SlStockAuditTrail auditTrail in auditTrails)
            {
                // Add accepts a service object here, so each one must be implicitly assignable to
                // the business item type.
                auditTrailCollection.Add(auditTrail);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlStockAuditTrailCollection auditTrails)
        {
            auditTrails.OrderBy = descriptor.OrderBy;
            auditTrails.OrderDirection = descriptor.OrderDirection;
            auditTrails.PageNumber = descriptor.PageNumber;
            auditTrails.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlStockAuditTrail> FillList(BlStockAuditTrailCollection auditTrails)
        {
            // Adding or removing items in the business collection later does not change the
            // returned list, because it is a separate List.
            List<SlStockAuditTrail> list = new List<SlStockAuditTrail>();

            foreach (BlStockAuditTrail auditTrail in auditTrails)
            {
                list.Add(auditTrail);
            }

            return list;
        }
    }
}
