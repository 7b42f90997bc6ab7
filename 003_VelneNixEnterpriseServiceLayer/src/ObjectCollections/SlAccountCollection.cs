using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Main service for account collection.
    /// </summary>
    public static class SlAccountCollection
    {
        /// <summary>
        /// Values for descriptor.OrderBy, which SetLoadParameters copies to the collection
        /// unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";

        /// <summary>
        /// Load all Account in collection.
        /// </summary>
        /// <param name="descriptor">Descriptor of Account collection.</param>
        /// <returns>Account collection.</returns>
        public static IEnumerable<SlAccount> Load(SlObjectCollectionDescriptor descriptor)
        {
            AccountCollection accounts = new AccountCollection();

            // Ordering and paging are copied before Load so the call runs with them.
            SetLoadParameters(descriptor, accounts);

            bool ok = accounts.Load();

            descriptor.RowCount = ok ? accounts.RowCount : 0;

            // Failure yields null, not an empty list, with RowCount set to 0; callers must test
            // for null.
            return ok ? FillList(accounts) : null;
        }

        /// <summary>
        /// Cast by value to AccountCollection.Filter in Load, so members must keep the same order
        /// and count as that enum; inserting one here shifts every later filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BreachedByPurchaseOrder
        }

        /// <summary>
        /// Load all Account given a filter.
        /// </summary>
        /// <param name="descriptor">Descriptor of Account collection.</param>
        /// <param name="filter">Defined primary filters</param>
        /// <param name="args">Primary filter arguments.</param>
        /// <returns>Account collection.</returns>
        public static IEnumerable<SlAccount> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            AccountCollection accounts = new AccountCollection((AccountCollection.Filter)filter, args);

            SetLoadParameters(descriptor, accounts);

            bool ok = accounts.Load();

            descriptor.RowCount = ok ? accounts.RowCount : 0;

            return ok ? FillList(accounts) : null;
        }

        /// <summary>
        /// Load described page.
        /// </summary>
        /// <param name="descriptor">Descriptor of Account collection.</param>
        /// <returns>Account collection for selected page.</returns>
        public static IEnumerable<SlAccount> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            AccountCollection accounts = new AccountCollection();

            SetLoadParameters(descriptor, accounts);

            bool ok = accounts.NextPage(true);

            descriptor.RowCount = ok ? accounts.RowCount : 0;
            // Written back even when the move fails, so the descriptor holds whatever page the
            // collection ended on.
            descriptor.PageNumber = accounts.PageNumber;

            return ok ? FillList(accounts) : null;
        }

        /// <summary>
        /// Load described page.
        /// </summary>
        /// <param name="descriptor">Descriptor of Account collection.</param>
        /// <returns>Account collection for selected page.</returns>
        public static IEnumerable<SlAccount> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            AccountCollection accounts = new AccountCollection();

            SetLoadParameters(descriptor, accounts);

            bool ok = accounts.PreviousPage(true);

            descriptor.RowCount = ok ? accounts.RowCount : 0;
            descriptor.PageNumber = accounts.PageNumber;

            return ok ? FillList(accounts) : null;
        }

        /// <summary>
        /// Get collection as a Data table.
        /// </summary>
        /// <param name="descriptor">Descriptor of Account collection.</param>
        /// <returns>Accounts as Data table.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            AccountCollection accounts = new AccountCollection();

            SetLoadParameters(descriptor, accounts);

            bool ok = accounts.Load();

            descriptor.RowCount = ok ? accounts.RowCount : 0;
            // Unlike Load, this also writes PageNumber back to the descriptor.
            descriptor.PageNumber = accounts.PageNumber;

            return ok ? accounts.ConvertToDataTable() : null;
        }

        #region partial methods

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, AccountCollection accounts)
        {
            accounts.OrderBy = descriptor.OrderBy;
            accounts.OrderDirection = descriptor.OrderDirection;

            accounts.PageNumber = descriptor.PageNumber;
            accounts.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies the items into a new list in enumeration order, so the result is fully read
        /// before return; each item must cast to SlAccount.
        /// </summary>
        internal static IEnumerable<SlAccount> FillList(AccountCollection accounts)
        {
            List<SlAccount> accountList = new List<SlAccount>();

            foreach (var item in accounts)
            {
                SlAccount account = (SlAccount)item;

                accountList.Add(account);
            }

            return accountList;
        }

        #endregion
    }
}
