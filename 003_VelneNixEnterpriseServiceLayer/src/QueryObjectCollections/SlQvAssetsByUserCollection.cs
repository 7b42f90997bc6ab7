/*
 * Serves per-user asset search results to service-layer callers by wrapping the business-layer
 * QvAssetsByUserCollection. Every public method builds a fresh collection from the same twelve
 * filter arguments. It then copies sort and paging settings from the descriptor into that
 * collection through SetLoadParameters, runs one load call, and writes the outcome back into the
 * descriptor. Nothing is kept between calls, so the descriptor the caller passes in is what
 * carries the current page from one request to the next.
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
    public static class SlQvAssetsByUserCollection
    {
        #region Constants

        /// <summary>
        /// Values a caller can place in descriptor.OrderBy; SetLoadParameters hands the chosen
        /// string to the business collection unchanged.
        /// </summary>
        public const string ORDER_BY_ITEMNAME = "ItemName";
        public const string ORDER_BY_LOCATIONNAME = "LocationName";
        public const string ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const string ORDER_BY_IDENTIFIER = "Identifier";
        public const string ORDER_BY_EXPIRATION_DATE = "ExpirationDate";
        public const string ORDER_BY_SERVICE_DATE = "ServiceDate";
        public const string ORDER_BY_USERNAME = "UserFullName";

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the page named by descriptor.PageNumber. When Load reports failure, RowCount is
        /// set to 0 and null is returned rather than an empty list, so callers must test for null.
        /// A successful load with no rows gives an empty list from FillList. PageNumber is not
        /// written back here, unlike the paging methods.
        /// </summary>
        public static IEnumerable<SlQvAssetsByUser> Load(SlObjectCollectionDescriptor descriptor, int userId, string productName, string userName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string category, string attributes, bool includeArchived)
        {
            QvAssetsByUserCollection instances = new QvAssetsByUserCollection(userId, productName, userName, deliveryLocationName, identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, category, attributes, includeArchived);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;

            if (loaded)
                return FillList(instances);
            else
                return null;
        }
        public static IEnumerable<SlQvAssetsByUser> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string productName, string userName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string category, string attributes, bool includeArchived)
        {
            QvAssetsByUserCollection instances = new QvAssetsByUserCollection(userId, productName, userName, deliveryLocationName, identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, category, attributes, includeArchived);
            
            SetLoadParameters(descriptor, instances);

            bool loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            // Copied back even when the move fails, so the descriptor always holds the page the
            // collection ended on and the caller's next request continues from there.
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return FillList(instances);
            else
                return null;
        }

        public static IEnumerable<SlQvAssetsByUser> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string productName, string userName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string category, string attributes, bool includeArchived)
        {
            QvAssetsByUserCollection instances = new QvAssetsByUserCollection(userId, productName, userName, deliveryLocationName, identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, category, attributes, includeArchived);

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
        /// Runs the same Load as the list version but returns the ConvertToDataTable result, and
        /// also copies PageNumber into the descriptor; null again signals a failed load.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string productName, string userName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string category, string attributes, bool includeArchived)
        {
            QvAssetsByUserCollection instances = new QvAssetsByUserCollection(userId, productName, userName, deliveryLocationName, identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, category, attributes, includeArchived);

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
        /// Copies the four query settings onto the collection; every public method calls this
        /// before its load call so that call uses the caller's sort column, direction, page and
        /// page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvAssetsByUserCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Copies the enumerated business objects into a new list; each QvAssetsByUser is added as
        /// an SlQvAssetsByUser, which compiles only because the business type is assignable to the
        /// service type. An empty collection gives an empty list, never null.
        /// </summary>
        internal static IEnumerable<SlQvAssetsByUser> FillList(QvAssetsByUserCollection instances)
        {
            List<SlQvAssetsByUser> result = new List<SlQvAssetsByUser>();

            foreach (QvAssetsByUser instance in instances)
            {
                result.Add(instance);
            }

            return result;
        }

        #endregion
    }
}
