/*
 * Exposes a filtered, paged and sortable query of order audit trail rows to the service layer by
 * wrapping the business-layer QvOrderAuditTrailCollection. Each public entry point builds a new
 * business collection from the same search arguments and copies sort and paging settings from the
 * caller's descriptor through SetLoadParameters. It then runs one fetch (Load, NextPage or
 * PreviousPage) and writes the row count, and for some calls the page number, back into that same
 * descriptor. Results come back as a list built by FillList or as a DataTable, and every entry
 * point returns null rather than an empty result when the fetch reports no rows.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{

    /// <summary>
    /// Stateless: nothing is kept between calls, so a paging call must be given the full set of
    /// search arguments again along with the descriptor that holds the current page.
    /// </summary>
    public static class SlQvOrderAuditTrailCollection
    {

        #region Properties

        /// <summary>
        /// Column name a caller can put in the descriptor's OrderBy to sort by authorization date;
        /// SetLoadParameters passes it to the business collection unchanged.
        /// </summary>
        public const string ORDER_BY_AUTHORIZED_DATE = "Authorized_Date";

        #endregion

        #region Methods

        /// <summary>
        /// Runs the search for the page number already in the descriptor. descriptor.RowCount gets
        /// the collection's RowCount on success and 0 otherwise, and descriptor.PageNumber is left
        /// as the caller set it, unlike the other three entry points.
        /// </summary>
        public static IEnumerable<SlQvOrderAuditTrail> Load(SlObjectCollectionDescriptor descriptor, int userId, string orderNumber, string requisitionNumber,
                                                            string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName,
                                                            string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo,
                                                            decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment,
                                                            string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient,
                                                            int requestedBy, int authorizedBy, DataTable attributes)
        {
            // Every search argument is passed through by position; the status and the sunshine
            // classification are cast to their business-layer types, and the status stays nullable
            // so an absent status remains null.
            var orderAuditTrails = new QvOrderAuditTrailCollection(userId, orderNumber, requisitionNumber, personName, productName, productCode,
                                                                   chargeToName, supplierName, departmentName, deliveryLocationName, companyCode,
                                                                   orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status,
                                                                   internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient,
                                                                   requestedBy, authorizedBy, attributes);

            // Must run before the fetch so that the fetch uses the descriptor's ordering and
            // paging.
            SetLoadParameters(descriptor, orderAuditTrails);

            var rowsLoaded = orderAuditTrails.Load();
            // Example: a successful load whose RowCount is 250 sets descriptor.RowCount to 250,
            // while a failed load sets 0 without reading the collection's count.
            descriptor.RowCount = rowsLoaded ? orderAuditTrails.RowCount : 0;

            if (rowsLoaded)
                return FillList(orderAuditTrails);

            // Callers get null rather than an empty sequence when nothing was loaded, so they must
            // check for null before enumerating.
            return null;
        }

        /// <summary>
        /// Moves one page forward from descriptor.PageNumber with the same search and returns that
        /// page.
        /// </summary>
        public static IEnumerable<SlQvOrderAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string orderNumber,
                                                                string requisitionNumber, string personName, string productName, string productCode, string chargeToName,
                                                                string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom,
                                                                DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status,
                                                                string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification,
                                                                string recipient, int requestedBy, int authorizedBy, DataTable attributes)
        {
            var orderAuditTrails = new QvOrderAuditTrailCollection(userId, orderNumber, requisitionNumber, personName, productName, productCode,
                                                                   chargeToName, supplierName, departmentName, deliveryLocationName, companyCode,
                                                                   orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status,
                                                                   internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient,
                                                                   requestedBy, authorizedBy, attributes);

            SetLoadParameters(descriptor, orderAuditTrails);

            // The business collection moves from the page number that SetLoadParameters copied in;
            // the true argument is passed through as given.
            var rowsLoaded = orderAuditTrails.NextPage(true);
            descriptor.RowCount = rowsLoaded ? orderAuditTrails.RowCount : 0;
            // Copied back even when no rows come back, so the descriptor holds whatever page the
            // collection ended on and the next call starts from there.
            descriptor.PageNumber = orderAuditTrails.PageNumber;

            if (rowsLoaded)
                return FillList(orderAuditTrails);

            return null;
        }

        /// <summary>
        /// Mirror of NextPage that moves one page backward; the same rules for writing back to the
        /// descriptor apply.
        /// </summary>
        public static IEnumerable<SlQvOrderAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string orderNumber,
                                                                    string requisitionNumber, string personName, string productName, string productCode, string chargeToName,
                                                                    string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom,
                                                                    DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status,
                                                                    string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification,
                                                                    string recipient, int requestedBy, int authorizedBy, DataTable attributes)
        {
            var orderAuditTrails = new QvOrderAuditTrailCollection(userId, orderNumber, requisitionNumber, personName, productName, productCode,
                                                                   chargeToName, supplierName, departmentName, deliveryLocationName, companyCode,
                                                                   orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status,
                                                                   internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient,
                                                                   requestedBy, authorizedBy, attributes);

            SetLoadParameters(descriptor, orderAuditTrails);

            var rowsLoaded = orderAuditTrails.PreviousPage(true);
            descriptor.RowCount = rowsLoaded ? orderAuditTrails.RowCount : 0;
            descriptor.PageNumber = orderAuditTrails.PageNumber;

            if (rowsLoaded)
                return FillList(orderAuditTrails);

            return null;
        }

        /// <summary>
        /// Runs the same search and load as Load but returns the business collection's own
        /// DataTable conversion instead of service-layer objects, and also writes the page number
        /// back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string orderNumber, string requisitionNumber,
                                               string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName,
                                               string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo,
                                               decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment,
                                               string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient,
                                               int requestedBy, int authorizedBy, DataTable attributes)
        {
            var orderAuditTrails = new QvOrderAuditTrailCollection(userId, orderNumber, requisitionNumber, personName, productName, productCode,
                                                                   chargeToName, supplierName, departmentName, deliveryLocationName, companyCode,
                                                                   orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status,
                                                                   internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient,
                                                                   requestedBy, authorizedBy, attributes);

            SetLoadParameters(descriptor, orderAuditTrails);

            var rowsLoaded = orderAuditTrails.Load();
            descriptor.RowCount = rowsLoaded ? orderAuditTrails.RowCount : 0;
            descriptor.PageNumber = orderAuditTrails.PageNumber;

            if (rowsLoaded)
                return orderAuditTrails.ConvertToDataTable();

            // Returns null when no rows were loaded, so a caller binding the table must handle
            // null.
            return null;
        }

        /// <summary>
        /// Copies only the four sort and paging settings; RowCount flows the other way, from the
        /// collection to the descriptor, after the fetch.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvOrderAuditTrailCollection orderAuditTrails)
        {
            orderAuditTrails.OrderBy = descriptor.OrderBy;
            orderAuditTrails.OrderDirection = descriptor.OrderDirection;
            orderAuditTrails.PageNumber = descriptor.PageNumber;
            orderAuditTrails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Internal so other service-layer code that holds an already loaded business collection
        /// can convert it. Enumerates the collection in its own order and casts each item
        /// explicitly to SlQvOrderAuditTrail; a loaded but empty collection yields an empty list,
        /// not null.
        /// </summary>
        internal static IEnumerable<SlQvOrderAuditTrail> FillList(QvOrderAuditTrailCollection orderAuditTrails)
        {
            List<SlQvOrderAuditTrail> serviceLayerObjects = new List<SlQvOrderAuditTrail>();
            foreach (var item in orderAuditTrails)
            {
                serviceLayerObjects.Add((SlQvOrderAuditTrail)item);
            }
            return serviceLayerObjects;
        }

        #endregion

    }

}
