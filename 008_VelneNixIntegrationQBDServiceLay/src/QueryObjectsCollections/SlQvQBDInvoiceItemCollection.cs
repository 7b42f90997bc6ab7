/*
 * Loads pages of invoice line query records in the same way as the invoice loader. Sorting and
 * paging go from the caller's descriptor into a business-layer collection before its Load runs.
 * The row count comes back into that descriptor afterwards. Rows are returned as wrapped
 * SlQvQBDInvoiceItem objects, or as a DataTable for the descriptor-only export. A failed load
 * yields null and a RowCount of 0, so callers must handle null as well as an empty sequence.
 */
namespace VelneNix.Integration.QBD.ServiceLayer.QueryObjectsCollections
{
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Integration.QBD.ServiceLayer.QueryObjects;
    using System;
    using System.Collections.Generic;
    using VelneNix.Integration.QBD.BusinessLayer.QueryObjectsCollections;
    using System.Data;

    public static class SlQvQBDInvoiceItemCollection
    {
        /// <summary>
        /// The casts below rely on these values matching the business-layer filter enum by
        /// position, so All is 0 and ByCompanyCode is 1.
        /// </summary>
        public enum Filter
        {
            All,
            ByCompanyCode
        }

        public static IEnumerable<SlQvQBDInvoiceItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Lines are scoped to the current user through the All filter with the user id.
            QvQBDInvoiceItemCollection invoiceItems = new QvQBDInvoiceItemCollection(QvQBDInvoiceItemCollection.Filter.All, User.CurrentUser.Id);

            // Must come before Load, because the collection reads its paging and order settings
            // when it loads.
            SetLoadParameters(descriptor, invoiceItems);

            Boolean loaded = invoiceItems.Load();
            // Resets RowCount to 0 on failure instead of leaving whatever the caller's descriptor
            // held.
            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;
            if (loaded)
                return FillList(invoiceItems);
            else
                return null;
        }

        public static IEnumerable<SlQvQBDInvoiceItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            // Any filter value is accepted, and args go to the business-layer collection
            // unchecked.
            QvQBDInvoiceItemCollection invoiceItems = new QvQBDInvoiceItemCollection((QvQBDInvoiceItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoiceItems);

            Boolean loaded = invoiceItems.Load();
            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;
            if (loaded)
                return FillList(invoiceItems);
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // No filter or user id is passed here, so the scope is whatever the collection's
            // parameterless constructor sets.
            QvQBDInvoiceItemCollection invoiceItems = new QvQBDInvoiceItemCollection();

            SetLoadParameters(descriptor, invoiceItems);

            Boolean loaded = invoiceItems.Load();
            descriptor.RowCount = loaded ? invoiceItems.RowCount : 0;
            // Only this method reports the page number back, so the Load overloads leave
            // descriptor.PageNumber as the caller set it.
            descriptor.PageNumber = invoiceItems.PageNumber;
            if (loaded)
                return invoiceItems.ConvertToDataTable();
            else
                return null;
        }

        /// <summary>
        /// Copies ordering and paging from the descriptor, and RowsPerPage together with PageNumber
        /// selects which slice is loaded.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvQBDInvoiceItemCollection invoiceItems)
        {
            invoiceItems.OrderBy = descriptor.OrderBy;
            invoiceItems.OrderDirection = descriptor.OrderDirection;
            invoiceItems.PageNumber = descriptor.PageNumber;
            invoiceItems.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvQBDInvoiceItem> FillList(QvQBDInvoiceItemCollection invoiceItems)
        {
            List<SlQvQBDInvoiceItem> result = new List<SlQvQBDInvoiceItem>();
            foreach (BusinessLayer.QueryObjects.QvQBDInvoiceItem item in invoiceItems)
            {
                // Each business line is wrapped through the implicit conversion, and the list
                // holds the results in collection order.
                result.Add(item);
            }
            return result;
        }
    }
}
