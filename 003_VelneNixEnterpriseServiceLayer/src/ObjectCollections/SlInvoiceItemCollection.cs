namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.ObjectCollections;
    using BusinessLayer.Objects;
    using Shared.ServiceLayer.Descriptors;
    using Objects;

    /// <summary>
    /// Access the InvoiceItemCollection object collection.
    /// </summary>
    public static class SlInvoiceItemCollection
    {
        /// <summary>
        /// Define the available filter types.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// All objects.
            /// </summary>
            All = 0,

            /// <summary>
            /// All objects of the informed invoice.
            /// </summary>
            ByInvoice,

            /// <summary>
            /// All objects of the informed purchase order.
            /// </summary>
            ByPurchaseOrder,

            /// <summary>
            /// All objects of the informed purchase order item.
            /// </summary>
            ByPurchaseOrderItem,
        }

        /// <summary>
        /// Define the ORDERBY constant the when to order by position.
        /// </summary>
        public const string ORDER_BY_POSITION = "position";

        /// <summary>
        /// Define the ORDERBY constant the when to order by invoice id.
        /// </summary>
        public const string ORDER_BY_INVOICEID = "invoiceId";

        /// <summary>
        /// Load all the invoice item by the filter and criterias.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the invoice item in the collection.
        /// </returns>
        public static IEnumerable<SlInvoiceItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Each call starts from a new collection. Page and order come only from the
            // descriptor.
            InvoiceItemCollection invoiceItems = new InvoiceItemCollection();

            SetLoadParameters(descriptor, invoiceItems);

            // The load result decides both RowCount and whether a list or null is returned.
            bool loaded = invoiceItems.Load();

            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;

            if (loaded)
            {
                return FillList(invoiceItems);
            }

            // Null signals a failed load. A successful load with no rows returns an empty list
            // from FillList.
            return null;
        }

        /// <summary>
        /// Load all the invoice item by the filter and criterias.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <param name="filter">
        /// The desired filter.
        /// </param>
        /// <param name="args">
        /// The arguments to be passed to the filter.
        /// </param>
        /// <returns>
        /// All the invoice item in the collection.
        /// </returns>
        public static IEnumerable<SlInvoiceItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and args are handed over unchecked. ByPurchaseOrderItem, for example,
            // needs an argument identifying one purchase order item.
            InvoiceItemCollection invoiceItems = new InvoiceItemCollection((InvoiceItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoiceItems);

            bool loaded = invoiceItems.Load();

            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;

            if (loaded)
            {
                return FillList(invoiceItems);
            }

            return null;
        }

        /// <summary>
        /// Get the next page of records.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the context in the collection.
        /// </returns>
        public static IEnumerable<SlInvoiceItem> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemCollection invoiceItems = new InvoiceItemCollection();

            SetLoadParameters(descriptor, invoiceItems);

            // Steps forward from the descriptor's PageNumber and loads at once, because true is
            // passed.
            bool loaded = invoiceItems.NextPage(true);

            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;
            // Copied back even when the load fails, so the descriptor always holds the business
            // collection's current page.
            descriptor.PageNumber = invoiceItems.PageNumber;

            if (loaded)
            {
                return FillList(invoiceItems);
            }

            return null;
        }

        /// <summary>
        /// Get the previous paged context.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the context in the collection.
        /// </returns>
        public static IEnumerable<SlInvoiceItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemCollection invoiceItems = new InvoiceItemCollection();

            SetLoadParameters(descriptor, invoiceItems);

            bool loaded = invoiceItems.PreviousPage(true);

            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;
            // Keeps the descriptor in step, so the next call continues from this page.
            descriptor.PageNumber = invoiceItems.PageNumber;

            if (loaded)
            {
                return FillList(invoiceItems);
            }

            return null;
        }

        /// <summary>
        /// Call the load method to load the collection object as a data table.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// A data table with the objects.
        /// </returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemCollection invoiceItems = new InvoiceItemCollection();

            SetLoadParameters(descriptor, invoiceItems);

            bool loaded = invoiceItems.Load();

            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;
            // Both values are set before the table is built, so the descriptor matches the data
            // returned.
            descriptor.PageNumber = invoiceItems.PageNumber;

            if (loaded)
            {
                return invoiceItems.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Add the items to the internal collection.
        /// </summary>
        /// <param name="invoiceItemCollection">
        /// The collection of invoiceItems.
        /// </param>
        /// <param name="invoiceItems">
        /// The invoiceItems to be added.
        /// </param>
        /// <param name="clear">
        /// Should the collection be cleared of its items?
        /// </param>
        internal static void AddItems(InvoiceItemCollection invoiceItemCollection, IEnumerable<SlInvoiceItem> invoiceItems, bool clear)
        {
            if (invoiceItemCollection == null)
            {
                invoiceItemCollection = new InvoiceItemCollection();
            }

            if (clear)
            {
                // Clearing first means only the supplied items remain. Without clear, items are
                // appended and duplicates are kept.
                invoiceItemCollection.Clear();
            }

            foreach (SlInvoiceItem invoiceItemCopy in invoiceItems)
            {
                // Uses the explicit conversion from the service item to the business item.
                invoiceItemCollection.Add((InvoiceItem)invoiceItemCopy);
            }
        }

        /// <summary>
        /// Set the load parameters for the collection.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="invoiceItems">
        /// The invoice item collection.
        /// </param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceItemCollection invoiceItems)
        {
            // OrderBy is expected to be ORDER_BY_POSITION or ORDER_BY_INVOICEID. The value is not
            // checked here.
            invoiceItems.OrderBy = descriptor.OrderBy;
            invoiceItems.OrderDirection = descriptor.OrderDirection;
            invoiceItems.PageNumber = descriptor.PageNumber;
            invoiceItems.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Create an object collection with DAL objects from the collection of business objects.
        /// </summary>
        /// <param name="invoiceItems">
        /// The business layer invoice item.
        /// </param>
        /// <returns>
        /// An enumeration of the service layer data.
        /// </returns>
        internal static IEnumerable<SlInvoiceItem> FillList(InvoiceItemCollection invoiceItems)
        {
            // Keeps the enumeration order of the business collection and returns an empty list for
            // zero rows.
            List<SlInvoiceItem> dataList = new List<SlInvoiceItem>();

            foreach (InvoiceItem contextCopy in invoiceItems)
            {
                dataList.Add((SlInvoiceItem)contextCopy);
            }

            return dataList;
        }
    }
}
