using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Objects;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// This class gets objects from a collection of ShSlJobDefinition
    /// </summary>
    public class ShSlJobDefinitionCollection
    {
        public enum Filter
        {
            All = 0,
            AllByBatchEngine,
            BySearchParameters
        }
        public const string ORDER_BY_NAME = "name";
        /// <summary>
        /// This method gets all system jobDefinitions
        /// </summary>
        /// <param name="descriptor">the parameter for caching, ordering and paging</param>
        /// <returns>a collection of jobDefinitions</returns>
        public static IEnumerable<ShSlJobDefinition> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A new collection is built on every call; only the descriptor carries settings and
            // results between calls.
            var jobDefinitions = new ShJobDefinitionCollection();
            // This must run before Load, or the descriptor's caching, ordering and paging would
            // not apply.
            Base.Utils.SetLoadParameters(descriptor, jobDefinitions);
            // If Load fails, the method returns null, not an empty list.
            if (jobDefinitions.Load())
            {
                // PageNumber is not updated by this overload, only RowCount.
                descriptor.RowCount = jobDefinitions.RowCount;
                return FillList(jobDefinitions);
            }
            // RowCount is set to zero so an earlier count is never left in place after a failed
            // load.
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the system jobDefinitions matching a filter
        /// </summary>
        /// <param name="descriptor">the parameter for caching, ordering and paging</param>
        /// <param name="filter">the filter to apply</param>
        /// <param name="args">the filter arguments</param>
        /// <returns>a collection of jobDefinitions</returns>
        public static IEnumerable<ShSlJobDefinition> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // How args are read depends on the filter; with All they may be left empty.
            var jobDefinitions = new ShJobDefinitionCollection((ShJobDefinitionCollection.Filter)filter, args);
            Base.Utils.SetLoadParameters(descriptor, jobDefinitions);
            // The descriptor settings applied just above limit this filtered load too.
            if (jobDefinitions.Load())
            {
                descriptor.RowCount = jobDefinitions.RowCount;
                return FillList(jobDefinitions);
            }
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the next page of jobDefinitions
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShSlJobDefinition objects</returns>
        public static IEnumerable<ShSlJobDefinition> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Paging starts from the unfiltered collection, so pages do not follow a filter used
            // in Load.
            var jobDefinitions = new ShJobDefinitionCollection();
            Base.Utils.SetLoadParameters(descriptor, jobDefinitions);
            // The current position is read from the descriptor, so the same descriptor instance
            // must be passed from call to call.
            if (jobDefinitions.NextPage(true))
            {
                descriptor.RowCount = jobDefinitions.RowCount;
                descriptor.PageNumber = jobDefinitions.PageNumber;
                return FillList(jobDefinitions);
            }
            descriptor.RowCount = 0;
            // PageNumber is written back on failure as well, so the caller still knows the page
            // reached.
            descriptor.PageNumber = jobDefinitions.PageNumber;
            return null;
        }
        /// <summary>
        /// This method gets the previous page of jobDefinitions
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShSlJobDefinition objects</returns>
        public static IEnumerable<ShSlJobDefinition> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var jobDefinitions = new ShJobDefinitionCollection();
            Base.Utils.SetLoadParameters(descriptor, jobDefinitions);
            // If there is no earlier page, the method returns null and RowCount becomes zero.
            if (jobDefinitions.PreviousPage(true))
            {
                descriptor.RowCount = jobDefinitions.RowCount;
                descriptor.PageNumber = jobDefinitions.PageNumber;
                return FillList(jobDefinitions);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = jobDefinitions.PageNumber;
            return null;
        }

        /// <summary>
        /// This method gets all jobDefinitions as a DataTable
        /// </summary>
        /// <param name="descriptor">definition of how the data should be retrieved from the database</param>
        /// <returns>a DataTable with the jobDefinitions, or null</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var jobDefinitions = new ShJobDefinitionCollection();
            Base.Utils.SetLoadParameters(descriptor, jobDefinitions);
            // Both RowCount and PageNumber are reported here, unlike in Load.
            if (jobDefinitions.Load())
            {
                descriptor.RowCount = jobDefinitions.RowCount;
                descriptor.PageNumber = jobDefinitions.PageNumber;
                return jobDefinitions.ConvertToDataTable();
            }
            descriptor.RowCount = 0;
            descriptor.PageNumber = jobDefinitions.PageNumber;
            return null;
        }

        /// <summary>
        /// The items are copied into a list that the caller owns; the parameter and local names do
        /// not match the item type.
        /// </summary>
        internal static IEnumerable<ShSlJobDefinition> FillList(ShJobDefinitionCollection applicationVersions)
        {
            var versions = new List<ShSlJobDefinition>();
            foreach (var version in applicationVersions)
            {
                versions.Add(version);
            }
            return versions;
        }
    }
}
