/*
 * Wraps the business-layer ImpUserCollection for service callers in the same way as the supplier
 * wrapper. Each call creates a new collection, applies the descriptor's order and paging, then
 * loads, pages or exports. Afterwards it stores RowCount, and for paging and export PageNumber,
 * back in the descriptor for the caller's next request. A failed operation returns null and leaves
 * RowCount at zero.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Pcp import user collection class at service level.
    /// </summary>
    public static class SlImpUserCollection
    {
        /// <summary>
        /// The cast to ImpUserCollection.Filter goes by integer value: All 0, ByIdCollection 1,
        /// AllValid 2, ByError 3. ByError is therefore 3 here but 2 in the supplier enum.
        /// </summary>
        public enum Filter
        {
            All, ByIdCollection, AllValid, ByError
        }

        /// <summary>
        /// Sort keys copied unchanged into the collection's OrderBy through the descriptor. Their
        /// camel-case spelling differs from the supplier keys and must match what the user
        /// collection accepts.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_EMAIL = "email";
        public const string ORDER_BY_FIRSTNAME = "firstName";
        public const string ORDER_BY_LASTNAME = "lastName";
        public const string ORDER_BY_PHONE = "phone";
        public const string ORDER_BY_COMMENT = "comment";
        public const string ORDER_BY_DEPARTMENT_CODE = "departmentCode";
        public const string ORDER_BY_ROLE = "role";
        public const string ORDER_BY_PERIODIC_LIMIT = "periodicLimit";
        public const string ORDER_BY_TRANSACTION_LIMIT = "transactionLimit";
        public const string ORDER_BY_LOWER_LIMIT = "lowerLimit";

        public const string ORDER_BY_IMPORT_ACTION = "impaction";
        public const string ORDER_BY_ERROR_MESSAGE = "errormessage";

        public static IEnumerable<SlImpUser> Load(SlObjectCollectionDescriptor descriptor)
        {
            ImpUserCollection ImpUserCollection = new ImpUserCollection();
            SetLoadParameters(descriptor, ImpUserCollection);

            // A failed load gives RowCount 0 and a null result, not an empty sequence. PageNumber
            // is left as the caller set it.
            bool result = ImpUserCollection.Load();
            descriptor.RowCount = result ? ImpUserCollection.RowCount : 0;

            if (result)
            {
                return FillList(ImpUserCollection);
            }
            else
                return null;
        }

        public static IEnumerable<SlImpUser> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and args go to the business constructor, which decides what the args
            // mean. SetLoadParameters then adds ordering and paging without replacing the filter.
            ImpUserCollection ImpUserCollection = new ImpUserCollection((ImpUserCollection.Filter)filter, args);
            SetLoadParameters(descriptor, ImpUserCollection);

            bool result = ImpUserCollection.Load();
            descriptor.RowCount = result ? ImpUserCollection.RowCount : 0;

            if (result)
            {
                return FillList(ImpUserCollection);
            }
            else
                return null;
        }

        public static IEnumerable<SlImpUser> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpUserCollection ImpUserCollection = new ImpUserCollection();
            SetLoadParameters(descriptor, ImpUserCollection);

            // PageNumber is read back whether or not the move succeeded, so the descriptor always
            // reflects the collection's page after the attempt.
            bool result = ImpUserCollection.NextPage(true);
            descriptor.RowCount = result ? ImpUserCollection.RowCount : 0;
            descriptor.PageNumber = ImpUserCollection.PageNumber;

            if (result)
            {
                return FillList(ImpUserCollection);
            }
            else
                return null;
        }

        public static IEnumerable<SlImpUser> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ImpUserCollection ImpUserCollection = new ImpUserCollection();
            SetLoadParameters(descriptor, ImpUserCollection);

            // Backward counterpart of NextPage, with the same write-back of RowCount and
            // PageNumber.
            bool result = ImpUserCollection.PreviousPage(true);
            descriptor.RowCount = result ? ImpUserCollection.RowCount : 0;
            descriptor.PageNumber = ImpUserCollection.PageNumber;

            if (result)
            {
                return FillList(ImpUserCollection);
            }
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ImpUserCollection ImpUserCollection = new ImpUserCollection();
            SetLoadParameters(descriptor, ImpUserCollection);

            // Export uses the ordinary Load for the descriptor's current page, not a page move,
            // and converts the loaded rows to a DataTable.
            bool result = ImpUserCollection.Load();
            descriptor.RowCount = result ? ImpUserCollection.RowCount : 0;
            descriptor.PageNumber = ImpUserCollection.PageNumber;

            if (result)
            {
                return ImpUserCollection.ConvertToDataTable();
            }
            else
                return null;
        }

        /// <summary>
        /// Appends service-level users to a business collection, emptying it first only when clear
        /// is true. Passing a null ImpUsers throws in the foreach.
        /// </summary>
        internal static void AddImpUsers(ImpUserCollection ImpUserCollection, IEnumerable<SlImpUser> ImpUsers, bool clear)
        {
            if (ImpUserCollection == null)
            {
                ImpUserCollection = new ImpUserCollection();
            }

            if (clear == true)
            {
                ImpUserCollection.Clear();
            }

            foreach (SlImpUser ImpUser in ImpUsers)
            {
                ImpUserCollection.Add(ImpUser);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpUserCollection ImpUsers)
        {
            ImpUsers.OrderBy = descriptor.OrderBy;
            ImpUsers.OrderDirection = descriptor.OrderDirection;
            ImpUsers.PageNumber = descriptor.PageNumber;
            ImpUsers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list by adding each business-layer ImpUser as an SlImpUser. The list holds
        /// the same items the collection enumerated but is a separate list.
        /// </summary>
        internal static IEnumerable<SlImpUser> FillList(ImpUserCollection ImpUsers)
        {
            List<SlImpUser> list = new List<SlImpUser>();

            foreach (BusinessLayer.Objects.ImpUser ImpUser in ImpUsers)
            {
                list.Add(ImpUser);
            }

            return list;
        }

    }
}
