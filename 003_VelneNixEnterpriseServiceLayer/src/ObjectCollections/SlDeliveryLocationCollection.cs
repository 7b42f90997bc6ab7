/*
 * Bridges service-layer callers to the business-layer delivery location collection. Each public
 * method builds a fresh business collection and copies the descriptor's sorting and paging
 * settings into it through SetLoadParameters. It then runs one load or page move and writes the
 * row count back onto the descriptor, plus the page number for paging and table export. Since no
 * collection outlives a call, the descriptor is the only state carried between calls. Results come
 * back as service-layer objects via FillList, or as a DataTable, and null whenever loading fails.
 */
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using BlDeliveryLocation = VelneNix.Enterprise.BusinessLayer.Objects.DeliveryLocation;
using BlDeliveryLocationCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.DeliveryLocationCollection;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlDeliveryLocationCollection
    {
        #region Public Constants

        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_ADDRESS = "address";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_PHONE = "phone";
        public const string ORDER_BY_TYPE = "type";
        public const string ORDER_BY_MANAGING_DEPARTMENT_NAME = "ManagingDepartmentName";
        public const string COMPANY_ID = "CompanyId";
        public const string ORDER_BY_COMPANY_NAME = "Company_Name";

        #endregion Public Constants

        #region Public Enums

        /// <summary>
        /// The filtered Load overload casts members to the business-layer Filter by numeric value,
        /// so their order must match that enum exactly; inserting a new member after All here, for
        /// example, would shift every later member onto a different business filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByUserCreated,
            ByOrderSearchParameters,
            BySearchParameters,
            ByDepartmentSearchParameters,
            ByDepartmentSupplySearchParameters,
            ByAutocompleteTerm,
            ByAssetAssignmentSearchParameters,
            ByFleetSearchParameters,
            ByFleetAssignmentSearchParameters,
            ForPermissions,
            ByUserSearchParameters,
            GetByInvoiceWithSpecPermission,
            ByDepartmentStoreSearchParameters,
            ByUserRequestedByForRequestedFromLocation,
            ByUserRequestedByForReturnedToLocation,
            ByUserRequestedByForReturnToLocation,
            IntegrationNotExisting
        }

        #endregion Public Enums

        #region Public Methods

        /// <summary>
        /// Uses the business collection's default constructor, so no filter applies; PageNumber is
        /// sent but not written back, leaving the descriptor on the page it asked for.
        /// </summary>
        public static IEnumerable<SlDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            BlDeliveryLocationCollection deliveryLocations = new BlDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            bool loaded = deliveryLocations.Load();

            // On failure the row count is reset to 0 and the method returns null rather than an
            // empty sequence, so callers must check for null.
            descriptor.RowCount = loaded ? deliveryLocations.RowCount : 0;

            return loaded ? FillList(deliveryLocations) : null;
        }

        /// <summary>
        /// args are handed unchanged to the business collection with the converted filter; their
        /// number and types depend on the chosen filter and are not checked here.
        /// </summary>
        public static IEnumerable<SlDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BlDeliveryLocationCollection deliveryLocations = new BlDeliveryLocationCollection((BlDeliveryLocationCollection.Filter)filter, args);

            SetLoadParameters(descriptor, deliveryLocations);

            bool loaded = deliveryLocations.Load();

            descriptor.RowCount = loaded ? deliveryLocations.RowCount : 0;

            return loaded ? FillList(deliveryLocations) : null;
        }

        /// <summary>
        /// Moves on from descriptor.PageNumber: a descriptor on page 3 with 20 rows per page is
        /// what the business collection starts from, and the resulting page is copied back so the
        /// next call continues from it.
        /// </summary>
        public static IEnumerable<SlDeliveryLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BlDeliveryLocationCollection deliveryLocations = new BlDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            bool loaded = deliveryLocations.NextPage(true);

            descriptor.RowCount = loaded ? deliveryLocations.RowCount : 0;
            // Copied even when the move fails, unlike RowCount, so the descriptor reflects
            // whatever page the collection ends on.
            descriptor.PageNumber = deliveryLocations.PageNumber;

            return loaded ? FillList(deliveryLocations) : null;
        }

        public static IEnumerable<SlDeliveryLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BlDeliveryLocationCollection deliveryLocations = new BlDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            bool loaded = deliveryLocations.PreviousPage(true);

            descriptor.RowCount = loaded ? deliveryLocations.RowCount : 0;
            descriptor.PageNumber = deliveryLocations.PageNumber;

            return loaded ? FillList(deliveryLocations) : null;
        }

        /// <summary>
        /// Uses the unfiltered collection and converts the loaded rows with ConvertToDataTable
        /// instead of mapping them to service-layer objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BlDeliveryLocationCollection deliveryLocations = new BlDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            bool loaded = deliveryLocations.Load();

            descriptor.RowCount = loaded ? deliveryLocations.RowCount : 0;
            descriptor.PageNumber = deliveryLocations.PageNumber;

            return loaded ? deliveryLocations.ConvertToDataTable() : null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// All four settings must be copied before Load, NextPage or PreviousPage runs, because
        /// each public method starts from a new collection that knows nothing of earlier calls.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlDeliveryLocationCollection deliveryLocations)
        {
            deliveryLocations.OrderBy = descriptor.OrderBy;
            deliveryLocations.OrderDirection = descriptor.OrderDirection;
            deliveryLocations.PageNumber = descriptor.PageNumber;
            deliveryLocations.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Adding each business-layer object to a List of SlDeliveryLocation relies on it being
        /// implicitly convertible to the service-layer type; the new list holds one entry per
        /// enumerated object, in enumeration order.
        /// </summary>
        internal static IEnumerable<SlDeliveryLocation> FillList(BlDeliveryLocationCollection deliveryLocations)
        {
            List<SlDeliveryLocation> list = new List<SlDeliveryLocation>();

            foreach (BlDeliveryLocation deliveryLocation in deliveryLocations)
                list.Add(deliveryLocation);

            return list;
        }

        #endregion Private Methods
    }
}
