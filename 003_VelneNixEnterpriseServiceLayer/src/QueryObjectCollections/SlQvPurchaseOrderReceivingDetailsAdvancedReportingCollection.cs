/*
 * Runs a filtered, sorted and paged purchase order receiving report query and returns the rows
 * either as service-layer objects or as a DataTable. Each public method builds a fresh
 * QvPurchaseOrderReceivingDetailsAdvancedReportingCollection from the same twenty arguments. It
 * then copies sort and paging settings from the descriptor through SetLoadParameters, runs one
 * load or page step, and writes the row count back to the descriptor. The class holds no state, so
 * the descriptor is the only paging state a caller carries between requests.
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
	public static class SlQvPurchaseOrderReceivingDetailsAdvancedReportingCollection
	{
/// <summary>
/// Sort key strings for this report; all but ORDER_BY_REQUESTED_BY are single field names.
/// </summary>
public const string ORDER_BY_PURCHASE_ORDER_RECEIVING = "PORId";
public const string ORDER_BY_ORDER_NUMBER = "Po_No";
public const string ORDER_BY_DUE_DATE = "Delivery_Date";
public const string ORDER_BY_SUPPLIER = "Supplier_Name";
/// <summary>
/// An expression rather than one field: it joins first and last name with a single space, so "Ann
/// Lee" sorts before "Bob Adams" because the first name leads.
/// </summary>
public const string ORDER_BY_REQUESTED_BY = "Requested_First_Name + ' ' + Requested_Last_Name";
public const string ORDER_BY_ITEM_QUANTITY = "ItemQuantity";
public const string ORDER_BY_ITEM_QUANTITY_RECEIVED = "ItemQuantityReceived";
public const string ORDER_BY_DEPARTMENT = "Department_Name";
		
		/// <summary>
		/// Loads the page named by descriptor.PageNumber; unlike the other public methods it does
		/// not write PageNumber back, so the descriptor keeps the value the caller passed in.
		/// </summary>
		public static IEnumerable<SlQvPurchaseOrderReceivingDetailsAdvancedReporting> Load(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo)
		{
		    // The filters are positional; swapping two arguments of the same type, such as the
		    // date pairs, still compiles but filters on the wrong field.
		    var details = new QvPurchaseOrderReceivingDetailsAdvancedReportingCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo);
            SetLoadParameters(descriptor, details);
	        var loadOk = details.Load();
            // On failure RowCount becomes 0, so no count from an earlier request survives.
            descriptor.RowCount = loadOk ? details.RowCount : 0;
		    // Failure returns null rather than an empty list, so callers must check for null
		    // before enumerating.
		    return loadOk ? FillList(details) : null;
		}

		public static IEnumerable<SlQvPurchaseOrderReceivingDetailsAdvancedReporting> NextPage(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo)
		{
		    var details = new QvPurchaseOrderReceivingDetailsAdvancedReportingCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo);
            SetLoadParameters(descriptor, details);

		    // Steps forward from the page number that SetLoadParameters copied in.
		    var loadOk = details.NextPage(true);
            descriptor.RowCount = loadOk ? details.RowCount : 0;
            // Written back whether or not the step succeeded, so a caller that was on page 3
            // should read the page it landed on here rather than assume 4.
            descriptor.PageNumber = details.PageNumber;
	        return loadOk ? FillList(details) : null;
		}

		/// <summary>
		/// Same as NextPage but steps backward, with the same write-back of RowCount and
		/// PageNumber.
		/// </summary>
		public static IEnumerable<SlQvPurchaseOrderReceivingDetailsAdvancedReporting> PreviousPage(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo)
		{
		    var details = new QvPurchaseOrderReceivingDetailsAdvancedReportingCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo);
            SetLoadParameters(descriptor, details);

		    var loadOk = details.PreviousPage(true);
            descriptor.RowCount = loadOk ? details.RowCount : 0;
            descriptor.PageNumber = details.PageNumber;
            return loadOk ? FillList(details) : null;
		}

		/// <summary>
		/// Runs the same query as Load but returns the current page through ConvertToDataTable
		/// instead of service-layer objects, and copies PageNumber back as well.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, 
			System.Int32 userId, System.String orderNumber, System.String supplierName, System.String productName, System.String departmentName, System.String companyName, System.DateTime? orderDateFrom, 
			System.DateTime? orderDateTo, System.DateTime? dueDateFrom, System.DateTime? dueDateTo, System.String status, System.String deliveryLocation, 
			System.String person, System.String requestedBy, System.String authorizedBy, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Int32? receiveReturnTypeId, 
			System.DateTime? receiveReturnDateFrom, System.DateTime? receiveReturnDateTo)
		{
		    var details = new QvPurchaseOrderReceivingDetailsAdvancedReportingCollection(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo);
            SetLoadParameters(descriptor, details);

		    var loadOk = details.Load();
            descriptor.RowCount = loadOk ? details.RowCount : 0;
            descriptor.PageNumber = details.PageNumber;
	        return loadOk ? details.ConvertToDataTable() : null;
		}

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage, because those steps read the sort field,
        /// direction, page and page size from the business collection.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvPurchaseOrderReceivingDetailsAdvancedReportingCollection details)
        {
            details.OrderBy = descriptor.OrderBy;
            details.OrderDirection = descriptor.OrderDirection;
            details.PageNumber = descriptor.PageNumber;
            details.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Converts every row of an already loaded collection into a new list, keeping enumeration
        /// order.
        /// </summary>
        internal static IEnumerable<SlQvPurchaseOrderReceivingDetailsAdvancedReporting> FillList(QvPurchaseOrderReceivingDetailsAdvancedReportingCollection details)
        {
            List<SlQvPurchaseOrderReceivingDetailsAdvancedReporting> list = new List<SlQvPurchaseOrderReceivingDetailsAdvancedReporting>();
            foreach (QvPurchaseOrderReceivingDetailsAdvancedReporting item in details)
            {
                list.Add((SlQvPurchaseOrderReceivingDetailsAdvancedReporting)item);
            }
            return list;
        }
    }
}
