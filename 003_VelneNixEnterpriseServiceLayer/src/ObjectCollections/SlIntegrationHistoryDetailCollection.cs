/*
 * Loads integration history detail records a page at a time through the business-layer collection
 * and hands them back as service-layer objects or a DataTable. Each loader builds a fresh business
 * collection, copies sort and paging settings from the caller's descriptor into it, runs one
 * fetch, and writes the resulting row count back into that same descriptor. The paging and table
 * calls also write back the page number. A failed fetch returns null. AddIntegrationHistoryDetails
 * works the other way, pushing service objects into a business collection.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;

using SlObject = VelneNix.Enterprise.ServiceLayer.Objects.SlIntegrationHistoryDetail;
using BlCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.IntegrationHistoryDetailCollection;
using BlObject = VelneNix.Enterprise.BusinessLayer.Objects.IntegrationHistoryDetail;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlIntegrationHistoryDetailCollection
    {
        #region Constants

        /// <summary>
        /// Sort keys kept as public strings. Nothing in this class reads them. SetLoadParameters
        /// passes whatever descriptor.OrderBy holds straight to the business collection.
        /// </summary>
        public const string ORDER_BY_DATE = "createdOn";
        public const string ORDER_BY_NAME = "createdByName";
        public const string ORDER_BY_VALIDATION_RESULT = "validationResult";
        public const string ORDER_BY_VALIDATION_MEASSAGES = "validationMessages";
        public const string ORDER_BY_OBJECT_DETAILS = "objectDetails";

        #endregion

        #region Public methods

        /// <summary>
        /// Unfiltered load. On success the descriptor receives the business collection's RowCount
        /// and the records are converted. On failure RowCount becomes 0 and null is returned, so an
        /// empty list means the fetch worked but found no rows. The descriptor's PageNumber is not
        /// written back here.
        /// </summary>
        public static IEnumerable<SlObject> Load(SlObjectCollectionDescriptor descriptor)
        {
            var IntegrationHistoryDetails = new BlCollection();
            SetLoadParameters(descriptor, IntegrationHistoryDetails);

            var success = IntegrationHistoryDetails.Load();

            descriptor.RowCount = success ? IntegrationHistoryDetails.RowCount : 0;

            if (success)
            {
                return FillList(IntegrationHistoryDetails);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The explicit enum cast converts by underlying integer value, not by name, so the
            // members of Filter must stay in the same order as BlCollection.Filter. The args go to
            // the business collection unchanged.
            var IntegrationHistoryDetails = new BlCollection((BlCollection.Filter)filter, args);
            SetLoadParameters(descriptor, IntegrationHistoryDetails);

            var success = IntegrationHistoryDetails.Load();

            descriptor.RowCount = success ? IntegrationHistoryDetails.RowCount : 0;

            if (success)
            {
                return FillList(IntegrationHistoryDetails);
            }
            else
                return null;
        }

        /// <summary>
        /// Fetches relative to the descriptor's current PageNumber. Whatever page number the
        /// business collection ends on is copied back even when the move fails, so the caller's
        /// descriptor keeps following the collection's position.
        /// </summary>
        public static IEnumerable<SlObject> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var IntegrationHistoryDetails = new BlCollection();
            SetLoadParameters(descriptor, IntegrationHistoryDetails);

            var success = IntegrationHistoryDetails.NextPage(true);

            descriptor.RowCount = success ? IntegrationHistoryDetails.RowCount : 0;
            descriptor.PageNumber = IntegrationHistoryDetails.PageNumber;

            if (success)
            {
                return FillList(IntegrationHistoryDetails);
            }
            else
                return null;
        }

        /// <summary>
        /// Mirrors NextPage, moving backwards instead. RowCount and PageNumber are written back
        /// under the same rules.
        /// </summary>
        public static IEnumerable<SlObject> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var IntegrationHistoryDetails = new BlCollection();
            SetLoadParameters(descriptor, IntegrationHistoryDetails);

            var success = IntegrationHistoryDetails.PreviousPage(true);

            descriptor.RowCount = success ? IntegrationHistoryDetails.RowCount : 0;
            descriptor.PageNumber = IntegrationHistoryDetails.PageNumber;

            if (success)
            {
                return FillList(IntegrationHistoryDetails);
            }
            else
                return null;
        }

        /// <summary>
        /// Runs the same unfiltered fetch as Load but returns the business collection's own
        /// DataTable conversion instead of service objects. Unlike Load, it also copies PageNumber
        /// back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var IntegrationHistoryDetails = new BlCollection();
            SetLoadParameters(descriptor, IntegrationHistoryDetails);

            var success = IntegrationHistoryDetails.Load();

            descriptor.RowCount = success ? IntegrationHistoryDetails.RowCount : 0;
            descriptor.PageNumber = IntegrationHistoryDetails.PageNumber;

            if (success)
            {
                return IntegrationHistoryDetails.ConvertToDataTable();
            }
            else
                return null;
        }
        #endregion

        #region Internal Static Methods

        /// <summary>
        /// With clear set to true, existing entries are removed before the new ones are appended;
        /// with false, items are added after whatever is already there. The sequence of service
        /// objects must not be null, since foreach over null throws. Each element must convert to
        /// the business object type for Add to accept it.
        /// </summary>
        internal static void AddIntegrationHistoryDetails(BlCollection IntegrationHistoryDetailCollection, IEnumerable<SlObject> IntegrationHistoryDetails, bool clear)
        {
            if (IntegrationHistoryDetailCollection == null)
            {
                IntegrationHistoryDetailCollection = new BlCollection();
            }

            if (clear)
            {
                IntegrationHistoryDetailCollection.Clear();
            }

            foreach (var pr in IntegrationHistoryDetails)
            {
                IntegrationHistoryDetailCollection.Add(pr);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every loader calls this before its fetch so the business collection starts with the
        /// caller's order, direction, page and page size. Values are copied as they are, with no
        /// range checks.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlCollection IntegrationHistoryDetails)
        {
            IntegrationHistoryDetails.OrderBy = descriptor.OrderBy;
            IntegrationHistoryDetails.OrderDirection = descriptor.OrderDirection;
            IntegrationHistoryDetails.PageNumber = descriptor.PageNumber;
            IntegrationHistoryDetails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each business object is added to a List of service objects, which compiles only because
        /// BlObject converts to SlObject. An empty collection yields an empty list, never null.
        /// </summary>
        internal static IEnumerable<SlObject> FillList(BlCollection IntegrationHistoryDetails)
        {
            List<SlObject> list = new List<SlObject>();
            foreach (BlObject integrationHistory in IntegrationHistoryDetails)
            {
                list.Add(integrationHistory);
            }

            return list;
        }
        /// <summary>
        /// Cast by position in the filtered Load, so adding or reordering members here must match
        /// the business enum.
        /// </summary>
        public enum Filter
        {
            All,
            ByHistoryMaster,
            ByObject,
        }
        #endregion
    }
}
