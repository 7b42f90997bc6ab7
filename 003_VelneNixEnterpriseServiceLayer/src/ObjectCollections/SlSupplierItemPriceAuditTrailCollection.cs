/*
 * Adapts the business-layer collection of supplier item price audit records for the service layer.
 * Every public method creates a new domain collection and applies the descriptor's sort column,
 * direction, page and page size through SetLoadParameters. It then loads or pages it and reports
 * RowCount, plus PageNumber for paging and table exports, back through the descriptor. Results are
 * converted by FillList, or returned as a DataTable. Any failed operation returns null with
 * RowCount set to 0.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlSupplierItemPriceAuditTrailCollection
    {
        /// <summary>
        /// Sort keys are column names qualified with table aliases, unlike the bare names in the
        /// stock queue log wrapper.
        /// </summary>
        public const String ORDER_BY_CODE = "SI.Code";
        public const String ORDER_BY_SUPPLIERNAME = "S.Supplier_Name";
        public const String ORDER_BY_PRICE = "SIPAT.Price";
        public const String ORDER_BY_CREATEDBY = "UU.User_FirstName";
        public const String ORDER_BY_CREATEDON = "SIPAT.CreatedOn";

        /// <summary>
        /// Cast by numeric value onto the business-layer Filter, so adding or reordering members
        /// here must match that enum.
        /// </summary>
        public enum Filter
        {
            All,
            BySearchParameters,
            ByItemCodeAndSupplier
        }

        /// <summary>
        /// Loads all records within the descriptor's paging window. A successful load that reports
        /// RowCount 15 sets descriptor.RowCount to 15.
        /// </summary>
        public static IEnumerable<SlSupplierItemPriceAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemPriceAuditTrailCollection items = new SupplierItemPriceAuditTrailCollection();
            SetLoadParameters(descriptor, items);

            Boolean operationResult = items.Load();

            descriptor.RowCount = operationResult == true ? items.RowCount : 0;

            if (operationResult)
            {
                return FillList(items);
            }
            return null;
        }

        /// <summary>
        /// ByItemCodeAndSupplier and BySearchParameters take their values from args, which are
        /// forwarded unchanged to the domain collection.
        /// </summary>
        public static IEnumerable<SlSupplierItemPriceAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            SupplierItemPriceAuditTrailCollection items = new SupplierItemPriceAuditTrailCollection((SupplierItemPriceAuditTrailCollection.Filter)filter, args);
            SetLoadParameters(descriptor, items);

            Boolean operationResult = items.Load();

            descriptor.RowCount = operationResult == true ? items.RowCount : 0;

            if (operationResult)
            {
                return FillList(items);
            }
            return null;
        }

        /// <summary>
        /// Asks the domain collection to advance from the descriptor's page, then stores the
        /// resulting page in the descriptor, whether or not the move succeeded.
        /// </summary>
        public static IEnumerable<SlSupplierItemPriceAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemPriceAuditTrailCollection items = new SupplierItemPriceAuditTrailCollection();
            SetLoadParameters(descriptor, items);

            Boolean operationResult = items.NextPage(true);

            descriptor.RowCount = operationResult == true ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (operationResult)
            {
                return FillList(items);
            }

            return null;
        }

        /// <summary>
        /// Steps back one page, with the same RowCount and PageNumber write-back as NextPage.
        /// </summary>
        public static IEnumerable<SlSupplierItemPriceAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemPriceAuditTrailCollection items = new SupplierItemPriceAuditTrailCollection();
            SetLoadParameters(descriptor, items);

            Boolean operationResult = items.PreviousPage(true);

            descriptor.RowCount = operationResult == true ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (operationResult)
            {
                return FillList(items);
            }

            return null;
        }

        /// <summary>
        /// Returns a DataTable instead of service objects, and also writes PageNumber back, which
        /// the Load overloads do not.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemPriceAuditTrailCollection items = new SupplierItemPriceAuditTrailCollection();
            SetLoadParameters(descriptor, items);

            Boolean operationResult = items.Load();

            descriptor.RowCount = operationResult == true ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (operationResult)
            {
                return items.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Only callable inside this assembly. It appends each service-layer record to the domain
        /// collection after an optional Clear, and a null orderItems sequence throws in the
        /// foreach.
        /// </summary>
        internal static void AddItems(SupplierItemPriceAuditTrailCollection itemCollection, IEnumerable<SlSupplierItemPriceAuditTrail> orderItems, Boolean clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new SupplierItemPriceAuditTrailCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            foreach (SlSupplierItemPriceAuditTrail slSupplierItemPriceAuditTrail in orderItems)
            {
                itemCollection.Add(slSupplierItemPriceAuditTrail);
            }
        }

        /// <summary>
        /// Copies the four order and paging settings. RowCount and PageNumber go back the other way
        /// only after the operation.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, SupplierItemPriceAuditTrailCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlSupplierItemPriceAuditTrail> FillList(SupplierItemPriceAuditTrailCollection items)
        {
            List<SlSupplierItemPriceAuditTrail> list = new List<SlSupplierItemPriceAuditTrail>();

            // Unlike the other FillList methods, a null collection yields an empty list here
            // instead of throwing.
            if (items != null)
            {
                foreach (SupplierItemPriceAuditTrail domainItem in items)
                {
                    list.Add(domainItem);
                }
            }

            return list;
        }
    }
}
