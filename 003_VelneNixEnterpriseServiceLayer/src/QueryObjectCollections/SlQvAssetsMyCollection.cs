/*
 * Runs a filtered asset query and returns it in service-layer form, with a shared descriptor
 * carrying sort, page and row-count state in and out. Each public method builds a new
 * QvAssetsMyCollection from the filter arguments, copies the descriptor's sort and paging settings
 * into it, performs one load or page step, then writes the row count back. The paging methods and
 * GetAsDataTable also write the page number back. No state lives in this class between calls, so
 * paging moves forward only when the caller passes back the descriptor updated by the previous
 * call.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvAssetsMyCollection
    {
        #region Constants
        /// <summary>
        /// None of these constants is read inside this class; SetLoadParameters copies
        /// descriptor.OrderBy across unchanged, so a sort applies only if the caller puts one of
        /// these strings there. ORDER_BY_QUANTITY holds LocationSectionQuantity, not Quantity.
        /// </summary>
        public const string ORDER_BY_ITEMNAME = "ItemName";
        public const string ORDER_BY_LOCATIONNAME = "LocationName";
        public const string ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const string ORDER_BY_IDENTIFIER = "Identifier";
        public const string ORDER_BY_EXPIRATION_DATE = "ExpirationDate";
        public const string ORDER_BY_SERVICE_DATE = "ServiceDate";
        public const string ORDER_BY_USERNAME = "UserFullName";
        #endregion

        /// <summary>
        /// Runs the first load for the given filters. Unlike NextPage and PreviousPage, it leaves
        /// descriptor.PageNumber as the caller set it and updates only RowCount.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvAssetsMy> Load(SlObjectCollectionDescriptor descriptor, int userId, 
                                                                        string productName, string category, string attributes,
                                                                        string identifier, bool includeArchived)
        {
            var instances = new QvAssetsMyCollection(userId, productName, category, attributes, identifier, includeArchived);
      
            // Must run before Load, because the collection is created fresh above and would
            // otherwise query without the caller's sort and page settings.
            SetLoadParameters(descriptor, instances);

            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            // A failed load returns null rather than an empty list, and RowCount has already been
            // set to 0. Callers must check for null; a successful load with no rows gives an empty
            // list.
            if (loaded == false)
                return null;

            return FillList(instances);
        }


        public static IEnumerable<QueryObjects.SlQvAssetsMy> NextPage(SlObjectCollectionDescriptor descriptor, int userId,
                                                                            string productName, string category, string attributes,
                                                                            string identifier, bool includeArchived)
        {
            var instances = new QvAssetsMyCollection(userId, productName, category, attributes, identifier, includeArchived);

            SetLoadParameters(descriptor, instances);

            // The page number copied in by SetLoadParameters is the starting point. Afterwards the
            // collection's PageNumber is written back, so a descriptor that came in at page 3
            // leaves holding whatever page the collection ended on.
            var loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded == false)
                return null;

            return FillList(instances);
        }

        public static IEnumerable<QueryObjects.SlQvAssetsMy> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId,
                                                                                string productName, string category, string attributes,
                                                                                string identifier, bool includeArchived)
        {
            var instances = new QvAssetsMyCollection(userId, productName, category, attributes, identifier, includeArchived);

            SetLoadParameters(descriptor, instances);

            var loaded = instances.PreviousPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded == false)
                return null;

            return FillList(instances);
        }

        /// <summary>
        /// Follows the same path as Load but returns the collection's DataTable instead of typed
        /// objects. It also copies PageNumber back to the descriptor, which Load does not do.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId,
                                                        string productName, string category, string attributes,
                                                        string identifier, bool includeArchived)
        {
            var instances = new QvAssetsMyCollection(userId, productName, category, attributes, identifier, includeArchived);

            SetLoadParameters(descriptor, instances);

            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded == false)
                return null;

            return instances.ConvertToDataTable();
        }

        #region Private Methods
        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvAssetsMyCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<QueryObjects.SlQvAssetsMy> FillList(QvAssetsMyCollection instances)
        {
            var result = new List<QueryObjects.SlQvAssetsMy>();

            foreach (var instance in instances)
            {
                // Each element is cast to the service-layer type one at a time. If a cast fails,
                // it throws and no list is returned. The result is a new List that does not depend
                // on the collection.
                result.Add((QueryObjects.SlQvAssetsMy)instance);
            }

            return result;
        }
        #endregion
    }
}
