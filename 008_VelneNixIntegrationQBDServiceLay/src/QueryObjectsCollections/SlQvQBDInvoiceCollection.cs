/*
 * Loads pages of invoice query records for the service layer. Each load copies sorting and paging
 * from the caller's descriptor into a business-layer collection, runs its Load, and writes the
 * resulting row count back into the same descriptor. Loaded rows are wrapped as SlQvQBDInvoice
 * objects or returned as a DataTable. When a load fails, the result is null and RowCount is set to
 * 0.
 */
namespace VelneNix.Integration.QBD.ServiceLayer.QueryObjectsCollections
{
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using Enterprise.BusinessLayer.Objects;
    using QueryObjects;
    using System;
    using System.Collections.Generic;
    using BusinessLayer.QueryObjectsCollections;
    using System.Data;

    public static class SlQvQBDInvoiceCollection
    {
        /// <summary>
        /// These values are cast to the business-layer filter enum by their underlying number, so
        /// their order must match that enum.
        /// </summary>
        public enum Filter
        {
            All,
            ByCompanyCode
        }

        /// <summary>
        /// Scoped to the current user via the All filter, with the user id as its argument.
        /// </summary>
        public static IEnumerable<SlQvQBDInvoice> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvQBDInvoiceCollection invoices = new QvQBDInvoiceCollection(QvQBDInvoiceCollection.Filter.All, User.CurrentUser.Id);

            // Paging and ordering must be set before Load runs, or the collection loads with its
            // own defaults.
            SetLoadParameters(descriptor, invoices);

            Boolean loaded = invoices.Load();
            // RowCount is reset to 0 on failure, so a descriptor reused from an earlier call does
            // not keep a stale count.
            descriptor.RowCount = loaded ? invoices.RowCount : 0;
            // Callers must check for null, because a failed load returns null rather than an empty
            // list.
            if (loaded)
                return FillList(invoices);
            else
                return null;
        }

        public static IEnumerable<SlQvQBDInvoice> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            // The args are passed through unchanged, and their meaning depends on the chosen
            // filter.
            QvQBDInvoiceCollection invoices = new QvQBDInvoiceCollection((QvQBDInvoiceCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoices);

            Boolean loaded = invoices.Load();
            descriptor.RowCount = loaded ? invoices.RowCount : 0;
            if (loaded)
                return FillList(invoices);
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvQBDInvoiceCollection invoices = new QvQBDInvoiceCollection();

            SetLoadParameters(descriptor, invoices);

            Boolean loaded = invoices.Load();
            descriptor.RowCount = loaded ? invoices.RowCount : 0;
            // Copies the collection's page number back after the load, so the descriptor reports
            // the page the collection ended on.
            descriptor.PageNumber = invoices.PageNumber;
            if (loaded)
                return invoices.ConvertToDataTable();
            else
                return null;
        }

        /// <summary>
        /// Copies the descriptor's ordering and paging into the collection. This is the only way
        /// these settings reach the load.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvQBDInvoiceCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvQBDInvoice> FillList(QvQBDInvoiceCollection invoices)
        {
            List<SlQvQBDInvoice> result = new List<SlQvQBDInvoice>();
            foreach (BusinessLayer.QueryObjects.QvQBDInvoice invoice in invoices)
            {
                // The implicit conversion wraps each invoice in a new SlQvQBDInvoice.
                result.Add(invoice);
            }
            return result;
        }
    }
}
