/*
 * Exposes the goods-inwards-with-items search as lists or as a DataTable. Each public method hands
 * the same twenty filter values unchanged to a new business-layer collection, copies sort order
 * and paging from the descriptor through SetLoadParameters, then runs Load, NextPage or
 * PreviousPage. Afterwards the descriptor's RowCount is updated, becoming zero on failure, and the
 * paging methods and GetAsDataTable also copy the collection's PageNumber back. A failed query
 * returns null, not an empty result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvGoodsInwardsWithItemsCollection
    {
        /// <summary>
        /// Values meant for descriptor.OrderBy, which SetLoadParameters passes unchanged to the
        /// collection; most name a single column, while ORDER_BY_REQUESTED_BY sorts on a first and
        /// last name joined with a space.
        /// </summary>
        public const String ORDER_BY_ORDER_NUMBER = "orderNumber";
        public const String ORDER_BY_DUE_DATE = "Delivery_Date";
        public const String ORDER_BY_SUPPLIER = "Supplier_Name";
        public const String ORDER_BY_REQUESTED_BY = "Requested_First_Name + ' ' + Requested_Last_Name";
        public const String ORDER_BY_ITEM_QUANTITY = "ItemQuantity";
        public const String ORDER_BY_ITEM_QUANTITY_RECEIVED = "ItemQuantityReceived";
        public const String ORDER_BY_DEPARTMENT = "Department_Name";

        /// <summary>
        /// Every filter is forwarded as given with no checks here, so how null dates or null and
        /// empty strings narrow the search is left to the business-layer collection.
        /// </summary>
        public static IEnumerable<SlQvGoodsInwardsWithItems> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, String orderNumber, String supplierName, String productName, String departmentName, String companyName, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String deliveryLocation, String person, String requestedBy, String authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, String includeArchived, DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
        {
            QvGoodsInwardsCollectionWithItems orders = new QvGoodsInwardsCollectionWithItems(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, includeArchived, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, orders);
            bool done = orders.Load();
            descriptor.RowCount = done ? orders.RowCount : 0;
            if (done)
            {
                return FillList(orders);
            }
            return null;
        }
        /// <summary>
        /// A new collection is built on each call, so the only paging state is
        /// descriptor.PageNumber; NextPage moves on from the page set there.
        /// </summary>
        public static IEnumerable<SlQvGoodsInwardsWithItems> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String orderNumber, String supplierName, String productName, String departmentName, String companyName, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String deliveryLocation, String person, String requestedBy, String authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, String includeArchived, DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
        {
            QvGoodsInwardsCollectionWithItems orders = new QvGoodsInwardsCollectionWithItems(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, includeArchived, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, orders);
            bool done = orders.NextPage(true);
            descriptor.RowCount = done ? orders.RowCount : 0;
            // Copying the resulting page back keeps the descriptor in step for the caller's next
            // request; it is written even when done is false.
            descriptor.PageNumber = orders.PageNumber;
            if (done)
            {
                return FillList(orders);
            }
            return null;
        }
        public static IEnumerable<SlQvGoodsInwardsWithItems> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String orderNumber, String supplierName, String productName, String departmentName, String companyName, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String deliveryLocation, String person, String requestedBy, String authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, String includeArchived, DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
        {
            QvGoodsInwardsCollectionWithItems orders = new QvGoodsInwardsCollectionWithItems(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, includeArchived, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, orders);
            // Mirrors NextPage: starts from descriptor.PageNumber on a fresh collection and steps
            // back from there.
            bool done = orders.PreviousPage(true);
            descriptor.RowCount = done ? orders.RowCount : 0;
            // As in NextPage, the page reached is written back whether or not the call succeeded.
            descriptor.PageNumber = orders.PageNumber;
            if (done)
            {
                return FillList(orders);
            }
            return null;
        }
        /// <summary>
        /// Runs the same query as Load with the same page and RowsPerPage settings, but returns the
        /// rows through ConvertToDataTable instead of as service-layer items.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, Int32 userId, String orderNumber, String supplierName, String productName, String departmentName, String companyName, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String deliveryLocation, String person, String requestedBy, String authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, String includeArchived, DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
        {
            QvGoodsInwardsCollectionWithItems orders = new QvGoodsInwardsCollectionWithItems(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, includeArchived, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, orders);
            bool done = orders.Load();
            descriptor.RowCount = done ? orders.RowCount : 0;
            // Unlike Load, this also copies PageNumber back after loading.
            descriptor.PageNumber = orders.PageNumber;
            if (done)
            {
                return orders.ConvertToDataTable();
            }
            return null;
        }

        #region Privates Methods

        /// <summary>
        /// Runs before every query call so the sort column, direction, page and page size from the
        /// descriptor are in place when the query executes.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvGoodsInwardsCollectionWithItems orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Returns a new list rather than the collection; each business-layer row is stored as the
        /// service-layer type, which relies on it being assignable to that type.
        /// </summary>
        internal static IEnumerable<SlQvGoodsInwardsWithItems> FillList(QvGoodsInwardsCollectionWithItems orders)
        {
            List<SlQvGoodsInwardsWithItems> result = new List<SlQvGoodsInwardsWithItems>();
            foreach (QvGoodsInwardsWithItems order in orders)
            {
                result.Add(order);
            }
            return result;
        }

        #endregion
    }
}
