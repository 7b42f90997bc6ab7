/*
 * Serves invoice lists to callers by wrapping InvoiceCollection. Each public call builds a fresh
 * collection and copies sort and paging settings from the caller's SlObjectCollectionDescriptor
 * through SetLoadParameters. It then runs the load or page move and writes RowCount back into the
 * descriptor; the paging and table calls also write back PageNumber. No collection outlives a
 * call, so the descriptor is the only state carried between requests. FillList turns loaded rows
 * into SlInvoice objects, and a failed load yields null rather than an empty result.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlInvoiceWithPOCollection
    {
        #region Columns Instances
        public const string ORDER_BY_INVOICE_NUMBER = "number";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_DATE = "date";
        public const string ORDER_BY_TOTAL = "total";
        public const string ORDER_BY_FORWARDED_TO = "ForwardedToFullName";
        /// <summary>
        /// Unlike the other keys, this one is an expression adding two names, so an OrderBy value
        /// is not limited to a single column name.
        /// </summary>
        public const string ORDER_BY_GROSSTOTAL = "InvoiceTotal + InvoiceTax";
        #endregion

        #region Public Static Methods
        public static IEnumerable<SlInvoice> Load(SlObjectCollectionDescriptor descriptor)
        {
            var invoices = new InvoiceCollection();

            SetLoadParameters(descriptor, invoices);

            bool loaded = invoices.Load();

            // On a failed load RowCount drops to 0, so the descriptor never keeps a count from an
            // earlier request; PageNumber stays as the caller set it.
            descriptor.RowCount = loaded ? invoices.RowCount : 0;

            // Callers must test for null: only a successful load returns a list, and that list may
            // still be empty.
            if (loaded)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlInvoice> Load(SlObjectCollectionDescriptor descriptor, SlInvoiceWithPOCollection.Filter filter, params object[] args)
        {
            // The enum cast converts by underlying integer value, not by name, so ByPurchaseOrder,
            // which is 3, arrives as value 3 of InvoiceCollection.Filter.
            var invoices = new InvoiceCollection((InvoiceCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoices);

            bool loaded = invoices.Load();

            descriptor.RowCount = loaded ? invoices.RowCount : 0;

            if (loaded)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlInvoice> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var invoices = new InvoiceCollection();

            // The new collection learns the current page only from the descriptor, so this must
            // run before NextPage.
            SetLoadParameters(descriptor, invoices);

            bool loaded = invoices.NextPage(true);

            descriptor.RowCount = loaded ? invoices.RowCount : 0;
            // Writing the page back lets the next NextPage or PreviousPage call start from the
            // page this one reached.
            descriptor.PageNumber = invoices.PageNumber;

            if (loaded)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlInvoice> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var invoices = new InvoiceCollection();

            SetLoadParameters(descriptor, invoices);

            bool loaded = invoices.PreviousPage(true);

            descriptor.RowCount = loaded ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            if (loaded)
                return FillList(invoices);
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new InvoiceCollection();

            SetLoadParameters(descriptor, collection);

            bool loaded = collection.Load();

            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return loaded ? collection.ConvertToDataTable() : null;
        }

        public static bool MarkAsPosted(SlObjectCollectionDescriptor descriptor, SlInvoiceWithPOCollection.Filter filter, params object[] args)
        {
            // Uses the same positional enum cast as Load and returns InvoiceCollection's success
            // flag unchanged.
            return InvoiceCollection.MarkAsPosted((InvoiceCollection.Filter)filter, args);
        }
        #endregion

        #region Private \ Internal Methods
        /// <summary>
        /// Copies sort key, direction, page number and page size; every load, page and table method
        /// calls this before querying.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fills a new list eagerly, casting each element to SlInvoice in enumeration order.
        /// </summary>
        internal static IEnumerable<SlInvoice> FillList(InvoiceCollection invoices)
        {
            var retorno = new List<SlInvoice>();

            foreach (var invoice in invoices)
                retorno.Add((SlInvoice)invoice);

            return retorno;
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// Load and MarkAsPosted match these members to InvoiceCollection.Filter by number, so
        /// their order carries meaning, not just their names.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            ///     Specifies that the filter must return all invoices, valid and invalid.
            /// </summary>
            All,

            /// <summary>
            ///     Specifies that the filter must return all valid invoices.
            /// </summary>
            AllValid,

            /// <summary>
            ///     Specifies that the filter must return all valid invoices with some search parameters.
            /// </summary>
            BySearchParameters,

            /// <summary>
            ///     Specifies that the filter must return all invoices assigned to PO.
            /// </summary>
            ByPurchaseOrder,

            /// <summary>
            ///     Specifies that the filter must return all invoices assigned to PO Item.
            /// </summary>
            ByPurchaseOrderItem,

            /// <summary>
            ///     Specifies that the filter must return all valid invoices with auth parameters group with some search parameters.
            /// </summary>
            ByAuthorizedAndSearchParameters
        }
        #endregion
    }
}
