/*
 * Wraps the business-layer WorksOrderCollection for service-layer callers and returns SlWorksOrder
 * objects. Every loading method follows the same sequence: create a new collection, optionally
 * with a filter and its arguments, then copy OrderBy, OrderDirection, PageNumber and RowsPerPage
 * from the descriptor. Next it calls Load, NextPage or PreviousPage and writes RowCount, and for
 * paging and export PageNumber, back into the descriptor. Results are converted row by row in
 * FillList, or exported through ConvertToDataTable. A failed load leaves RowCount at 0 and returns
 * null.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlWorksOrderCollection
    {
        /// <summary>
        /// Cast straight to WorksOrderCollection.Filter by integer value, so the nine members must
        /// keep the same order as the business enum; for example MyApproved is 5 and selects
        /// whatever member 5 is there.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            MyWaitingForApproval,
            OtherWaitingForApproval,
            MyApproved,
            OtherApproved,
            MyRejected,
            OtherRejected
        }

        /// <summary>
        /// These are bare column names, except ORDER_BY_REQUESTED_BY, which carries an RU
        /// table-alias prefix. ORDER_BY_AUTHORISED_BY and ORDER_BY_APPROVED_BY hold the same value,
        /// so they sort identically.
        /// </summary>
        public const string ORDER_BY_ID = "Id";
        public const string ORDER_BY_WONO = "WONo";
        public const string ORDER_BY_DATE_REQUESTED = "RequestedDate";
        public const string ORDER_BY_DATE_REJECTED = "RejectedDate";
        public const string ORDER_BY_REQUESTED_BY = "RU.User_FirstName";
        public const string ORDER_BY_AUTHORISED_BY = "AuthorizedById";
        public const string ORDER_BY_REJECT_BY = "RejectedById";
        public const string ORDER_BY_FORWARDED_TO = "ForwardedToId";

        public const string ORDER_BY_DEPARTMENT = "Department_Name";
        public const string ORDER_BY_APPROVED_BY = "AuthorizedById";

        public const string ORDER_BY_REQUESTED_DELIVERY_DATE = "RequestedDeliveryDate";

        /// <summary>
        /// Unfiltered load of the descriptor's current page. RowCount is forced to 0 when the load
        /// fails, and null is returned rather than an empty list; PageNumber is left as the caller
        /// set it.
        /// </summary>
        public static IEnumerable<SlWorksOrder> Load
            (SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderCollection orders = new WorksOrderCollection();
            SetLoadParameters(descriptor, orders);

            bool loaded = orders.Load();

            descriptor.RowCount = loaded ? orders.RowCount : 0;

            if (loaded)
            {
                return FillList(orders);
            }

            return null;
        }

        public static IEnumerable<SlWorksOrder> Load
            (SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            // The filter is cast by value and args is forwarded untouched; which arguments a
            // filter such as BySearchParameters needs is settled inside WorksOrderCollection.
            WorksOrderCollection orders = new WorksOrderCollection((WorksOrderCollection.Filter)filter, args);
            SetLoadParameters(descriptor, orders);

            bool loaded = orders.Load();

            descriptor.RowCount = loaded ? orders.RowCount : 0;

            if (loaded)
            {
                return FillList(orders);
            }

            return null;
        }

        /// <summary>
        /// The descriptor's PageNumber is written back after NextPage whether or not it loaded, so
        /// a descriptor sent back in on the next call starts from the page the collection ended on.
        /// </summary>
        public static IEnumerable<SlWorksOrder> NextPage
            (SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderCollection orders = new WorksOrderCollection();
            SetLoadParameters(descriptor, orders);

            bool loaded = orders.NextPage(true);

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            if (loaded)
            {
                return FillList(orders);
            }
            return null;
        }

        /// <summary>
        /// Same flow as NextPage but stepping back, with the same RowCount and PageNumber
        /// write-back.
        /// </summary>
        public static IEnumerable<SlWorksOrder> PreviousPage
            (SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderCollection orders = new WorksOrderCollection();
            SetLoadParameters(descriptor, orders);

            bool loaded = orders.PreviousPage(true);

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            if (loaded)
            {
                return FillList(orders);
            }
            return null;
        }

        /// <summary>
        /// Loads through Load, so the table holds the descriptor's current page, and PageNumber is
        /// copied back from the collection.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderCollection orders = new WorksOrderCollection();
            SetLoadParameters(descriptor, orders);

            bool loaded = orders.Load();

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            if (loaded)
            {
                return orders.ConvertToDataTable();
            }
            return null;
        }

        /// <summary>
        /// Adds each SlWorksOrder to orderCollection in enumeration order, first emptying it when
        /// clear is true; orders must not be null, because the foreach would throw.
        /// </summary>
        internal static void AddItems
            (WorksOrderCollection orderCollection, 
             IEnumerable<SlWorksOrder> orders,
             bool clear)
        {
            if (orderCollection == null)
            {
                orderCollection = new WorksOrderCollection();
            }

            if (clear)
            {
                orderCollection.Clear();
            }

            foreach (var slOrder in orders)
            {
                orderCollection.Add(slOrder);
            }
        }

        /// <summary>
        /// Copies the four sort and paging settings into a freshly created collection; every load
        /// path calls it before loading, since the new collection holds none of the caller's
        /// choices otherwise.
        /// </summary>
        private static void SetLoadParameters
            (SlObjectCollectionDescriptor descriptor,
             WorksOrderCollection orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Converts each business WorksOrder to an SlWorksOrder through the implicit conversion on
        /// assignment and keeps enumeration order; a null orders argument throws.
        /// </summary>
        internal static IEnumerable<SlWorksOrder> FillList(WorksOrderCollection orders)
        {
            List<SlWorksOrder> ordersList = new List<SlWorksOrder>();
            foreach (Enterprise.BusinessLayer.Objects.WorksOrder bOrder in orders)
            {
                SlWorksOrder sOrder = bOrder;

                ordersList.Add(sOrder);
            }
            return ordersList;
        }
    }
}
