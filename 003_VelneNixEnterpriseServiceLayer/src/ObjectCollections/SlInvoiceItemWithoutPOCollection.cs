/*
 * Serves invoice items that lack a purchase order to callers as SlInvoiceItemWithoutPO lists or as
 * a DataTable, backed by InvoiceItemWithoutPOCollection. Each public call creates its own
 * collection and applies the descriptor's order, direction, page and page size through
 * SetLoadParameters. It then loads, NextPages or PreviousPages, and records RowCount, plus
 * PageNumber on the paging and table paths, back on the descriptor. Because nothing is cached, the
 * descriptor must be passed back in for every follow-up page request. On failure the result is
 * null and RowCount is reset to 0.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlInvoiceItemWithoutPOCollection
    {
        /// <summary>
        /// Sort strings that SetLoadParameters forwards to the collection as they are, without
        /// matching them against these constants.
        /// </summary>
        public const string ORDER_BY_POSITION = "position";
        public const string ORDER_BY_INVOICEID = "invoiceId";

        /// <summary>
        /// Cast by number to InvoiceItemWithoutPOCollection.Filter, so reordering or inserting
        /// members here shifts every filter to a different meaning. For example, ByPurchaseOrder is
        /// 2 and picks whatever member holds 2 there.
        /// </summary>
        public enum Filter { All, ByInvoice, ByPurchaseOrder, ByPurchaseOrderItem }

        #region Base methods

        /// <summary>
        /// Unfiltered load of the page in descriptor.PageNumber. The descriptor's PageNumber is
        /// left untouched on both branches.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithoutPO> Load(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithoutPOCollection invoiceItems = new InvoiceItemWithoutPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.Load())
            {
                // Read only after Load succeeded, so RowCount reflects what the collection
                // computed for this query.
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
        /// The filter and args go into the collection's constructor. Paging settings are applied
        /// afterwards by SetLoadParameters, and this class neither counts nor type-checks args.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithoutPO> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            InvoiceItemWithoutPOCollection invoiceItems = new InvoiceItemWithoutPOCollection((InvoiceItemWithoutPOCollection.Filter)filter, args);
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.Load())
            {
                descriptor.RowCount = invoiceItems.RowCount;
                return FillList(invoiceItems);
            }
            else
            {
                // Zero rows plus null lets callers tell a failed load apart from a successful one
                // that returned an empty list.
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Paging starts from the page the caller's descriptor holds, and the collection's NextPage
        /// picks the new one. No filter can be given on this path.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithoutPO> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithoutPOCollection invoiceItems = new InvoiceItemWithoutPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            if (invoiceItems.NextPage(true))
            {
                descriptor.RowCount = invoiceItems.RowCount;
                descriptor.PageNumber = invoiceItems.PageNumber;
                return FillList(invoiceItems);
            }
            else
            {
                descriptor.RowCount = 0;
                // Copied even when paging fails, so the caller sees the collection's page instead
                // of a stale value.
                descriptor.PageNumber = invoiceItems.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Mirrors NextPage, but moves backwards through PreviousPage and writes both RowCount and
        /// PageNumber back.
        /// </summary>
        public static IEnumerable<SlInvoiceItemWithoutPO> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithoutPOCollection invoiceItems = new InvoiceItemWithoutPOCollection();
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

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceItemWithoutPOCollection invoiceItems = new InvoiceItemWithoutPOCollection();
            SetLoadParameters(descriptor, invoiceItems);
            // This table is loaded through Load, so the page returned is descriptor.PageNumber itself.
            if (invoiceItems.Load())
            {
                descriptor.RowCount = invoiceItems.RowCount;
                // Unlike Load, this path also refreshes the descriptor's PageNumber from the
                // collection.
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
        /// Puts service-layer items into a business-layer collection, clearing it first when clear
        /// is true. Add receives SlInvoiceItemWithoutPO values, which needs a conversion or shared
        /// base type between the two. A null invoiceItems throws once the loop begins.
        /// </summary>
        internal static void AddItems(InvoiceItemWithoutPOCollection invoiceItemCollection, IEnumerable<SlInvoiceItemWithoutPO> invoiceItems, bool clear)
        {
            if (invoiceItemCollection == null) invoiceItemCollection = new InvoiceItemWithoutPOCollection();
            if (clear) invoiceItemCollection.Clear();
            foreach (SlInvoiceItemWithoutPO invoiceItem in invoiceItems)
            {
                invoiceItemCollection.Add(invoiceItem);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Has to be called before any load or paging call, since those read these four settings
        /// from the collection. The values are taken from the descriptor without checks.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceItemWithoutPOCollection invoiceItems)
        {
            invoiceItems.OrderBy = descriptor.OrderBy;
            invoiceItems.OrderDirection = descriptor.OrderDirection;
            invoiceItems.PageNumber = descriptor.PageNumber;
            invoiceItems.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a fresh List in the collection's enumeration order. No loaded items gives an
        /// empty list, never null.
        /// </summary>
        internal static IEnumerable<SlInvoiceItemWithoutPO> FillList(InvoiceItemWithoutPOCollection invoiceItems)
        {
            List<SlInvoiceItemWithoutPO> list = new List<SlInvoiceItemWithoutPO>();
            foreach (var invoiceItem in invoiceItems)
            {
                // The explicit typed local turns the collection's element into
                // SlInvoiceItemWithoutPO, which requires an implicit conversion or inheritance.
                SlInvoiceItemWithoutPO newInvoiceItem = invoiceItem;
                list.Add(newInvoiceItem);
            }
            return list;
        }

        #endregion
    }
}
