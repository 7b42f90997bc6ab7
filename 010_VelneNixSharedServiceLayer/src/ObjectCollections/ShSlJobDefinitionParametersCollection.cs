using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Objects;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// This class gets objects from a collection of ShSlJobDefinitionParameters
    /// </summary>
    public class ShSlJobDefinitionParametersCollection
    {
        public enum Filter
        {
            All = 0,
            AllByBatchEngine,
            ByBatchEngine
        }
        /// <summary>
        /// This method gets all system jobDefinitionParameterss
        /// </summary>
        /// <param name="descriptor">the parameter for caching, ordering and paging</param>
        /// <returns>a collection of jobDefinitionParameterss</returns>
        public static IEnumerable<ShSlJobDefinitionParameters> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A fresh collection is used on each call; only the descriptor links one call to the
            // next.
            var jobDefinitionParameterss = new ShJobDefinitionParametersCollection();
            // This must come before Load so that ordering, caching and paging take effect.
            Base.Utils.SetLoadParameters(descriptor, jobDefinitionParameterss);
            // If Load fails, the method returns null, not an empty sequence, and callers must test
            // for it.
            if (jobDefinitionParameterss.Load())
            {
                // Only the row count is reported; the descriptor's PageNumber keeps the value the
                // caller gave it.
                descriptor.RowCount = jobDefinitionParameterss.RowCount;
                return FillList(jobDefinitionParameterss);
            }
            // RowCount is zeroed so a stale count from an earlier call is not shown.
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the system jobDefinitionParameterss matching a filter
        /// </summary>
        /// <param name="descriptor">the parameter for caching, ordering and paging</param>
        /// <param name="filter">the filter to apply</param>
        /// <param name="args">the filter arguments</param>
        /// <returns>a collection of jobDefinitionParameterss</returns>
        public static IEnumerable<ShSlJobDefinitionParameters> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The two Filter enums differ, so the filter is matched by name; a name the business layer
            // lacks stays at its first member, All, which is also what its collection loads for one.
            // The args go straight to the collection, which decides how many each filter needs.
            System.Enum.TryParse(filter.ToString(), out ShJobDefinitionParametersCollection.Filter blFilter);
            var jobDefinitionParameterss = new ShJobDefinitionParametersCollection(blFilter, args);
            // Settings are applied after the filter, so paging and ordering work on the filtered
            // rows.
            Base.Utils.SetLoadParameters(descriptor, jobDefinitionParameterss);
            if (jobDefinitionParameterss.Load())
            {
                descriptor.RowCount = jobDefinitionParameterss.RowCount;
                return FillList(jobDefinitionParameterss);
            }
            descriptor.RowCount = 0;
            return null;
        }

        /// <summary>
        /// This method gets the next page of jobDefinitionParameterss
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShSlJobDefinitionParameters objects</returns>
        public static IEnumerable<ShSlJobDefinitionParameters> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // This starts from the unfiltered collection, so a filter given to Load is not kept
            // while paging.
            var jobDefinitionParameterss = new ShJobDefinitionParametersCollection();
            Base.Utils.SetLoadParameters(descriptor, jobDefinitionParameterss);
            // The page to move from is read from the descriptor, so the caller must pass back the
            // descriptor returned earlier.
            if (jobDefinitionParameterss.NextPage(true))
            {
                descriptor.RowCount = jobDefinitionParameterss.RowCount;
                descriptor.PageNumber = jobDefinitionParameterss.PageNumber;
                return FillList(jobDefinitionParameterss);
            }
            descriptor.RowCount = 0;
            // PageNumber is copied back even when the move fails, so the caller can tell it is at
            // the end.
            descriptor.PageNumber = jobDefinitionParameterss.PageNumber;
            return null;
        }
        /// <summary>
        /// This method gets the previous page of jobDefinitionParameterss
        /// </summary>
        /// <param name="descriptor">properties defining the parameters to be returned</param>
        /// <returns>a collection of ShSlJobDefinitionParameters objects</returns>
        public static IEnumerable<ShSlJobDefinitionParameters> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var jobDefinitionParameterss = new ShJobDefinitionParametersCollection();
            Base.Utils.SetLoadParameters(descriptor, jobDefinitionParameterss);
            // When already on the first page, this is false, and null is returned with RowCount
            // set to zero.
            if (jobDefinitionParameterss.PreviousPage(true))
            {
                descriptor.RowCount = jobDefinitionParameterss.RowCount;
                descriptor.PageNumber = jobDefinitionParameterss.PageNumber;
                return FillList(jobDefinitionParameterss);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = jobDefinitionParameterss.PageNumber;
            return null;
        }

        /// <summary>
        /// This method gets all jobDefinitionParameterss as a DataTable
        /// </summary>
        /// <param name="descriptor">definition of how the data should be retrieved from the database</param>
        /// <returns>a DataTable with the jobDefinitionParameterss, or null</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var jobDefinitionParameterss = new ShJobDefinitionParametersCollection();
            Base.Utils.SetLoadParameters(descriptor, jobDefinitionParameterss);
            // The whole load is returned as a table; RowCount and PageNumber are both written
            // back.
            if (jobDefinitionParameterss.Load())
            {
                descriptor.RowCount = jobDefinitionParameterss.RowCount;
                descriptor.PageNumber = jobDefinitionParameterss.PageNumber;
                return jobDefinitionParameterss.ConvertToDataTable();
            }
            // On failure the result is null, not an empty table.
            descriptor.RowCount = 0;
            descriptor.PageNumber = jobDefinitionParameterss.PageNumber;
            return null;
        }

        /// <summary>
        /// The items are copied into a new list so the result does not depend on the collection
        /// after the method returns.
        /// </summary>
        internal static IEnumerable<ShSlJobDefinitionParameters> FillList(ShJobDefinitionParametersCollection applicationVersions)
        {
            var versions = new List<ShSlJobDefinitionParameters>();
            foreach (var version in applicationVersions)
            {
                versions.Add(version);
            }
            return versions;
        }
    }
}
