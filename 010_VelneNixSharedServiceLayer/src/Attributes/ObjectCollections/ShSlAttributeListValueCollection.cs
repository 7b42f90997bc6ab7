/*
 * Gives service-layer callers paged access to attribute list values by driving the business-layer
 * ShAttributeListValueCollection. Every call creates a new collection, copies order and paging
 * from the descriptor through SetLoadParameters, performs a single load, next-page or
 * previous-page step, then reports RowCount back on the descriptor. The paging and DataTable calls
 * also return PageNumber, so the descriptor carries position from one call to the next. Results
 * are copied into a list by FillList, or returned as a DataTable, and null signals a failed load.
 */
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Attributes.ObjectCollections
{
    public static class ShSlAttributeListValueCollection
    {
        /// <summary>
        /// Converted to the business-layer Filter by numeric value, so member order here must match
        /// that enum exactly.
        /// </summary>
        public enum Filter
        {
            All,
            ByContainerType,
            ByAttributeDefinition
        }

        /// <summary>
        /// With no filter all list values are read for the requested page. RowCount is reset to 0
        /// and null returned when loading fails.
        /// </summary>
        public static IEnumerable<ShSlAttributeListValue> Load(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeListValueCollection ShAttributeListValueCollection = new ShAttributeListValueCollection();
            SetLoadParameters(descriptor, ShAttributeListValueCollection);

            bool loaded = ShAttributeListValueCollection.Load();

            descriptor.RowCount = loaded ? ShAttributeListValueCollection.RowCount : 0;
            return loaded ? FillList(ShAttributeListValueCollection) : null;
        }

        /// <summary>
        /// Filter arguments pass straight through; their count and meaning depend on the filter and
        /// are checked only by the business collection.
        /// </summary>
        public static IEnumerable<ShSlAttributeListValue> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ShAttributeListValueCollection ShAttributeListValueCollection = new ShAttributeListValueCollection((ShAttributeListValueCollection.Filter)filter, args);
            SetLoadParameters(descriptor, ShAttributeListValueCollection);

            bool loaded = ShAttributeListValueCollection.Load();

            descriptor.RowCount = loaded ? ShAttributeListValueCollection.RowCount : 0;
            return loaded ? FillList(ShAttributeListValueCollection) : null;
        }

        /// <summary>
        /// Because each call starts a new collection, the page moved from is whatever
        /// descriptor.PageNumber held; the resulting page number is stored back whether or not the
        /// step loaded rows.
        /// </summary>
        public static IEnumerable<ShSlAttributeListValue> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeListValueCollection collection = new ShAttributeListValueCollection();
            SetLoadParameters(descriptor, collection);

            bool loaded = collection.NextPage(true);

            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return loaded ? FillList(collection) : null;
        }

        public static IEnumerable<ShSlAttributeListValue> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeListValueCollection collection = new ShAttributeListValueCollection();
            SetLoadParameters(descriptor, collection);

            bool loaded = collection.PreviousPage(true);

            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return loaded ? FillList(collection) : null;
        }

        /// <summary>
        /// Same load as the unfiltered Load, with rows returned as a DataTable and PageNumber also
        /// reported.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeListValueCollection shAttributeListValueCollection = new ShAttributeListValueCollection();
            SetLoadParameters(descriptor, shAttributeListValueCollection);

            bool loaded = shAttributeListValueCollection.Load();

            descriptor.RowCount = loaded ? shAttributeListValueCollection.RowCount : 0;
            descriptor.PageNumber = shAttributeListValueCollection.PageNumber;
            return loaded ? shAttributeListValueCollection.ConvertToDataTable() : null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShAttributeListValueCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Relies on ShAttributeListValue being assignable to ShSlAttributeListValue. A loaded page
        /// with no rows gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<ShSlAttributeListValue> FillList(ShAttributeListValueCollection collection)
        {
            List<ShSlAttributeListValue> list = new List<ShSlAttributeListValue>();

            foreach (ShAttributeListValue shAttributeListValue in collection)
            {
                list.Add(shAttributeListValue);
            }
            return list;
        }
    }
}
