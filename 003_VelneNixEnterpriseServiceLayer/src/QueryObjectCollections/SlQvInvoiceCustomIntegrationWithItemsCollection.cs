/*
 * Service-layer wrapper over an invoice search that takes eighteen criteria. Each public method
 * builds a fresh QvInvoiceCustomIntegrationWithItemsCollection from those criteria and applies the
 * descriptor's sort and paging through SetLoadParameters. It then runs one fetch (Load, NextPage
 * or PreviousPage) and writes the row count back to the descriptor; every method except Load also
 * writes back the page number. Results come back either as typed objects through FillList or as a
 * DataTable. No state is kept between calls, so for paging to continue the same search the caller
 * must keep the descriptor and resend the same criteria.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using System;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvInvoiceCustomIntegrationWithItemsCollection
    {
        /// <summary>
        /// This value is passed unchanged as OrderBy through the descriptor; the key it names is
        /// PoNumber.
        /// </summary>
        public const string ORDER_BY_AUTHORIZED_DATE = "PoNumber";

        /// <summary>
        /// Loads the page the descriptor names. PageNumber is read from the descriptor but, unlike
        /// in the other three public methods, is not written back.
        /// </summary>
        public static IEnumerable<SlQvInvoiceCustomIntegrationWithItems> Load(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, System.Data.DataTable attributes, string includeArchived)
        {
            QvInvoiceCustomIntegrationWithItemsCollection requsitions = new QvInvoiceCustomIntegrationWithItemsCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached, attributes, includeArchived);

            SetLoadParameters(descriptor, requsitions);

            bool success = requsitions.Load();

            descriptor.RowCount = success ? requsitions.RowCount : 0;

            return success ? FillList(requsitions) : null;
        }

        /// <summary>
        /// The starting page comes from the descriptor's PageNumber, which SetLoadParameters copies
        /// in before NextPage is called; without that step the collection would not know which page
        /// the caller is on.
        /// </summary>
        public static IEnumerable<SlQvInvoiceCustomIntegrationWithItems> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived)
        {
            QvInvoiceCustomIntegrationWithItemsCollection requsitions = new QvInvoiceCustomIntegrationWithItemsCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached, attributes, includeArchived);

            SetLoadParameters(descriptor, requsitions);

            // Whatever the true argument selects is decided inside the business-layer collection;
            // only its success flag and resulting page are used here.
            bool success = requsitions.NextPage(true);

            descriptor.RowCount = success ? requsitions.RowCount : 0;
            // Copies the page the collection ended on back to the descriptor, so the next paging
            // call continues from there. This write happens even when the fetch fails.
            descriptor.PageNumber = requsitions.PageNumber;

            return success ? FillList(requsitions) : null;
        }

        /// <summary>
        /// Mirror of NextPage: the same order of steps, the same PageNumber write-back, and the
        /// same null result on failure.
        /// </summary>
        public static IEnumerable<SlQvInvoiceCustomIntegrationWithItems> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived)
        {
            QvInvoiceCustomIntegrationWithItemsCollection requsitions = new QvInvoiceCustomIntegrationWithItemsCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached, attributes, includeArchived);

            SetLoadParameters(descriptor, requsitions);

            bool success = requsitions.PreviousPage(true);

            descriptor.RowCount = success ? requsitions.RowCount : 0;
            descriptor.PageNumber = requsitions.PageNumber;

            return success ? FillList(requsitions) : null;
        }

        /// <summary>
        /// Performs the same fetch as Load but returns the rows as a DataTable built by
        /// ConvertToDataTable instead of typed objects. It also stores the resulting PageNumber on
        /// the descriptor, and returns null on failure.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string supplierName, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, string status, string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyName, int postedStatus, string notes, string documentName, string documentAttached, DataTable attributes, string includeArchived)
        {
            QvInvoiceCustomIntegrationWithItemsCollection requsitions = new QvInvoiceCustomIntegrationWithItemsCollection(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, postedStatus, notes, documentName, documentAttached, attributes, includeArchived);
            SetLoadParameters(descriptor, requsitions);

            bool success = requsitions.Load();

            descriptor.RowCount = success ? requsitions.RowCount : 0;
            descriptor.PageNumber = requsitions.PageNumber;

            return success ? requsitions.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Copies the sort key, direction, page number and page size. It must run before any fetch,
        /// since each fetch uses these settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceCustomIntegrationWithItemsCollection requsitions)
        {
            requsitions.OrderBy = descriptor.OrderBy;
            requsitions.OrderDirection = descriptor.OrderDirection;
            requsitions.PageNumber = descriptor.PageNumber;
            requsitions.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list on every call; each QvInvoiceCustomIntegrationWithItems is converted
        /// to SlQvInvoiceCustomIntegrationWithItems on Add, and an empty collection gives an empty
        /// list.
        /// </summary>
        internal static IEnumerable<SlQvInvoiceCustomIntegrationWithItems> FillList(QvInvoiceCustomIntegrationWithItemsCollection requsitions)
        {
            List<SlQvInvoiceCustomIntegrationWithItems> result = new List<SlQvInvoiceCustomIntegrationWithItems>();

            foreach (QvInvoiceCustomIntegrationWithItems requisition in requsitions)
                result.Add(requisition);

            return result;
        }
    }
}
