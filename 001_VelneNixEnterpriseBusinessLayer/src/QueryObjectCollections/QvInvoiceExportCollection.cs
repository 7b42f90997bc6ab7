/*
 * Builds a collection of QvInvoiceExport rows from a fixed set of 26 invoice search values. The
 * public constructor passes its arguments to ConvertIntoMethodParams. That method turns them, by
 * position, into named key/value pairs and appends a CSV table date format read from
 * configuration. The resulting array goes through the protected params constructor to the
 * PersistentEntityCollection base. Only after the base constructor returns is LoadMethod set to
 * "BySearchParameters", so the base receives the parameters before the load method name is
 * assigned.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    public class QvInvoiceExportCollection : PersistentEntityCollection<QvInvoiceExport> {
        /// <summary>
        /// Parameter names for the search. The string values, not the constant names, are the keys
        /// the base collection receives, so editing a value renames the parameter the loader sees.
        /// Some keys differ from their constant names; for example, POSTED_STATUS is sent as
        /// "PostedStatusID".
        /// </summary>
        internal struct SearchArgs {
            public const string USER_ID = "UserId";
            public const string INVOICE_NUMBER = "InvoiceNumber";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string ORDER_NUMBER = "OrderNumber";
            public const string INVOICE_DATE_FROM = "InvoiceDateFrom";
            public const string INVOICE_DATE_TO = "InvoiceDateTo";
            public const string STATUS = "Status";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string CHARGE_TO_NAME = "ChargeToName";
            public const string GENERAL_LEDGER_CODE = "GeneralLedgerCode";
            public const string TAX_CODE = "TaxCode";
            public const string COMPANY_NAME = "CompanyName";
            public const string POSTED_STATUS = "PostedStatusID";
            public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
            public const string NOTES = "Notes";
            public const string AUTHORIZED_BY = "AuthorizedBy";
            public const string FORWARDED_TO = "ForwardedTo";
            public const string REJECTED_BY = "RejectedBy";
            public const string POSTED_BY = "PostedBy";
            public const string CREATED_BY = "CreatedBy";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED = "DocumentAttached";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED_PO = "IncludeArchivedPOs";
            /// <summary>
            /// No constructor argument fills this key; ConvertIntoMethodParams appends it last with
            /// the configured CSV table date format.
            /// </summary>
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
            public const string EPD_DATE_FROM = "EPDDateFrom";
            public const string EPD_DATE_TO = "EPDDateTo";
        }

        /// <summary>
        /// The argument order here must match the index order in ConvertIntoMethodParams, because
        /// the values travel as an untyped object array and are mapped purely by position. Swapping
        /// two string arguments would still compile and send each value under the other's key. The
        /// companyCode argument lands in slot 11 and is therefore sent under the "CompanyName" key.
        /// </summary>
        public QvInvoiceExportCollection(int userId, string invoiceNumber, string supplierName, string orderNumber
            , DateTime? invoiceDateFrom, DateTime? invoiceDateTo, Invoice.StatusApproval? status, string departmentName
            , string chargeToName, string generalLedgerCode, string taxCode, string companyCode
            , Invoice.StatusPosted? postedStatus, Supplier.FederalSunshineClasification federalSunshineClasification
            , string notes, string authorizedBy, string forwardedTo, string rejectedBy, string postedBy, string createdBy
            , string documentName, string documentAttached, System.Data.DataTable attributes, string includeArchived,
            DateTime? epdDateFrom, DateTime? epdDateTo) : this(ConvertIntoMethodParams(userId, invoiceNumber, supplierName, orderNumber
                , invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode
                , companyCode, postedStatus, federalSunshineClasification, notes, authorizedBy, forwardedTo, rejectedBy, postedBy, createdBy, documentName, documentAttached, attributes, includeArchived,
            epdDateFrom, epdDateTo)) {
            // Runs after the chained constructor has already handed the parameters to the base,
            // because a constructor body executes only after its initializer.
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Target of the public constructor's chained call; passes the finished key/value array
        /// unchanged to the base.
        /// </summary>
        protected QvInvoiceExportCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Forwards an explicit method name with the parameters to the base overload that takes
        /// both; no LoadMethod is assigned here.
        /// </summary>
        protected QvInvoiceExportCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Maps the 26 positional arguments to named pairs and appends the table date format,
        /// giving 27 pairs. Because the method takes params object[], the user id and nullable
        /// values arrive boxed, and a nullable with no value arrives as null.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args) {
            // With no arguments the method returns null instead of an array; the public
            // constructor always passes 26 values, so it never takes this path.
            if (args.Count() == 0) {
                return null;
            }
            var methodParams = new List<KeyValuePair<string, object>>();
            // Any count other than 26 throws a plain Exception before any pair is added; for
            // example, 25 values throws here.
            if (args.Count() != 26) {
                throw new System.Exception("Wrong number of parameters!");
            }
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            // A null search value is replaced with DBNull.Value, so the key is still sent but
            // carries a database null; for example, a missing invoice number becomes
            // ("InvoiceNumber", DBNull.Value).
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[2] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER, args[3] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_FROM, args[4] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_TO, args[5] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[6] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[7] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[8] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS, args[12] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[13] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[14] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[15] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FORWARDED_TO, args[16] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REJECTED_BY, args[17] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_BY, args[18] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY, args[19] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[20] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_ATTACHED, args[21] ?? DBNull.Value));
            // The last four slots (attributes, include-archived and both EPD dates) are not
            // coalesced, so a null here reaches the base as plain null rather than DBNull.Value.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[22]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED_PO, args[23]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EPD_DATE_FROM, args[24]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EPD_DATE_TO, args[25]));
            // Read from ShConfigurationManager on every call rather than taken from the caller, so
            // every collection built here uses the configured CSV table date format.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
            return methodParams.ToArray();
        }

    }
}
