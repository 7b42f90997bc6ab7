/*
 * Builds a collection of QvSupplierItemPriceAuditTrailExport query rows, either by a fixed list of
 * thirteen search values or through the All load. The filter constructor turns positional values
 * into named pairs for the base constructor and then sets LoadMethod: BySearchParameters selects
 * that load, and any other Filter value selects All. The parameterless constructor sets no
 * LoadMethod here. The protected constructors let derived types supply parameters or a method name
 * directly, bypassing the count check.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvSupplierItemPriceAuditTrailExportCollection : PersistentEntityCollection<QvSupplierItemPriceAuditTrailExport>
    {
        public QvSupplierItemPriceAuditTrailExportCollection() : base()
        {
        }

        /// <summary>
        /// Conversion runs during the base call, so a wrong count throws before LoadMethod is
        /// chosen.
        /// </summary>
        public QvSupplierItemPriceAuditTrailExportCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected QvSupplierItemPriceAuditTrailExportCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        protected QvSupplierItemPriceAuditTrailExportCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Empty args returns null. BySearchParameters needs exactly thirteen values, read strictly
        /// by position; any other filter produces an empty array.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.BySearchParameters:
                {
                    

                    if (args.Count() != 13) throw new System.Exception("Wrong number of parameters!");
                    // Index-to-key order is: 0 Code, 1 Name, 2 Description, 3 CategoryId, 4
                    // Status, 5 IncludeArchived, 6 SupplierId, 7 MakerId, 8 ItemAccountId, 9
                    // IsPurchasable, 10 IsStockable, 11 Attributes, 12 MasterCategoryId. No types
                    // are checked, so swapping two arguments sends each value under the other's
                    // name.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORYID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_ID, args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[8]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_PURCHASABLE, args[9]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_STOCKABLE, args[10]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[11]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_CATEGORY_ID, args[12]));

                    break;
                    
                }

            }

            return methodParams.ToArray();
        }

        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// The text of each constant is the name the base receives alongside its value, so changing
        /// a string changes the parameter name.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string SUPPLIER_ID = "SupplierId";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string NAME = "Name";
            public const string CODE = "Code";
            public const string CATEGORYID = "CategoryId";
            public const string MASTER_CATEGORY_ID = "MasterCategoryId"; 
            public const string DESCRIPTION = "Description";           
            public const string STATUS = "Status";
            public const string PRICE_FROM = "PriceFrom";
            public const string PRICE_TO = "PriceTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string TERM = "Term";
            public const string MAKER_ID = "MakerId";
            public const string IS_STOCKABLE = "IsStockable";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string IS_PURCHASABLE = "IsPurchasable";
            public const string ATTRIBUTES = "Attributes";
        }
    }
}
