/*
 * Exposes attribute definitions to service-layer callers by wrapping the business-layer
 * ShAttributeDefinitionCollection in static calls. Each public method builds a new collection,
 * copies sort and paging settings from the SlObjectCollectionDescriptor, runs one load or page
 * step and writes RowCount, and for paging and DataTable calls PageNumber, back onto the same
 * descriptor. The descriptor is therefore both input and output, and callers read the total and
 * the current page from it after the call. A failed load yields null rather than an empty result,
 * while a successful load that finds no rows yields an empty list.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Attributes.ObjectCollections
{
    public static class ShSlAttributeDefinitionCollection
    {
        /// <summary>
        /// The cast in the filtered Load converts by underlying numeric value, not by name, so
        /// these members must stay in the same order as the business-layer Filter; inserting one
        /// here shifts every later filter to a different query.
        /// </summary>
        public enum Filter
        {
            All,
            ByContainerTypeAndSubType,
            BySearchParameters,
            ByOrderNumberAndObject,
            ByName,
            SearchableByObject
        }

        /// <summary>
        /// Sort keys for descriptor.OrderBy; SetLoadParameters passes that string through
        /// unchanged, so the business collection receives exactly one of these.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_DATATYPE = "datatype";
        public const string ORDER_BY_VALUETYPE = "valuetype";
        public const string ORDER_BY_DESCRIPTIONE = "Description";
        public const string ORDER_BY_CONTAINER_TYPE = "ContainerType";
        public const string ORDER_BY_LOCALIZATION_KEY = "LocalizationKey";
        public const string ORDER_BY_INDEX = "[Index]";

        /// <summary>
        /// Combines two of the single keys: rows sort by container type first and by index within
        /// each container type.
        /// </summary>
        public const string ORDER_BY_DEFAULT = "ContainerType,[Index]";

        /// <summary>
        /// Unfiltered load of one page. On failure RowCount becomes 0 and null is returned, so
        /// callers must null-check before enumerating. PageNumber is not written back here, unlike
        /// the paging calls.
        /// </summary>
        public static IEnumerable<ShSlAttributeDefinition> Load(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeDefinitionCollection shAttributeDefinitionCollection = new ShAttributeDefinitionCollection();
            SetLoadParameters(descriptor, shAttributeDefinitionCollection);

            bool loaded = shAttributeDefinitionCollection.Load();

            descriptor.RowCount = loaded ? shAttributeDefinitionCollection.RowCount : 0;
            return loaded ? FillList(shAttributeDefinitionCollection) : null;
        }

        /// <summary>
        /// The args array goes unchanged to the business collection, which decides how many values
        /// the chosen filter needs and how to read them.
        /// </summary>
        public static IEnumerable<ShSlAttributeDefinition> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ShAttributeDefinitionCollection shAttributeDefinitionCollection = new ShAttributeDefinitionCollection((ShAttributeDefinitionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, shAttributeDefinitionCollection);

            bool loaded = shAttributeDefinitionCollection.Load();

            descriptor.RowCount = loaded ? shAttributeDefinitionCollection.RowCount : 0;
            return loaded ? FillList(shAttributeDefinitionCollection) : null;
        }

        /// <summary>
        /// A fresh collection is built on every call, so the current position comes only from
        /// descriptor.PageNumber. The page number the collection ends on is copied back even when
        /// the step fails, which keeps the descriptor in step for the next call.
        /// </summary>
        public static IEnumerable<ShSlAttributeDefinition> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeDefinitionCollection shAttributeDefinitionCollection = new ShAttributeDefinitionCollection();
            SetLoadParameters(descriptor, shAttributeDefinitionCollection);

            bool loaded = shAttributeDefinitionCollection.NextPage(true);

            descriptor.RowCount = loaded ? shAttributeDefinitionCollection.RowCount : 0;
            descriptor.PageNumber = shAttributeDefinitionCollection.PageNumber;
            return loaded ? FillList(shAttributeDefinitionCollection) : null;
        }

        public static IEnumerable<ShSlAttributeDefinition> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeDefinitionCollection shAttributeDefinitionCollection = new ShAttributeDefinitionCollection();
            SetLoadParameters(descriptor, shAttributeDefinitionCollection);

            bool loaded = shAttributeDefinitionCollection.PreviousPage(true);

            descriptor.RowCount = loaded ? shAttributeDefinitionCollection.RowCount : 0;
            descriptor.PageNumber = shAttributeDefinitionCollection.PageNumber;
            return loaded ? FillList(shAttributeDefinitionCollection) : null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns the business collection's DataTable
        /// form instead of service objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeDefinitionCollection shAttributeDefinitionCollection = new ShAttributeDefinitionCollection();
            SetLoadParameters(descriptor, shAttributeDefinitionCollection);

            bool loaded = shAttributeDefinitionCollection.Load();

            descriptor.RowCount = loaded ? shAttributeDefinitionCollection.RowCount : 0;
            descriptor.PageNumber = shAttributeDefinitionCollection.PageNumber;
            return loaded ? shAttributeDefinitionCollection.ConvertToDataTable():null;
        }
        /// <summary>
        /// Copies sort and paging settings one-to-one before each load call; nothing is checked or
        /// defaulted here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShAttributeDefinitionCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Adding each ShAttributeDefinition to a list of ShSlAttributeDefinition compiles only
        /// through inheritance or an implicit conversion between the two types. The list is fully
        /// built before return, so the business collection is not held open.
        /// </summary>
        internal static IEnumerable<ShSlAttributeDefinition> FillList(ShAttributeDefinitionCollection collection)
        {
            List<ShSlAttributeDefinition> list = new List<ShSlAttributeDefinition>();

            foreach (ShAttributeDefinition shAttributeDefinition in collection)
            {
                list.Add(shAttributeDefinition);
            }
            return list;
        }
    }
}
