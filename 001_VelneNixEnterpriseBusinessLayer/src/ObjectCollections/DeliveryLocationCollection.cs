/*
 * Builds delivery location lists for a Filter. The public constructor converts positional
 * arguments into named key/value pairs for the base collection and then sets LoadMethod to the
 * name of the matching load routine. ConvertIntoMethodParams checks the argument count for each
 * filter. For several filters it also adds the id from UserManager.CurrentUser instead of taking
 * one from the caller, so those results depend on who is signed in when the collection is built.
 * The helper is static because it runs inside the base-constructor call, before the body assigns
 * LoadMethod.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.Objects; 
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using static VelneNix.Shared.BusinessLayer.StaticProxy; 
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DeliveryLocationCollection : PersistentEntityCollection<DeliveryLocation>
    {
        public enum Filter
        {
            All,
            AllValid,
            ByUserCreated,
            ByOrderSearchParameters,
            BySearchParameters,
            ByDepartmentSearchParameters,
            ByDepartmentSupplySearchParameters,
            ByAutocompleteTerm,
            ByAssetAssignmentSearchParameters,
            ByFleetSearchParameters,
            ByFleetAssignmentSearchParameters,
            ForPermissions,
            ByUserSearchParameters,
            GetByInvoiceWithSpecPermission,
            ByDepartmentStoreSearchParameters,
            ByUserRequestedByForRequestedFromLocation,
            ByUserRequestedByForReturnedToLocation,
            ByUserRequestedByForReturnToLocation,
            IntegrationNotExisting
        }


        /// <summary>
        /// Unlike the filtered constructor, this one passes no pairs and does not assign
        /// LoadMethod, leaving whatever value the base class sets.
        /// </summary>
        public DeliveryLocationCollection()
            : base()
        { }
        /// <summary>
        /// Each filter selects a load method of the same name, with one exception handled below. A
        /// value outside the enum falls back to All, so renaming a string here changes the routine
        /// requested even though the enum member keeps its name.
        /// </summary>
        public DeliveryLocationCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.ByUserCreated:
                    LoadMethod = "ByUserCreated";
                    break;
                case Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByDepartmentSearchParameters:
                    LoadMethod = "ByDepartmentSearchParameters";
                    break;
                case Filter.ByDepartmentSupplySearchParameters:
                    LoadMethod = "ByDepartmentSupplySearchParameters";
                    break;
                case Filter.ByDepartmentStoreSearchParameters:
                    LoadMethod = "ByDepartmentStoreSearchParameters";
                    break;
                case Filter.ByUserRequestedByForRequestedFromLocation:
                    LoadMethod = "ByUserRequestedByForRequestedFromLocation";
                    break;
                case Filter.ByUserRequestedByForReturnedToLocation:
                    LoadMethod = "ByUserRequestedByForReturnedToLocation";
                    break;                
                case Filter.ByUserRequestedByForReturnToLocation:
                    LoadMethod = "ByUserRequestedByForReturnToLocation";
                    break;
                case Filter.ByAutocompleteTerm:
                    LoadMethod = "ByAutocompleteTerm";
                    break;
                case Filter.ByAssetAssignmentSearchParameters:
                    LoadMethod = "ByAssetAssignmentSearchParameters";
                    break;
                case Filter.ByFleetSearchParameters:
                    LoadMethod = "ByFleetSearchParameters";
                    break;
                case Filter.ByFleetAssignmentSearchParameters:
                    LoadMethod = "ByFleetAssignmentSearchParameters";
                    break;
                case Filter.ForPermissions:
                    LoadMethod = "ForPermissions";
                    break;
                case Filter.ByUserSearchParameters:
                    LoadMethod = "ByUserSearchParameters";
                    break;
                // The enum member has a Get prefix that the load method name drops.
                case Filter.GetByInvoiceWithSpecPermission:
                    LoadMethod = "ByInvoiceWithSpecPermission";
                    break;
                case Filter.IntegrationNotExisting:
                    LoadMethod = "IntegrationNotExisting";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Derived collections can pass named pairs, and optionally a method name, directly to the
        /// base, which skips the Filter mapping and its count checks.
        /// </summary>
        protected DeliveryLocationCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }
        protected DeliveryLocationCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }


        #region Helpers

        static KeyValuePair<string, object>[] ConvertIntoMethodParams(
            Filter filter,
            params object[] args)
        {
            // Zero arguments return null before any filter is examined, so no count check fires
            // and no current-user id is added; AllValid with no arguments does not throw even
            // though it otherwise needs exactly one.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> kvps = new List<KeyValuePair<string, object>>();

            // Some filters take the user id from the caller's arguments: AllValid, the supply,
            // store, asset, fleet, autocomplete, permission and user searches, and
            // ByUserRequestedByForReturnedToLocation. Others add UserManager.CurrentUser.Id
            // themselves: ByUserCreated, the order, general and department searches, and the
            // RequestedFrom and ReturnTo requests. Callers must know the group, because the
            // expected argument count differs by one.
            switch (filter)
            {
                // All adds nothing, so any arguments passed with it are dropped and an empty array
                // is returned.
                case Filter.All:
                    break;
                case Filter.AllValid:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                // The caller's single argument becomes the creator filter, while UserId always
                // gets the signed-in user, so one argument yields two pairs.
                case Filter.ByUserCreated:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_CREATED_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    break;
                case Filter.ByOrderSearchParameters:
                    // Six arguments yield seven pairs: the current user's id is inserted third,
                    // after OnlyValid, and the remaining arguments map to CompanyId, DepartmentId,
                    // StockableItemAddedToOrder and IsStorageLocation.
                    if (args.Count() != 6) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[3]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.STOCKABLE_ITEM_ADDED_TO_ORDER, args[4]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.IS_STORAGE_LOCATION, args[5]));
                    break;
                case Filter.BySearchParameters:
                    // Ten arguments in the order address, name, status, phone, type,
                    // include-archived, attributes, company id, search string, imported status.
                    // The current user's id goes between company id and search string, giving
                    // eleven pairs; the search string is the ninth argument, not the first.
                    if (args.Count() != 10) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ADDRESS, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.PHONE, args[3]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.TYPE, args[4]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[6]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[7]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[8]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[9]));
                    break;
                case Filter.ByDepartmentSearchParameters:
                    // Three arguments (department id, search string, only-valid), with the user id
                    // taken from the signed-in user.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    break;
                case Filter.ByDepartmentSupplySearchParameters:
                    // Same keys as the department search, but the user id is the fourth argument,
                    // so the caller chooses which id is sent.
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ByUserRequestedByForRequestedFromLocation:
                    // Takes the requesting user's id, a search string and an only-valid flag, and
                    // sends the signed-in user's id under UserId, so both ids reach the loader
                    // under separate keys.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_USER_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    break;
                case Filter.ByUserRequestedByForReturnToLocation:
                    // Identical in shape to the RequestedFrom case: three arguments plus the
                    // current user's id.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_USER_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    break;
                case Filter.ByUserRequestedByForReturnedToLocation:
                    // Takes only two arguments and sends the first under UserId rather than
                    // RequestedByUserId, with no only-valid flag and no current-user lookup.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    break;                
                case Filter.ByDepartmentStoreSearchParameters:
                    // Four arguments in the same order and with the same keys as the supply, asset
                    // assignment and fleet assignment filters.
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ByAutocompleteTerm:
                    // Sends the term under its own Term key rather than SearchString, followed by
                    // the caller's user id and the storage-location flag.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.IS_STORAGE_LOCATION, args[2]));
                    break;
                case Filter.ByAssetAssignmentSearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ByFleetSearchParameters:
                    // Fleet search has no department; its three arguments are search string,
                    // only-valid and user id.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByFleetAssignmentSearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ForPermissions:
                    // Five arguments: search string, only-valid, user id, special-permission flag
                    // and storage-location flag.
                    if (args.Count() != 5) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USE_SPECIAL_PERMISSION, args[3]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.IS_STORAGE_LOCATION, args[4]));
                    break;
                case Filter.ByUserSearchParameters:
                    // Three arguments: search string, user id and storage-location flag, with no
                    // only-valid flag.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.IS_STORAGE_LOCATION, args[2]));
                    break;
                case Filter.GetByInvoiceWithSpecPermission:
                    // Only the invoice id is sent; no user id key is added for this filter.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;
                case Filter.IntegrationNotExisting:
                    // This filter throws with a different message from the others, so code that
                    // matches on the exception text has to allow for both.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }

                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;
            }

            // Pairs come back in the order they were added, so for filters that add the current
            // user, UserId sits among the caller's values rather than at the end.
            return kvps.ToArray();
        }


        #endregion

        /// <summary>
        /// Key names for the pairs; the struct holds only constants and is read, never
        /// instantiated, in this code.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_CREATED_ID = "CreatedByUserId";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string NAME = "Name";
            public const string ADDRESS = "Address";
            public const string STATUS = "Status";
            public const string PHONE = "Phone";
            public const string TYPE = "Type";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string TERM = "Term";
            /// <summary>
            /// The same UserId key carries either the signed-in user's id or a caller-supplied id,
            /// depending on the filter.
            /// </summary>
            public const string USER_ID = "UserId";
            public const string INVOICE_ID = "InvoiceId";
            public const string ISSUPPORTUSER = "IsSupportUser";
            public const string ISADMIN = "IsAdmin";
            public const string ATTRIBUTES = "Attributes";
            public const string COMPANY_ID = "CompanyId";
            public const string STOCKABLE_ITEM_ADDED_TO_ORDER = "StockableItemAddedToOrder";
            public const string IS_STORAGE_LOCATION = "IsStorageLocation";
            /// <summary>
            /// Kept apart from USER_ID so a filter can send both the requesting user and the
            /// signed-in user.
            /// </summary>
            public const string REQUESTED_BY_USER_ID = "RequestedByUserId";
            public const string USE_SPECIAL_PERMISSION = "UseSpecialPermission";
            public const string IMPORTED_STATUS = "ImportedStatus";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string COMPANY_CODE = "CompanyCode";
        }
    }
}
