/*
 * Loads one page of invoice query rows for the service layer. Load builds a business-layer
 * QvInvoiceCollection from a filter and its arguments, and SetLoadParameters copies the
 * descriptor's sort and paging settings onto it before the load. FillList then turns the loaded
 * rows into SlQvInvoice objects. The descriptor is both input and output, since Load writes the
 * row count back to it.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;

using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvInvoiceCollection
    {
        /// <summary>
        /// The value is cast by number into QvInvoiceCollection.Filter, so BySearchParameters (0)
        /// maps to whatever member has value 0 there.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        public const string ORDER_BY_INVOICE_NUMBER = "number";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_DATE = "date";
        public const string ORDER_BY_TOTAL = "total";
        public const string ORDER_BY_FORWARDED_TO = "ForwardedToFullName";
        /// <summary>
        /// Unlike the other sort keys, this one is an expression that adds two values, not a single
        /// column name.
        /// </summary>
        public const string ORDER_BY_GROSSTOTAL = "InvoiceTotal + InvoiceTax";

        public static IEnumerable<Objects.SlQvInvoice> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvInvoiceCollection invoices = new QvInvoiceCollection((QvInvoiceCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoices);

            bool success = invoices.Load();

            descriptor.RowCount = success ? invoices.RowCount : 0;

            // On failure callers get null rather than an empty list, and RowCount is set to 0.
            return success ? FillList(invoices) : null;
        }

        #region Set Load Parameters

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        internal static IEnumerable<Objects.SlQvInvoice> FillList(QvInvoiceCollection invoices)
        {
            List<Objects.SlQvInvoice> result = new List<Objects.SlQvInvoice>();

            // Each QvInvoice is added to a list of SlQvInvoice, which depends on a conversion
            // between the two types; an empty collection yields an empty list.
            foreach (QvInvoice invoice in invoices)
                result.Add(invoice);

            return result;
        }
    }
}
