/*
 * Runs the department asset query for service-layer callers. Each public method builds a new
 * business-layer query collection from the filter values and calls SetLoadParameters to copy the
 * sort and paging settings from a SlObjectCollectionDescriptor. Only then does it run a load, so
 * those settings are in place before any query. The descriptor is the only state kept between
 * calls: RowCount is always written back, and the paging and table methods also write back
 * PageNumber. A caller that reuses one descriptor therefore moves on from the page last reached.
 * Rows are returned as SlQvAssetsByDepartment objects through FillList, or as a DataTable.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;

    public static class SlQvAssetsByDepartmentCollection
    {
        /// <summary>
        /// Sort column names. Nothing in this class reads them, so a caller picks one by setting
        /// descriptor.OrderBy, and SetLoadParameters passes that on.
        /// </summary>
        public const String ORDER_BY_ITEMNAME = "ItemName";
        public const String ORDER_BY_OWNER = "UserDepartmentOwnerSort";
        public const String ORDER_BY_USAGE = "UserDepartmentUsageSort";
        public const String ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const String ORDER_BY_IDENTIFIER = "Identifier";
        public const String ORDER_BY_EXPIRATION_DATE = "ExpirationDate";
        public const String ORDER_BY_SERVICE_DATE = "ServiceDate";
        public const String ORDER_BY_LOCATIONNAME = "LocationName";

        /// <summary>
        /// Fetches the page already named in descriptor.PageNumber. On success RowCount takes the
        /// collection's count. On failure RowCount is set to 0 and the result is null, not an empty
        /// list, so callers must check for null. PageNumber is not copied back here.
        /// </summary>
        public static IEnumerable<SlQvAssetsByDepartment> Load(SlObjectCollectionDescriptor descriptor, 
            Int32 userId, String productName, String userName, String departmentName, String deliveryLocationName, String category, String attributes, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvAssetsByDepartmentCollection(userId, productName, userName, departmentName, deliveryLocationName, category, attributes, includeArchived);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Steps one page forward from descriptor.PageNumber. PageNumber is copied back whether or
        /// not the step succeeds, so the descriptor always shows the page the collection ended on;
        /// if it goes from 2 to 3, the next call starts from 3.
        /// </summary>
        public static IEnumerable<SlQvAssetsByDepartment> NextPage(SlObjectCollectionDescriptor descriptor, 
            Int32 userId, String productName, String userName, String departmentName, String deliveryLocationName, String category, String attributes, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvAssetsByDepartmentCollection(userId, productName, userName, departmentName, deliveryLocationName, category, attributes, includeArchived);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Same as NextPage, but one page back, with the same unconditional PageNumber write-back
        /// and null result on failure.
        /// </summary>
        public static IEnumerable<SlQvAssetsByDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor, 
            Int32 userId, String productName, String userName, String departmentName, String deliveryLocationName, String category, String attributes, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvAssetsByDepartmentCollection(userId, productName, userName, departmentName, deliveryLocationName, category, attributes, includeArchived);
            SetLoadParameters(descriptor, instances);
            var loaded = instances.PreviousPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return loaded ? FillList(instances) : null;
        }


        /// <summary>
        /// Uses the same Load as the list method but returns ConvertToDataTable output instead of
        /// FillList. Unlike Load, it also copies PageNumber back.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor,
            Int32 userId, String productName, String userName, String departmentName, String deliveryLocationName, String category, String attributes, Boolean includeArchived)
        {
            var instances = new BusinessLayer.QueryObjectCollections.QvAssetsByDepartmentCollection(userId, productName, userName, departmentName, deliveryLocationName, category, attributes, includeArchived);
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
            BusinessLayer.QueryObjectCollections.QvAssetsByDepartmentCollection instances)
        {
            // Every public method calls this before loading, so the new instance queries with the
            // descriptor's sort and page settings.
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
        internal static IEnumerable<SlQvAssetsByDepartment> FillList(
            BusinessLayer.QueryObjectCollections.QvAssetsByDepartmentCollection instances)
        {
            var list = new List<SlQvAssetsByDepartment>();

            // Casts each loaded element to the service-layer type and builds the whole list before
            // returning it.
            foreach (BusinessLayer.QueryObjects.QvAssetsByDepartment instance in instances)
            {
                list.Add((SlQvAssetsByDepartment)instance);
            }

            return list;
        }
    }
}
