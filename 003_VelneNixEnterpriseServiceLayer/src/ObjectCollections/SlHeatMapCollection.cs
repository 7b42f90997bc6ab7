/*
 * Exposes heat map records to the service layer on top of the business-layer HeatMapCollection.
 * Every public method makes a new business collection and applies the descriptor's ordering and
 * paging through SetLoadParameters. It then performs one load or page move and reports RowCount,
 * and PageNumber for paging and table calls, back through the descriptor. Results are a fresh list
 * or a DataTable, or null with RowCount 0 when loading fails.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.ObjectCollections;
    using Shared.ServiceLayer.Descriptors;

    #endregion

    public static class SlHeatMapCollection
    {
        #region Constant Fields

        /// <summary>
        /// Sort key for a descriptor's OrderBy, passed to the business collection unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";

        #endregion

        #region Enumerations

        /// <summary>
        /// Mapped to the business-layer filter by numeric value: ByUrlAndTime, value 2, becomes the
        /// business filter with value 2, so the two enums must list their members in the same
        /// order.
        /// </summary>
        public enum Filter
        {
            All,
            ByUrl,
            ByUrlAndTime
        }

        #endregion

        #region Public Methods

        public static IEnumerable<Objects.SlHeatMap> Load(SlObjectCollectionDescriptor descriptor)
        {
            var heatMaps = new HeatMapCollection();

            SetLoadParameters(descriptor, heatMaps);

            var loaded = heatMaps.Load();

            descriptor.RowCount = loaded ? heatMaps.RowCount : 0;

            return loaded ? FillList(heatMaps) : null;
        }

        public static IEnumerable<Objects.SlHeatMap> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var heatMaps = new HeatMapCollection((HeatMapCollection.Filter)filter, args);

            SetLoadParameters(descriptor, heatMaps);

            var loaded = heatMaps.Load();

            descriptor.RowCount = loaded ? heatMaps.RowCount : 0;

            return loaded ? FillList(heatMaps) : null;
        }

        /// <summary>
        /// Built without a filter, so only ordering and paging apply. The business collection's
        /// PageNumber is written back even when the move fails.
        /// </summary>
        public static IEnumerable<Objects.SlHeatMap> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var heatMaps = new HeatMapCollection();

            SetLoadParameters(descriptor, heatMaps);

            var loaded = heatMaps.NextPage(true);

            descriptor.RowCount = loaded ? heatMaps.RowCount : 0;
            descriptor.PageNumber = heatMaps.PageNumber;

            return loaded ? FillList(heatMaps) : null;
        }

        public static IEnumerable<Objects.SlHeatMap> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var heatMaps = new HeatMapCollection();

            SetLoadParameters(descriptor, heatMaps);

            var loaded = heatMaps.PreviousPage(true);

            descriptor.RowCount = loaded ? heatMaps.RowCount : 0;
            descriptor.PageNumber = heatMaps.PageNumber;

            return loaded ? FillList(heatMaps) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var heatMaps = new HeatMapCollection();

            SetLoadParameters(descriptor, heatMaps);

            // Loads the page chosen by the descriptor's PageNumber. RowCount and PageNumber are
            // written back before the table is built.
            var loaded = heatMaps.Load();

            descriptor.RowCount = loaded ? heatMaps.RowCount : 0;
            descriptor.PageNumber = heatMaps.PageNumber;

            return loaded ? heatMaps.ConvertToDataTable() : null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies ordering and paging from the descriptor; the load call must come after this for
        /// those values to take effect.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, HeatMapCollection heatMaps)
        {
            heatMaps.OrderBy = descriptor.OrderBy;
            heatMaps.OrderDirection = descriptor.OrderDirection;
            heatMaps.PageNumber = descriptor.PageNumber;
            heatMaps.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new List from the loaded items; later changes to it do not touch the business
        /// collection.
        /// </summary>
        internal static IEnumerable<Objects.SlHeatMap> FillList(HeatMapCollection heatMaps)
        {
            var heatMapList = new List<Objects.SlHeatMap>();

            foreach (var heatMap in heatMaps)
            {
                heatMapList.Add(heatMap);
            }

            return heatMapList;
        }

        #endregion
    }
}
