namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.ObjectCollections;
    using BusinessLayer.Objects;
    using Shared.ServiceLayer.Descriptors;
    using Objects;

    /// <summary>
    /// Access the OrderAuditTrail object collection.
    /// </summary>
    public static class SlOrderAuditTrailCollection
    {
        /// <summary>
        /// Define the available filter types.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// All objects.
            /// </summary>
            All = 0,

            /// <summary>
            /// All objects of the informed purchase order.
            /// </summary>
            ByPurchaseOrder,

            /// <summary>
            /// All objects of the informed user.
            /// </summary>
            ByUser,

            /// <summary>
            /// All objects of the informed secondary user.
            /// </summary>
            BySecondaryUser,

            /// <summary>
            /// All objects of the informed audit trail event types.
            /// </summary>
            ByEvent,
        }

        /// <summary>
        /// Define the ORDERBY constant the when to order by date.
        /// </summary>
        public const string ORDER_BY_DATE = "eventDate";

        /// <summary>
        /// Define the ORDERBY constant the when to order by user.
        /// </summary>
        public const string ORDER_BY_USER_NAME = "userName";

        /// <summary>
        /// Define the ORDERBY constant the when to order by system comments.
        /// </summary>
        public const string ORDER_BY_SYSTEM_COMMENT = "systemComment";

        /// <summary>
        /// Define the ORDERBY constant the when to order by user comments.
        /// </summary>
        public const string ORDER_BY_USER_COMMENT = "userComment";

        /// <summary>
        /// Load all the order audit trail by the filter and criterias.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the order audit trail in the collection.
        /// </returns>
        public static IEnumerable<SlOrderAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A fresh business collection is built on every call. Paging state lives only in the
            // descriptor, so each call copies it in and writes the results back.
            OrderAuditTrailCollection auditTrails = new OrderAuditTrailCollection();

            // The parameters must be set before Load, or the query runs without the caller's order
            // and page settings.
            SetLoadParameters(descriptor, auditTrails);

            bool loaded = auditTrails.Load();

            // RowCount is written before the result is returned, so a caller sees 0 whenever the
            // load reports failure.
            descriptor.RowCount = loaded ? auditTrails.RowCount : 0;

            if (loaded)
            {
                return FillList(auditTrails);
            }

            // A failed load returns null, not an empty sequence. Callers must check for null
            // before enumerating.
            return null;
        }

        /// <summary>
        /// Load all the order audit trail by the filter and criterias.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <param name="filter">
        /// The desired filter.
        /// </param>
        /// <param name="args">
        /// The arguments to be passed to the filter.
        /// </param>
        /// <returns>
        /// All the order audit trail in the collection.
        /// </returns>
        public static IEnumerable<SlOrderAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and its arguments go straight to the business collection. The number and
            // types of args must suit the chosen filter, for example a purchase order key for
            // ByPurchaseOrder.
            OrderAuditTrailCollection auditTrails = new OrderAuditTrailCollection((OrderAuditTrailCollection.Filter)filter, args);

            SetLoadParameters(descriptor, auditTrails);

            // Same flow as the unfiltered Load: the descriptor settings are applied first, then
            // RowCount is set from the outcome.
            bool loaded = auditTrails.Load();

            descriptor.RowCount = loaded ? auditTrails.RowCount : 0;

            if (loaded)
            {
                return FillList(auditTrails);
            }

            return null;
        }

        /// <summary>
        /// Get the next page of records.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the context in the collection.
        /// </returns>
        public static IEnumerable<SlOrderAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            OrderAuditTrailCollection auditTrails = new OrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            // The business collection moves from the descriptor's PageNumber. The true argument is
            // passed on each time, so this call moves and loads in one step.
            bool loaded = auditTrails.NextPage(true);

            descriptor.RowCount = loaded ? auditTrails.RowCount : 0;
            // PageNumber is copied back even when nothing loaded, so the next call starts from the
            // page the business collection reports, for example 3 after moving from page 2.
            descriptor.PageNumber = auditTrails.PageNumber;

            if (loaded)
            {
                return FillList(auditTrails);
            }

            return null;
        }

        /// <summary>
        /// Get the previous paged context.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the context in the collection.
        /// </returns>
        public static IEnumerable<SlOrderAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            OrderAuditTrailCollection auditTrails = new OrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            bool loaded = auditTrails.PreviousPage(true);

            descriptor.RowCount = loaded ? auditTrails.RowCount : 0;
            // Written back so that repeated calls keep stepping backwards from where the business
            // collection ended up.
            descriptor.PageNumber = auditTrails.PageNumber;

            if (loaded)
            {
                return FillList(auditTrails);
            }

            return null;
        }

        /// <summary>
        /// Call the load method to load the collection object as a data table.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// A data table with the objects.
        /// </returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            OrderAuditTrailCollection auditTrails = new OrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrails);

            bool loaded = auditTrails.Load();

            descriptor.RowCount = loaded ? auditTrails.RowCount : 0;
            // The descriptor is updated before the table is built, so RowCount and PageNumber
            // reflect this load even if the caller drops the table.
            descriptor.PageNumber = auditTrails.PageNumber;

            if (loaded)
            {
                return auditTrails.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Add the items to the internal collection.
        /// </summary>
        /// <param name="auditTrailCollection">
        /// The collection of auditTrails.
        /// </param>
        /// <param name="auditTrails">
        /// The auditTrails to be added.
        /// </param>
        /// <param name="clear">
        /// Should the collection be cleared of its items?
        /// </param>
        internal static void AddItems(OrderAuditTrailCollection auditTrailCollection, IEnumerable<SlOrderAuditTrail> auditTrails, bool clear)
        {
            if (auditTrailCollection == null)
            {
                auditTrailCollection = new OrderAuditTrailCollection();
            }

            if (clear)
            {
                // Clearing happens before adding. When clear is false, the new items are appended
                // after the existing ones and duplicates are kept.
                auditTrailCollection.Clear();
            }

            foreach (SlOrderAuditTrail auditTrailCopy in auditTrails)
            {
                // Each service object goes through its explicit conversion to the business type
                // before it is added.
                auditTrailCollection.Add((OrderAuditTrail)auditTrailCopy);
            }
        }

        /// <summary>
        /// Set the load parameters for the collection.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="auditTrails">
        /// The order audit trail collection.
        /// </param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, OrderAuditTrailCollection auditTrails)
        {
            // OrderBy is expected to match one of the ORDER_BY constants above. The descriptor's
            // value is copied without any check.
            auditTrails.OrderBy = descriptor.OrderBy;
            auditTrails.OrderDirection = descriptor.OrderDirection;
            auditTrails.PageNumber = descriptor.PageNumber;
            auditTrails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Create an object collection with DAL objects from the collection of business objects.
        /// </summary>
        /// <param name="auditTrails">
        /// The business layer audit trail.
        /// </param>
        /// <returns>
        /// An enumeration of the service layer data.
        /// </returns>
        internal static IEnumerable<SlOrderAuditTrail> FillList(OrderAuditTrailCollection auditTrails)
        {
            // An empty but loaded collection gives an empty list, never null. Null comes only from
            // the callers when loading fails.
            List<SlOrderAuditTrail> dataList = new List<SlOrderAuditTrail>();

            foreach (OrderAuditTrail contextCopy in auditTrails)
            {
                // Items are added in the order the business collection enumerates them, so the
                // query's sort order is kept.
                dataList.Add((SlOrderAuditTrail)contextCopy);
            }

            return dataList;
        }
    }
}
