/*
 * Wraps the business-layer QvAssetsCollection so service-layer callers can search assets either by
 * fourteen explicit filter arguments or by a named Filter with free-form arguments. Results come
 * back either as a list of SlQvAssets or as a DataTable. Each public method creates a new
 * collection, applies the descriptor's ordering and paging through SetLoadParameters, and runs
 * Load, NextPage or PreviousPage once. It then reports the row count, plus the page number for the
 * paging calls, back through the same descriptor. Nothing is cached between calls, so successive
 * pages depend on the caller passing the updated descriptor back in.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvAssetsCollection
    {
        #region Constants

        public const string ORDER_BY_ITEMNAME = "ItemName";
        public const string ORDER_BY_LOCATIONNAME = "LocationName";
        public const string ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const string ORDER_BY_IDENTIFIER = "Identifier";
        public const string ORDER_BY_EXPIRATION_DATE = "ExpirationDate";
        public const string ORDER_BY_SERVICE_DATE = "ServiceDate";
        public const string ORDER_BY_MAKE = "ItemMakerName";
        /// <summary>
        /// Carries the same value as ORDER_BY_ITEMNAME, so sorting by model and sorting by item
        /// name give the same order.
        /// </summary>
        public const string ORDER_BY_MODEL = "ItemName";
        public const string ORDER_BY_CALIBER = "Caliber";
        public const string ORDER_BY_OPERATOR = "AssetOperator";
        public const string ORDER_BY_USER_USAGE_DEPARTMENT = "UserUsageDepartmentName";
        public const string ORDER_BY_PARENT_USER_USAGE_DEPARTMENT = "UserUsageParentDepartmentName";

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads one page using the explicit filter arguments; a failed load sets RowCount to 0 and
        /// returns null, and the descriptor's PageNumber is left as the caller set it.
        /// </summary>
        public static IEnumerable<SlQvAssets> Load(SlObjectCollectionDescriptor descriptor, int userId, string productName, 
            string userName, string departmentName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, 
            DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string information, 
            string category, string attributes, bool includeArchived)
        {
            QvAssetsCollection instances = new QvAssetsCollection(userId, productName, userName, departmentName, deliveryLocationName, 
                identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, information, category, attributes, 
                includeArchived);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            if (loaded)
                return FillList(instances);
            else
                return null;
        }
        /// <summary>
        /// Loads by a named filter, handing args unchanged to the business constructor. The cast
        /// converts by underlying numeric value, not by name, so BySearchParameters (value 0)
        /// selects whichever QvAssetsCollection.Filter member has value 0.
        /// </summary>
        public static IEnumerable<SlQvAssets> Load(SlObjectCollectionDescriptor descriptor, SlQvAssetsCollection.Filter filter, params object[] args)
        {
            QvAssetsCollection instances = new QvAssetsCollection((QvAssetsCollection.Filter)filter, args);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            if (loaded)
                return FillList(instances);
            else
                return null;
        }
        /// <summary>
        /// Moves from the descriptor's PageNumber using the explicit-argument constructor only,
        /// then copies the collection's resulting page number back so the descriptor is ready for
        /// the following request.
        /// </summary>
        public static IEnumerable<SlQvAssets> NextPage(SlObjectCollectionDescriptor descriptor , int userId, string productName, 
            string userName, string departmentName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, 
            DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string information, 
            string category, string attributes, bool includeArchived)
        {
            QvAssetsCollection instances = new QvAssetsCollection(userId, productName, userName, departmentName, deliveryLocationName, 
                identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, information, category, attributes, 
                includeArchived);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return FillList(instances);
            else
                return null;
        }

        /// <summary>
        /// Mirror of NextPage using PreviousPage; RowCount is zeroed and null returned when the
        /// move fails, but PageNumber is still copied back from the collection in either case.
        /// </summary>
        public static IEnumerable<SlQvAssets> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string productName, 
            string userName, string departmentName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, 
            DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string information, 
            string category, string attributes, bool includeArchived)
        {
            QvAssetsCollection instances = new QvAssetsCollection(userId, productName, userName, departmentName, deliveryLocationName, 
                identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, information, category, attributes, 
                includeArchived);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.PreviousPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return FillList(instances);
            else
                return null;
        }

        /// <summary>
        /// Runs a normal Load and returns the ConvertToDataTable result for callers that need
        /// tabular data; unlike the list Load, it also copies PageNumber into the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string productName, 
            string userName, string departmentName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, 
            DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string information, 
            string category, string attributes, bool includeArchived)
        {
            QvAssetsCollection instances = new QvAssetsCollection(userId, productName, userName, departmentName, deliveryLocationName, 
                identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, information, category, attributes, 
                includeArchived);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return instances.ConvertToDataTable();
            else
                return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called before each load call so the descriptor's sort column, direction, page and page
        /// size apply to that call.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvAssetsCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds each QvAssets to a new list as SlQvAssets, which relies on the business type being
        /// assignable to the service type; an empty collection yields an empty list, never null.
        /// </summary>
        internal static IEnumerable<SlQvAssets> FillList(QvAssetsCollection instances)
        {
            List<SlQvAssets> result = new List<SlQvAssets>();

            foreach (QvAssets instance in instances)
            {
                result.Add(instance);
            }

            return result;
        }

        #endregion

        #region Types

        /// <summary>
        /// Service-layer selector cast to QvAssetsCollection.Filter by numeric value, so adding,
        /// removing or reordering members here without the same change there would select a
        /// different business filter.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
            BySearchParametersFirearms,
            BySearchParametersBadges
        }

        #endregion
    }
}
