/*
 * Builds the invoice search collection from 21 positional arguments. Each argument is paired with
 * a SearchArgs key and sent to the PersistentEntityCollection base, and a 22nd pair carrying the
 * table date format is read from ShConfigurationManager. Most null arguments are swapped for
 * DBNull.Value, so the loader gets an explicit database null. The user id, attributes and
 * include-archived values are passed exactly as given. BySearchParameters is the only filter, and
 * LoadMethod is set after the base constructor has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvInvoiceCollection : PersistentEntityCollection<QvInvoice>
    {
        #region Constructors

        /// <summary>
        /// Single filter whose value 0 is also the enum type's default value.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0
        }

        /// <summary>
        /// ConvertIntoMethodParams is evaluated first, as the base constructor argument, so a wrong
        /// argument count throws before the base constructor runs. A value outside the enum reaches
        /// the default branch, and LoadMethod is not assigned here.
        /// </summary>
        public QvInvoiceCollection(QvInvoiceCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region ConvertIntoMethodParams Method

        /// <summary>
        /// Returns null with no arguments. Otherwise BySearchParameters yields exactly 22 pairs and
        /// any other filter value an empty array. Example: 21 null arguments give 18 DBNull.Value
        /// entries, null for UserId, Attributes and IncludeArchivedPOs, and the configured date
        /// format as the 22nd pair.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvInvoiceCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> lst = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Every later index is read by position, so exactly 21 arguments are required;
                    // one missing or extra throws.
                    if (args.Count() != 21) { throw new Exception("Wrong number of parameters!"); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[0] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER, args[1] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[3] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[4] ?? DBNull.Value));
                    // Index 5 has no DBNull swap, so a null user id stays null.
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[5]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.STATUS_ID, args[6] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[7] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO, args[8] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10]?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11]?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS_ID, args[12]?? DBNull.Value));
                    // Index 13 is sent under the key "FSRC".
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[13]?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[14]?? DBNull.Value));
                    // Index 15 is passed as given, with no DBNull swap.
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[15]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[16] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_ATTACHED, args[17] ?? DBNull.Value));
                    // Index 18 is also passed as given. The EPD date range then follows at 19 and
                    // 20, separate from the invoice date range at 3 and 4.
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED_PO, args[18]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.EPD_DATE_FROM, args[19] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.EPD_DATE_TO, args[20] ?? DBNull.Value));
                    // Comes from configuration rather than from the caller, and is read each time
                    // the conversion runs. A changed setting therefore affects collections built
                    // afterwards.
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
                    break;
                default:
                    break;
            }

            return lst.ToArray();
        }

        #endregion

        /// <summary>
        /// The string values, not the constant names, become the parameter keys. Some keys differ
        /// from their constant names, for example "PONo" and "FSRC".
        /// </summary>
        internal struct SearchArgs
        {
            public const string INVOICE_NUMBER = "InvoiceNumber";
            public const string SUPPLIER = "Supplier";
            public const string PURCHASE_ORDER_NUMBER = "PONo";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
            public const string USER_ID = "UserId"            ;
            public const string STATUS_ID = "StatusId"        ;
            public const string DEPARTMENT = "Department"      ;
            public const string CHARGE_TO = "ChargeTo"        ;
            public const string GENERAL_LEDGER_CODE = "GeneralLedgerCode";
            public const string TAX_CODE = "TaxCode"          ;
            public const string PURCHASE_ORDER_ID = "PurchaseRequestOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
            public const string COMPANY_NAME = "CompanyName";
            public const string POSTED_STATUS_ID = "PostedStatusId";
            public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
            public const string NOTES = "Notes";
            public const string ATTRIBUTES = "Attributes";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED= "DocumentAttached";
            public const string INCLUDE_ARCHIVED_PO = "IncludeArchivedPOs";
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
            public const string EPD_DATE_FROM = "EPDDateFrom";
            public const string EPD_DATE_TO = "EPDDateTo";
        }
    }
}
