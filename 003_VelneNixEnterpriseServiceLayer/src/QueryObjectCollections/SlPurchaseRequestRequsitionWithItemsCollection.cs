/*
 * Pages through purchase request and requisition query rows that match the caller's search fields,
 * and hands them back either as service-layer objects or as a DataTable. Each public method builds
 * a new business-layer query collection from the filter arguments and copies sort and paging
 * settings into it through SetLoadParameters. It then runs one fetch and writes RowCount back into
 * the caller's descriptor; every method except Load also writes back PageNumber. No state is kept
 * between calls, so the descriptor is the only thing that carries paging from one request to the
 * next. A fetch that reports false produces null, not an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// All members are static and the class holds no fields, only a constant. Filter values arrive
    /// as arguments on every call, so nothing here is shared between callers.
    /// </summary>
    public static class SlPurchaseRequestRequsitionWithItemsCollection
    {
		//============================================================ MEMBERS ============================================================

        public const String ORDER_BY_AUTHORIZED_DATE = "PRO.Authorized_Date";


		//============================================================ LOAD/NEXT/PREVIOUS PAGE/CONVERT TO DATA TABLE METHODS ============================================================

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, ServiceLayer.Objects.SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, Enterprise.ServiceLayer.Objects.SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, string requestedBy, string authorizedBy)
		{
			// The filter arguments go to the constructor in the order they are received. Status
			// and classification are cast from their service-layer types to the business-layer
			// types, and a null status stays null through the nullable cast.
			QvPurchaseRequestRequsitionWithItemsCollection pos = new Enterprise.BusinessLayer.QueryObjectCollections.QvPurchaseRequestRequsitionWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (Enterprise.BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy);
            // The descriptor's ordering and paging are copied in before the fetch, so Load runs
            // with the caller's page and sort.
            SetLoadParameters(descriptor, pos);
            
            // The boolean result alone decides between the converted list and null.
            Boolean execute = pos.Load();
            // RowCount is set to 0 on failure so an earlier count does not survive. PageNumber is
            // not written back here, so the descriptor keeps the page number the caller passed in.
            descriptor.RowCount = (execute ? pos.RowCount : 0);

            // A successful fetch with no matching rows still goes through FillList and returns an
            // empty list. Only a false result gives null.
            if(execute)
				return FillList(pos);
            return null;
        }

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId, string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, ServiceLayer.Objects.SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, Enterprise.ServiceLayer.Objects.SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, string requestedBy, string authorizedBy)
		{
			// The query is built exactly as in Load. Because each query object is new, its
			// position comes only from descriptor.PageNumber.
			QvPurchaseRequestRequsitionWithItemsCollection pos = new Enterprise.BusinessLayer.QueryObjectCollections.QvPurchaseRequestRequsitionWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (Enterprise.BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy);
            SetLoadParameters(descriptor, pos);
            
            // NextPage starts from the page number that SetLoadParameters just copied in.
            Boolean execute = pos.NextPage(true);
            descriptor.RowCount = (execute ? pos.RowCount : 0);
            // The query's page number after the move is stored in the descriptor. For example, a
            // descriptor sent in at page 3 comes back holding whatever page the query reports, so
            // the next call with this descriptor continues from there.
            descriptor.PageNumber = pos.PageNumber;

			if(execute)
				return FillList(pos);
            return null;
        }

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId, string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, ServiceLayer.Objects.SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, Enterprise.ServiceLayer.Objects.SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, string requestedBy, string authorizedBy)
		{
			QvPurchaseRequestRequsitionWithItemsCollection pos = new Enterprise.BusinessLayer.QueryObjectCollections.QvPurchaseRequestRequsitionWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (Enterprise.BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy);
            SetLoadParameters(descriptor, pos);
            
            // This mirrors NextPage in the other direction, and RowCount and PageNumber are
            // written back the same way.
            Boolean execute = pos.PreviousPage(true);
            descriptor.RowCount = (execute ? pos.RowCount : 0);
            descriptor.PageNumber = pos.PageNumber;

			if(execute)
				return FillList(pos);
            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, Int32 userId, string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, ServiceLayer.Objects.SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, Enterprise.ServiceLayer.Objects.SlSupplier.FederalSunshineClasification federalSunshineClasification, string recipient, string requestedBy, string authorizedBy)
		{
			// This runs the same single-page fetch as Load, but returns the rows as the
			// business-layer collection's own DataTable, with no conversion to service-layer
			// objects.
			QvPurchaseRequestRequsitionWithItemsCollection pos = new Enterprise.BusinessLayer.QueryObjectCollections.QvPurchaseRequestRequsitionWithItemsCollection(userId, orderNumber, requisitionNumber, personName, productName, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, (Enterprise.BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, internalComment, supplierComment, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, recipient, requestedBy, authorizedBy);
            SetLoadParameters(descriptor, pos);
            
            Boolean execute = pos.Load();
            descriptor.RowCount = (execute ? pos.RowCount : 0);
            // Unlike Load, this method writes the page number back to the descriptor.
            descriptor.PageNumber = pos.PageNumber;

			if(execute)
				return pos.ConvertToDataTable();
            // The result is null on failure, so callers that use the table must check for it.
            return null;
        }

		/// <summary>
		/// All four public methods use this. It only copies values, so any page or sort value in
		/// the descriptor reaches the query unchanged.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvPurchaseRequestRequsitionWithItemsCollection requsitions)
		{
            requsitions.OrderBy = descriptor.OrderBy;
            requsitions.OrderDirection = descriptor.OrderDirection;
            // The descriptor is the only source of the paging position.
            requsitions.PageNumber = descriptor.PageNumber;
            requsitions.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Enumerates the loaded collection once and applies the explicit conversion to each item,
		/// adding the results to a new list in enumeration order. The method is internal, so other
		/// code in this assembly can reuse it on a collection it has already loaded.
		/// </summary>
		internal static IEnumerable<ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems> FillList(Enterprise.BusinessLayer.QueryObjectCollections.QvPurchaseRequestRequsitionWithItemsCollection requsitions)
		{
			List<ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems> lst = new List<ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems>();
			foreach(Enterprise.BusinessLayer.QueryObjects.QvPurchaseRequestRequsitionWithItems position in requsitions)
				lst.Add((ServiceLayer.QueryObjects.SlQvPurchaseRequestRequsitionWithItems)position);
			return lst;
		}
    }
}
