using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Objects;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// This class gets objects from a collection of ShSlJobExecutionHistory
    /// </summary>
    public class ShSlJobExecutionHistoryCollection
    {
        public enum Filter
        {
            All = 0,
            ByJobDefinition
        }
        public const string ORDER_BY_START_DATE = "startDate";
        public const string ORDER_BY_END_DATE = "endDate";
        public const string ORDER_BY_RESULT = "result";
        public const string ORDER_BY_VALUE = "value";
        /// <summary>
        /// This method gets all system jobExecutionHistorys
        /// </summary>
        /// <param name="descriptor">the parameter for caching, ordering and paging</param>
        /// <returns>a collection of jobExecutionHistorys</returns>
        public static IEnumerable<ShSlJobExecutionHistory> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A new collection is made per call; state between calls lives only in the descriptor.
            var jobExecutionHistorys = new ShJobExecutionHistoryCollection();
            // This must run before Load so that ordering by the constants above, caching and
            // paging are applied.
            Base.Utils.SetLoadParameters(descriptor, jobExecutionHistorys);
            // If Load fails, the method returns null, not an empty list.
            if (jobExecutionHistorys.Load())
            {
                // PageNumber is left unchanged by this overload.
                descriptor.RowCount = jobExecutionHistorys.RowCount;
                return FillList(jobExecutionHistorys);
            }
            // RowCount is cleared so no count from an earlier call remains.
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the system jobExecutionHistorys matching a filter
        /// </summary>
        /// <param name="descriptor">the parameter for caching, ordering and paging</param>
        /// <param name="filter">the filter to apply</param>
        /// <param name="args">the filter arguments</param>
        /// <returns>a collection of jobExecutionHistorys</returns>
        public static IEnumerable<ShSlJobExecutionHistory> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // With ByJobDefinition, the args tell the collection which job definition to match;
            // the collection reads them.
            var jobExecutionHistorys = new ShJobExecutionHistoryCollection((ShJobExecutionHistoryCollection.Filter)filter, args);
            Base.Utils.SetLoadParameters(descriptor, jobExecutionHistorys);
            // The filtered load also follows the paging and ordering set from the descriptor.
            if (jobExecutionHistorys.Load())
            {
                descriptor.RowCount = jobExecutionHistorys.RowCount;
                return FillList(jobExecutionHistorys);
            }
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the next page of jobExecutionHistorys
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShSlJobExecutionHistory objects</returns>
        public static IEnumerable<ShSlJobExecutionHistory> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Paging does not keep a filter, since the collection is built without one.
            var jobExecutionHistorys = new ShJobExecutionHistoryCollection();
            Base.Utils.SetLoadParameters(descriptor, jobExecutionHistorys);
            // The current page comes from the descriptor, so the same descriptor must be reused
            // across calls.
            if (jobExecutionHistorys.NextPage(true))
            {
                descriptor.RowCount = jobExecutionHistorys.RowCount;
                descriptor.PageNumber = jobExecutionHistorys.PageNumber;
                return FillList(jobExecutionHistorys);
            }
            descriptor.RowCount = 0;
            // PageNumber is reported on failure too, so the caller learns where paging stopped.
            descriptor.PageNumber = jobExecutionHistorys.PageNumber;
            return null;
        }
        /// <summary>
        /// This method gets the previous page of jobExecutionHistorys
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShSlJobExecutionHistory objects</returns>
        public static IEnumerable<ShSlJobExecutionHistory> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var jobExecutionHistorys = new ShJobExecutionHistoryCollection();
            Base.Utils.SetLoadParameters(descriptor, jobExecutionHistorys);
            // If there is no earlier page, the method returns null and RowCount is set to zero.
            if (jobExecutionHistorys.PreviousPage(true))
            {
                descriptor.RowCount = jobExecutionHistorys.RowCount;
                descriptor.PageNumber = jobExecutionHistorys.PageNumber;
                return FillList(jobExecutionHistorys);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = jobExecutionHistorys.PageNumber;
            return null;
        }

        /// <summary>
        /// This method gets all jobExecutionHistorys as a DataTable
        /// </summary>
        /// <param name="descriptor">definition of how the data should be retrieved from the database</param>
        /// <returns>a DataTable with the jobExecutionHistorys, or null</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var jobExecutionHistorys = new ShJobExecutionHistoryCollection();
            Base.Utils.SetLoadParameters(descriptor, jobExecutionHistorys);
            // This returns a table rather than objects, and it also writes back PageNumber.
            if (jobExecutionHistorys.Load())
            {
                descriptor.RowCount = jobExecutionHistorys.RowCount;
                descriptor.PageNumber = jobExecutionHistorys.PageNumber;
                return jobExecutionHistorys.ConvertToDataTable();
            }
            descriptor.RowCount = 0;
            descriptor.PageNumber = jobExecutionHistorys.PageNumber;
            return null;
        }

        /// <summary>
        /// The items are copied into a new list owned by the caller; the names are kept as they
        /// stand.
        /// </summary>
        internal static IEnumerable<ShSlJobExecutionHistory> FillList(ShJobExecutionHistoryCollection applicationVersions)
        {
            var versions = new List<ShSlJobExecutionHistory>();
            foreach (var version in applicationVersions)
            {
                versions.Add(version);
            }
            return versions;
        }
    }
}
