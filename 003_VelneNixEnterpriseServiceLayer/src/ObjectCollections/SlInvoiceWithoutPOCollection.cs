/*
 * Gives the service layer paged access to invoices as SlInvoice objects or as a DataTable, backed
 * by InvoiceCollection, and forwards a bulk posting call. Every load or paging method creates a
 * new InvoiceCollection and copies order, direction, page and page size from the descriptor
 * through SetLoadParameters. It then loads or turns the page and reports RowCount, and on paging
 * and table paths PageNumber, back on the descriptor. The descriptor is the only state carried
 * across calls. Failure gives null with RowCount 0.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlInvoiceWithoutPOCollection
    {
        public const string ORDER_BY_INVOICE_NUMBER = "number";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_DATE = "date";
        public const string ORDER_BY_TOTAL = "total";
        public const string ORDER_BY_FORWARDED_TO = "ForwardedToFullName";
        /// <summary>
        /// Holds an arithmetic expression rather than a single field name, and SetLoadParameters
        /// passes it on unchanged like the other keys.
        /// </summary>
        public const string ORDER_BY_GROSSTOTAL = "InvoiceTotal + InvoiceTax";

        /// <summary>
        /// Cast by underlying value to InvoiceCollection.Filter. Since it has six members, each
        /// position must line up with that enum, so AllValid (1) maps to whatever holds 1 there.
        /// </summary>
        public enum Filter { All, AllValid, BySearchParameters, ByPurchaseOrder, ByPurchaseOrderItem, ByAuthorizedAndSearchParameters }

        #region Base methods

        /// <summary>
        /// Loads the descriptor's current page without a filter and updates only RowCount.
        /// </summary>
        public static IEnumerable<SlInvoice> Load(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);
            if (invoices.Load())
            {
                descriptor.RowCount = invoices.RowCount;
                return FillList(invoices);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Builds the collection with the filter and args, then applies paging. This class never
        /// checks whether the args suit the filter.
        /// </summary>
        public static IEnumerable<SlInvoice> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            InvoiceCollection invoices = new InvoiceCollection((InvoiceCollection.Filter)filter, args);
            SetLoadParameters(descriptor, invoices);
            if (invoices.Load())
            {
                descriptor.RowCount = invoices.RowCount;
                return FillList(invoices);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Starts from descriptor.PageNumber, and the collection's NextPage chooses the next page.
        /// Page and row count are written back whether or not it succeeds.
        /// </summary>
        public static IEnumerable<SlInvoice> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);
            if (invoices.NextPage(true))
            {
                descriptor.RowCount = invoices.RowCount;
                descriptor.PageNumber = invoices.PageNumber;
                return FillList(invoices);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = invoices.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Same pattern as NextPage, but it pages backwards through PreviousPage.
        /// </summary>
        public static IEnumerable<SlInvoice> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);
            if (invoices.PreviousPage(true))
            {
                descriptor.RowCount = invoices.RowCount;
                descriptor.PageNumber = invoices.PageNumber;
                return FillList(invoices);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = invoices.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Loads the descriptor's page and hands it back through ConvertToDataTable. PageNumber is
        /// refreshed from the collection on both branches.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);
            if (invoices.Load())
            {
                descriptor.RowCount = invoices.RowCount;
                descriptor.PageNumber = invoices.PageNumber;
                return invoices.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = invoices.PageNumber;
                return null;
            }
        }
        #endregion

        #region Extended methods
        /// <summary>
        /// Passes the cast filter and args straight to the static InvoiceCollection.MarkAsPosted
        /// and returns its result. No collection instance is built, and the descriptor's RowCount
        /// and PageNumber are left as they were.
        /// </summary>
        public static bool MarkAsPosted(SlObjectCollectionDescriptor descriptor,
                                Filter filter, params object[] args)
        {
            return InvoiceCollection.MarkAsPosted((InvoiceCollection.Filter)filter, args);
        }

        #endregion

        #region Internal methods

        #endregion

        #region Private methods
        /// <summary>
        /// Must precede Load, NextPage or PreviousPage, because those read these settings from the
        /// collection. The values are copied without validation.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Gathers the loaded invoices into a new List in enumeration order. An empty collection
        /// yields an empty list.
        /// </summary>
        internal static IEnumerable<SlInvoice> FillList(InvoiceCollection invoices)
        {
            List<SlInvoice> list = new List<SlInvoice>();
            // Adding an Invoice to a List of SlInvoice depends on an implicit conversion or
            // inheritance between the two types.
            foreach (Invoice invoice in invoices) list.Add(invoice);
            return list;
        }

        #endregion
    }
}
