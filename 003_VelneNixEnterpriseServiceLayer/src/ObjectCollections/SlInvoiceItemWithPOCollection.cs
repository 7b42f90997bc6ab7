/*
 * Exposes invoice items that have a purchase order to the service layer, as lists of
 * SlInvoiceItemWithPO or as a DataTable. Every public method builds a new
 * InvoiceItemWithPOCollection and copies sort and paging settings into it through
 * SetLoadParameters. It then has the collection load and writes the outcome back into the caller's
 * descriptor. No state is kept between calls, so the SlObjectCollectionDescriptor alone carries
 * the page and sort order from one call to the next. A failed load returns null and sets RowCount
 * to 0.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlInvoiceItemWithPOCollection
    {
        /// <summary>
        /// Sort key strings. SetLoadParameters hands descriptor.OrderBy to the collection unchanged
        /// and never checks it against these values.
        /// </summary>
        public const string ORDER_BY_POSITION = "position";
        public const string ORDER_BY_INVOICEID = "invoiceId";

        /// <summary>
        /// Turned into InvoiceItemWithPOCollection.Filter by a plain enum cast, which maps by
        /// underlying value and not by name. ByInvoice (1) becomes whichever member holds 1 there,
        /// so the members must stay in the same order as that enum.
        /// </summary>
        public enum Filter { All, ByInvoice, ByPurchaseOrder, ByPurchaseOrderItem }

        #region Base methods

        /// <summary>
        /// Loads the page named by descriptor.PageNumber with no filter. Only RowCount is written
        /// back, so PageNumber stays as the caller sent it.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithPO> Load(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithPOCollection invoiceItems = new InvoiceItemWithPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.Load())
            {
                descriptor.RowCount = invoiceItems.RowCount;
                return FillList(invoiceItems);
            }
            else
            {
                // Failure returns null rather than an empty list, so callers must test for null
                // before enumerating.
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Works like the unfiltered Load, but the collection is built with a filter and its
        /// arguments. The args are passed through untouched, and their meaning depends on the
        /// chosen filter, which this class never checks.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithPO> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            InvoiceItemWithPOCollection invoiceItems = new InvoiceItemWithPOCollection((InvoiceItemWithPOCollection.Filter)filter, args);
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.Load())
            {
                descriptor.RowCount = invoiceItems.RowCount;
                return FillList(invoiceItems);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// The collection starts at descriptor.PageNumber, and its NextPage decides which page
        /// comes next. No filter is applied on this path.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithPO> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithPOCollection invoiceItems = new InvoiceItemWithPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.NextPage(true))
            {
                descriptor.RowCount = invoiceItems.RowCount;
                // PageNumber is copied back on both branches, so the descriptor tracks the
                // collection's page even when nothing could be loaded.
                descriptor.PageNumber = invoiceItems.PageNumber;
                return FillList(invoiceItems);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = invoiceItems.PageNumber;
                return null;
            }
        }

        public static IEnumerable<SlInvoiceItemWithPO> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithPOCollection invoiceItems = new InvoiceItemWithPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.PreviousPage(true))
            {
                descriptor.RowCount = invoiceItems.RowCount;
                descriptor.PageNumber = invoiceItems.PageNumber;
                return FillList(invoiceItems);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = invoiceItems.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Returns the loaded page as a DataTable built by ConvertToDataTable instead of as
        /// service-layer objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithPOCollection invoiceItems = new InvoiceItemWithPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            // Loads the page given by descriptor.PageNumber.
            if (invoiceItems.Load())
            {
                descriptor.RowCount = invoiceItems.RowCount;
                // Unlike Load, this also writes PageNumber back, echoing whatever the collection
                // holds after loading.
                descriptor.PageNumber = invoiceItems.PageNumber;
                return invoiceItems.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = invoiceItems.PageNumber;
                return null;
            }
        }
        #endregion

        #region Extended methods


        #endregion

        #region Internal methods
        /// <summary>
        /// Appends service-layer items to a business-layer collection, optionally emptying it
        /// first. Add receives each SlInvoiceItemWithPO, which requires a conversion or base-type
        /// relation between the two types. A null invoiceItems throws as soon as the foreach
        /// starts.
        /// </summary>
        internal static void AddItems(InvoiceItemWithPOCollection invoiceItemCollection, IEnumerable<SlInvoiceItemWithPO> invoiceItems, bool clear)
        {
            if (invoiceItemCollection == null) invoiceItemCollection = new InvoiceItemWithPOCollection();
            // Clear runs before the loop, so clear=true replaces the contents instead of appending
            // to them.
            if (clear) invoiceItemCollection.Clear();
            foreach (SlInvoiceItemWithPO invoiceItem in invoiceItems)
            {
                invoiceItemCollection.Add(invoiceItem);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Must run before Load, NextPage or PreviousPage, because those read their sort and paging
        /// settings from the collection. All four values come straight from the descriptor without
        /// validation.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceItemWithPOCollection invoiceItems)
        {
            invoiceItems.OrderBy = descriptor.OrderBy;
            invoiceItems.OrderDirection = descriptor.OrderDirection;
            invoiceItems.PageNumber = descriptor.PageNumber;
            invoiceItems.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies the loaded business objects into a new List in enumeration order. An empty
        /// collection yields an empty list, not null.
        /// </summary>
        internal static IEnumerable<SlInvoiceItemWithPO> FillList(InvoiceItemWithPOCollection invoiceItems)
        {
            List<SlInvoiceItemWithPO> list = new List<SlInvoiceItemWithPO>();
            foreach (InvoiceItemWithPO invoiceItem in invoiceItems)
            {
                // Adding an InvoiceItemWithPO to a list of SlInvoiceItemWithPO compiles only
                // through an implicit conversion or inheritance between the two types.
                list.Add(invoiceItem);
            }
            return list;
        }

        #endregion
    }
}
