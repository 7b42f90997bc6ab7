/*
 * Queries purchase order receiving detail rows, filtered, sorted and paged, and returns them as
 * service-layer objects or as a DataTable. Each public method constructs a new
 * QvPurchaseOrderReceivingDetailsCollection from twenty-two arguments, the last two being a
 * confirmed delivery date range. It passes the collection sort and paging settings via
 * SetLoadParameters, runs a single load or page step, and reports the outcome through the
 * descriptor. The class keeps no state of its own. A failure is signalled by a null return and a
 * RowCount of 0.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvPurchaseOrderReceivingDetailsCollection
	{
/// <summary>
/// Sort key strings accepted alongside this query; each is a single field name except
/// ORDER_BY_REQUESTED_BY.
/// </summary>
public const string ORDER_BY_PURCHASE_ORDER_RECEIVING = "PORId";
public const string ORDER_BY_ORDER_NUMBER = "Po_No";
public const string ORDER_BY_DUE_DATE = "Delivery_Date";
public const string ORDER_BY_SUPPLIER = "Supplier_Name";
/// <summary>
/// Sorts on the full requester name built as first name, one space, last name, so rows order by
/// first name and then by last name.
/// </summary>
public const string ORDER_BY_REQUESTED_BY = "Requested_First_Name + ' ' + Requested_Last_Name";
public const string ORDER_BY_ITEM_QUANTITY = "ItemQuantity";
public const string ORDER_BY_ITEM_QUANTITY_RECEIVED = "ItemQuantityReceived";
public const string ORDER_BY_DEPARTMENT = "Department_Name";
		
		/// <summary>
		/// Loads whatever page descriptor.PageNumber already names; PageNumber is left unchanged on
		/// the descriptor, while RowCount is always overwritten.
		/// </summary>
		public static IEnumerable<SlQvPurchaseOrderReceivingDetails> Load(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo, System.DateTime? confirmedDeliveryDateFrom, System.DateTime? confirmedDeliveryDateTo)
		{
		    // The argument order must match the business collection's constructor exactly; the two
		    // confirmed delivery dates come last, after the receive or return range.
		    var details = new QvPurchaseOrderReceivingDetailsCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, details);
	        var loadOk = details.Load();
            // A failed load reports zero rows instead of keeping the count from a previous call on
            // the same descriptor.
            descriptor.RowCount = loadOk ? details.RowCount : 0;
		    // Null means the load failed; callers need a null check before enumerating the result.
		    return loadOk ? FillList(details) : null;
		}

		public static IEnumerable<SlQvPurchaseOrderReceivingDetails> NextPage(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo, System.DateTime? confirmedDeliveryDateFrom, System.DateTime? confirmedDeliveryDateTo)
		{
		    var details = new QvPurchaseOrderReceivingDetailsCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, details);

		    // Moves one step forward from the page SetLoadParameters placed on the collection.
		    var loadOk = details.NextPage(true);
            descriptor.RowCount = loadOk ? details.RowCount : 0;
            // Copied back unconditionally, so even after a failed step the descriptor holds the
            // collection's page number for the next request.
            descriptor.PageNumber = details.PageNumber;
	        return loadOk ? FillList(details) : null;
		}

		public static IEnumerable<SlQvPurchaseOrderReceivingDetails> PreviousPage(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo, System.DateTime? confirmedDeliveryDateFrom, System.DateTime? confirmedDeliveryDateTo)
		{
		    var details = new QvPurchaseOrderReceivingDetailsCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, details);

		    // Backward counterpart of NextPage, with the same RowCount and PageNumber write-back.
		    var loadOk = details.PreviousPage(true);
            descriptor.RowCount = loadOk ? details.RowCount : 0;
            descriptor.PageNumber = details.PageNumber;
            return loadOk ? FillList(details) : null;
		}

		/// <summary>
		/// Same filters and the same Load step as Load, but the page comes back as a DataTable via
		/// ConvertToDataTable, and PageNumber is also returned to the descriptor.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo, System.DateTime? confirmedDeliveryDateFrom, System.DateTime? confirmedDeliveryDateTo)
		{
		    var details = new QvPurchaseOrderReceivingDetailsCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo, confirmedDeliveryDateFrom, confirmedDeliveryDateTo);
            SetLoadParameters(descriptor, details);

		    var loadOk = details.Load();
            descriptor.RowCount = loadOk ? details.RowCount : 0;
            descriptor.PageNumber = details.PageNumber;
	        // A failed load gives null here too, never an empty table.
	        return loadOk ? details.ConvertToDataTable() : null;
		}

        /// <summary>
        /// Copies sort field, sort direction, page number and page size from the descriptor onto
        /// the collection; every public method calls it before loading, since the load step reads
        /// these values.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvPurchaseOrderReceivingDetailsCollection details)
        {
            details.OrderBy = descriptor.OrderBy;
            details.OrderDirection = descriptor.OrderDirection;
            details.PageNumber = descriptor.PageNumber;
            details.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Builds a new list holding each row of the loaded collection, converted by explicit cast
        /// to the service-layer type, in the order the collection enumerates them.
        /// </summary>
        internal static IEnumerable<SlQvPurchaseOrderReceivingDetails> FillList(QvPurchaseOrderReceivingDetailsCollection details)
        {
            List<SlQvPurchaseOrderReceivingDetails> list = new List<SlQvPurchaseOrderReceivingDetails>();
            foreach (QvPurchaseOrderReceivingDetails item in details)
            {
                list.Add((SlQvPurchaseOrderReceivingDetails)item);
            }
            return list;
        }
    }
}
