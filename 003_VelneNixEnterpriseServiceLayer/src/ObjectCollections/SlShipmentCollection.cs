using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.WebCommon.Enums;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Static loading and paging helpers for shipments. Null is returned whenever the business load
    /// reports failure.
    /// </summary>
    public static class SlShipmentCollection
    {
        public enum Filter
        {
            All,
            ByShipmentNumber,
            ByStockRequisition,
            ByOrderSearchParameters
        }

        /// <summary>
        /// The lower-case keys and the nameof-based keys are separate sets; the nameof ones follow
        /// property renames on ShipmentNoSensitiveData.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_SHIPMENTTRACKNUMBER = "shipmenttracknumber";
        public const string ORDER_BY_SHIPMENTDATE = "shipmentdate";
        public const string ORDER_BY_SHIPMENTPROVIDER = "shipmentprovider";
        /// <summary>
        /// nameof keeps this key in step with the property name, so the query must expose a column
        /// of that name.
        /// </summary>
        public const string ORDER_BY_EDIT_REVISION_NUMBER = nameof(ShipmentNoSensitiveData.EditRevisionNumber);

        public const string ORDER_BY_SHIPMENT_TRACK_NUMBER =
            nameof(ShipmentNoSensitiveData.ShipmentTrackNumber);

        public const string ORDER_BY_SHIPMENT_DATE =
            nameof(ShipmentNoSensitiveData.ShipmentDate);

        public const string ORDER_BY_REQUESTOR_FULL_NAME =
            nameof(ShipmentNoSensitiveData.RequestorFullName);

        public const string ORDER_BY_SHIPMENT_PROVIDER =
            nameof(ShipmentNoSensitiveData.ShipmentProvider);

        /// <summary>
        /// Computed at type load from the localized Shipment.Status names, so sorting follows the
        /// shown text; being static rather than const, it can be reassigned.
        /// </summary>
        public static string ORDER_BY_SHIPMENT_STATUS =
            OrderByEnum
           .GetOrderByLocalizedEnumValuesSQLQuery<Enterprise.BusinessLayer.Objects.Shipment.Status>(
                "[ShipmentStatus]");

        public static IEnumerable<SlShipment> Load
            (SlObjectCollectionDescriptor descriptor)
        {
            ShipmentCollection items = new ShipmentCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;

            if (loaded) return FillList(items);
            return null;
        }

        public static IEnumerable<SlShipment> Load
            (SlObjectCollectionDescriptor descriptor, Filter filter,
             params object[] args)
        {
            ShipmentCollection items = new ShipmentCollection((ShipmentCollection.Filter)filter, args);
            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;

            if (loaded) return FillList(items);
            return null;
        }

        public static IEnumerable<SlShipment> NextPage
            (SlObjectCollectionDescriptor descriptor)
        {
            ShipmentCollection items = new ShipmentCollection();
            SetLoadParameters(descriptor, items);

            // The descriptor takes the page number the collection ends on, even when nothing
            // loads.
            bool loaded = items.NextPage(true);

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (loaded) return FillList(items);
            return null;
        }

        public static IEnumerable<SlShipment> PreviousPage
            (SlObjectCollectionDescriptor descriptor)
        {
            ShipmentCollection items = new ShipmentCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.PreviousPage(true);

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (loaded) return FillList(items);
            return null;
        }

        /// <summary>
        /// Unlike the works order versions, this loads the descriptor's own page through Load, and
        /// still copies PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ShipmentCollection items = new ShipmentCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (loaded) return items.ConvertToDataTable();
            return null;
        }

        /// <summary>
        /// Public, unlike the other AddItems helpers. A null itemsCollection is replaced only
        /// locally, so the caller never sees the items.
        /// </summary>
        public static void AddItems
            (ShipmentCollection itemsCollection,
             IEnumerable<SlShipment> items,
             bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new ShipmentCollection();
            }
            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var slItem in items)
            {
                itemsCollection.Add(slItem);
            }
        }

        /// <summary>
        /// Throws if the collection is null; each Shipment becomes an SlShipment through an
        /// implicit conversion.
        /// </summary>
        public static IEnumerable<SlShipment> FillList
            (ShipmentCollection collection)
        {
            List<SlShipment> returnItems = new List<SlShipment>();
            foreach (Enterprise.BusinessLayer.Objects.Shipment item in collection)
            {
                SlShipment slItem = item;
                returnItems.Add(slItem);
            }
            return returnItems;
        }

        /// <summary>
        /// Must run before any load, since the collection reads the sort and paging values when it
        /// queries.
        /// </summary>
        private static void SetLoadParameters
            (SlObjectCollectionDescriptor descriptor, 
             ShipmentCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
    }
}
