/*
 * Serves a filtered invoice listing to the service layer, as typed rows or as a DataTable. The
 * listing is limited by userId and twelve further criteria, among them number, supplier, date
 * range, approval status and posted status. Each public method builds a
 * QvInvoiceXeroExportToExcelCollection, converting the service-layer status enums to
 * business-layer ones, and then applies the descriptor's order and paging through
 * SetLoadParameters. It then runs a single load or page move and writes the row count back to the
 * descriptor, plus the page number for every method except Load. All four methods take the same
 * filter list, so a change to the filters must be made in all four constructor calls.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.QueryObjectCollections;
    using BusinessLayer.QueryObjects;
    using Shared.ServiceLayer.Descriptors;
    using Objects;
    using QueryObjects;

    public static class SlQvInvoiceXeroExportToExcelCollection
    {
        public static IEnumerable<SlQvInvoiceXeroExportToExcel> Load(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, SlInvoice.StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, SlInvoice.StatusPosted? postedStatus)
        {
            // Nullable enum casts keep null as null and otherwise carry the numeric value across.
            // SlInvoice.StatusApproval and StatusPosted must therefore keep the same numbers as
            // the business-layer Invoice enums; for example, a service value numbered 2 becomes
            // the business value numbered 2, whatever its name.
            var invoices = new QvInvoiceXeroExportToExcelCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus);
            SetLoadParameters(descriptor, invoices);

            var result = invoices.Load();
            // Load does not copy PageNumber back, so afterwards the descriptor still holds the
            // page the caller asked for.
            descriptor.RowCount = result ? invoices.RowCount : 0;

            if (result) return FillList(invoices);

            return null;
        }

        public static IEnumerable<SlQvInvoiceXeroExportToExcel> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, SlInvoice.StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, SlInvoice.StatusPosted? postedStatus)
        {
            var invoices = new QvInvoiceXeroExportToExcelCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus);
            SetLoadParameters(descriptor, invoices);

            // The move starts from descriptor.PageNumber. Afterwards the collection's PageNumber
            // is written back even when the move fails, while RowCount drops to 0.
            var result = invoices.NextPage(true);
            descriptor.RowCount = result ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            if (result) return FillList(invoices);

            return null;
        }

        public static IEnumerable<SlQvInvoiceXeroExportToExcel> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, SlInvoice.StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, SlInvoice.StatusPosted? postedStatus)
        {
            var invoices = new QvInvoiceXeroExportToExcelCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus);
            SetLoadParameters(descriptor, invoices);

            var result = invoices.PreviousPage(true);
            descriptor.RowCount = result ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            if (result) return FillList(invoices);

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, SlInvoice.StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, SlInvoice.StatusPosted? postedStatus)
        {
            var invoices = new QvInvoiceXeroExportToExcelCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval?)status, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus);
            SetLoadParameters(descriptor, invoices);

            var result = invoices.Load();
            descriptor.RowCount = result ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            // Returns the rows as a DataTable straight from the business-layer collection, with no
            // conversion to SlQvInvoiceXeroExportToExcel.
            if (result) return invoices.ConvertToDataTable();

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceXeroExportToExcelCollection invoices)
        {
            // Values are copied without validation, so sort column, direction, page and page size
            // are whatever the descriptor holds.
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvInvoiceXeroExportToExcel> FillList(QvInvoiceXeroExportToExcelCollection invoices)
        {
            var result = new List<SlQvInvoiceXeroExportToExcel>();
            // Builds the list eagerly, in the collection's enumeration order, applying the
            // explicit cast to every row.
            foreach (QvInvoiceXeroExportToExcel i in invoices) result.Add((SlQvInvoiceXeroExportToExcel)i);
            return result;
        }
    }
}
