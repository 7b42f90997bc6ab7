/*
 * Prepares the parameters for an item export query and picks the load routine of the base
 * collection. For BySearchParameters, ConvertIntoMethodParams requires fourteen positional values
 * and pairs each with a fixed key. The constructor body then maps the filter to a LoadMethod name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
    public class QvItemExportToCsvCollection : PersistentEntityCollection<QueryObjects.QvItemExportToCsv> {

        /// <summary>
        /// Hands the base an empty parameter array; no LoadMethod is set in this class.
        /// </summary>
        public QvItemExportToCsvCollection() : base(new KeyValuePair<string, Object>[] { }) {
        }

        /// <summary>
        /// Parameters are built before this body runs, so a wrong count throws before LoadMethod is
        /// assigned. A Filter value outside BySearchParameters selects All here and gets an empty
        /// parameter array.
        /// </summary>
        public QvItemExportToCsvCollection(QvItemExportToCsvCollection.Filter filter, params Object[] args) : base(QvItemExportToCsvCollection.ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These keys are repeated as literals in ConvertIntoMethodParams, whose argument order
        /// does not follow the order of this list.
        /// </summary>
        internal struct SearchArgs {
            public const string USER_ID = "UserId";
            public const string SUPPLIER_ID = "SupplierId";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string NAME = "Name";
            public const string CODE = "Code";
            public const string CATEGORYID = "CategoryId";
            public const string MASTER_CATEGORY_ID = "MasterCategoryId";
            public const string MAKER_ID = "MakerId";
            public const string DESCRIPTION = "Description";
            public const string STATUS = "Status";
            public const string PRICE_FROM = "PriceFrom";
            public const string PRICE_TO = "PriceTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string TERM = "Term";
            public const string GENERAL_LEDGER_ID = "GeneralLedgerId";
            public const string IS_STOCKABLE = "IsStockable";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string IS_PURCHASABLE = "IsPurchasable";
            public const string ATTRIBUTES = "Attributes";
        }

        public enum Filter {
            BySearchParameters
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvItemExportToCsvCollection.Filter filter, params Object[] args) {
            // Empty args yields null rather than an empty array.
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();

            switch (filter) {
                case Filter.BySearchParameters:
                    // Callers must pass Code, Name, Description, CategoryId, MakerId, Status,
                    // IncludeArchived, GeneralLedgerId, SupplierId, ItemAccountId, IsPurchasable,
                    // IsStockable, Attributes, MasterCategoryId in that order. Values are passed
                    // through without DBNull.Value substitution, so nulls stay null.
                    if (args.Count() != 14) throw new Exception("Wrong number of parameters!");

                    listOfParams.Add(new KeyValuePair<String, Object>("Code", args[0]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Name", args[1]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Description", args[2]));
                    listOfParams.Add(new KeyValuePair<String, Object>("CategoryId", args[3]));
                    listOfParams.Add(new KeyValuePair<String, Object>("MakerId", args[4]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Status", args[5]));
                    listOfParams.Add(new KeyValuePair<String, Object>("IncludeArchived", args[6]));
                    listOfParams.Add(new KeyValuePair<String, Object>("GeneralLedgerId", args[7]));
                    listOfParams.Add(new KeyValuePair<String, Object>("SupplierId", args[8]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ItemAccountId", args[9]));
                    listOfParams.Add(new KeyValuePair<String, Object>("IsPurchasable", args[10]));
                    listOfParams.Add(new KeyValuePair<String, Object>("IsStockable", args[11]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Attributes", args[12]));
                    listOfParams.Add(new KeyValuePair<String, Object>("MasterCategoryId", args[13]));
                    break;
                default:
                    break;
            }
            // Empty for any Filter value other than BySearchParameters.
            return listOfParams.ToArray();
        }
    }
}
