/*
 * Builds a persistent collection of SupplierItem entities from a Filter choice plus positional
 * arguments. The public filter constructor runs ConvertIntoMethodParams inside its
 * base-constructor call, which checks the argument count for the filter and binds each argument to
 * a SearchArgs key by position. Only if that succeeds does the constructor body set LoadMethod to
 * the filter's name. The parameterless constructor sets LoadMethod to "All" with no parameters,
 * and the protected constructors hand prebuilt pairs straight to the base class. Several filters
 * build identical pair lists and are told apart only by LoadMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Collection of SupplierItems.
    /// </summary>
    public class SupplierItemCollection : PersistentEntityCollection<SupplierItem>
    {
        #region Constructors

        /// <summary>
        /// Constructs a default SupplierItemCollection. Will not retrieve anything.
        /// </summary>
        public SupplierItemCollection() : base()
        {
            /* Only Setting default load method; default constructor is meant
             * to retrieve all */
            LoadMethod = "All";
        }

        /// <summary>
        /// Constructs a SupplierItemCollection using given filter and arguments.
        /// </summary>
        /// <param name="filter">Type of filtering to be applied when retrieving data.</param>
        /// <param name="args">Arguments inteded for specified filter as a collection.</param>
        public SupplierItemCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // Each case assigns the member's own name as LoadMethod. This is the only place where,
            // for example, ByItem and ByItemValid differ, because ConvertIntoMethodParams gives
            // both the same single ItemId pair.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break ;
                case Filter.ByItem:
                    LoadMethod = "ByItem";
                    break ;
                case Filter.BySupplier:
                    LoadMethod = "BySupplier";
                    break ;
                // Case order here does not follow declaration order: AllBySupplier sits beside the
                // supplier cases but is member 16 of the enum. The order has no effect on the
                // switch.
                case Filter.AllBySupplier:
                    LoadMethod = "AllBySupplier";
                    break ;
                case Filter.ByItemValid:
                    LoadMethod = "ByItemValid";
                    break ;
                case Filter.BySupplierValid:
                    LoadMethod = "BySupplierValid";
                    break ;
                case Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break ;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break ;
                case Filter.ByIdCollection:
                    LoadMethod = "ByIdCollection";
                    break ;
                case Filter.ByRequisitionSearchParameters:
                    LoadMethod = "ByRequisitionSearchParameters";
                    break ;
                case Filter.ByAssetSearchParameters:
                    LoadMethod = "ByAssetSearchParameters";
                    break ;
                case Filter.ByAssetAssign:
                    LoadMethod = "ByAssetAssign";
                    break ;
                case Filter.ByAssetAssignee:
                    LoadMethod = "ByAssetAssignee";
                    break ;
                case Filter.ByFleetSearchParameters:
                    LoadMethod = "ByFleetSearchParameters";
                    break ;
                case Filter.ByEquipmentSearchParameters:
                    LoadMethod = "ByEquipmentSearchParameters";
                    break ;
                case Filter.ByFleetAssign:
                    LoadMethod = "ByFleetAssign";
                    break ;
                case Filter.ByFleetAssignee:
                    LoadMethod = "ByFleetAssignee";
                    break ;
                case Filter.ByItemListAndControlTag:
                    LoadMethod = "ByItemListAndControlTag";
                    break;
                case Filter.BySupplierIncludeDummy:
                    LoadMethod = "BySupplierIncludeDummy";
                    break ;
                case Filter.ByWorksOrderItem:
                    LoadMethod = "ByWorksOrderItem";
                    break ;
                // Only values outside the 20 declared members reach here, e.g. (Filter)50. They
                // load with "All", and since ConvertIntoMethodParams has no case for them, any
                // arguments given are dropped to an empty array.
                default:
                    LoadMethod = "All";
                    break ;
            }
        }

        /// <summary>
        /// Constructs a new SupplierItemCollection using default retrieve method
        /// with given arguments.
        /// </summary>
        /// <param name="methodParams">Arguments to be used when performing a search.</param>
        protected SupplierItemCollection
            (params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
            /* Let the default retrieve method be used */
        }

        /// <summary>
        /// Constructs a new SupplierItemCollection using given stored procedure
        /// as the retrieving procedure and the given arguments.
        /// </summary>
        /// <param name="methodName">Stored Procedure to be used when searching.</param>
        /// <param name="methodParams">Arguments to be used when performing a search.</param>
        protected SupplierItemCollection
            (string methodName, params KeyValuePair<string, object>[] methodParams) :
            base(methodName, methodParams)
        {
            /* Method is being set by call to constructor of base class */
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Creates a collection of paremeters to perform the search based
        /// on a filter and values provided by the user as an object collection.
        /// </summary>
        /// <param name="filter">Type of filtering to be applied when retrieving data.</param>
        /// <param name="args">Arguments inteded for specified filter as a collection.</param>
        /// <returns>Collection of parameters to perform search.</returns>
        /// <exception cref="System.Exception">
        /// Thrown when wrong number of parameters specified for filter.
        /// </exception>
        private static KeyValuePair<string, object>[]
            ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments return null before any count check. So BySupplier with no arguments
            // does not throw: the base receives null and LoadMethod is still "BySupplier". An
            // explicitly passed null array makes the LINQ Count() throw ArgumentNullException.
            if (args.Count() == 0)
            {
                return null;
            }
            else
            {
                List<KeyValuePair<string, object>> parameters =
                    new List<KeyValuePair<string, object>>();

                switch (filter)
                {
                    // Any arguments supplied with All are discarded, giving an empty, non-null
                    // array.
                    case Filter.All:
                        {
                            break ;
                        }

                    // One argument, bound to ItemId; any other count throws a plain
                    // System.Exception before a pair is added.
                    case Filter.ByItem:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ITEM_ID, args[0]));
                            break ;
                        }

                    // One argument, bound to SupplierId. AllBySupplier and BySupplierValid produce
                    // this exact same single pair.
                    case Filter.BySupplier:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[0]));
                            break ;
                        }

                    // Same single ItemId pair as ByItem; only LoadMethod separates the two
                    // filters.
                    case Filter.ByItemValid:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ITEM_ID, args[0]));
                            break ;
                        }

                     // Identical binding to BySupplier; only the LoadMethod string differs.
                     case Filter.AllBySupplier:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[0]));
                            break ;
                        }

                    // Identical binding to BySupplier and AllBySupplier.
                    case Filter.BySupplierValid:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[0]));
                            break ;
                        }

                    // Ten arguments, indexes 0 to 9: supplier id, search string, only-valid flag,
                    // user id, extended-approval flag, location type, category id, location id,
                    // department id, company id. With nine values it throws before any pair is
                    // added, so no partial list reaches the base.
                    case Filter.ByOrderSearchParameters:
                        {
                            if (args.Count() != 10)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[4]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.LOCATION_TYPE, args[5]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.CATEGORY_ID, args[6]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.LOCATION_ID, args[7]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.DEPARTMENT_ID, args[8]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.COMPANY_ID, args[9]));
                            break ;
                        }
                    
                    // Expects exactly 9 arguments, in this order: code, name, description, price
                    // from, price to, supplier, item, status, include archived.
                    case Filter.BySearchParameters:
                        {
                            // Price from and price to sit at indexes 3 and 4 and are passed
                            // unchanged; no conversion or comparison happens here. A null at any
                            // index is stored as a null value under its key.
                            if (args.Count() != 9)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.CODE, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.NAME, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.DESCRIPTION, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.PRICE_FROM, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.PRICE_TO, args[4]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[5]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ITEM_ID, args[6]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.STATUS, args[7]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.INCLUDE_ARCHIVED, args[8]));
                            break ;
                        }
                            
                    // The whole collection is one argument and becomes one IdCollection pair; it
                    // is not expanded into a pair per id.
                    case Filter.ByIdCollection:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ID_COLLECTION, args[0]));
                            break ;  
                        }

                    // Nine arguments, indexes 0 to 8: search string, only-valid flag, user id,
                    // selected location id, selected user id, department id, stock requisition
                    // type, extended-approval flag, category id. Both UserId and SelectedUserId
                    // are bound, from indexes 2 and 4. No SupplierId is bound.
                    case Filter.ByRequisitionSearchParameters:
                        {
                            if (args.Count() != 9)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SELECTED_LOCATION_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SELECTED_USER_ID, args[4]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.DEPARTMENT_ID, args[5]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.STOCK_REQUISITION_TYPE, args[6]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[7]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.CATEGORY_ID, args[8]));
                            break ;
                        }

                    // Four arguments: search string, only-valid flag, user id, extended-approval
                    // flag. ByEquipmentSearchParameters builds exactly the same list.
                    case Filter.ByAssetSearchParameters:
                        {
                            if (args.Count() != 4)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[3]));
                            break ;
                        }

                    // Five arguments. LocationId is inserted at index 3, pushing the
                    // extended-approval flag to index 4. ByFleetAssign builds the same list.
                    case Filter.ByAssetAssign:
                        {
                            if (args.Count() != 5)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.LOCATION_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[4]));
                            break ;
                        }

                    // Seven arguments: search string, only-valid flag, user id, location id,
                    // department id, assigned-for id, extended-approval flag. ByFleetAssignee
                    // builds the same list.
                    case Filter.ByAssetAssignee:
                        {
                            if (args.Count() != 7)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.LOCATION_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.DEPARTMENT_ID, args[4]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ASSIGNEDFOR_ID, args[5]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[6]));
                            break ;
                        }

                    // Five arguments like ByFleetAssign, but index 3 is bound as MakerId rather
                    // than LocationId. A location id passed here would be sent under MakerId
                    // without any error.
                    case Filter.ByFleetSearchParameters:
                        {
                            if (args.Count() != 5)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.MAKER_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[4]));
                            break ;
                        }

                    // Same four keys, in the same order, as ByAssetSearchParameters.
                    case Filter.ByEquipmentSearchParameters:
                        {
                            if (args.Count() != 4)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[3]));
                            break ;
                        }

                    // Same five-key layout as ByAssetAssign, with LocationId at index 3.
                    case Filter.ByFleetAssign:
                        {
                            if (args.Count() != 5)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.LOCATION_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[4]));
                            break ;
                        }

                    // Same seven-key layout as ByAssetAssignee, with AssignedForId at index 5.
                    case Filter.ByFleetAssignee:
                        {
                            if (args.Count() != 7)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.LOCATION_ID, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.DEPARTMENT_ID, args[4]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ASSIGNEDFOR_ID, args[5]));
                            parameters.Add(new KeyValuePair<string, object>
                               (SupplierItemCollection.SearchArgs.USE_EXTENDED_APPROVAL, args[6]));
                            break ;
                        }
                    
                    case Filter.ByItemListAndControlTag:
                        {
                            // Two arguments: the item id list as one value at index 0 and the
                            // control tag at index 1. This case throws the "Wrong number of
                            // parameters!" wording rather than the "for query." wording used by
                            // the other cases.
                            if (args.Count() != 2)
                            {
                                throw new Exception("Wrong number of parameters!");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ITEM_ID_LIST, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ITEM_CONTROL_TAG, args[1]));
                            break;
                        }
                     // Four arguments: supplier id, search string, only-valid flag, user id. These
                     // are the first four positions of ByOrderSearchParameters, without the rest.
                     case Filter.BySupplierIncludeDummy:
                        {
                            if (args.Count() != 4)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SEARCH_STRING, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.ONLY_VALID, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[3]));
                            break ;
                        }

                    case Filter.ByWorksOrderItem:
                        {
                            // Three arguments: works order item id, supplier id, user id. The if
                            // has no braces, so only the throw depends on the count.
                            if (args.Count() != 3)
                                throw new Exception("Wrong number of parameters for query.");

                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.WORKS_ORDER_ITEM_ID, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.SUPPLIER_ID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SupplierItemCollection.SearchArgs.USER_ID, args[2]));
                            break;
                        }
                }

                // Pairs are returned in the order added, which mirrors argument positions. The
                // result is non-null for every declared filter once at least one argument is
                // given.
                return parameters.ToArray();

            }
            
        }
        #endregion Private Static Methods
        
        #region Nested Classes

        /// <summary>
        /// Filters to be applied when retrieving data.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Implicit ordinals follow declaration order, from All = 0 to ByWorksOrderItem = 19.
            /// Inserting a member anywhere but the end changes the number of every later member.
            /// </summary>
            All,
            ByItem,
            BySupplier,
            ByItemValid,
            BySupplierValid,
            ByOrderSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ByRequisitionSearchParameters,
            ByAssetSearchParameters,
            ByAssetAssign,
            ByAssetAssignee,
            ByFleetSearchParameters,
            ByEquipmentSearchParameters,
            ByFleetAssign,
            ByFleetAssignee,
            AllBySupplier,
            ByItemListAndControlTag ,
            BySupplierIncludeDummy,
            ByWorksOrderItem
        }

        /// <summary>
        /// Key names for the pairs. Many are shared: SEARCH_STRING, ONLY_VALID, USER_ID and
        /// USE_EXTENDED_APPROVAL recur across the order, requisition, asset, fleet and equipment
        /// filters. Changing one value renames that parameter for all of them.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ITEM_ID = "ItemId";
            public const string SUPPLIER_ID = "SupplierId";
            public const string USER_ID = "UserId";
            public const string LOCATION_ID = "LocationId";
            /// <summary>
            /// Only ByRequisitionSearchParameters binds SelectedLocationId and SelectedUserId. It
            /// uses them instead of LocationId, alongside its own UserId.
            /// </summary>
            public const string SELECTED_LOCATION_ID = "SelectedLocationId";
            public const string SELECTED_USER_ID = "SelectedUserId";
            public const string STOCK_REQUISITION_TYPE = "StockRequisitionType";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string NAME = "Name";
            public const string CODE = "Code";
            public const string DESCRIPTION = "Description";
            public const string STATUS = "Status";
            public const string PRICE_FROM = "PriceFrom";
            public const string PRICE_TO = "PriceTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string USE_EXTENDED_APPROVAL = "UseExtendedApproval";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string ASSIGNEDFOR_ID = "AssignedForId";
            /// <summary>
            /// LocationType is bound only by ByOrderSearchParameters, at index 5.
            /// </summary>
            public const string LOCATION_TYPE = "LocationType";
            /// <summary>
            /// MakerId is bound only by ByFleetSearchParameters, at index 3.
            /// </summary>
            public const string MAKER_ID = "MakerId";
            public const string SUPPLIERITEM_ID = "SupplierItemId";
            public const string CATEGORY_ID = "CategoryId";
            /// <summary>
            /// ItemControlTag and ItemIdList are bound only by ByItemListAndControlTag.
            /// </summary>
            public const string ITEM_CONTROL_TAG = "ItemControlTag";
            public const string ITEM_ID_LIST = "ItemIdList";
            /// <summary>
            /// CompanyId is bound only by ByOrderSearchParameters, as its last argument.
            /// </summary>
            public const string COMPANY_ID = "CompanyId";
            /// <summary>
            /// WorksOrderItemId is bound only by ByWorksOrderItem, at index 0.
            /// </summary>
            public const string WORKS_ORDER_ITEM_ID = "WorksOrderItemId";
        }
        #endregion Nested Classes
    }
}
