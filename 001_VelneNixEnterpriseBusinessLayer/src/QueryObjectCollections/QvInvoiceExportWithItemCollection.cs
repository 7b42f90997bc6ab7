/*
 * Builds a collection of QvInvoiceExportWithItem rows using one of two search filters, each with
 * its own parameter layout. Both public constructors route their values through
 * ConvertIntoMethodParams. That method checks the argument count for the chosen Filter (26 for
 * BySearchParameters, 14 for ByAuthorizedAndSearchParameters) and converts the positional values
 * into named key/value pairs. The array then passes through the protected params constructor to
 * the PersistentEntityCollection base, after which each public constructor sets LoadMethod to the
 * name matching the filter. Only the BySearchParameters layout appends the configured CSV table
 * date format.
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

    public class QvInvoiceExportWithItemCollection : PersistentEntityCollection<QvInvoiceExportWithItem> {
        /// <summary>
        /// Selects both the argument layout expected by ConvertIntoMethodParams and the LoadMethod
        /// name; each member name is identical to the LoadMethod string the constructors assign for
        /// it.
        /// </summary>
        public enum Filter {
            ByAuthorizedAndSearchParameters,
            BySearchParameters
        }

        /// <summary>
        /// Parameter names shared by both filters. The ByAuthorizedAndSearchParameters layout sends
        /// only fourteen of them, ending with Notes. It leaves out FSRC, the person fields, the
        /// document fields, attributes, the archive flag, the EPD dates and the table date format.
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
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
            public const string EPD_DATE_FROM = "EPDDateFrom";
            public const string EPD_DATE_TO = "EPDDateTo";
        }

        /// <summary>
        /// Holds the same value as SearchArgs.INVOICE_NUMBER. ConvertIntoMethodParams uses it as
        /// the key for the invoice number slot, so the base receives "InvoiceNumber" either way.
        /// </summary>
        public const string ORDER_BY_INVOICE_NUMBER = "InvoiceNumber";

        /// <summary>
        /// Untyped entry point: the caller must supply exactly the positional values the filter's
        /// layout expects, 26 or 14, or ConvertIntoMethodParams throws. With no values at all, the
        /// base receives null instead of an array.
        /// </summary>
        public QvInvoiceExportWithItemCollection(Filter filter, params object[] args) : this(ConvertIntoMethodParams(filter, args)) {
            // A value outside the two enum members, such as a cast integer, falls to the default
            // and loads BySearchParameters. Given any values, ConvertIntoMethodParams matches no
            // case for such a filter and returns an empty array.
            switch (filter) {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByAuthorizedAndSearchParameters:
                    LoadMethod = "ByAuthorizedAndSearchParameters";
                    break;
                default:
                    LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// The values used by the chosen filter are packed into one positional array.
        /// ConvertIntoMethodParams then checks that array against the count required by the chosen
        /// filter.
        /// </summary>
        public QvInvoiceExportWithItemCollection(Filter filter, int userId, string invoiceNumber, string supplierName, string orderNumber
            , DateTime? invoiceDateFrom, DateTime? invoiceDateTo, Invoice.StatusApproval? status, string departmentName
            , string chargeToName, string generalLedgerCode, string taxCode, string companyCode, DateTime dateAdded
            , Invoice.StatusPosted? postedStatus, Supplier.FederalSunshineClasification federalSunshineClasification
            , string notes, string AuthorizedBy, string ForwardedTo, string RejectedBy, string PostedBy, string CreatedBy
            , string documentName, string documentAttached, bool includeArchived) : this(filter == Filter.ByAuthorizedAndSearchParameters
                ? ConvertIntoMethodParams(filter, userId, invoiceNumber, supplierName, orderNumber
                , invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode
                , companyCode, postedStatus, notes)
                : ConvertIntoMethodParams(filter, userId, invoiceNumber, supplierName, orderNumber
                , invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode
                , companyCode, postedStatus, federalSunshineClasification, notes, AuthorizedBy, ForwardedTo, RejectedBy
                , PostedBy, CreatedBy, documentName, documentAttached, null, includeArchived, null, null)) {
            // In the initializer above, ByAuthorizedAndSearchParameters packs 14 values ending
            // with notes. Any other filter packs 26 values, with null in the attributes slot and
            // both EPD date slots; those nulls stay plain null because ConvertIntoMethodParams
            // does not coalesce indices 22, 24 and 25. The switch then assigns the same LoadMethod
            // per filter as the untyped constructor does.
            switch (filter) {
                case Filter.ByAuthorizedAndSearchParameters:
                    LoadMethod = "ByAuthorizedAndSearchParameters";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                default:
                    LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// Receives the converted pairs from both public constructors and passes them unchanged to
        /// the base.
        /// </summary>
        protected QvInvoiceExportWithItemCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        /// <summary>
        /// Passes an explicit method name along with the pairs to the matching base constructor; no
        /// LoadMethod is assigned here.
        /// </summary>
        protected QvInvoiceExportWithItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        /// <summary>
        /// Checks the argument count against the filter and maps each position to a key. A
        /// BySearchParameters call yields 27 pairs (26 values plus the table date format);
        /// ByAuthorizedAndSearchParameters yields 14.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object [] args) {
            // With no values the method returns null before the filter is examined.
            if (args.Count() == 0) {
                return null;
            }
            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter) {
                case Filter.BySearchParameters:
                    // Each branch has its own count check, so the layouts cannot be mixed. For
                    // example, passing the 14-value layout with BySearchParameters throws, and so
                    // does passing 26 values with ByAuthorizedAndSearchParameters.
                    if (args.Count() != 26) {
                        throw new System.Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    // Null text, dates and nullable enums become DBNull.Value, so the key is
                    // present with a database null value.
                    methodParams.Add(new KeyValuePair<string, object>(ORDER_BY_INVOICE_NUMBER, args[1] ?? DBNull.Value));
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
                    // Indices 22 to 25 are passed as given, so a null attributes table or EPD date
                    // arrives as null, not DBNull.Value.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[22]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED_PO, args[23]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EPD_DATE_FROM, args[24]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EPD_DATE_TO, args[25]));
                    // Only this layout appends the date format, which is read from configuration
                    // on each call.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
                    break;
                case Filter.ByAuthorizedAndSearchParameters:
                    // The authorized layout has 14 positions. Notes sits at index 13 here but at
                    // index 14 in the search layout, so a positional array built for one filter
                    // does not fit the other.
                    if (args.Count() != 14) {
                        throw new System.Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(ORDER_BY_INVOICE_NUMBER, args[1] ?? DBNull.Value));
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
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[13] ?? DBNull.Value));
                    break;
            }
            return methodParams.ToArray();
        }
    }
}
