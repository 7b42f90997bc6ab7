/*
 * Runs the per-user fleet query for service-layer callers. Load, NextPage, PreviousPage and
 * GetAsDataTable each create a new QvFleetsByUserCollection from the filter arguments.
 * SetLoadParameters then copies the descriptor's sort column, direction, page number and page size
 * into it, and only after that is a load or page step run. The descriptor carries the paging state
 * between calls: RowCount is always written back, and the paging and table methods also copy
 * PageNumber back. Results come back as SlQvFleetsByUser objects through FillList, or as a
 * DataTable.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;

    public static class SlQvFleetsByUserCollection
    {
        /// <summary>
        /// Column names a caller may put into descriptor.OrderBy. This class does not use them
        /// itself.
        /// </summary>
        public const String ORDER_BY_ITEMNAME = "ItemName";
        public const String ORDER_BY_MAKERNAME = "MakerName";
        public const String ORDER_BY_LOCATIONNAME = "LocationName";
        public const String ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const String ORDER_BY_IDENTIFIER = "Identifier";
        public const String ORDER_BY_EXPIRATION_DATE = "ExpirationDate";
        public const String ORDER_BY_SERVICE_DATE = "ServiceDate";
        public const String ORDER_BY_USERNAME = "UserFullName";
        public const String ORDER_BY_LICENSE_NUMBER = "LicenseNumber";
        public const String ORDER_BY_BOOKED = "LocationSectionBooked";

        /// <summary>
        /// Loads the page currently in the descriptor. A failed load sets RowCount to 0 and returns
        /// null instead of an empty sequence. PageNumber is left as the caller set it.
        /// </summary>
        public static IEnumerable<SlQvFleetsByUser> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String userName,
            String identifier, String licenseNumber, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsByUserCollection(userId, productName, makerName, userName,
                identifier, licenseNumber, includeArchived);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Passes true to NextPage and copies the resulting PageNumber into the descriptor even on
        /// failure. A caller that reuses the descriptor then steps on from wherever the collection
        /// stopped, for example from 4 to 5.
        /// </summary>
        public static IEnumerable<SlQvFleetsByUser> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String userName,
            String identifier, String licenseNumber, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsByUserCollection(userId, productName, makerName, userName,
                identifier, licenseNumber, includeArchived);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Backward counterpart of NextPage. It writes PageNumber back the same way and returns
        /// null when the step fails.
        /// </summary>
        public static IEnumerable<SlQvFleetsByUser> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String userName,
            String identifier, String licenseNumber, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsByUserCollection(userId, productName, makerName, userName,
                identifier, licenseNumber, includeArchived);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.PreviousPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Runs the same query as Load but returns a DataTable from ConvertToDataTable, and also
        /// syncs PageNumber back, which Load does not.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, Int32 userId, String productName, String makerName, String userName,
            String identifier, String licenseNumber, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvFleetsByUserCollection(userId, productName, makerName, userName,
                identifier, licenseNumber, includeArchived);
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
            BusinessLayer.QueryObjectCollections.QvFleetsByUserCollection instances)
        {
            // Must run before the load call, since these four values are all the new instance gets
            // from the descriptor.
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
        internal static IEnumerable<SlQvFleetsByUser> FillList(
            BusinessLayer.QueryObjectCollections.QvFleetsByUserCollection instances)
        {
            var list = new List<SlQvFleetsByUser>();

            // Each element is cast to SlQvFleetsByUser, and the list is fully built before it is
            // returned.
            foreach (BusinessLayer.QueryObjects.QvFleetsByUser instance in instances)
            {
                list.Add((SlQvFleetsByUser)instance);
            }

            return list;
        }
    }
}
