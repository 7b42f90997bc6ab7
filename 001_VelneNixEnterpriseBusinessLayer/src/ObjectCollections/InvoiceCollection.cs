/*
 * Builds filtered invoice collections and posts invoices in bulk. The caller picks a Filter value
 * and passes positional arguments. ConvertIntoMethodParams turns those arguments into named
 * key/value pairs before the base constructor runs, and the constructor body then records the
 * matching LoadMethod name. MarkAsPosted builds one of these collections, calls the inherited
 * Load, and walks the loaded invoices. Each value lands under a key chosen by its argument
 * position alone, so callers must keep the exact order shown in ConvertIntoMethodParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class InvoiceCollection : PersistentEntityCollection<Invoice>
    {
        #region Fields
        /// <summary>
        /// Parameter names for the invoice filters. ConvertIntoMethodParams writes the same strings
        /// as literals, so editing a value here does not change what is sent.
        /// </summary>
        public struct SearchArgs
        {
            public const string INVOICE_NUMBER = "InvoiceNumber";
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
            /// <summary>
            /// The value is "PurchaseRequestOrderId", which differs from the "PurchaseOrderId" key
            /// used by the account collection, and ByPurchaseOrder sends exactly this string.
            /// </summary>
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

        /// <summary>
        /// Selects both the argument layout that ConvertIntoMethodParams expects and the LoadMethod
        /// name, which for every member here is the member's own name.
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

        #region Constructors
        public InvoiceCollection()
            : base()
        {
        }

        /// <summary>
        /// ConvertIntoMethodParams runs inside the base constructor call, so a wrong argument count
        /// throws before LoadMethod is assigned.
        /// </summary>
        public InvoiceCollection(InvoiceCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case InvoiceCollection.Filter.All:
                    this.LoadMethod = "All";
                    break;
                case InvoiceCollection.Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case InvoiceCollection.Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case InvoiceCollection.Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case InvoiceCollection.Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                case InvoiceCollection.Filter.ByAuthorizedAndSearchParameters:
                    this.LoadMethod = "ByAuthorizedAndSearchParameters";
                    break;
                // Only reached by a Filter cast from an undeclared integer, such as (Filter)99,
                // which loads through "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived types pass already-named parameters straight to the base, skipping the
        /// Filter mapping and its count checks.
        /// </summary>
        protected InvoiceCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected InvoiceCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Maps positional args to named pairs by fixed index for each filter, after checking the
        /// exact count. Most values go through ?? so that a null becomes DBNull.Value, which
        /// ADO.NET sends as SQL NULL.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(InvoiceCollection.Filter filter, params object[] args)
        {
            // With no arguments the result is null and no count check runs, even for filters that
            // need arguments. With Filter.All and one argument, the switch adds nothing and an
            // empty array is returned instead.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case InvoiceCollection.Filter.All:
                    break;
                case InvoiceCollection.Filter.AllValid:
                    break;
                case InvoiceCollection.Filter.BySearchParameters:
                    // Exactly 19 arguments are required, and the index alone decides the key. A
                    // new field inserted in the middle shifts every later index, both here and at
                    // each call site.
                    if (args.Count() != 19)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("InvoiceNumber", args[0] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Supplier", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("PONo", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DateFrom", args[3] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DateTo", args[4] ?? DBNull.Value));
                    // UserId, Attributes (index 15) and IncludeArchivedPOs (index 18) are added
                    // without the DBNull fallback, so a null from the caller is sent as a plain
                    // null.
                    methodParams.Add(new KeyValuePair<string, object>("UserId", args[5]));
                    methodParams.Add(new KeyValuePair<string, object>("StatusId", args[6] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Department", args[7] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ChargeTo", args[8] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("GeneralLedgerCode", args[9] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("TaxCode", args[10] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("CompanyName", args[11] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("PostedStatusId", args[12] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("FSRC", args[13] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Notes", args[14] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Attributes", args[15]));
                    methodParams.Add(new KeyValuePair<string, object>("DocumentName", args[16] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DocumentAttached", args[17] ?? DBNull.Value));                    
                    methodParams.Add(new KeyValuePair<string, object>("IncludeArchivedPOs", args[18]));
                    break;
                case InvoiceCollection.Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("PurchaseRequestOrderId", args[0] ?? DBNull.Value));
                    break;
                case InvoiceCollection.Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("PurchaseOrderItemId", args[0] ?? DBNull.Value));
                    break;
                // Takes 14 arguments. Indexes 0–12 match BySearchParameters, but there is no FSRC,
                // Attributes, document or archived entry, so an argument array built for
                // BySearchParameters fails this count check.
                case InvoiceCollection.Filter.ByAuthorizedAndSearchParameters:
                    if (args.Count() != 14) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>("InvoiceNumber", args[0] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Supplier", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("PONo", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DateFrom", args[3] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DateTo", args[4] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("UserId", args[5]));
                    methodParams.Add(new KeyValuePair<string, object>("StatusId", args[6] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Department", args[7] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ChargeTo", args[8] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("GeneralLedgerCode", args[9] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("TaxCode", args[10] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("CompanyName", args[11] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("PostedStatusId", args[12] ?? DBNull.Value));
                    // For example, a notes value that BySearchParameters reads from index 14 must
                    // be passed at index 13 here.
                    methodParams.Add(new KeyValuePair<string, object>("Notes", args[13] ?? DBNull.Value));
                    break;
            }

            // All and AllValid reach this point with an empty list when arguments were given.
            return methodParams.ToArray();
        }

        /// <summary>
        /// Loads invoices for the given filter and arguments and marks each one as posted in
        /// enumeration order. Returns true only if no invoice reports any message.
        /// </summary>
        public static bool MarkAsPosted(InvoiceCollection.Filter filter, params object[] args)
        {
            // Follows the same argument rules as the constructor, so a wrong count throws here
            // before anything is loaded.
            InvoiceCollection invoices = new InvoiceCollection(filter, args);
            invoices.Load();
            List<string> messages = new List<string>();
            foreach (Invoice invoice in invoices)
            {
                // The out parameter replaces messages on each call, so the count checked next
                // comes from this invoice alone.
                invoice.MarkAsPosted(out messages);
                // Stops at the first invoice that reports a message. Invoices before it have
                // already gone through MarkAsPosted; later ones are not touched.
                if (messages.Count > 0) return false;
            }
            // An empty result set also returns true, because the loop never runs.
            return true;
        }
        #endregion
    }
}
