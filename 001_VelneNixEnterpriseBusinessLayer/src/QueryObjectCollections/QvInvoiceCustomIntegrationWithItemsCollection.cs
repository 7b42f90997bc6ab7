/*
 * Builds a search collection of QvInvoiceCustomIntegrationWithItems rows in the same way as
 * QvInvoiceCustomIntegrationCollection, with the same argument order and the same key strings. The
 * constructor packs 18 values, placing Invoice.StatusApproval.Approved in the status slot and
 * Invoice.StatusPosted.NotPosted in the posted status slot. ConvertIntoMethodParams turns them
 * into 19 named pairs, the last being the configured table date format. The pairs go to the
 * PersistentEntityCollection base, and LoadMethod is then fixed at "BySearchParameters".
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
    public class QvInvoiceCustomIntegrationWithItemsCollection : PersistentEntityCollection<QvInvoiceCustomIntegrationWithItems>
    {
        #region Contructors
        /// <summary>
        /// Argument order must follow the indexes in ConvertIntoMethodParams, with user id at 0 and
        /// include-archived at 17. Two of the forwarded values are constants from Invoice rather
        /// than parameters.
        /// </summary>
        public QvInvoiceCustomIntegrationWithItemsCollection(int userId, string invoiceNumber, string supplierName,
                                                    string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo,
                                                    string status, string departmentName, string chargeToName,
                                                    string generalLedgerCode, string taxCode, string companyName,
                                                    int postedStatus, string notes, string documentName,
                                                    string documentAttached, DataTable attributes, string includeArchived)
            : base(ConvertIntoMethodParams(userId, invoiceNumber, supplierName, orderNumber, invoiceDateFrom, invoiceDateTo, Invoice.StatusApproval.Approved, departmentName, chargeToName, generalLedgerCode, taxCode, companyName, Invoice.StatusPosted.NotPosted, notes, documentName, documentAttached, attributes, includeArchived))
        {
            // Set only after the base constructor has received the converted pairs.
            LoadMethod = "BySearchParameters";
        }
        #endregion

        #region ConvertIntoMethodParams Method

        /// <summary>
        /// Called only with 18 values from the constructor, so the empty-input null return and the
        /// count exception are not reached from there. Each null becomes DBNull.Value except at
        /// indexes 0, 16 and 17. Example: a documentName of null produces
        /// DocumentName=DBNull.Value, and a null attributes table stays null.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> lst = new List<KeyValuePair<string, object>>();

            // Exactly 18 values are required because each following line reads a fixed index.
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
            // Attributes and include-archived are passed through unchanged, so a null stays null.
            lst.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[16]));
            lst.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED_PO, args[17]));
            // Appended from configuration, making 19 pairs in all.
            lst.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));

            return lst.ToArray();
        }

        #endregion
        /// <summary>
        /// Same key strings as QvInvoiceCustomIntegrationCollection, listed in a different order.
        /// Order here has no effect, because the pairs are built in ConvertIntoMethodParams order.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string SUPPLIER_NAME = "SupplierName";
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
            public const string INVOICE_NUMBER = "InvoiceNumber";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED = "DocumentAttached";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED_PO = "IncludeArchivedPOs";
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
        }
    }
}
