/*
 * Builds and loads sets of InvoiceWithPO entities through the PersistentEntityCollection base,
 * with a Filter value choosing the query. The filtering constructor first turns the filter and its
 * positional arguments into named parameter pairs through ConvertIntoMethodParams and passes them
 * to the base constructor, then sets LoadMethod to the name matching the filter. The SearchArgs
 * constants supply the parameter names, so an argument's position decides which name its value is
 * sent under. MarkAsPosted combines these steps: it builds a filtered collection, calls Load, and
 * asks each invoice in turn to mark itself as posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A generic collection of InvoiceWithPO objects.
    /// </summary>
    public class InvoiceWithPOCollection : PersistentEntityCollection<InvoiceWithPO>
    {
        #region Constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvoiceWithPOCollection()
            : base()
        {
        }

        /// <summary>
        /// Define a filter for the resulting collection
        /// </summary>
        /// <param name="filter">The valid filter</param>
        public InvoiceWithPOCollection(Filter filter, params object[] args) 
            :base(ConvertIntoMethodParams(filter, args))
        {
            // The base initializer has already run ConvertIntoMethodParams by this point, so a
            // wrong argument count throws before LoadMethod is ever set. Each case assigns a
            // string spelled exactly like its enum member.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;

                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;

                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                case Filter.ByAuthorizedAndSearchParameters:
                    this.LoadMethod = "ByAuthorizedAndSearchParameters";
                    break;
                // Reached only by an int cast to Filter that names no member. Such a value also
                // matches no case in ConvertIntoMethodParams, so it loads as All with an empty
                // parameter array, or with null when no args were given.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected InvoiceWithPOCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodName">By default the name of the store procedure to be executed is derived from the class name. Use this constructor to specify a custom method.</param>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected InvoiceWithPOCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Converts filter and args into method params
        /// </summary>
        /// <param name="filter">The valid filter</param>
        /// <param name="args">Arguments for the filter</param>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments the base receives null instead of an empty array, and this early
            // return skips every count check below, so ByPurchaseOrder with no args does not
            // throw. A null args array, unlike an empty one, makes Count() throw
            // ArgumentNullException.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid take no parameters, so any args supplied with them are dropped
                // and an empty array is returned.
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                // Positions are fixed because args[i] is paired with the i-th name added below, so
                // a caller must pass all 19 values in this order and use null for criteria it
                // leaves open.
                case Filter.BySearchParameters:
                    if (args.Count() != 19)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // A null value becomes DBNull.Value so the pair still carries a database null.
                    // Three values are passed exactly as given: args[5] (UserId), args[15]
                    // (Attributes) and args[18] (IncludeArchivedPOs), so a null there stays a
                    // plain null.
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.InvoiceWithPO_NUMBER, args[0] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.SUPPLIER, args[1] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.PURCHASE_ORDER_NUMBER, args[2] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.DATE_FROM, args[3] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.DATE_TO, args[4] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.USER_ID, args[5]));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.STATUS_ID, args[6] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.DEPARTMENT, args[7] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.CHARGE_TO, args[8] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.GENERAL_LEDGER_CODE, args[9] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.TAX_CODE, args[10] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.COMPANY_NAME, args[11] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.POSTED_STATUS_ID, args[12] ?? DBNull.Value));
                    // Position 13 is FSRC here, whereas the 14-argument
                    // ByAuthorizedAndSearchParameters list puts Notes at position 13. Under this
                    // filter, a value meant for Notes must sit at args[14].
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.FEDERALSUNSHINECLASIFICATION, args[13] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.NOTES, args[14] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.ATTRIBUTES, args[15]));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.DOCUMENT_NAME, args[16] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.DOCUMENT_ATTACHED, args[17] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(InvoiceWithPOCollection.SearchArgs.INCLUDE_ARCHIVED_PO, args[18]));

                    break;
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // The key is the PURCHASE_ORDER_ID constant, whose value is
                    // "PurchaseRequestOrderId", not "PurchaseOrderId".
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0] ?? DBNull.Value));

                    break;
                case Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ITEM_ID, args[0] ?? DBNull.Value));

                    break;
                case Filter.ByAuthorizedAndSearchParameters:
                    // Takes the first 13 parameters of BySearchParameters in the same order, then
                    // Notes at args[13]. FSRC, Attributes, the document fields and
                    // IncludeArchivedPOs are not sent. Example: passing 14 values with args[5] = 7
                    // yields 14 pairs, the sixth of which is ("UserId", 7).
                    if (args.Count() != 14) throw new Exception("Wrong number of parameters for query.");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.InvoiceWithPO_NUMBER, args[0] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER, args[1] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[3] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[4] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[5]));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.STATUS_ID, args[6] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[7] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO, args[8] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS_ID, args[12] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[13] ?? DBNull.Value));
                    break;
            }

            // The pairs come out in argument order. A filter with no case above returns an empty
            // array.
            return Params.ToArray();
        }
        
        #region Filter Enumeration
        /// <summary>
        /// Each member is matched by name in both switches, so its declared position only fixes its
        /// numeric value, from All = 0 to ByAuthorizedAndSearchParameters = 5.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            ByPurchaseOrder,
            ByPurchaseOrderItem,
            ByAuthorizedAndSearchParameters
        }
        #endregion
        #region Search Args Inner Class
        /// <summary>
        /// These are the parameter names used as pair keys, public so code outside this assembly
        /// can use them. Where a constant's name and value differ, as with PURCHASE_ORDER_NUMBER =
        /// "PONo", the value is what gets sent.
        /// </summary>
        public struct SearchArgs
        {
            public const string InvoiceWithPO_NUMBER = "InvoiceWithPONumber";
            public const string SUPPLIER = "Supplier";
            public const string PURCHASE_ORDER_NUMBER = "PONo";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
            public const string USER_ID = "UserId";
            public const string STATUS_ID = "StatusId";
            public const string DEPARTMENT = "Department";
            public const string CHARGE_TO = "ChargeTo";
            public const string GENERAL_LEDGER_CODE = "GeneralLedgerCode";
            public const string TAX_CODE = "TaxCode";
            public const string PURCHASE_ORDER_ID = "PurchaseRequestOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
            public const string COMPANY_NAME = "CompanyName";
            public const string POSTED_STATUS_ID = "PostedStatusId";
            public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
            public const string NOTES = "Notes";
            public const string ATTRIBUTES = "Attributes";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED = "DocumentAttached";
            public const string INCLUDE_ARCHIVED_PO = "IncludeArchivedPOs";
        }
        #endregion

        /// <summary>
        /// Loads the invoices selected by the filter and marks each of them as posted.
        /// Stops at the first invoice that reports reasons against posting.
        /// </summary>
        /// <param name="filter">The valid filter</param>
        /// <param name="args">Arguments for the filter</param>
        /// <returns>True if every invoice was marked as posted, otherwise false.</returns>
        public static bool MarkAsPosted(Filter filter, params object[] args)
        {
            // The constructor checks the argument count, so a wrong count throws before Load is
            // called or any invoice is touched.
            InvoiceWithPOCollection Collection = new InvoiceWithPOCollection(filter, args);
            Collection.Load();

            // Each MarkAsPosted call assigns a new list through its out parameter, replacing this
            // one. A non-empty list means that invoice reported reasons against posting.
            List<String> Reasons = new List<string>();
            foreach (InvoiceWithPO Invoice in Collection)
            {
                Invoice.MarkAsPosted(out Reasons);
                // Returns on the first invoice with reasons. Invoices earlier in the enumeration
                // have already had MarkAsPosted called, and later ones are never visited. The
                // reasons themselves are not passed back to the caller.
                if (Reasons.Count > 0) return false;
            }

            // Also reached when the filter loads no invoices, so an empty result counts as
            // success.
            return true;
        }
    }
}
