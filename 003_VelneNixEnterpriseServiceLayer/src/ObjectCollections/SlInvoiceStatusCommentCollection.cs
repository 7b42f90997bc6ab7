namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.ObjectCollections;
    using BusinessLayer.Objects;
    using Shared.ServiceLayer.Descriptors;
    using Objects;

    /// <summary>
    /// Access the InvoiceStatusCommentCollection object collection.
    /// </summary>
    public static class SlInvoiceStatusCommentCollection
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
        }

        /// <summary>
        /// Define the ORDERBY constant the when to order by date.
        /// </summary>
        public const string ORDER_BY_DATE = "dts";

        /// <summary>
        /// Define the ORDERBY constant the when to order by invoice id.
        /// </summary>
        public const string ORDER_BY_INVOICEID = "invoiceId";

        /// <summary>
        /// Load all the invoice status comment by the filter and criterias.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor with the needed information to load the objects.
        /// </param>
        /// <returns>
        /// All the invoice status comment in the collection.
        /// </returns>
        public static IEnumerable<SlInvoiceStatusComment> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A new collection is created on every call. The descriptor carries all the state
            // between calls.
            InvoiceStatusCommentCollection statusComments = new InvoiceStatusCommentCollection();

            // Ordering and paging must be applied before Load, or they have no effect on the
            // query.
            SetLoadParameters(descriptor, statusComments);

            bool loaded = statusComments.Load();

            // On failure RowCount becomes 0 and the method returns null rather than an empty list.
            descriptor.RowCount = loaded ? statusComments.RowCount : 0;

            if (loaded)
            {
                return FillList(statusComments);
            }

            // Callers must test for null before enumerating the result.
            return null;
        }

        /// <summary>
        /// Load all the invoice status comment by the filter and criterias.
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
        /// All the invoice status comment in the collection.
        /// </returns>
        public static IEnumerable<SlInvoiceStatusComment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // For ByInvoice, args must carry what the business collection expects for an invoice.
            // They are passed along without being checked.
            InvoiceStatusCommentCollection statusComments = new InvoiceStatusCommentCollection((InvoiceStatusCommentCollection.Filter)filter, args);

            SetLoadParameters(descriptor, statusComments);

            bool loaded = statusComments.Load();

            descriptor.RowCount = loaded ? statusComments.RowCount : 0;

            if (loaded)
            {
                return FillList(statusComments);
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
        public static IEnumerable<SlInvoiceStatusComment> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceStatusCommentCollection statusComments = new InvoiceStatusCommentCollection();

            SetLoadParameters(descriptor, statusComments);

            // Moves relative to the descriptor's PageNumber and reloads in the same call, because
            // true is passed.
            bool loaded = statusComments.NextPage(true);

            descriptor.RowCount = loaded ? statusComments.RowCount : 0;
            // PageNumber is written back whether or not the move loaded anything, so the
            // descriptor follows the business collection's position.
            descriptor.PageNumber = statusComments.PageNumber;

            if (loaded)
            {
                return FillList(statusComments);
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
        public static IEnumerable<SlInvoiceStatusComment> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceStatusCommentCollection statusComments = new InvoiceStatusCommentCollection();

            SetLoadParameters(descriptor, statusComments);

            bool loaded = statusComments.PreviousPage(true);

            descriptor.RowCount = loaded ? statusComments.RowCount : 0;
            // This keeps successive PreviousPage calls chained. For example, from page 4 the
            // descriptor then holds 3.
            descriptor.PageNumber = statusComments.PageNumber;

            if (loaded)
            {
                return FillList(statusComments);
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
            InvoiceStatusCommentCollection statusComments = new InvoiceStatusCommentCollection();

            SetLoadParameters(descriptor, statusComments);

            bool loaded = statusComments.Load();

            descriptor.RowCount = loaded ? statusComments.RowCount : 0;
            // The descriptor is updated before the conversion, so its counts match the rows the
            // table is built from.
            descriptor.PageNumber = statusComments.PageNumber;

            if (loaded)
            {
                return statusComments.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Add the items to the internal collection.
        /// </summary>
        /// <param name="statusCommentCollection">
        /// The collection of statusComments.
        /// </param>
        /// <param name="statusComments">
        /// The statusComments to be added.
        /// </param>
        /// <param name="clear">
        /// Should the collection be cleared of its items?
        /// </param>
        internal static void AddItems(InvoiceStatusCommentCollection statusCommentCollection, IEnumerable<SlInvoiceStatusComment> statusComments, bool clear)
        {
            if (statusCommentCollection == null)
            {
                statusCommentCollection = new InvoiceStatusCommentCollection();
            }

            if (clear)
            {
                // Clear runs before the loop, so with clear set only the passed comments remain.
                // Without it they are appended and duplicates stay.
                statusCommentCollection.Clear();
            }

            foreach (SlInvoiceStatusComment statusCommentCopy in statusComments)
            {
                // Each comment is converted to the business type through its explicit cast
                // operator.
                statusCommentCollection.Add((InvoiceStatusComment)statusCommentCopy);
            }
        }

        /// <summary>
        /// Set the load parameters for the collection.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="invoiceStatusComments">
        /// The invoice status comment collection.
        /// </param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceStatusCommentCollection invoiceStatusComments)
        {
            // OrderBy is expected to be ORDER_BY_DATE or ORDER_BY_INVOICEID. Any string is copied
            // as given.
            invoiceStatusComments.OrderBy = descriptor.OrderBy;
            invoiceStatusComments.OrderDirection = descriptor.OrderDirection;
            invoiceStatusComments.PageNumber = descriptor.PageNumber;
            invoiceStatusComments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Create an object collection with DAL objects from the collection of business objects.
        /// </summary>
        /// <param name="invoiceStatusComments">
        /// The business layer invoice status comment.
        /// </param>
        /// <returns>
        /// An enumeration of the service layer data.
        /// </returns>
        internal static IEnumerable<SlInvoiceStatusComment> FillList(InvoiceStatusCommentCollection invoiceStatusComments)
        {
            // Returns an empty list, not null, when the loaded collection has no rows.
            List<SlInvoiceStatusComment> dataList = new List<SlInvoiceStatusComment>();

            foreach (InvoiceStatusComment contextCopy in invoiceStatusComments)
            {
                dataList.Add((SlInvoiceStatusComment)contextCopy);
            }

            return dataList;
        }
    }
}
