/*
 * Exposes the business-layer QvInvoiceItemExportToXeroCollection, selected by a single Id, to the
 * service layer. Each method builds a new collection, copies order and paging from the descriptor,
 * runs Load, NextPage or PreviousPage, and then reports the row count and page number back through
 * the descriptor. Successful results are converted by FillList or ConvertToDataTable, and failure
 * returns null.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.QueryObjectCollections;
    using BusinessLayer.QueryObjects;
    using Shared.ServiceLayer.Descriptors;
    using QueryObjects;

    public static class SlQvInvoiceItemExportToXeroCollection
    {
        public static IEnumerable<SlQvInvoiceItemExportToXero> Load(SlObjectCollectionDescriptor descriptor, int Id)
        {
            var instances = new QvInvoiceItemExportToXeroCollection(Id);
            SetLoadParameters(descriptor, instances);

            var result = instances.Load();
            // RowCount is forced to zero on failure, so the count from an earlier call is
            // overwritten rather than left on the descriptor.
            descriptor.RowCount = result ? instances.RowCount : 0;

            if (result)
                return FillList(instances);

            return null;
        }

        public static IEnumerable<SlQvInvoiceItemExportToXero> NextPage(SlObjectCollectionDescriptor descriptor, int Id)
        {
            var instances = new QvInvoiceItemExportToXeroCollection(Id);
            SetLoadParameters(descriptor, instances);

            var result = instances.NextPage(true);
            descriptor.RowCount = result ? instances.RowCount : 0;
            // Copying PageNumber back lets a caller chain NextPage or PreviousPage calls with the
            // same descriptor.
            descriptor.PageNumber = instances.PageNumber;

            if (result)
                return FillList(instances);

            return null;
        }

        public static IEnumerable<SlQvInvoiceItemExportToXero> PreviousPage(SlObjectCollectionDescriptor descriptor, int Id)
        {
            var instances = new QvInvoiceItemExportToXeroCollection(Id);
            SetLoadParameters(descriptor, instances);

            var result = instances.PreviousPage(true);
            descriptor.RowCount = result ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (result)
                return FillList(instances);

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int Id)
        {
            // Runs the same Load as the list path, but returns the rows through ConvertToDataTable
            // without casting them to the service-layer type.
            var instances = new QvInvoiceItemExportToXeroCollection(Id);
            SetLoadParameters(descriptor, instances);

            var result = instances.Load();
            descriptor.RowCount = result ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (result)
                return instances.ConvertToDataTable();

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceItemExportToXeroCollection invoices)
        {
            // Order and paging settings are copied as given, with no range checks on page number
            // or rows per page.
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvInvoiceItemExportToXero> FillList(QvInvoiceItemExportToXeroCollection invoices)
        {
            var result = new List<SlQvInvoiceItemExportToXero>();

            // Each row passes through the explicit cast, and a successful load with no rows gives
            // an empty list.
            foreach (QvInvoiceItemExportToXero i in invoices)
                result.Add((SlQvInvoiceItemExportToXero)i);

            return result;
        }
    }
}
