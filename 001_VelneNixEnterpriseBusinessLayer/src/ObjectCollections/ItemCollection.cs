/*
 * Builds collections of Item entities through PersistentEntityCollection. A Filter selects one of
 * many named load methods, and the meaning of the positional argument list depends on that filter.
 * The public filter constructor first runs ConvertIntoMethodParams, which checks the exact
 * argument count for the filter and pairs each argument with a SearchArgs key in a fixed order. It
 * passes the result to the base constructor, and the constructor body then maps the filter to a
 * LoadMethod string. Arguments must come in the order each case reads them, because nothing checks
 * their types.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ItemCollection : PersistentEntityCollection<Item>
    {
        public ItemCollection()
            : base()
        {
        }

        /// <summary>
        /// The LoadMethod strings match the enum member names one for one. ByDefault has no case of
        /// its own, so it falls to the default branch and loads as All, as does any number outside
        /// the enum.
        /// </summary>
        public ItemCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case Filter.BySupplier:
                    this.LoadMethod = "BySupplier";
                    break;
                case Filter.BySupplierValid:
                    this.LoadMethod = "BySupplierValid";
                    break;
                case Filter.ByOrderSearchParameters:
                    this.LoadMethod = "ByOrderSearchParameters";
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;
                case Filter.ByCategory:
                    this.LoadMethod = "ByCategory";
                    break;
                case Filter.ByAutocompleteTerm:
                    this.LoadMethod = "ByAutocompleteTerm";
                    break;
                case Filter.CodeByAutocompleteTerm:
                    this.LoadMethod = "CodeByAutocompleteTerm";
                    break;
                case Filter.ByItemListAndControlTag:
                    this.LoadMethod = "ByItemListAndControlTag";
                    break;
                case Filter.ByRequisitionSearchParameters:
                    this.LoadMethod = "ByRequisitionSearchParameters";
                    break;
                case Filter.ReceivedByRequisitionSearchParameters:
                    this.LoadMethod = "ReceivedByRequisitionSearchParameters";
                    break;
                case Filter.ByItemBundle:
                    this.LoadMethod = "ByItemBundle";
                    break;
                case Filter.BySearchString:
                    this.LoadMethod = "BySearchString";
                    break;
                case Filter.StockableBySearchParameters:
                    this.LoadMethod = "StockableBySearchParameters";
                    break;
                case Filter.ForPOByWorksOrderSearchParameters:
                    this.LoadMethod = "ForPOByWorksOrderSearchParameters";
                    break;
                case Filter.IntegrationNotExisting:
                    this.LoadMethod = "IntegrationNotExisting";
                    break;
                case Filter.IntegrationSuppItemByCompanyNotImported:
                    this.LoadMethod = "IntegrationSuppItemByCompanyNotImported";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets a derived class hand over ready-made key/value pairs without going through Filter;
        /// this class sets no LoadMethod on this path.
        /// </summary>
        protected ItemCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Also hands the base a method name directly, bypassing the filter-to-name switch in the
        /// public constructor.
        /// </summary>
        protected ItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Turns positional arguments into named pairs for the chosen filter. Each case throws a
        /// plain Exception when the count differs from the number it reads, then adds pairs in
        /// argument order. Values pass through as given, so a wrong type or a null value is not
        /// caught here. When arguments are given, a filter with no case here, such as ByDefault or
        /// an out-of-range value, returns an empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null before any count check. For example,
            // BySearchParameters called with no arguments does not throw here, and the base
            // receives null instead of fifteen pairs.
            if (args.Count() == 0) return null;
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid read no parameters; any arguments passed are dropped and the
                // result is an empty array.
                case Filter.All:
                case Filter.AllValid:
                    break;

                // Both supplier filters share one mapping, a single id keyed SupplierId; they
                // differ only in the LoadMethod chosen in the constructor.
                case Filter.BySupplier:
                case Filter.BySupplierValid:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[0]));
                    break;

                // Four arguments, in the order search string, only-valid flag, user id, category
                // id. For example, ("bolt", true, 7, 3) becomes SearchString="bolt",
                // OnlyValid=true, UserId=7, CategoryId=3.
                case Filter.ByOrderSearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[3]));
                    break;

                // Fifteen positional arguments, with the free-text search string at index 13 and
                // the master category at index 14, after all the field filters. Index 3 uses
                // CATEGORYID, which holds the same string as CATEGORY_ID, so it is keyed
                // CategoryId just as in the other search cases.
                case Filter.BySearchParameters:
                    if (args.Count() != 15) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORYID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_ID, args[8]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[9]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_PURCHASABLE, args[10]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_STOCKABLE, args[11]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[12]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[13]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_CATEGORY_ID, args[14]));
                    break;

                // The whole id collection arrives as one argument and is passed as a single value
                // under IdCollection, not spread over several pairs.
                case Filter.ByIdCollection:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;

                // A single category id keyed CategoryId; any other count throws.
                case Filter.ByCategory:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[0]));
                    break;

                // Both autocomplete filters key their single term as Term and differ only in the
                // LoadMethod they set.
                case Filter.ByAutocompleteTerm:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                case Filter.CodeByAutocompleteTerm:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                // Two arguments in order: the item id list first, then the control tag.
                case Filter.ByItemListAndControlTag:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID_LIST, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_CONTROL_TAG, args[1]));
                    break;

                // Nine arguments. The order-search trio (search string, only-valid flag, user id)
                // comes first, then selected location at index 3 and selected user at index 4.
                // Department, requisition type, extended-approval flag and category follow at
                // indexes 5 to 8.
                case Filter.ByRequisitionSearchParameters:
                    if (args.Count() != 9)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SELECTED_LOCATION_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SELECTED_USER_ID, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_TYPE, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USE_EXTENDED_APPROVAL, args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[8]));
                    break;

                // Uses the same nine-argument layout and keys as ByRequisitionSearchParameters;
                // only the LoadMethod set in the constructor differs.
                case Filter.ReceivedByRequisitionSearchParameters:
                    if (args.Count() != 9)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SELECTED_LOCATION_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SELECTED_USER_ID, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_TYPE, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USE_EXTENDED_APPROVAL, args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[8]));
                    break;

                // Bundle id first, then user id; one or three arguments throw.
                case Filter.ByItemBundle:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_BUNDLE_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    break;
                // Four arguments like ByOrderSearchParameters, but the fourth is a stockable flag
                // keyed IsStockable instead of a category id.
                case Filter.BySearchString:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_STOCKABLE, args[3]));
                    break;

                // Takes only a search string; no user, validity or category value is passed for
                // this filter.
                case Filter.StockableBySearchParameters:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;

                // Five arguments: the order-search trio of search string, only-valid flag and user
                // id, then department id and supplier id.
                case Filter.ForPOByWorksOrderSearchParameters:
                    if (args.Count() != 5) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[4]));
                    break;
                // A single integration history id; any other count throws.
                case Filter.IntegrationNotExisting:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    break;
                // Integration history id first, then company code.
                case Filter.IntegrationSuppItemByCompanyNotImported:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;
            }
            return methodParams.ToArray();
        }

        #region Enum(s)

        /// <summary>
        /// Members take implicit numbers by position, so ByDefault is 12 and sits between the two
        /// requisition filters. Inserting a member shifts the number of every later one.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySupplier,
            BySupplierValid,
            ByOrderSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ByCategory,
            ByAutocompleteTerm,
            CodeByAutocompleteTerm,
            ByItemListAndControlTag,
            ByRequisitionSearchParameters,
            ByDefault,
            ReceivedByRequisitionSearchParameters,
            ByItemBundle,
            BySearchString,
            StockableBySearchParameters,
            ForPOByWorksOrderSearchParameters,
            IntegrationNotExisting,
            IntegrationSuppItemByCompanyNotImported
        }

        /// <summary>
        /// Key names given to the arguments. CATEGORYID and CATEGORY_ID are equal strings, so pairs
        /// built with either carry the same key.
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
            public const string ATTRIBUTES = "Attributes";
            public const string ITEM_CONTROL_TAG = "ItemControlTag";
            public const string ITEM_ID_LIST = "ItemIdList";
            public const string SELECTED_USER_ID = "SelectedUserId";
            public const string STOCK_REQUISITION_TYPE = "StockRequisitionType";
            public const string SELECTED_LOCATION_ID = "SelectedLocationId";
            public const string CATEGORY_ID = "CategoryId";
            public const string USE_EXTENDED_APPROVAL = "UseExtendedApproval";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string ITEM_BUNDLE_ID = "ItemBundleId";
            public const string IS_STOCKABLE = "IsStockable";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string IS_PURCHASABLE = "IsPurchasable";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string COMPANY_CODE = "CompanyCode";
        }
        #endregion
    }
}
