/*
 * Serves a works-order-with-item query to callers through a descriptor that holds sort, paging and
 * row-count state. Each public method creates a new QvWorksOrderWithItemCollection from twelve
 * filter values: the user id, order number, optional requester, department, company and status
 * ids, item name and comment text, and two optional date ranges. It then copies sort and paging
 * settings from the descriptor, runs Load, NextPage or PreviousPage, and stores the resulting row
 * count on the descriptor. The paging methods and GetAsDataTable also store the page number. A
 * failed load returns null; a successful one returns a typed list or a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvWorksOrderWithItemCollection
    {
        #region Constants
        /// <summary>
        /// The only sort key defined here, although descriptor.OrderBy is passed to the collection
        /// as any string the caller sets and is not checked against this constant.
        /// </summary>
        public const string ORDER_BY_ID = "Id";
        #endregion

        /// <summary>
        /// The first load for the given filters. descriptor.PageNumber is read but not updated by
        /// this method, so a caller paging afterwards starts from the page number it supplied.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvWorksOrderWithItem> Load(SlObjectCollectionDescriptor descriptor, int userId,
                                                                                    string worksOrderNumber,
                                                                                    int? requestedById, 
                                                                                    int? departmentId, int? companyId, 
                                                                                    int? statusId, string itemName, string itemComment, 
                                                                                    DateTime? requestedDateFrom, DateTime? requestedDateTo, 
                                                                                    DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo)
        {
            // Nullable ids and dates are passed to the collection exactly as received; this class
            // does no range or consistency check, for example of a From date later than its To
            // date.
            var orders = new QvWorksOrderWithItemCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment, 
                                                                    requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);
      
            SetLoadParameters(descriptor, orders);

            // SetLoadParameters must run first, because this collection was just created and
            // carries none of the descriptor's settings until then.
            var loaded = orders.Load();

            // On failure RowCount becomes 0 rather than whatever the collection holds. The null
            // returned below is the caller's signal that nothing was loaded, as distinct from an
            // empty list.
            descriptor.RowCount = loaded ? orders.RowCount : 0;

            if (loaded == false)
                return null;

            return FillList(orders);
        }


        public static IEnumerable<QueryObjects.SlQvWorksOrderWithItem> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber,
                                                                                        int? requestedById, 
                                                                                        int? departmentId, int? companyId, 
                                                                                        int? statusId, string itemName, string itemComment, 
                                                                                        DateTime? requestedDateFrom, DateTime? requestedDateTo, 
                                                                                        DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo)
        {
            var orders = new QvWorksOrderWithItemCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment,
                                                                    requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);

            SetLoadParameters(descriptor, orders);

            // The step starts from the page number copied from the descriptor; the true argument
            // is passed to the collection as is.
            var loaded = orders.NextPage(true);

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            // The page number is copied back whether or not the step succeeded. A caller holding
            // page 2 gets whatever page the collection reports afterwards and passes it on with
            // the next request.
            descriptor.PageNumber = orders.PageNumber;

            if (loaded == false)
                return null;

            return FillList(orders);
        }

        public static IEnumerable<QueryObjects.SlQvWorksOrderWithItem> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber,
                                                                                            int? requestedById, 
                                                                                            int? departmentId, int? companyId, 
                                                                                            int? statusId, string itemName, string itemComment, 
                                                                                            DateTime? requestedDateFrom, DateTime? requestedDateTo, 
                                                                                            DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo)
        {
            var orders = new QvWorksOrderWithItemCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment,
                                                                    requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);

            SetLoadParameters(descriptor, orders);

            // Mirrors NextPage in the opposite direction. The descriptor's page number is the only
            // starting point, since nothing is kept on this class.
            var loaded = orders.PreviousPage(true);

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            if (loaded == false)
                return null;

            return FillList(orders);
        }

        /// <summary>
        /// Runs the same load as Load but returns ConvertToDataTable's output. It also writes
        /// PageNumber back, which Load does not.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber,
                                                        int? requestedById, 
                                                        int? departmentId, int? companyId, 
                                                        int? statusId, string itemName, string itemComment, 
                                                        DateTime? requestedDateFrom, DateTime? requestedDateTo, 
                                                        DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo)
        {
            var orders = new QvWorksOrderWithItemCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment,
                                                                    requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);

            SetLoadParameters(descriptor, orders);

            var loaded = orders.Load();

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            if (loaded == false)
                return null;

            return orders.ConvertToDataTable();
        }

        #region Private Methods
        /// <summary>
        /// Copies the four descriptor settings in one place so every public method queries with
        /// identical sort and paging behaviour.
        /// </summary>
        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvWorksOrderWithItemCollection orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<QueryObjects.SlQvWorksOrderWithItem> FillList(QvWorksOrderWithItemCollection orders)
        {
            var result = new List<QueryObjects.SlQvWorksOrderWithItem>();

            // Each order is cast individually into a new list. If a cast fails, it throws mid-loop
            // and no partial list reaches the caller.
            foreach (var order in orders)
            {
                result.Add((QueryObjects.SlQvWorksOrderWithItem)order);
            }

            return result;
        }
        #endregion
    }
}
