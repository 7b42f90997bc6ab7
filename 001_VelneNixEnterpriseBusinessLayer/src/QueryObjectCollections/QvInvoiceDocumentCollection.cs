/*
 * Holds two query collections built the same way. A filter and positional arguments are turned by
 * ConvertIntoMethodParams into named key/value pairs for the PersistentEntityCollection base, and
 * the constructor then sets LoadMethod. QvInvoiceDocumentCollection takes ten invoice document
 * search values and replaces each null with DBNull.Value.
 * QvItemBatchesByLocationAndInventoryItemTagCollection takes five values and loads with
 * "BySearchParameters" for any filter value. In both, the conversion runs as the base constructor
 * argument, so count errors throw before the base constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvInvoiceDocumentCollection : PersistentEntityCollection<QvInvoiceDocument>
    {
        #region Constructors

        /// <summary>
        /// One filter whose value 0 is also the enum type's default.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0
        }

        /// <summary>
        /// ConvertIntoMethodParams is evaluated before the base constructor. A filter value outside
        /// the enum leaves LoadMethod unassigned here.
        /// </summary>
        public QvInvoiceDocumentCollection(QvInvoiceDocumentCollection.Filter filter, params object[] args)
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
        /// Returns null with no arguments. Otherwise BySearchParameters yields ten pairs and any
        /// other filter value an empty array. Example: ("inv", null, ...) maps SearchString to
        /// "inv" and OrderNumber to DBNull.Value.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvInvoiceDocumentCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> lst = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Exactly ten values are required; every argument, including the company id at
                    // index 9, gets a DBNull swap when null.
                    if (args.Count() != 10) { throw new Exception("Wrong number of parameters!"); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER                      , args[1] ?? DBNull.Value                ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME                      , args[2] ?? DBNull.Value                ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.EMAIL_DATE_FROM                    , args[3] ?? DBNull.Value                ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.EMAIL_DATE_TO                      , args[4] ?? DBNull.Value                  ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.FILE_NAME                          , args[5] ?? DBNull.Value                       ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.FROM_EMAIL_ADDRESS                 , args[6] ?? DBNull.Value                  ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.EMAIL_SUBJECT                      , args[7] ?? DBNull.Value                ));
                    // Index 8 is the invoiced document status, and index 9 below is the company
                    // id.
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.INVOICED_DOCUMENT_STATUS          , args[8] ?? DBNull.Value                  ));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID                         , args[9] ?? DBNull.Value                  ));
                    break;
                default:
                    break;
            }

            return lst.ToArray();
        }

        #endregion

        /// <summary>
        /// Keys sent to the base; the string values are the parameter names the loader receives.
        /// </summary>
        internal struct SearchArgs
        {
            public const string SEARCH_STRING = "SearchString";
            public const string ORDER_NUMBER = "OrderNumber";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string EMAIL_DATE_FROM = "EmailDateFrom";
            public const string EMAIL_DATE_TO = "EmailDateTo";
            public const string FILE_NAME = "FileName";
            public const string FROM_EMAIL_ADDRESS = "FromEmailAddress";
            public const string EMAIL_SUBJECT = "EmailSubject";
            public const string INVOICED_DOCUMENT_STATUS = "InvoicedDocumentStatus";
            public const string COMPANY_ID = "CompanyId";
        }
    }

    /// <summary>
    /// Query collection for item batches, built from five positional search values.
    /// </summary>
    public class QvItemBatchesByLocationAndInventoryItemTagCollection : PersistentEntityCollection<QvItemBatchesByLocationAndInventoryItemTag>
    {
        /// <summary>
        /// Only BySearchParameters is defined, with value 0.
        /// </summary>
        public enum FilterEnum
        {
            BySearchParameters = 0
        }

        #region Constructors

        /// <summary>
        /// Passes nothing to the base and sets no LoadMethod.
        /// </summary>
        public QvItemBatchesByLocationAndInventoryItemTagCollection()
            : base()
        {
        }

        /// <summary>
        /// The switch has only a default branch, so every filter value, including ones outside the
        /// enum, sets LoadMethod to "BySearchParameters".
        /// </summary>
        public QvItemBatchesByLocationAndInventoryItemTagCollection(FilterEnum filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                default:
                    LoadMethod = "BySearchParameters";
                    break;
            }
        }

        #endregion

        #region ConvertIntoMethodParams Method

        /// <summary>
        /// Returns null with no arguments. Otherwise it returns five pairs for BySearchParameters,
        /// or an empty array for other values. Example: (7, null, null, 3, null) gives
        /// StockItemId=7, LocationId=DBNull.Value, ItemAccountId=DBNull.Value, UserId=3,
        /// ItemId=DBNull.Value.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(
            QvItemBatchesByLocationAndInventoryItemTagCollection.FilterEnum filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> lst = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case FilterEnum.BySearchParameters:
                    // Exactly five values are required, or a plain Exception is thrown.
                    if (args.Count() != 5) throw new Exception("Wrong number of parameters!");
                    // The stock item id at index 0 has no DBNull swap, so a null stays null.
                    // Indexes 1 to 4 are swapped when null.
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_ITEM_ID, args[0]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[1] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[2] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3] ?? DBNull.Value));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[4] ?? DBNull.Value));
                    break;
                default:
                    break;
            }

            return lst.ToArray();
        }

        #endregion

        /// <summary>
        /// Key strings bound to the five positions; the values, not the constant names, reach the
        /// base.
        /// </summary>
        internal struct SearchArgs
        {
            public const string STOCK_ITEM_ID = "StockItemId";
            public const string USER_ID = "UserId";
            public const string LOCATION_ID = "LocationId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string ITEM_ID = "ItemId";
        }
    }
}
