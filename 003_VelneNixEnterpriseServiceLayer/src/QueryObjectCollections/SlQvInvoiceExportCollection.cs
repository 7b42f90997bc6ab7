/*
 * Exposes invoice-export search results to the service layer. Each public method builds a
 * business-layer QvInvoiceExportCollection from the caller's filter values, copies the
 * descriptor's sort and paging settings onto it, makes one query call and translates the outcome.
 * Load, NextPage and PreviousPage return the rows as SlQvInvoiceExport objects through FillList,
 * while GetAsDataTable returns the collection's DataTable form. The SlObjectCollectionDescriptor
 * is the shared state: it supplies ordering and paging going in and receives the row count coming
 * out. NextPage, PreviousPage and GetAsDataTable also write back the page number, and a failed
 * call yields null with a row count of zero.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using System.Collections.Generic;
    using System.Data;

    using static VelneNix.Enterprise.ServiceLayer.Objects.SlInvoice;
    using static VelneNix.Enterprise.ServiceLayer.Objects.SlSupplier;

    public static class SlQvInvoiceExportCollection
    {
        /// <summary>
        /// Sort key a caller can put in descriptor.OrderBy; SetLoadParameters passes it to the
        /// collection unchanged.
        /// </summary>
        public const string ORDER_BY_INVOICE_NUMBER = "InvoiceNumber";

        #region Public Methods

        public static IEnumerable<SlQvInvoiceExport> Load(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, System.DateTime? invoiceDateFrom, System.DateTime? invoiceDateTo, StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, StatusPosted postedStatus, FederalSunshineClasification federalSunshineClasification, string notes, string authorizedBy, string forwardedTo, string rejectedBy, string postedBy, string createdBy, string documentName, string documentAttached, System.Data.DataTable attributes, string includeArchived, System.DateTime? epdDateFrom, System.DateTime? epdDateTo)
        {
            // status must hold a value, because reading .Value on an empty nullable throws
            // InvalidOperationException. The service-layer enums are cast to their business-layer
            // counterparts by underlying number, so both definitions must keep matching numeric
            // values: a member worth 2 here becomes whichever business member is worth 2.
            QvInvoiceExportCollection collection = new QvInvoiceExportCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (BusinessLayer.Objects.Invoice.StatusApproval?)status.Value, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, notes, authorizedBy, forwardedTo, rejectedBy, postedBy, createdBy, documentName, documentAttached, attributes, includeArchived, epdDateFrom, epdDateTo);

            SetLoadParameters(descriptor, collection);

            // This boolean decides everything after it: on true, the real row count and a list; on
            // false, a row count of 0 and null.
            bool result = collection.Load();

            // On failure the row count is reset to 0 rather than left at whatever the descriptor
            // held before.
            descriptor.RowCount = result ? collection.RowCount : 0;

            // Null, not an empty list, signals failure; a successful load with no matching rows
            // still returns an empty list from FillList.
            if (result)
                return FillList(collection);
            else
                return null;
        }

        public static IEnumerable<SlQvInvoiceExport> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, System.DateTime? invoiceDateFrom, System.DateTime? invoiceDateTo, StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, StatusPosted postedStatus, FederalSunshineClasification federalSunshineClasification, string notes, string authorizedBy, string forwardedTo, string rejectedBy, string postedBy, string createdBy, string documentName, string documentAttached, System.Data.DataTable attributes, string includeArchived, System.DateTime? epdDateFrom, System.DateTime? epdDateTo)
        {
            // Here postedStatus is a plain enum value, so it needs no null check before the cast,
            // but status still must hold a value.
            QvInvoiceExportCollection collection = new QvInvoiceExportCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (BusinessLayer.Objects.Invoice.StatusApproval?)status.Value, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, notes, authorizedBy, forwardedTo, rejectedBy, postedBy, createdBy, documentName, documentAttached, attributes, includeArchived, epdDateFrom, epdDateTo);

            SetLoadParameters(descriptor, collection);

            // The move starts from the page number that SetLoadParameters just copied from the
            // descriptor.
            bool result = collection.NextPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;
            // Unlike Load, this writes the page number back, so the caller's descriptor follows
            // the page the collection ended on.
            descriptor.PageNumber = collection.PageNumber;

            if (result)
                return FillList(collection);
            else
                return null;
        }

        public static IEnumerable<SlQvInvoiceExport> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, System.DateTime? invoiceDateFrom, System.DateTime? invoiceDateTo, StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, StatusPosted? postedStatus, FederalSunshineClasification federalSunshineClasification, string notes, string authorizedBy, string forwardedTo, string rejectedBy, string postedBy, string createdBy, string documentName, string documentAttached, System.Data.DataTable attributes, string includeArchived, System.DateTime? epdDateFrom, System.DateTime? epdDateTo)
        {
            // Unlike NextPage, postedStatus is nullable here and its .Value is read, so both
            // status and postedStatus must hold values or the call throws.
            QvInvoiceExportCollection collection = new QvInvoiceExportCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (BusinessLayer.Objects.Invoice.StatusApproval?)status.Value, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus.Value, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, notes, authorizedBy, forwardedTo, rejectedBy, postedBy, createdBy, documentName, documentAttached, attributes, includeArchived, epdDateFrom, epdDateTo);

            SetLoadParameters(descriptor, collection);

            // The step back also starts from the page number copied from the descriptor.
            bool result = collection.PreviousPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;
            // The descriptor receives the page number the collection ended on, so the next call
            // starts from there.
            descriptor.PageNumber = collection.PageNumber;

            if (result)
                return FillList(collection);
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, System.DateTime? invoiceDateFrom, System.DateTime? invoiceDateTo, StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, StatusPosted? postedStatus, FederalSunshineClasification federalSunshineClasification, string notes, string authorizedBy, string forwardedTo, string rejectedBy, string postedBy, string createdBy, string documentName, string documentAttached, DataTable attributes, string includeArchived, System.DateTime? epdDateFrom, System.DateTime? epdDateTo)
        {
            // Same rule as PreviousPage: both status and postedStatus must hold values, since
            // .Value is read on each.
            QvInvoiceExportCollection collection = new QvInvoiceExportCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, (BusinessLayer.Objects.Invoice.StatusApproval?)status.Value, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, (BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus.Value, (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, notes, authorizedBy, forwardedTo, rejectedBy, postedBy, createdBy, documentName, documentAttached, attributes, includeArchived, epdDateFrom, epdDateTo);

            SetLoadParameters(descriptor, collection);

            // This is an ordinary Load, not a page move, so it queries with the descriptor's own
            // page and row settings.
            bool result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            // Returns the collection's own DataTable form instead of service-layer objects, with
            // null on failure as in the list methods.
            if (result)
                return collection.ConvertToDataTable();
            else
                return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the four sort and paging settings onto a freshly built collection. Every public
        /// method calls it between construction and the query call, so the query runs with the
        /// descriptor's settings rather than the collection's defaults.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceExportCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        /// <summary>
        /// Copies the collection's items into a new list in enumeration order, adding each
        /// business-layer QvInvoiceExport as an SlQvInvoiceExport. It is internal rather than
        /// private, so code elsewhere in the assembly can reach it.
        /// </summary>
        internal static IEnumerable<SlQvInvoiceExport> FillList(QvInvoiceExportCollection invoices)
        {
            List<SlQvInvoiceExport> slicons = new List<SlQvInvoiceExport>();

            foreach (BusinessLayer.QueryObjects.QvInvoiceExport co in invoices)
                slicons.Add(co);

            return slicons;
        }
    }
}
