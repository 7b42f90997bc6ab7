using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Service to <see cref="LocationSectionCollection"/>.
    /// </summary>
    public static class SlLocationSectionCollection
    {
        #region Constants

        /// <summary>
        /// The order column of <see cref="DbObjectCollection{T}"/> is the name of Location.
        /// </summary>
        public const string ORDER_BY_NAME = "Name";

        /// <summary>
        /// The order column of <see cref="DbObjectCollection{T}"/> is the description of Location.
        /// </summary>
        public const string ORDER_BY_DESCRIPTION = "Description";

        #endregion

        #region Filter Enum

        /// <summary>
        /// Filter used into load methods.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Load all itens.
            /// </summary>
            All,
            /// <summary>
            /// Load itens by Location.
            /// Parameters: [0] = LocationId.
            /// </summary>
            ByLocation,
            /// <summary>
            /// Load itens by Location and Item.
            /// Parameters: [0] = LocationId, [1] = ItemId.
            /// </summary>
            ByLocationAndItem,
            /// <summary>
            /// Load itens by a parent Location Section.
            /// Parameters: [0] = parent LocationSectionId.
            /// </summary>
            ByParentLocationSection,
            /// <summary>
            /// Load itens by Location and Filled Section.
            /// Parameters: [0] = LocationId, [1] - bool showExternalItems.
            /// </summary>
            ByLocationAndFilled
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Load all itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlLocationSection"/>.</returns>
        public static IEnumerable<SlLocationSection> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A fresh collection is built on every call, so all state comes from the descriptor.
            // Nothing is kept between requests.
            LocationSectionCollection itens = new LocationSectionCollection();
            // Sorting and paging must be copied before Load runs, or the query uses the
            // collection's own defaults.
            SetLoadParameters(descriptor, itens);

            Boolean isLoaded = itens.Load();
            // RowCount is reset to 0 on failure so the descriptor never keeps a count from an
            // earlier request.
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;

            // Callers must check for null. A failed load returns null, not an empty list.
            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Load all itens using filter.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <param name="filter">Filter to load.</param>
        /// <param name="args">Parameters used in filter.</param>
        /// <returns>List of <see cref="SlLocationSection"/>.</returns>
        public static IEnumerable<SlLocationSection> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter decides how many entries args needs, as listed on the Filter enum. For
            // example, ByLocationAndItem reads args[0] as LocationId and args[1] as ItemId.
            LocationSectionCollection itens = new LocationSectionCollection((LocationSectionCollection.Filter)filter, args);
            // Sorting and paging are applied after the filter is set, so the filtered query is the
            // one that gets ordered and paged.
            SetLoadParameters(descriptor, itens);

            Boolean isLoaded = itens.Load();
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;

            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Load next page of itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlLocationSection"/>.</returns>
        public static IEnumerable<SlLocationSection> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            LocationSectionCollection itens = new LocationSectionCollection();
            SetLoadParameters(descriptor, itens);

            // Paging starts from the PageNumber copied from the descriptor, so the descriptor must
            // hold the current page before this call.
            Boolean isLoaded = itens.NextPage(true);
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // PageNumber is written back even when nothing loaded. The descriptor then follows
            // whatever page the collection moved to, and the next call continues from there.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Load previous page of itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlLocationSection"/>.</returns>
        public static IEnumerable<SlLocationSection> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            LocationSectionCollection itens = new LocationSectionCollection();
            SetLoadParameters(descriptor, itens);

            // Like NextPage, this moves from the descriptor's current page, so PageNumber must be
            // up to date before calling.
            Boolean isLoaded = itens.PreviousPage(true);
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // The page is copied back on success and failure alike, so repeated calls walk the
            // pages from the last position.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Conver list of itens in a <see cref="DataTable"/>.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>Itens <see cref="DataTable"/>.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            LocationSectionCollection itens = new LocationSectionCollection();
            SetLoadParameters(descriptor, itens);

            // This runs the unfiltered load with the descriptor's sorting and paging, so the table
            // holds one page of all sections.
            Boolean isLoaded = itens.Load();
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // Unlike Load, this writes PageNumber back, so the descriptor reflects the page the
            // table came from.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
                return itens.ConvertToDataTable();
            else
                return null;
        }

        /// <summary>
        /// Add itens.
        /// </summary>
        /// <param name="itemCollection">Itens.</param>
        /// <param name="items">Items to add into itens.</param>
        /// <param name="clear">Clear itens before add?</param>
        internal static void AddItems(LocationSectionCollection itemCollection, IEnumerable<SlLocationSection> items, Boolean clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new LocationSectionCollection();
            }

            // With clear false, the new items are appended after the existing ones and duplicates
            // are not checked.
            if (clear)
            {
                itemCollection.Clear();
            }

            // The items argument is enumerated directly. A null sequence throws here.
            foreach (SlLocationSection item in items)
            {
                // Each service item is added to the business collection through a conversion from
                // SlLocationSection to the collection's element type.
                itemCollection.Add(item);
            }
        }

        /// <summary>
        /// Transfer sort properties from desciptor to object.
        /// </summary>
        /// <param name="descriptor">Object descriptor.</param>
        /// <param name="collection">DbObject collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            LocationSectionCollection collection)
        {
            // These four values are the only ones copied. Filter and arguments are set through the
            // constructor instead.
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fill itens with entity properties.
        /// </summary>
        /// <param name="collection">Entity collection.</param>
        /// <returns>Service collection.</returns>
        internal static IEnumerable<SlLocationSection> FillList(LocationSectionCollection collection)
        {
            // A new list is built, so later changes to the returned sequence do not touch the
            // business collection.
            List<SlLocationSection> slCollection = new List<SlLocationSection>();

            // Each LocationSection converts to SlLocationSection as it is added, and the entity's
            // order is kept.
            foreach (LocationSection suppply in collection)
                slCollection.Add(suppply);

            return slCollection;
        }

        #endregion
    }
}
