/*
 * Bridges a purchase-order search to the business layer: each public method builds a fresh
 * QvPurchaseRequestOrderWithItemsCollection from the same long list of filters, copies sorting and
 * paging from the descriptor, runs one load call, and reports back through the descriptor. The
 * descriptor is both input and output. Its OrderBy, OrderDirection, PageNumber and RowsPerPage go
 * in, and RowCount (plus PageNumber for paging and table calls) comes out. No state survives
 * between calls, so callers must resend every filter on each page request. A failed load yields
 * null rather than an empty result.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.ServiceLayer.Objects;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;

    public static class SlQvPurchaseRequestOrderWithItemsCollection
    {
        #region ### CONSTANTS ###

        /// <summary>
        /// A qualified column name that callers can place in the descriptor's OrderBy to sort by
        /// authorization date. It reaches the collection unchanged through SetLoadParameters.
        /// </summary>
        public const string ORDER_BY_AUTHORIZED_DATE = "PRO.Authorized_Date";

        #endregion ### CONSTANTS ###

        #region ### LOAD ###

        /// <summary>
        /// Loads the page named by descriptor.PageNumber without moving it. Unlike the paging
        /// methods, it does not write PageNumber back to the descriptor.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestOrderWithItem> Load(SlObjectCollectionDescriptor descriptor, int userId,
            string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName,
            string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo,
            SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification,
            string recipient, int requestedBy, int authorizedBy, int? categoryId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, int? parentDepartmentId, string productCode,
            string documentName, string documentAttached, DataTable attributes, string archivedStatus, DateTime? budgetDateFrom, DateTime? budgetDateTo, DateTime? requestedDateFrom, DateTime? requestedDateTo,
            string supplierDefaultCode, int? masterCategoryId)
        {
            // The status and clasification casts convert between service-layer and business-layer
            // enums by underlying numeric value, so matching members must keep matching values.
            // Because status is nullable and the target is not, status must be non-null or the
            // cast throws InvalidOperationException.
            var orders = new QvPurchaseRequestOrderWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName,
                chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup)status,
                internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, categoryId, deliveryDateFrom, deliveryDateTo,
                parentDepartmentId, productCode, documentName, documentAttached, attributes, archivedStatus, budgetDateFrom, budgetDateTo, requestedDateFrom, requestedDateTo, supplierDefaultCode, masterCategoryId);
            // Sorting and paging are copied onto the new collection before the load call, since
            // the collection is created fresh here and starts without them.
            SetLoadParameters(descriptor, orders);

            var loaded = orders.Load();
            // On a failed load the descriptor shows zero rows, so a caller reading RowCount alone
            // sees an empty result.
            descriptor.RowCount = loaded ? orders.RowCount : 0;

            // Returns null, not an empty sequence, when loading fails. Callers must check for null
            // before enumerating.
            return loaded ? FillList(orders) : null;
        }

        /// <summary>
        /// Rebuilds the query from scratch and asks the collection for the page after
        /// descriptor.PageNumber. The collection's resulting PageNumber is written back, so the
        /// caller can pass the same descriptor to the next call.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestOrderWithItem> NextPage(SlObjectCollectionDescriptor descriptor, int userId,
            string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName,
            string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo,
            SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification,
            string recipient, int requestedBy, int authorizedBy, int? categoryId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, int? parentDepartmentId, string productCode,
            string documentName, string documentAttached, DataTable attributes, string archivedStatus, DateTime? budgetDateFrom, DateTime? budgetDateTo, DateTime? requestedDateFrom, DateTime? requestedDateTo,
            string supplierDefaultCode, int? masterCategoryId)
        {
            var orders = new QvPurchaseRequestOrderWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName,
                chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup)status,
                internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, categoryId, deliveryDateFrom, deliveryDateTo,
                parentDepartmentId, productCode, documentName, documentAttached, attributes, archivedStatus, budgetDateFrom, budgetDateTo, requestedDateFrom, requestedDateTo, supplierDefaultCode, masterCategoryId);
            SetLoadParameters(descriptor, orders);

            var loaded = orders.NextPage(true);
            descriptor.RowCount = loaded ? orders.RowCount : 0;
            // PageNumber is copied back even when loading fails, so the descriptor reflects
            // whatever page the collection settled on.
            descriptor.PageNumber = orders.PageNumber;

            return loaded ? FillList(orders) : null;
        }

        /// <summary>
        /// Mirrors NextPage but moves one page back. It follows the same rules for PageNumber
        /// write-back and null on failure.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestOrderWithItem> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId,
            string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName,
            string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo,
            SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification,
            string recipient, int requestedBy, int authorizedBy, int? categoryId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, int? parentDepartmentId, string productCode,
            string documentName, string documentAttached, DataTable attributes, string archivedStatus, DateTime? budgetDateFrom, DateTime? budgetDateTo, DateTime? requestedDateFrom, DateTime? requestedDateTo,
            string supplierDefaultCode, int? masterCategoryId)
        {
            var orders = new QvPurchaseRequestOrderWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName,
                chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup)status,
                internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, categoryId, deliveryDateFrom, deliveryDateTo,
                parentDepartmentId, productCode, documentName, documentAttached, attributes, archivedStatus, budgetDateFrom, budgetDateTo, requestedDateFrom, requestedDateTo, supplierDefaultCode, masterCategoryId);
            SetLoadParameters(descriptor, orders);

            var loaded = orders.PreviousPage(true);
            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            return loaded ? FillList(orders) : null;
        }

        /// <summary>
        /// Runs the same filtered load as Load but returns the rows as a DataTable instead of
        /// service-layer objects. It also writes the page number back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string orderNumber,
            string requisitionNumber, string personName, string productName, string chargeToName, string supplierName, string departmentName,
            string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status,
            string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy,
            int? categoryId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, int? parentDepartmentId, string productCode, string documentName, string documentAttached, DataTable attributes,
            string archivedStatus, DateTime? budgetDateFrom, DateTime? budgetDateTo, DateTime? requestedDateFrom, DateTime? requestedDateTo,
            string supplierDefaultCode, int? masterCategoryId)
        {
            var orders = new QvPurchaseRequestOrderWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName,
               chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup)status,
               internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, categoryId, deliveryDateFrom, deliveryDateTo,
               parentDepartmentId, productCode, documentName, documentAttached, attributes, archivedStatus, budgetDateFrom, budgetDateTo, requestedDateFrom, requestedDateTo, supplierDefaultCode, masterCategoryId);
            SetLoadParameters(descriptor, orders);

            var loaded = orders.Load();

            descriptor.RowCount = loaded ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            // ConvertToDataTable is called only after a successful load. Otherwise the method
            // returns null, matching the list-returning methods.
            return loaded ? orders.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Shared by every load path in this class. It copies descriptor settings one way, onto the
        /// collection; results flow back through the callers.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvPurchaseRequestOrderWithItemsCollection orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion ### LOAD ###

        /// <summary>
        /// Copies the loaded collection into a new List, so the caller gets a sequence that is
        /// fully enumerated before return.
        /// </summary>
        internal static IEnumerable<SlQvPurchaseRequestOrderWithItem> FillList(QvPurchaseRequestOrderWithItemsCollection orders)
        {
            var list = new List<SlQvPurchaseRequestOrderWithItem>();
            // Each element is added to the List of service-layer items without an explicit cast,
            // so the element type must convert implicitly to SlQvPurchaseRequestOrderWithItem.
            foreach (var order in orders)
            {
                list.Add(order);
            }

            return list;
        }
    }
}
