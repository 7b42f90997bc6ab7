using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// Class representing a collection of QVE_ORDER_APPROVAL records.
    /// </summary>
    public static class SlQvOrderApprovalCollection
    {
        /// <summary>
        /// Tells what property is used to order the QvOrderApproval collection records.
        /// </summary>
        public const string ORDER_BY_AUTHORIZED_DATE = "Authorized_Date";

        /// <summary>
        /// Loads the QVE_ORDER_APPROVAL records using the filter and parameters provided.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="userId">User identification to retrieve orders</param>
        /// <param name="orderNumber">Represents the order number field for the searching criteria.</param>
        /// <param name="requisitionNumber">Represents the requisition number field for the searching criteria.</param>
        /// <param name="personName">Represents the name of the requestor person assigned for the requisition for the searching criteria.</param>
        /// <param name="productName">Represents the product name field for the searching criteria.</param>
        /// <param name="productCode">Represents the product code field for the searching criteria.</param>
        /// <param name="chargeToName">Represents the charge to name field for the searching criteria.</param>
        /// <param name="supplierName">Represents the supplier name field for the searching criteria.</param>
        /// <param name="departmentName">Represents the department name field for the searching criteria..</param>
        /// <param name="deliveryLocationName">Represents the delivery location name field for the searching criteria.</param>
        /// <param name="companyCode">Represents the company code field for the searching criteria.</param>
        /// <param name="orderDateFrom">Represents the From value for the order date field for the searching criteria.</param>
        /// <param name="orderDateTo">Represents the To value for the order date field for the searching criteria.</param>
        /// <param name="orderTotalFrom">Represents the From value for the order total field for the searching criteria.</param>
        /// <param name="orderTotalTo">Represents the To value for the order total field for the searching criteria.</param>
        /// <param name="status">Represents the purchase order status group field for the searching criteria.</param>
        /// <param name="internalComment">Represents the internal comment field for the searching criteria.</param>
        /// <param name="supplierComment">Represents the supplier comment field for the searching criteria.</param>
        /// <param name="federalSunshineClasification">
        /// Represents the federal sunshine clasification field for the searching criteria.
        /// </param>
        /// <param name="recipient">Represents the recipient field for the searching criteria.</param>
        /// <param name="requestedBy">Represents the requested by field for the searching criteria.</param>
        /// <param name="authorizedBy">Represents the authorized by field for the searching criteria.</param>
        /// <param name="includeArchived">If equal 0 returns orders that are not archived.</param>
        /// <param name="attributes">Represents the attributes field for the searching criteria</param>
        /// <returns>The loaded list of QvOrderApproval records.</returns>
        public static IEnumerable<SlQvOrderApproval> Load(
            SlObjectCollectionDescriptor descriptor, int userId, string orderNumber, string requisitionNumber, string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy, string includeArchived, DataTable attributes
            )
        {
            // Every search criterion goes to the business collection in this exact order, and that
            // order must match its constructor. Only status needs a cast, from the service status
            // group to the business status group, so the two enums must keep the same numeric
            // values. federalSunshineClasification is passed through uncast.
            QvOrderApprovalCollection orderApprovals = new QvOrderApprovalCollection(
                    userId, orderNumber, requisitionNumber, personName, productName, productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, includeArchived, attributes
                );
            // Sort and paging are applied after the criteria are set and before loading, so the
            // query uses the caller's page and page size.
            SetLoadParameters(descriptor, orderApprovals);
            
            // Load reads the page named in the descriptor; it does not move forward or back.
            bool hasRows = orderApprovals.Load();
            // RowCount is reset to 0 when nothing loads, so a count left from an earlier search
            // never remains on the descriptor. PageNumber is not copied back by this method.
            descriptor.RowCount = hasRows ? orderApprovals.RowCount : 0;

            if (hasRows)
            {
                // The result is a new list, so changes the caller makes to it do not affect the
                // business collection.
                return FillList(orderApprovals);
            }

            // Null means the search found no rows; callers must test for it rather than expect an
            // empty sequence.
            return null;
        }

        /// <summary>
        /// Loads the next page of records of the QVE_ORDER_APPROVAL collection using the filter and parameters provided.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="userId">User identification to retrieve orders</param>
        /// <param name="orderNumber">Represents the order number field for the searching criteria.</param>
        /// <param name="requisitionNumber">Represents the requisition number field for the searching criteria.</param>
        /// <param name="personName">Represents the name of the requestor person assigned for the requisition for the searching criteria.</param>
        /// <param name="productName">Represents the product name field for the searching criteria.</param>
        /// <param name="productCode">Represents the product code field for the searching criteria.</param>
        /// <param name="chargeToName">Represents the charge to name field for the searching criteria.</param>
        /// <param name="supplierName">Represents the supplier name field for the searching criteria.</param>
        /// <param name="departmentName">Represents the department name field for the searching criteria..</param>
        /// <param name="deliveryLocationName">Represents the delivery location name field for the searching criteria.</param>
        /// <param name="companyCode">Represents the company code field for the searching criteria.</param>
        /// <param name="orderDateFrom">Represents the From value for the order date field for the searching criteria.</param>
        /// <param name="orderDateTo">Represents the To value for the order date field for the searching criteria.</param>
        /// <param name="orderTotalFrom">Represents the From value for the order total field for the searching criteria.</param>
        /// <param name="orderTotalTo">Represents the To value for the order total field for the searching criteria.</param>
        /// <param name="status">Represents the purchase order status group field for the searching criteria.</param>
        /// <param name="internalComment">Represents the internal comment field for the searching criteria.</param>
        /// <param name="supplierComment">Represents the supplier comment field for the searching criteria.</param>
        /// <param name="federalSunshineClasification">
        /// Represents the federal sunshine clasification field for the searching criteria.
        /// </param>
        /// <param name="recipient">Represents the recipient field for the searching criteria.</param>
        /// <param name="requestedBy">Represents the requested by field for the searching criteria.</param>
        /// <param name="authorizedBy">Represents the authorized by field for the searching criteria.</param>
        /// <param name="includeArchived">If equal 0 returns orders that are not archived.</param>
        /// <param name="attributes">Represents the attributes field for the searching criteria</param>
        /// <returns>The loaded list of QvOrderApproval records.</returns>
        public static IEnumerable<SlQvOrderApproval> NextPage(
            SlObjectCollectionDescriptor descriptor, int userId, string orderNumber, string requisitionNumber, string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy, string includeArchived, DataTable attributes
            )
        {
            // The criteria must be exactly the ones used for the earlier page, because each call
            // builds a new collection and keeps no state between calls; only the descriptor
            // carries the page position.
            QvOrderApprovalCollection orderApprovals = new QvOrderApprovalCollection(
                    userId, orderNumber, requisitionNumber, personName, productName, productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, includeArchived, attributes
                );
            // The current page number must be on the descriptor before NextPage, since the move
            // starts from it.
            SetLoadParameters(descriptor, orderApprovals);

            // NextPage(true) runs the query for the following page; hasRows is false when that
            // page has no rows.
            bool hasRows = orderApprovals.NextPage(true);
            descriptor.RowCount = hasRows ? orderApprovals.RowCount : 0;
            // The page number is copied back even when no rows come back, so the caller knows
            // which page the collection ended on and the next call goes on from it.
            descriptor.PageNumber = orderApprovals.PageNumber;

            if (hasRows)
            {
                return FillList(orderApprovals);
            }

            // Null, not an empty list, is returned when the next page has no rows.
            return null;
        }

        /// <summary>
        /// Loads the previous page of records of the QVE_ORDER_APPROVAL collection using the filter and parameters provided.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="userId">User identification to retrieve orders</param>
        /// <param name="orderNumber">Represents the order number field for the searching criteria.</param>
        /// <param name="requisitionNumber">Represents the requisition number field for the searching criteria.</param>
        /// <param name="personName">Represents the name of the requestor person assigned for the requisition for the searching criteria.</param>
        /// <param name="productName">Represents the product name field for the searching criteria.</param>
        /// <param name="productCode">Represents the product code field for the searching criteria.</param>
        /// <param name="chargeToName">Represents the charge to name field for the searching criteria.</param>
        /// <param name="supplierName">Represents the supplier name field for the searching criteria.</param>
        /// <param name="departmentName">Represents the department name field for the searching criteria..</param>
        /// <param name="deliveryLocationName">Represents the delivery location name field for the searching criteria.</param>
        /// <param name="companyCode">Represents the company code field for the searching criteria.</param>
        /// <param name="orderDateFrom">Represents the From value for the order date field for the searching criteria.</param>
        /// <param name="orderDateTo">Represents the To value for the order date field for the searching criteria.</param>
        /// <param name="orderTotalFrom">Represents the From value for the order total field for the searching criteria.</param>
        /// <param name="orderTotalTo">Represents the To value for the order total field for the searching criteria.</param>
        /// <param name="status">Represents the purchase order status group field for the searching criteria.</param>
        /// <param name="internalComment">Represents the internal comment field for the searching criteria.</param>
        /// <param name="supplierComment">Represents the supplier comment field for the searching criteria.</param>
        /// <param name="federalSunshineClasification">
        /// Represents the federal sunshine clasification field for the searching criteria.
        /// </param>
        /// <param name="recipient">Represents the recipient field for the searching criteria.</param>
        /// <param name="requestedBy">Represents the requested by field for the searching criteria.</param>
        /// <param name="authorizedBy">Represents the authorized by field for the searching criteria.</param>
        /// <param name="includeArchived">If equal 0 returns orders that are not archived.</param>
        /// <param name="attributes">Represents the attributes field for the searching criteria</param>
        /// <returns>The loaded list of QvOrderApproval records.</returns>
        public static IEnumerable<SlQvOrderApproval> PreviousPage(
            SlObjectCollectionDescriptor descriptor, int userId, string orderNumber, string requisitionNumber, string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy, string includeArchived, DataTable attributes
            )
        {
            // The same criteria as the first load must be passed again so that the previous page
            // belongs to the same result set.
            QvOrderApprovalCollection orderApprovals = new QvOrderApprovalCollection(
                    userId, orderNumber, requisitionNumber, personName, productName, productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, includeArchived, attributes
                );
            // The descriptor's page number is the point the move starts from, so it is set before
            // PreviousPage runs.
            SetLoadParameters(descriptor, orderApprovals);

            // PreviousPage(true) reloads using the page before the one the descriptor names.
            bool hasRows = orderApprovals.PreviousPage(true);
            descriptor.RowCount = hasRows ? orderApprovals.RowCount : 0;
            // Writing back the page number keeps the descriptor in step with the page the
            // collection ended on, whether or not rows were found.
            descriptor.PageNumber = orderApprovals.PageNumber;

            if (hasRows)
            {
                return FillList(orderApprovals);
            }

            // Null signals that the previous page had no rows.
            return null;
        }

        /// <summary>
        /// Loads the collection of QVE_ORDER_APPROVAL records as a DataTable after filtering it.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="userId">User identification to retrieve order approvals</param>
        /// <param name="orderNumber">Represents the order number field for the searching criteria.</param>
        /// <param name="requisitionNumber">Represents the requisition number field for the searching criteria.</param>
        /// <param name="personName">Represents the name of the requestor person assigned for the requisition for the searching criteria.</param>
        /// <param name="productName">Represents the product name field for the searching criteria.</param>
        /// <param name="productCode">Represents the product code field for the searching criteria.</param>
        /// <param name="chargeToName">Represents the charge to name field for the searching criteria.</param>
        /// <param name="supplierName">Represents the supplier name field for the searching criteria.</param>
        /// <param name="departmentName">Represents the department name field for the searching criteria..</param>
        /// <param name="deliveryLocationName">Represents the delivery location name field for the searching criteria.</param>
        /// <param name="companyCode">Represents the company code field for the searching criteria.</param>
        /// <param name="orderDateFrom">Represents the From value for the order date field for the searching criteria.</param>
        /// <param name="orderDateTo">Represents the To value for the order date field for the searching criteria.</param>
        /// <param name="orderTotalFrom">Represents the From value for the order total field for the searching criteria.</param>
        /// <param name="orderTotalTo">Represents the To value for the order total field for the searching criteria.</param>
        /// <param name="status">Represents the purchase order status group field for the searching criteria.</param>
        /// <param name="internalComment">Represents the internal comment field for the searching criteria.</param>
        /// <param name="supplierComment">Represents the supplier comment field for the searching criteria.</param>
        /// <param name="federalSunshineClasification">
        /// Represents the federal sunshine clasification field for the searching criteria.
        /// </param>
        /// <param name="recipient">Represents the recipient field for the searching criteria.</param>
        /// <param name="requestedBy">Represents the requested by field for the searching criteria.</param>
        /// <param name="authorizedBy">Represents the authorized by field for the searching criteria.</param>
        /// <param name="includeArchived">If equal 0 returns orders that are not archived.</param>
        /// <param name="attributes">Represents the attributes field for the searching criteria</param>
        /// <returns>The loaded list of QvOrderApproval records as a DataTable instance.</returns>
        public static DataTable GetAsDataTable(
            SlObjectCollectionDescriptor descriptor, int userId, string orderNumber, string requisitionNumber, string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy, string includeArchived, DataTable attributes
            )
        {
            // The criteria and the status cast follow the same rules as in Load: the argument
            // order must match the business constructor, and both status enums must keep matching
            // numbers.
            QvOrderApprovalCollection orderApprovals = new QvOrderApprovalCollection(
                    userId, orderNumber, requisitionNumber, personName, productName, productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy, includeArchived, attributes
                );
            SetLoadParameters(descriptor, orderApprovals);

            // Load reads the page named in the descriptor, so the table holds one page of rows,
            // not the whole result.
            bool hasRows = orderApprovals.Load();
            descriptor.RowCount = hasRows ? orderApprovals.RowCount : 0;
            // Unlike Load, this method also copies the page number back to the descriptor.
            descriptor.PageNumber = orderApprovals.PageNumber;

            if (hasRows)
            {
                // The table is built by the business collection, so its columns are decided there,
                // not in this class.
                return orderApprovals.ConvertToDataTable();
            }
            
            // Callers get null when there are no rows, not an empty DataTable with columns.
            return null;
        }

        /// <summary>
        /// Set the collection loading parameters.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="orderApprovals">QvOrderApprovalCollection that will receive the new parameters.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvOrderApprovalCollection orderApprovals)
        {
            // All four settings are copied as they are, without checks, so the descriptor must
            // already hold a valid sort column, direction, page number and page size.
            orderApprovals.OrderBy = descriptor.OrderBy;
            orderApprovals.OrderDirection = descriptor.OrderDirection;
            orderApprovals.PageNumber = descriptor.PageNumber;
            orderApprovals.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fills the QvOrderApproval collection items on the list.
        /// </summary>
        /// <param name="orderApprovals">QvOrderApprovalCollection with all items to fill the list.</param>
        /// <returns>A list of QvOrderApproval items.</returns>
        internal static IEnumerable<SlQvOrderApproval> FillList(QvOrderApprovalCollection orderApprovals)
        {
            List<SlQvOrderApproval> list = new List<SlQvOrderApproval>();

            // The list keeps the order in which the collection loaded the rows, so the sort chosen
            // through the descriptor is preserved.
            foreach (QvOrderApproval orderApproval in orderApprovals)
            {
                list.Add((SlQvOrderApproval)orderApproval);
            }

            return list;
        }
    }
}
