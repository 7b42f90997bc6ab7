using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Contains methods to load IntegrationHistorys from database to a list of SlIntegrationHistory.
    /// </summary>
    public static class SlIntegrationHistoryCollection
    {
        /// <summary>
        /// These strings are field names handed unchanged to the database collection as OrderBy, so
        /// they must match its sortable columns, including case.
        /// </summary>
        public const string ORDER_BY_DATE = "createdOn";
        public const string ORDER_BY_NAME = "createdByName";
        public const string ORDER_BY_ENTITY = "Object";
        public const string ORDER_BY_MESSAGE = "Message";

        #region Public Methods

        /// <summary>
        /// Loads all IntegrationHistorys from database to a list of SlIntegrationHistory objects.
        /// </summary>
        /// <returns>A list of SlIntegrationHistory objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        public static IEnumerable<SlIntegrationHistory> Load(SlObjectCollectionDescriptor descriptor)
        {
            var integrationHistoryList = new IntegrationHistoryCollection();

            // This must come before Load, since the query reads sort and paging values from the
            // collection.
            SetLoadParameters(descriptor, integrationHistoryList);

            var wereObjectsFound = integrationHistoryList.Load();
            // RowCount drops to 0 when nothing is found, so counts from earlier calls on the same
            // descriptor are cleared.
            descriptor.RowCount = wereObjectsFound ? integrationHistoryList.RowCount : 0;

            // The result is null, not an empty list, when no rows match.
            return wereObjectsFound ? FillList(integrationHistoryList) : null;
        }

        /// <summary>
        /// Filter IntegrationHistorys from database to a list of SlIntegrationHistory objects.
        /// </summary>
        /// <returns>A list of SlIntegrationHistory objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <param name="filter">Filter used to load objects of collection.</param>
        /// <param name="args">Arguments to use on filter.</param>
        public static IEnumerable<SlIntegrationHistory> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // args are passed as given. For BySearchParameters they must match what the database
            // collection reads for that filter.
            var integrationHistoryList = new IntegrationHistoryCollection((IntegrationHistoryCollection.Filter)filter, args);

            SetLoadParameters(descriptor, integrationHistoryList);

            var wereObjectsFound = integrationHistoryList.Load();
            // Load leaves the descriptor's PageNumber as the caller set it.
            descriptor.RowCount = wereObjectsFound ? integrationHistoryList.RowCount : 0;

            return wereObjectsFound ? FillList(integrationHistoryList) : null;
        }

        /// <summary>
        /// Gets the next page of SlIntegrationHistory objects.
        /// </summary>
        /// <returns>A list of objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        public static IEnumerable<SlIntegrationHistory> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var integrationHistoryList = new IntegrationHistoryCollection();

            SetLoadParameters(descriptor, integrationHistoryList);

            // The move starts from the descriptor's PageNumber, so the descriptor has to carry the
            // current page in.
            var wereObjectsFound = integrationHistoryList.NextPage(true);
            descriptor.RowCount = wereObjectsFound ? integrationHistoryList.RowCount : 0;
            // The resulting page is stored even when nothing is found, keeping the descriptor in
            // step with the collection.
            descriptor.PageNumber = integrationHistoryList.PageNumber;

            return wereObjectsFound ? FillList(integrationHistoryList) : null;
        }

        /// <summary>
        /// Gets the previous page of SlIntegrationHistory objects.
        /// </summary>
        /// <returns>A list of objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        public static IEnumerable<SlIntegrationHistory> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var integrationHistoryList = new IntegrationHistoryCollection();

            SetLoadParameters(descriptor, integrationHistoryList);

            var wereObjectsFound = integrationHistoryList.PreviousPage(true);
            descriptor.RowCount = wereObjectsFound ? integrationHistoryList.RowCount : 0;
            // As in NextPage, writing the page back lets repeated calls keep moving backwards with
            // one descriptor.
            descriptor.PageNumber = integrationHistoryList.PageNumber;

            return wereObjectsFound ? FillList(integrationHistoryList) : null;
        }

        /// <summary>
        /// Loads all IntegrationHistory found on database to a Data Table.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <returns>A data table with loaded data.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var integrationHistoryList = new IntegrationHistoryCollection();

            SetLoadParameters(descriptor, integrationHistoryList);

            var wereObjectsFound = integrationHistoryList.Load();
            descriptor.RowCount = wereObjectsFound ? integrationHistoryList.RowCount : 0;
            // Unlike Load, this reports the page actually loaded back to the descriptor.
            descriptor.PageNumber = integrationHistoryList.PageNumber;

            // The columns come from the storage collection. The result is null when no rows were
            // found.
            return wereObjectsFound ? integrationHistoryList.ConvertToDataTable() : null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds objects of SlIntegrationHistory to a data base calss of type IntegrationHistoryCollection.
        /// </summary>
        /// <param name="IntegrationHistoryCollection">An instance of database class.</param>
        /// <param name="IntegrationHistorys">List of objects of service class.</param>
        /// <param name="clear">Controls if list is to be cleared prior to adding new items.</param>
        internal static void AddIntegrationHistorys(IntegrationHistoryCollection IntegrationHistoryCollection, IEnumerable<SlIntegrationHistory> IntegrationHistorys, bool clear)
        {
            // A null argument is replaced only locally, so the caller's reference is unchanged and
            // the added items are not returned.
            if (IntegrationHistoryCollection == null) IntegrationHistoryCollection = new IntegrationHistoryCollection();

            // With clear false, existing entries stay and the new ones are appended without a
            // duplicate check.
            if (clear) IntegrationHistoryCollection.Clear();

            // A null IntegrationHistorys sequence throws here.
            foreach (var m in IntegrationHistorys)
            {
                IntegrationHistoryCollection.Add(m);
            }
        }

        /// <summary>
        /// Sets collection load parameters.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <param name="IntegrationHistorys">IntegrationHistoryList of database collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, IntegrationHistoryCollection IntegrationHistorys)
        {
            IntegrationHistorys.OrderBy = descriptor.OrderBy;
            IntegrationHistorys.OrderDirection = descriptor.OrderDirection;
            IntegrationHistorys.PageNumber = descriptor.PageNumber;
            IntegrationHistorys.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fill a list of SlIntegrationHistory object with data.
        /// </summary>
        /// <param name="IntegrationHistorys">List of loaded data.</param>
        /// <returns>A list of SlIntegrationHistory objects filled with data.</returns>
        internal static IEnumerable<SlIntegrationHistory> FillList(IntegrationHistoryCollection IntegrationHistorys)
        {
            var IntegrationHistorysList = new List<SlIntegrationHistory>();

            // There is no null guard. This is only reached with a collection whose Load or paging
            // call succeeded.
            foreach (var m in IntegrationHistorys)
            {
                // This relies on a conversion from the stored entry to SlIntegrationHistory. The
                // database order, and with it the chosen sort, is kept.
                IntegrationHistorysList.Add(m);
            }

            return IntegrationHistorysList;
        }

        #endregion

        /// <summary>
        /// Passed to the database collection constructor, which picks the query for each value.
        /// BySearchParameters takes its values from args.
        /// </summary>
        public enum Filter
        {
            All,
            BySearchParameters
        }
    }
}
