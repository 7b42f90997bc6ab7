/*
 * Bridges service callers and the business-layer purchase request order account collection. Every
 * loading or paging method creates a new PurchaseRequestOrderAccountCollection and passes the
 * descriptor's ordering and paging to it through SetLoadParameters. It then runs a single query
 * step and stores the row count in the descriptor. NextPage, PreviousPage and GetAsDataTable also
 * store the resulting page number. Loaded accounts come back as SlPurchaseRequestOrderAccount
 * objects via FillList or as a DataTable. AddItems and AddPurchaseRequestOrderAccounts push
 * service accounts the other way, into a business collection.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{

    /// <summary>
    /// Manages the purchase request order account collection.
    /// </summary>
    public class SlPurchaseRequestOrderAccountCollection
    {
        #region Public Constants

        /// <summary>
        /// These are candidate descriptor.OrderBy values, copied unchanged into the business
        /// collection by SetLoadParameters.
        /// </summary>
        public const string ORDER_BY_POSITION = "position";
        public const string ORDER_BY_INVOICEID = "invoiceId";

        #endregion Public Constants

        #region Public Methods

        public static IEnumerable<SlPurchaseRequestOrderAccount> Load(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderAccountCollection accounts = new PurchaseRequestOrderAccountCollection();
            SetLoadParameters(descriptor, accounts);

            bool result = accounts.Load();
            // A failed load sets RowCount to 0 and returns null, while PageNumber keeps the value
            // the caller supplied.
            descriptor.RowCount = result ? accounts.RowCount : 0;

            if (result)
            {
                return FillList(accounts);
            }
            else
                return null;
        }

        public static IEnumerable<SlPurchaseRequestOrderAccount> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Filter values map by number, so both enums must keep matching order. For example,
            // ByAccount (2) becomes the business Filter member with value 2.
            PurchaseRequestOrderAccountCollection accounts = new PurchaseRequestOrderAccountCollection((PurchaseRequestOrderAccountCollection.Filter)filter, args);
            SetLoadParameters(descriptor, accounts);

            bool result = accounts.Load();
            descriptor.RowCount = result ? accounts.RowCount : 0;

            if (result)
            {
                return FillList(accounts);
            }
            else
                return null;
        }

        public static IEnumerable<SlPurchaseRequestOrderAccount> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderAccountCollection accounts = new PurchaseRequestOrderAccountCollection();
            SetLoadParameters(descriptor, accounts);

            bool result = accounts.NextPage(true);
            descriptor.RowCount = result ? accounts.RowCount : 0;
            // The descriptor stores the page reached, so the next NextPage or PreviousPage call,
            // which again builds a fresh collection, continues from it.
            descriptor.PageNumber = accounts.PageNumber;

            if (result)
            {
                return FillList(accounts);
            }
            else
                return null;
        }

        public static IEnumerable<SlPurchaseRequestOrderAccount> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderAccountCollection accounts = new PurchaseRequestOrderAccountCollection();
            SetLoadParameters(descriptor, accounts);

            bool result = accounts.PreviousPage(true);
            descriptor.RowCount = result ? accounts.RowCount : 0;
            descriptor.PageNumber = accounts.PageNumber;

            if (result)
            {
                return FillList(accounts);
            }
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderAccountCollection accounts = new PurchaseRequestOrderAccountCollection();
            SetLoadParameters(descriptor, accounts);

            bool result = accounts.Load();
            descriptor.RowCount = result ? accounts.RowCount : 0;
            // Unlike Load, this writes the page number back as well as the row count.
            descriptor.PageNumber = accounts.PageNumber;

            if (result)
            {
                return accounts.ConvertToDataTable();
            }
            else
                return null;
        }
        #endregion Public Methods

        #region Privated / Internal Methods

        internal static void AddItems(PurchaseRequestOrderAccountCollection accountCollection, IEnumerable<SlPurchaseRequestOrderAccount> accounts, bool clear)
        {
            if (accountCollection == null)
            {
                accountCollection = new PurchaseRequestOrderAccountCollection();
            }

            // When clear is true, the collection's contents are replaced by the given accounts.
            // When it is false, the given accounts are appended to the existing ones.
            if (clear)
            {
                accountCollection.Clear();
            }

            // Each SlPurchaseRequestOrderAccount is cast to the business type before adding.
            // Enumerating a null accounts sequence throws.
            foreach (SlPurchaseRequestOrderAccount account in accounts)
            {
                accountCollection.Add((PurchaseRequestOrderAccount)account);
            }
        }

        /// <summary>
        /// Copies order field, direction, page number and rows per page. Every public load or
        /// paging method calls this before querying, so those settings are in place when the query
        /// runs.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PurchaseRequestOrderAccountCollection accounts)
        {
            accounts.OrderBy = descriptor.OrderBy;
            accounts.OrderDirection = descriptor.OrderDirection;
            accounts.PageNumber = descriptor.PageNumber;
            accounts.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlPurchaseRequestOrderAccount> FillList(PurchaseRequestOrderAccountCollection accounts)
        {
            List<SlPurchaseRequestOrderAccount> result = new List<SlPurchaseRequestOrderAccount>();

            // Each business account is cast to SlPurchaseRequestOrderAccount and collected into a
            // fully built list. An empty collection gives an empty list, not null.
            foreach (PurchaseRequestOrderAccount account in accounts)
            {
                result.Add((SlPurchaseRequestOrderAccount)account);
            }

            return result;
        }

        #region Enuns

        /// <summary>
        /// Order matters because values are cast by number to
        /// PurchaseRequestOrderAccountCollection.Filter.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByAccount,
        }

        #endregion Enuns

        /// <summary>
        /// Takes the same steps as AddItems: it optionally clears the collection, then casts and
        /// adds each given account in sequence order.
        /// </summary>
        internal static void AddPurchaseRequestOrderAccounts(PurchaseRequestOrderAccountCollection purchaseRequestOrderAccountCollection, IEnumerable<SlPurchaseRequestOrderAccount> purchaseRequestOrderAccounts, bool clear)
        {
            if (purchaseRequestOrderAccountCollection == null)
            {
                purchaseRequestOrderAccountCollection = new PurchaseRequestOrderAccountCollection();
            }

            if (clear)
            {
                purchaseRequestOrderAccountCollection.Clear();
            }

            foreach (SlPurchaseRequestOrderAccount purchaseRequestOrderAccount in purchaseRequestOrderAccounts)
            {
                purchaseRequestOrderAccountCollection.Add((PurchaseRequestOrderAccount)purchaseRequestOrderAccount);
            }
        }

        #endregion Privated / Internal Methods
    }
}
