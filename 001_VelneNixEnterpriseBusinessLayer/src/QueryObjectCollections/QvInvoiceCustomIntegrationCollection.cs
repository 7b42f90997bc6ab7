/*
 * Builds a search collection of QvInvoiceCustomIntegration rows from typed constructor arguments
 * rather than a Filter enum. The constructor packs 18 positional values. ConvertIntoMethodParams
 * pairs each with a SearchArgs key and appends the configured table date format. The 19 resulting
 * pairs go to the PersistentEntityCollection base, with LoadMethod fixed at "BySearchParameters".
 * The status and posted status slots always carry Invoice.StatusApproval.Approved and
 * Invoice.StatusPosted.NotPosted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvInvoiceCustomIntegrationCollection : PersistentEntityCollection<QvInvoiceCustomIntegration>
    {
        #region Contructors
        /// <summary>
        /// Values are forwarded in a fixed order that must match the indexes in
        /// ConvertIntoMethodParams. The order is user id, invoice number, supplier, order number,
        /// the two dates, status, department, charge-to, ledger code, tax code, company, posted
        /// status, notes, document name, document attached, attributes, include-archived.
        /// </summary>
        public QvInvoiceCustomIntegrationCollection(int userId, string invoiceNumber, string supplierName,
                                                    string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo,
                                                    string status, string departmentName, string chargeToName,
                                                    string generalLedgerCode, string taxCode, string companyName,
                                                    int postedStatus, string notes, string documentName,
                                                    string documentAttached, DataTable attributes, string includeArchived)
            : base(ConvertIntoMethodParams(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, Invoice.StatusApproval.Approved, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, Invoice.StatusPosted.NotPosted, notes, documentName, documentAttached, attributes, includeArchived))
        {
            // Assigned after the base has already received the parameters.
            LoadMethod = "BySearchParameters";
        }
        #endregion

        #region ConvertIntoMethodParams Method

        /// <summary>
        /// The only caller always passes 18 values, so neither the null return for empty input nor
        /// the count exception is reached from it. Null values become DBNull.Value except user id,
        /// attributes and include-archived, which pass unchanged. The user id is a boxed int and is
        /// never null. Example: an invoiceDateFrom of null maps InvoiceDateFrom to DBNull.Value,
        /// while a supplierName of "abc" maps SupplierName to "abc".
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> lst = new List<KeyValuePair<string, object>>();

            if (args.Count() != 18) { throw new Exception("Wrong number of parameters!"); }
            lst.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[2] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER, args[3] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_FROM, args[4] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_To, args[5] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[6] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[7] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_To, args[8] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.GL_NAME, args[9] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS, args[12] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[13] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[14] ?? DBNull.Value));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_ATTACHED, args[15] ?? DBNull.Value));
            // Index 16, the attributes DataTable, is passed as the same object with no DBNull
            // swap. A null table stays null.
            lst.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[16]));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED_PO, args[17]));
            // The 19th pair is not supplied by the caller. It is read from configuration each time
            // the conversion runs.
            lst.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));

            return lst.ToArray();
        }

        #endregion
        /// <summary>
        /// Keys sent to the base. Some differ from their constant names: GL_NAME carries
        /// "GeneralLedgerCode" and CHARGE_To carries "ChargeToName".
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string INVOICE_NUMBER = "InvoiceNumber";
            public const string ORDER_NUMBER = "OrderNumber";
            public const string INVOICE_DATE_FROM = "InvoiceDateFrom";
            public const string INVOICE_DATE_To = "InvoiceDateTo";
            public const string STATUS = "Status";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string CHARGE_To = "ChargeToName";
            public const string GL_NAME = "GeneralLedgerCode";
            public const string TAX_CODE = "TaxCode";
            public const string COMPANY_NAME = "CompanyName";
            public const string POSTED_STATUS = "PostedStatusId";
            public const string NOTES = "Notes";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED = "DocumentAttached";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED_PO = "IncludeArchivedPOs";
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
        }
    }
}
