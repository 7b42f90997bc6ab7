/*
 * Gives service-layer callers delivery-location results from the business-layer
 * QvDeliveryLocationCollection. A call creates a new collection, and SetLoadParameters copies
 * OrderBy, OrderDirection, PageNumber and RowsPerPage onto it from the descriptor. Load, NextPage
 * or PreviousPage then queries once. The descriptor's RowCount is updated from the collection
 * afterward, and so is its PageNumber for the page moves and GetAsDataTable. Output is a list of
 * SlQvDeliveryLocation, a DataTable, or null on failure.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvDeliveryLocationCollection
    {
        /// <summary>
        /// Converted to QvDeliveryLocationCollection.Filter by numeric value, not by name:
        /// ByUserCreated is 2 here and selects whichever member holds 2 there. A new member must be
        /// added at the same position in both enums.
        /// </summary>
        public enum Filter { 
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
            ByUserSearchParameters
        };

        /// <summary>
        /// Nothing in this class reads these strings; descriptor.OrderBy reaches the collection
        /// exactly as given. Their spelling and mixed casing must therefore be kept as they are.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_ADDRESS = "address";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_PHONE = "phone";
        public const string ORDER_BY_TYPE = "type";
        public const string ORDER_BY_MANAGING_DEPARTMENT_NAME = "ManagingDepartmentName";

        public static IEnumerable<SlQvDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvDeliveryLocationCollection deliveryLocations = new QvDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            bool success = deliveryLocations.Load();

            // Failure yields RowCount 0 and a null result rather than an empty list, so callers
            // must check for null before enumerating.
            descriptor.RowCount = success ? deliveryLocations.RowCount : 0;

            if (success)
            {
                return FillList(deliveryLocations);
            }

            return null;
        }

        public static IEnumerable<SlQvDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and args go to the constructor before SetLoadParameters runs; the args
            // are not validated here, so their count and types must match what the chosen filter
            // expects.
            QvDeliveryLocationCollection deliveryLocations = new QvDeliveryLocationCollection((QvDeliveryLocationCollection.Filter)filter, args);

            SetLoadParameters(descriptor, deliveryLocations);

            bool success = deliveryLocations.Load();

            descriptor.RowCount = success ? deliveryLocations.RowCount : 0;

            if (success)
            {
                return FillList(deliveryLocations);
            }

            return null;
        }

        public static IEnumerable<SlQvDeliveryLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvDeliveryLocationCollection deliveryLocations = new QvDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            // Whatever page the collection reports after the move is written back onto the
            // descriptor, so a second call with the same descriptor continues from there.
            bool success = deliveryLocations.NextPage(true);

            descriptor.RowCount = success ? deliveryLocations.RowCount : 0;
            descriptor.PageNumber = deliveryLocations.PageNumber;

            if (success)
            {
                return FillList(deliveryLocations);
            }

            return null;
        }

        public static IEnumerable<SlQvDeliveryLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvDeliveryLocationCollection deliveryLocations = new QvDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            // Same descriptor round trip as NextPage in the backward direction; PageNumber is
            // copied back even when the move fails.
            bool success = deliveryLocations.PreviousPage(true);

            descriptor.RowCount = success ? deliveryLocations.RowCount : 0;
            descriptor.PageNumber = deliveryLocations.PageNumber;

            if (success)
            {
                return FillList(deliveryLocations);
            }

            return null;
        }

        /// <summary>
        /// Skips FillList and returns the collection's ConvertToDataTable result; row count and
        /// page number reach the descriptor as in the page methods.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvDeliveryLocationCollection deliveryLocations = new QvDeliveryLocationCollection();

            SetLoadParameters(descriptor, deliveryLocations);

            bool success = deliveryLocations.Load();

            descriptor.RowCount = success ? deliveryLocations.RowCount : 0;
            descriptor.PageNumber = deliveryLocations.PageNumber;

            if (success)
            {
                return deliveryLocations.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// clear chooses between replace and append. When it is true, existing items are removed
        /// before deliveryLocations are added in enumeration order; when it is false they follow
        /// the existing items. Duplicates are not filtered here.
        /// </summary>
        internal static void AddDeliveryLocation(QvDeliveryLocationCollection deliveryLocationCollection, IEnumerable<SlQvDeliveryLocation> deliveryLocations, bool clear)
        {
            if (deliveryLocationCollection == null)
            {
                deliveryLocationCollection = new QvDeliveryLocationCollection();
            }

            if (clear)
            {
                deliveryLocationCollection.Clear();
            }

            foreach (SlQvDeliveryLocation deliveryLocation in deliveryLocations)
            {
                deliveryLocationCollection.Add(deliveryLocation);
            }
        }

        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvDeliveryLocationCollection deliveryLocations)
        {
            deliveryLocations.OrderBy = descriptor.OrderBy;
            deliveryLocations.OrderDirection = descriptor.OrderDirection;
            deliveryLocations.PageNumber = descriptor.PageNumber;
            deliveryLocations.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Enumerates the loaded collection once into a new List, converting each
        /// QvDeliveryLocation implicitly to SlQvDeliveryLocation; an empty list comes back when the
        /// load succeeded with no rows.
        /// </summary>
        internal static IEnumerable<SlQvDeliveryLocation> FillList(QvDeliveryLocationCollection deliveryLocations)
        {
            List<SlQvDeliveryLocation> records = new List<SlQvDeliveryLocation>();

            foreach (QvDeliveryLocation deliveryLocation in deliveryLocations)
            {
                records.Add(deliveryLocation);
            }

            return records;
        }
    }
}
