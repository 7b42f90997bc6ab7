/*
 * Adapts the business-layer invoice collection for service callers. Each public method builds a
 * fresh InvoiceCollection, copies ordering and paging from the descriptor into it through
 * SetLoadParameters, and runs one load or page step. It then writes the row count back into the
 * descriptor, and the page number too for paging and the table form. The descriptor is the only
 * state carried between calls, so a caller pages by passing the same descriptor again. FillList
 * converts loaded invoices into SlInvoice objects.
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
    /// Manages the invoice collections in section.
    /// </summary>
    public static class SlInvoiceCollection
    {
        #region Public Constants

        /// <summary>
        /// These are values a caller can place in descriptor.OrderBy, and SetLoadParameters copies
        /// that string unchanged to the business collection.
        /// </summary>
        public const string ORDER_BY_INVOICE_NUMBER = "number";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_DATE = "date";
        public const string ORDER_BY_TOTAL = "total";
        public const string ORDER_BY_FORWARDED_TO = "ForwardedToFullName";
        /// <summary>
        /// Unlike the other values, this one is a sum of two names rather than a single name, so
        /// whatever consumes OrderBy receives the whole expression.
        /// </summary>
        public const string ORDER_BY_GROSSTOTAL = "InvoiceTotal + InvoiceTax";

        #endregion Public Constants

        #region Public Methods

        public static IEnumerable<SlInvoice> Load(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);

            bool result = invoices.Load();
            // On failure RowCount is forced to 0 and null is returned rather than an empty list,
            // so callers must check for null. PageNumber keeps whatever the caller set.
            descriptor.RowCount = result ? invoices.RowCount : 0;

            if (result)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlInvoice> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The service Filter is cast to the business Filter by its numeric value, so both
            // enums must list members in the same order. For example, BySearchParameters is 2 here
            // and selects whichever business member has value 2.
            InvoiceCollection invoices = new InvoiceCollection((InvoiceCollection.Filter)filter, args);
            SetLoadParameters(descriptor, invoices);

            bool result = invoices.Load();

            descriptor.RowCount = result ? invoices.RowCount : 0;

            if (result)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlInvoice> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);

            bool result = invoices.NextPage(true);
            descriptor.RowCount = result ? invoices.RowCount : 0;
            // The page reached is copied back so the same descriptor can drive the next paging
            // call. For example, if the collection moves from page 2 to 3, the next NextPage call
            // starts at 3.
            descriptor.PageNumber = invoices.PageNumber;

            if (result)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlInvoice> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);

            bool result = invoices.PreviousPage(true);
            descriptor.RowCount = result ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            if (result)
                return FillList(invoices);
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            InvoiceCollection invoices = new InvoiceCollection();
            SetLoadParameters(descriptor, invoices);

            bool result = invoices.Load();
            descriptor.RowCount = result ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            if (result)
                return invoices.ConvertToDataTable();
            else
                return null;
        }

        public static bool MarkAsPosted(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Only the filter and its arguments are forwarded, cast the same way as in Load, and
            // the business layer's result is returned as is.
            return InvoiceCollection.MarkAsPosted((InvoiceCollection.Filter)filter, args);
        }

        #endregion Public Methods

        #region Privated / Internal Methods

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, InvoiceCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlInvoice> FillList(InvoiceCollection invoices)
        {
            List<SlInvoice> result = new List<SlInvoice>();

            // Builds a complete List at once rather than a lazy sequence, so an empty collection
            // yields an empty list, not null.
            foreach (Invoice invoice in invoices)
                result.Add((SlInvoice)invoice);

            return result;
        }

        #endregion Privated / Internal Methods

        #region Filters

        /// <summary>
        /// Member order matters because each value is cast to InvoiceCollection.Filter by number.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            ByPurchaseOrder,
            ByPurchaseOrderItem,
            ByAuthorizedAndSearchParameters
        }

        #endregion Enuns
    }
}
