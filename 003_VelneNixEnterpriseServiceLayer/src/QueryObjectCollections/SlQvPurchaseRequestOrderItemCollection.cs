/*
 * Exposes purchase request order item queries scoped by an IdCollection string. Each call builds a
 * new QvPurchaseRequestOrderItemCollection for that string and applies the descriptor's sort and
 * page settings through SetLoadParameters. It then loads, pages or converts the results to a
 * DataTable. The descriptor serves as both input and output: it receives RowCount and, after
 * paging or DataTable calls, the resulting PageNumber. A failed load makes every method return
 * null rather than an empty result.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Web.Security;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using System.Data;


namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvPurchaseRequestOrderItemCollection
    {
        #region Constants grouped by property
        #region Order Bys
        /// <summary>
        /// The only sort key defined here; any string placed in descriptor.OrderBy reaches the
        /// collection unchanged.
        /// </summary>
        public const string ORDER_BY_AUTHORIZED_DATE = "Authorized_Date";
        #endregion
        #endregion

        #region Static methods
        #region Entirely load methods
        /// <summary>
        /// IdCollection goes straight to the business collection's constructor with no check here,
        /// so handling of null or empty values is left to that class.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestOrderItem> Load(SlObjectCollectionDescriptor descriptor, string IdCollection)
        {
            QvPurchaseRequestOrderItemCollection orderItems = new QvPurchaseRequestOrderItemCollection(IdCollection);
            SetLoadParameters(descriptor, orderItems);

            bool loaded = orderItems.Load();
            // Zero on failure, so a caller reading RowCount after a null return sees 0 rather than
            // a stale count.
            descriptor.RowCount = (loaded ? orderItems.RowCount : 0);

            if (loaded) return FillList(orderItems);
            return null;
        }
        public static IEnumerable<SlQvPurchaseRequestOrderItem> NextPage(SlObjectCollectionDescriptor descriptor, string IdCollection)
        {
            QvPurchaseRequestOrderItemCollection orderItems = new QvPurchaseRequestOrderItemCollection(IdCollection);
            SetLoadParameters(descriptor, orderItems);

            // Each page move starts from a fresh collection whose PageNumber comes from the
            // descriptor. For example, a descriptor holding PageNumber 2 makes the collection move
            // from page 2, and the page it lands on is written back below.
            bool loaded = orderItems.NextPage(true);
            descriptor.RowCount = (loaded ? orderItems.RowCount : 0);
            descriptor.PageNumber = orderItems.PageNumber;

            if (loaded) return FillList(orderItems);
            return null;
        }

        public static IEnumerable<SlQvPurchaseRequestOrderItem> PreviousPage(SlObjectCollectionDescriptor descriptor, string IdCollection)
        {
            QvPurchaseRequestOrderItemCollection orderItems = new QvPurchaseRequestOrderItemCollection(IdCollection);
            SetLoadParameters(descriptor, orderItems);

            bool loaded = orderItems.PreviousPage(true);
            descriptor.RowCount = (loaded ? orderItems.RowCount : 0);
            descriptor.PageNumber = orderItems.PageNumber;

            if (loaded) return FillList(orderItems);
            return null;
        }

        /// <summary>
        /// Runs the same query as Load but returns the collection's own DataTable conversion
        /// instead of service objects, and also writes PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, string IdCollection)
        {
            QvPurchaseRequestOrderItemCollection orderItems = new QvPurchaseRequestOrderItemCollection(IdCollection);
            SetLoadParameters(descriptor, orderItems);

            bool loaded = orderItems.Load();
            descriptor.RowCount = (loaded ? orderItems.RowCount : 0);
            descriptor.PageNumber = orderItems.PageNumber;

            if (loaded) return orderItems.ConvertToDataTable();
            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvPurchaseRequestOrderItemCollection orderItems)
        {
            orderItems.OrderBy = descriptor.OrderBy;
            orderItems.OrderDirection = descriptor.OrderDirection;
            orderItems.PageNumber = descriptor.PageNumber;
            orderItems.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        #region Services to DataAccess
        /// <summary>
        /// Relies on each QvPurchaseRequestOrderItem being assignable to
        /// SlQvPurchaseRequestOrderItem. The returned list is newly built, so callers can change it
        /// without touching the collection.
        /// </summary>
        internal static IEnumerable<SlQvPurchaseRequestOrderItem> FillList(QvPurchaseRequestOrderItemCollection orderItems)
        {
            List<SlQvPurchaseRequestOrderItem> orderItemsServices = new List<SlQvPurchaseRequestOrderItem>();
            foreach (QvPurchaseRequestOrderItem orderItem in orderItems)
            {
                orderItemsServices.Add(orderItem);
            }
            return orderItemsServices;
        }
        #endregion
        #endregion
    }
}
