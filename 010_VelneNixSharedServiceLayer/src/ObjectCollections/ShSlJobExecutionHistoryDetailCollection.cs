/*
 * Gives service-layer callers job execution history detail records by wrapping the business-layer
 * detail collection. Each public method builds a new business collection, hands it and the
 * caller's descriptor to Utils.SetLoadParameters, then runs a load or page move. It writes
 * RowCount back into the descriptor, and also PageNumber for the paging and DataTable calls. No
 * state stays in this class between calls, so the descriptor is what carries paging settings from
 * one call to the next.
 */
namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    using VelneNix.Shared.BusinessLayer.ObjectCollections;
    using VelneNix.Shared.BusinessLayer.Objects;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Shared.ServiceLayer.Objects;
    using System.Collections.Generic;
    using System.Data;

    public class ShSlJobExecutionHistoryDetailCollection
    {
        #region Methods

        /// <summary>
        /// Unfiltered load. On failure RowCount is set to 0 and null is returned rather than an
        /// empty list, so callers must check for null. Unlike the paging methods, this overload
        /// leaves the descriptor's PageNumber untouched.
        /// </summary>
        public static IEnumerable<ShSlJobExecutionHistoryDetail> Load(SlObjectCollectionDescriptor descriptor)
        {
            var details = new ShJobExecutionHistoryDetailCollection();
            Utils.SetLoadParameters(descriptor, details);

            var result = details.Load();
            descriptor.RowCount = (result) ? details.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(details);
        }

        public static IEnumerable<ShSlJobExecutionHistoryDetail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The enum cast goes by numeric value, so All (0) and ByJobExecutionHistory (1) become
            // whichever business-layer Filter members hold 0 and 1. Reordering either enum
            // silently changes which filter runs.
            var details = new ShJobExecutionHistoryDetailCollection((ShJobExecutionHistoryDetailCollection.Filter)filter, args);
            Utils.SetLoadParameters(descriptor, details);

            var result = details.Load();
            descriptor.RowCount = (result) ? details.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(details);
        }

        public static IEnumerable<ShSlJobExecutionHistoryDetail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var details = new ShJobExecutionHistoryDetailCollection();
            Utils.SetLoadParameters(descriptor, details);

            var result = details.NextPage(true);
            descriptor.RowCount = (result) ? details.RowCount : 0;
            // PageNumber is copied back even when the move fails, so after a failed move the
            // descriptor still shows the collection's page while RowCount reads 0.
            descriptor.PageNumber = details.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(details);
        }

        public static IEnumerable<ShSlJobExecutionHistoryDetail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var details = new ShJobExecutionHistoryDetailCollection();
            Utils.SetLoadParameters(descriptor, details);

            var result = details.PreviousPage(true);
            descriptor.RowCount = (result) ? details.RowCount : 0;
            descriptor.PageNumber = details.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(details);
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var details = new ShJobExecutionHistoryDetailCollection();
            Utils.SetLoadParameters(descriptor, details);

            var result = details.Load();
            descriptor.RowCount = (result) ? details.RowCount : 0;
            descriptor.PageNumber = details.PageNumber;
            // Returns the business collection's own DataTable form instead of service objects, or
            // null with RowCount 0 when the load fails.
            return (result) ? details.ConvertToDataTable() : null;
        }

        #endregion Methods

        #region Behavior Methods

        /// <summary>
        /// Builds a new List in enumeration order, applying an explicit cast to the service type
        /// per element. An empty collection yields an empty list, not null.
        /// </summary>
        internal static IEnumerable<ShSlJobExecutionHistoryDetail> FillList(ShJobExecutionHistoryDetailCollection details)
        {
            var list = new List<ShSlJobExecutionHistoryDetail>();
            foreach (var detail in details)
            {
                list.Add((ShSlJobExecutionHistoryDetail)detail);
            }
            return list;
        }

        /// <summary>
        /// When clear is true, Clear runs before any Add, so the collection then holds only the
        /// given details. A null details sequence throws on enumeration.
        /// </summary>
        public static void AddDetails(ShJobExecutionHistoryDetailCollection collection, IEnumerable<ShSlJobExecutionHistoryDetail> details, bool clear)
        {
            if (collection == null)
            {
                collection = new ShJobExecutionHistoryDetailCollection();
            }

            if (clear)
            {
                collection.Clear();
            }

            foreach (var detail in details)
            {
                collection.Add((ShJobExecutionHistoryDetail)detail);
            }
        }

        #endregion Behavior Methods

        #region Nested Classes

        /// <summary>
        /// Values must stay numerically aligned with the business-layer Filter, because Load
        /// converts between them by cast.
        /// </summary>
        public enum Filter
        {
            All,
            ByJobExecutionHistory
        }

        #endregion Nested Classes
    }
}
