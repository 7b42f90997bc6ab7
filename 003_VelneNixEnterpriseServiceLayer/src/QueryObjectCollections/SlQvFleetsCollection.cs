/*
 * Runs the general fleet query for service-layer callers. Every public method creates a new
 * QvFleetsCollection, either from a Filter value with loose arguments or from a full set of search
 * criteria that includes an attribute DataTable. SetLoadParameters copies the descriptor's sort
 * and paging settings into it before Load, NextPage or PreviousPage runs. RowCount is always
 * written back into the descriptor, and the paging and table methods also write back PageNumber,
 * so one descriptor reused across calls carries the current page. Rows come back as SlQvFleets
 * objects through FillList, or as a DataTable.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;

    public static class SlQvFleetsCollection
    {
        /// <summary>
        /// Sort column names for descriptor.OrderBy. Nothing in this class reads them.
        /// </summary>
        public const String ORDER_BY_ITEMNAME = "ItemName";
        public const String ORDER_BY_MAKERNAME = "MakerName";
        public const String ORDER_BY_LOCATIONNAME = "LocationName";
        public const String ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const String ORDER_BY_IDENTIFIER = "Identifier";
        public const String ORDER_BY_LICENSE_NUMBER = "LicenseNumber";
        public const String ORDER_BY_BOOKED = "LocationSectionBooked";

        /// <summary>
        /// Converted by numeric value to the business-layer Filter in the first Load overload, so
        /// the two enums must keep matching values: BySearchParameters is 0 and ByFleetItemId is 1.
        /// Reordering either enum would send a different filter.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
            ByFleetItemId
        }

        /// <summary>
        /// The args are passed on untyped, so their count, order and types must be what the
        /// business collection expects for the chosen filter; nothing here checks them. As with the
        /// other Load, PageNumber is not copied back, and a failed load gives RowCount 0 and a null
        /// result.
        /// </summary>
        public static IEnumerable<SlQvFleets> Load(SlQvFleetsCollection.Filter filter,SlObjectCollectionDescriptor descriptor, params Object[] args)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsCollection((BusinessLayer.QueryObjectCollections.QvFleetsCollection.Filter)filter, args);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            return loaded ? FillList(instances) : null;
        }

        /// <summary>
        /// Search-criteria overload. The attributes DataTable is handed to the business collection
        /// along with the string filters and the archive flag.
        /// </summary>
        public static IEnumerable<SlQvFleets> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, 
			String productName, String supplierName, String makerName, String departmentName, String userName, String deliveryLocationName, String deliveryLocationIndex, 
			String identifier, String licenseNumber, Boolean includeArchived, System.Data.DataTable attributes)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsCollection(userId, productName, supplierName, makerName, departmentName, userName, deliveryLocationName, deliveryLocationIndex, 
				identifier, licenseNumber, includeArchived, attributes);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Steps one page forward from descriptor.PageNumber. The collection's PageNumber is copied
        /// back whether or not the step succeeds, so a descriptor at page 2 that moves to 3 starts
        /// the next call from 3.
        /// </summary>
        public static IEnumerable<SlQvFleets> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId, 
			String productName, String supplierName, String makerName, String departmentName, String userName, String deliveryLocationName, String deliveryLocationIndex,
			String identifier, String licenseNumber, Boolean includeArchived, System.Data.DataTable attributes)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsCollection(userId, productName, supplierName, makerName, departmentName, userName, deliveryLocationName, deliveryLocationIndex, 
				identifier, licenseNumber, includeArchived, attributes);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Steps one page back, with the same PageNumber write-back and null result on failure as
        /// NextPage.
        /// </summary>
        public static IEnumerable<SlQvFleets> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId, 
			String productName, String supplierName, String makerName, String departmentName, String userName, String deliveryLocationName, String deliveryLocationIndex, 
			String identifier, String licenseNumber, Boolean includeArchived, System.Data.DataTable attributes)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsCollection(userId, productName, supplierName, makerName, departmentName, userName, deliveryLocationName, deliveryLocationIndex, 
				identifier, licenseNumber, includeArchived, attributes);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.PreviousPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Loads with the search criteria and returns ConvertToDataTable output instead of
        /// SlQvFleets objects. Unlike Load, it also copies PageNumber into the descriptor.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, Int32 userId, 
			String productName, String supplierName, String makerName, String departmentName, String userName, String deliveryLocationName, String deliveryLocationIndex,
			String identifier, String licenseNumber, Boolean includeArchived, System.Data.DataTable attributes)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsCollection(userId, productName, supplierName, makerName, departmentName, userName, deliveryLocationName, deliveryLocationIndex, 
				identifier, licenseNumber, includeArchived, attributes);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? instances.ConvertToDataTable() : null;
        }


        /// <summary>
        ///     Устанавливает параметры загрузки в экземпляр коллекции
        /// </summary>
        /// <param name="descriptor">Дескриптор загрузки с параметрами узагрузки</param>
        /// <param name="instances">Коллекция элементов которой устанавливаются параметры загрузки</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            BusinessLayer.QueryObjectCollections.QvFleetsCollection instances)
        {
            // Both Load overloads and the paging methods call this before querying, so all of them
            // use the descriptor's sort order and page size.
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        ///     Создает список возвращаемых объектов на основе загруженных данных
        /// </summary>
        /// <param name="instances">Экземпляр коллекции из которого осуществляется формирование объектов</param>
        /// <returns>Список доменных объектов</returns>
        internal static IEnumerable<SlQvFleets> FillList(
            BusinessLayer.QueryObjectCollections.QvFleetsCollection instances)
        {
            var list = new List<SlQvFleets>();

            // Casts each loaded QvFleets to SlQvFleets and builds the whole list before returning
            // it.
            foreach (BusinessLayer.QueryObjects.QvFleets instance in instances)
            {
                list.Add((SlQvFleets)instance);
            }

            return list;
        }
    }
}
