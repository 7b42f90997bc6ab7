/*
 * Gives four ways to query shipments with the same set of twenty search criteria. Each one builds
 * a business-layer QvShipmentCollection from those criteria. SetLoadParameters then copies order,
 * direction, page number and page size from the descriptor onto it. Load fetches the requested
 * page, NextPage and PreviousPage move one page from the descriptor's page number, and
 * GetAsDataTable returns a DataTable instead of a list. Each method writes RowCount back into the
 * descriptor, and all but Load also write back the collection's page number. On failure every
 * method returns null, not an empty result.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    #region Filters and Order by Enums

    public static partial class SlQvShipmentCollection
    {
        /// <summary>
        /// These are ordering names. They reach the collection only when a caller places one in
        /// descriptor.OrderBy, which SetLoadParameters copies.
        /// </summary>
        public const string ORDER_BY_REQUISITION_NUMBER = "RequisitionNumber";
        public const string ORDER_BY_DUE_DATE = "DeliveryDate";
        public const string ORDER_BY_SUPPLIER = "SupplyLocationName";
        /// <summary>
        /// This is an expression rather than a single column name: it joins the first and last name
        /// with a space. Ordering by it therefore sorts on the full name text, first name first.
        /// </summary>
        public const string ORDER_BY_REQUESTED_BY = "RequestedFirstName + ' ' + RequestedLastName";
        public const string ORDER_BY_ITEM_QUANTITY = "ItemQuantity";
        public const string ORDER_BY_ITEM_QUANTITY_RECEIVED = "ItemQuantityReceived";
        public const string ORDER_BY_DEPARTMENT = "DepartmentName";
        public const string ORDER_BY_SHIPMENT_NUMBER = "ShipmentNumber";
        public const string ORDER_BY_DELIVERY_LOCATION = "DeliveryLocationName";
        public const string ORDER_BY_SHIPMENT_STATUS = "ShipmentStatus";
    }

    #endregion

    #region Load methods

    public static partial class SlQvShipmentCollection
    {
        /// <summary>
        /// Loads the page named by descriptor.PageNumber using the given criteria. Unlike NextPage,
        /// PreviousPage and GetAsDataTable, it does not write the page number back into the
        /// descriptor.
        /// </summary>
        public static IEnumerable<SlQvShipment>
                    Load(SlObjectCollectionDescriptor descriptor,
                            int userId,
                            string requisitionNumber,
                            string supplyLocationName,
                            string productName,
                            string departmentName,
                            string companyCode,
                            DateTime? requisitionDateFrom,
                            DateTime? requisitionDateTo,
                            DateTime? dueDateFrom,
                            DateTime? dueDateTo,
                            string status,
                            int shipmentStatus,
                            int? requestedById,
                            int? requisitionType,
                            string shipmentNumber,
                            string deliveryLocationName,
                            string requestedByName,
                            string serialNumber,
                            DateTime? expiryDate,
                            bool includeHistoric)
        {
            // The criteria are passed by position in constructor order. Several neighbouring
            // parameters are strings or nullable dates, so a swapped pair would still compile but
            // would filter on the wrong field. Every method in this class repeats this exact
            // argument list.
            var shipments = new QvShipmentCollection(userId,
                                        requisitionNumber,
                                        supplyLocationName,
                                        productName,
                                        departmentName,
                                        companyCode,
                                        requisitionDateFrom,
                                        requisitionDateTo,
                                        dueDateFrom,
                                        dueDateTo,
                                        status,
                                        shipmentStatus,
                                        requestedById,
                                        requisitionType,
                                        shipmentNumber,
                                        deliveryLocationName,
                                        requestedByName,
                                        serialNumber,
                                        expiryDate,
                                        includeHistoric);

            // Order and paging must be set on the collection before Load, so that the fetched page
            // is the one the descriptor asks for.
            SetLoadParameters(descriptor, shipments);

            var loadSuccess = shipments.Load();

            // On failure, RowCount is 0 and null is returned. Callers must allow for a null result
            // as well as for zero rows.
            descriptor.RowCount = loadSuccess ? shipments.RowCount : 0;

            if (loadSuccess)
                return FillList(shipments);

            return null;
        }

        /// <summary>
        /// Moves one page forward from descriptor.PageNumber and returns that page. It also updates
        /// the descriptor so the caller knows which page it now holds.
        /// </summary>
        public static IEnumerable<SlQvShipment>
                    NextPage(SlObjectCollectionDescriptor descriptor,
                            int userId,
                            string requisitionNumber,
                            string supplyLocationName,
                            string productName,
                            string departmentName,
                            string companyCode,
                            DateTime? requisitionDateFrom,
                            DateTime? requisitionDateTo,
                            DateTime? dueDateFrom,
                            DateTime? dueDateTo,
                            string status,
                            int shipmentStatus,
                            int? requestedById,
                            int? requisitionType,
                            string shipmentNumber,
                            string deliveryLocationName,
                            string requestedByName,
                            string serialNumber,
                            DateTime? expiryDate,
                            bool includeHistoric)
        {
            var shipments = new QvShipmentCollection(userId,
                                        requisitionNumber,
                                        supplyLocationName,
                                        productName,
                                        departmentName,
                                        companyCode,
                                        requisitionDateFrom,
                                        requisitionDateTo,
                                        dueDateFrom,
                                        dueDateTo,
                                        status,
                                        shipmentStatus,
                                        requestedById,
                                        requisitionType,
                                        shipmentNumber,
                                        deliveryLocationName,
                                        requestedByName,
                                        serialNumber,
                                        expiryDate,
                                        includeHistoric);

            // The descriptor's current page number becomes the starting point that NextPage moves
            // from.
            SetLoadParameters(descriptor, shipments);

            var loadSuccess = shipments.NextPage(true);

            descriptor.RowCount = loadSuccess ? shipments.RowCount : 0;
            // The page number is copied back even when the load fails, so the descriptor follows
            // the collection's page in every case. For example, if NextPage moves the collection
            // from 3 to 4, the descriptor then reads 4.
            descriptor.PageNumber = shipments.PageNumber;

            if (loadSuccess)
            {
                return FillList(shipments);
            }

            return null;
        }

        /// <summary>
        /// Mirrors NextPage but moves one page back from descriptor.PageNumber. It writes both
        /// RowCount and the resulting page number back into the descriptor.
        /// </summary>
        public static IEnumerable<SlQvShipment>
                    PreviousPage(SlObjectCollectionDescriptor descriptor,
                            int userId,
                            string requisitionNumber,
                            string supplyLocationName,
                            string productName,
                            string departmentName,
                            string companyCode,
                            DateTime? requisitionDateFrom,
                            DateTime? requisitionDateTo,
                            DateTime? dueDateFrom,
                            DateTime? dueDateTo,
                            string status,
                            int shipmentStatus,
                            int? requestedById,
                            int? requisitionType,
                            string shipmentNumber,
                            string deliveryLocationName,
                            string requestedByName,
                            string serialNumber,
                            DateTime? expiryDate,
                            bool includeHistoric)
        {
            var shipments = new QvShipmentCollection(userId,
                                        requisitionNumber,
                                        supplyLocationName,
                                        productName,
                                        departmentName,
                                        companyCode,
                                        requisitionDateFrom,
                                        requisitionDateTo,
                                        dueDateFrom,
                                        dueDateTo,
                                        status,
                                        shipmentStatus,
                                        requestedById,
                                        requisitionType,
                                        shipmentNumber,
                                        deliveryLocationName,
                                        requestedByName,
                                        serialNumber,
                                        expiryDate,
                                        includeHistoric);

            SetLoadParameters(descriptor, shipments);

            // The descriptor's page number, copied in by SetLoadParameters above, is the page this
            // call steps back from.
            var loadSuccess = shipments.PreviousPage(true);

            descriptor.RowCount = loadSuccess ? shipments.RowCount : 0;
            // This runs whether or not the load succeeded, so the descriptor always ends with the
            // collection's page number.
            descriptor.PageNumber = shipments.PageNumber;

            if (loadSuccess)
            {
                return FillList(shipments);
            }

            return null;
        }

        /// <summary>
        /// Runs the same filtered, paged Load as Load and returns the rows as a DataTable from the
        /// business collection rather than as SlQvShipment objects. It also writes the page number
        /// back into the descriptor.
        /// </summary>
        public static DataTable
                    GetAsDataTable(SlObjectCollectionDescriptor descriptor,
                            int userId,
                            string requisitionNumber,
                            string supplyLocationName,
                            string productName,
                            string departmentName,
                            string companyCode,
                            DateTime? requisitionDateFrom,
                            DateTime? requisitionDateTo,
                            DateTime? dueDateFrom,
                            DateTime? dueDateTo,
                            string status,
                            int shipmentStatus,
                            int? requestedById,
                            int? requisitionType,
                            string shipmentNumber,
                            string deliveryLocationName,
                            string requestedByName,
                            string serialNumber,
                            DateTime? expiryDate,
                            bool includeHistoric)
        {
            var shipments = new QvShipmentCollection(userId,
                                        requisitionNumber,
                                        supplyLocationName,
                                        productName,
                                        departmentName,
                                        companyCode,
                                        requisitionDateFrom,
                                        requisitionDateTo,
                                        dueDateFrom,
                                        dueDateTo,
                                        status,
                                        shipmentStatus,
                                        requestedById,
                                        requisitionType,
                                        shipmentNumber,
                                        deliveryLocationName,
                                        requestedByName,
                                        serialNumber,
                                        expiryDate,
                                        includeHistoric);

            SetLoadParameters(descriptor, shipments);

            var loadSuccess = shipments.Load();

            descriptor.RowCount = loadSuccess ? shipments.RowCount : 0;
            descriptor.PageNumber = shipments.PageNumber;

            if (loadSuccess)
            {
                // The table comes straight from the business collection, so FillList is not used
                // here.
                return shipments.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Shared by all four query methods. It copies only ordering and paging; RowCount flows the
        /// other way, from the collection into the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                    QvShipmentCollection shipments)
        {
            shipments.OrderBy = descriptor.OrderBy;
            shipments.OrderDirection = descriptor.OrderDirection;
            shipments.PageNumber = descriptor.PageNumber;
            shipments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies each shipment the business collection enumerates into a new list, keeping their
        /// order.
        /// </summary>
        internal static IEnumerable<SlQvShipment>
                    FillList(QvShipmentCollection shipments)
        {
            var list = new List<SlQvShipment>();

            foreach (var shipment in shipments)
            {
                list.Add(shipment);
            }

            return list;
        }
    }

    #endregion
}
