/*
 * Loads a page of invoice document query rows. Load builds a QvInvoiceDocumentCollection from a
 * filter and its arguments, SetLoadParameters applies the descriptor's sort and paging before the
 * load, and FillList converts each QvInvoiceDocument into an SlQvInvoiceDocument. The row count is
 * written back to the descriptor; on failure it is 0 and the result is null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvInvoiceDocumentCollection
    {
        /// <summary>
        /// Cast by number into QvInvoiceDocumentCollection.Filter. The args array is forwarded as
        /// given and must match what that business-layer filter expects.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// These sort-key strings reach the business-layer collection unchanged as OrderBy.
        /// </summary>
        public const string ORDER_BY_EMAIL_DATE_TIME = "EmailDateTime";
        public const string ORDER_BY_EMAIL_FROM = "FromEmailAddress";
        public const string ORDER_BY_PO_NO = "PO_No";
        public const string ORDER_BY_SUPPLIER_NAME = "SupplierName";
        public const string ORDER_BY_FILE_NAME = "FileName";
        public const string ORDER_BY_EMAIL_SUBJECT = "EmailSubject";

        public static IEnumerable<SlQvInvoiceDocument> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvInvoiceDocumentCollection invoices = new QvInvoiceDocumentCollection((QvInvoiceDocumentCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoices);

            bool success = invoices.Load();

            descriptor.RowCount = success ? invoices.RowCount : 0;

            // Returns null rather than an empty list when the load fails, so callers must check
            // for null.
            return success ? FillList(invoices) : null;
        }

        #region Set Load Parameters

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceDocumentCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        /// <summary>
        /// Each QvInvoiceDocument is converted to SlQvInvoiceDocument when added; an empty
        /// collection yields an empty list.
        /// </summary>
        internal static IEnumerable<SlQvInvoiceDocument> FillList(QvInvoiceDocumentCollection invoices)
        {
            List<SlQvInvoiceDocument> result = new List<SlQvInvoiceDocument>();

            foreach (QvInvoiceDocument invoice in invoices)
                result.Add(invoice);

            return result;
        }
    }
}
