/*
 * Turns a Filter choice plus positional arguments into named query parameters and a load method
 * name for a collection of Department entities. The public Filter constructor first calls
 * ConvertIntoMethodParams, which checks the argument count for the chosen filter and pairs each
 * argument with a key from SearchArgs. It then passes the pairs to the PersistentEntityCollection
 * base and sets LoadMethod to the name of the business-layer query to run. For several filters it
 * also adds values the caller does not supply: the current user's id, or the current UTC time and
 * a time-zone offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A Department collection whose contents are chosen either by a Filter value or, through the
    /// protected constructors, by an explicit method name and named parameters handed to the base
    /// class.
    /// </summary>
    public class DepartmentCollection : PersistentEntityCollection<Department>
    {
        /// <summary>
        /// Passes no parameters and sets no LoadMethod here, so what gets loaded is whatever the
        /// base class does by default.
        /// </summary>
        public DepartmentCollection()
            : base() { }

        /// <summary>
        /// Each value selects a LoadMethod name in the public constructor and an argument layout in
        /// ConvertIntoMethodParams. The numbers are set explicitly from 0 to 25, so reordering the
        /// members does not change their stored integer values.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            AllValidBySearchParameters = 2,
            ByUserCreated = 3,
            ByCompany = 4,
            ByAccount = 5,
            ByParentDepartment = 6,
            ByOrderSearchParameters = 7,
            BySearchParameters = 8,
            ByIdCollection = 9,
            ForPermissions = 10,
            AllowedParentDepartments = 11,
            ByAutocompleteTerm = 12,
            ByStockRequisitionSearchParameters = 13,
            ByWorksOrderSearchParameters = 14,
            ByCodeCompany = 15,
            ByAssetItemSearchParameters = 16,
            ByAssetAssignmentSearchParameters = 17,
            ByFleetItemSearchParameters = 18,
            ByFleetAssignmentSearchParameters = 19,
            IntegrationNotExisting = 20,
            ByCodeAutocompleteTerm = 21,
            ByLocation = 22,
            ByCompanyAndLocation = 23,
            ByCodeNameCompany = 24,
            ForPOByWorksOrderSearchParameters = 25,
        }

        /// <summary>
        /// Holds only string constants, the parameter names that ConvertIntoMethodParams pairs with
        /// the caller's positional arguments. A struct with const members acts here purely as a
        /// group of keys and is never instantiated in this file.
        /// </summary>
        internal struct SearchArgs
        {
            public const string COMPANY_ID = "CompanyId";
            public const string ACCOUNT_ID = "AccountID";
            public const string USER_CREATED_ID = "CreatedById";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string LOCATION = "Location";
            public const string ACCOUNT_LIMIT = "AccountLimit";
            public const string PARENT_ID = "ParentDepartmentId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string ID = "Id";
            public const string TERM = "Term";
            public const string ACCOUNTLIMITFROM = "AccountLimitFrom";
            public const string ACCOUNTLIMITTO = "AccountLimitTo";
            public const string COMPANY_CODE = "CompanyCode";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string ATTRIBUTES = "Attributes";
            public const string LOCATION_ID = "LocationId";
            public const string STOCKABLE_ITEM_ADDED_TO_ORDER = "StockableItemAddedToOrder";
            public const string IMPORTED_STATUS = "ImportedStatus";
        }

        /// <summary>
        /// The base constructor call runs ConvertIntoMethodParams before the switch below. A wrong
        /// argument count therefore throws from this constructor before LoadMethod is ever set.
        /// Example: new DepartmentCollection(Filter.ByCompany, companyId) yields one pair
        /// ("CompanyId", companyId) and LoadMethod "ByCompany".
        /// </summary>
        public DepartmentCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            //Selecciono un metodo del Business Layer
            switch (filter)
            {
                // Each Filter member has its own case below. The default branch is reached only by
                // an integer cast to Filter that matches no declared member, and it falls back to
                // loading all departments.
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case Filter.AllValidBySearchParameters:
                    this.LoadMethod = "AllValidBySearchParameter";
                    break;
                case Filter.ByAccount:
                    this.LoadMethod = "ByAccount";
                    break;
                case Filter.ByParentDepartment:
                    this.LoadMethod = "ByParentDepartment";
                    break;
                case Filter.ByCompany:
                    this.LoadMethod = "ByCompany";
                    break;
                case Filter.ByCompanyAndLocation:
                    this.LoadMethod = "ByCompanyAndLocation";
                    break;
                case Filter.ByUserCreated:
                    this.LoadMethod = "ByUserCreated";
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
                case Filter.ForPermissions:
                    this.LoadMethod = "ForPermissions";
                    break;
                case Filter.AllowedParentDepartments:
                    this.LoadMethod = "AllowedParentDepartments";
                    break;
                case Filter.ByAutocompleteTerm:
                    this.LoadMethod = "ByAutocompleteTerm";
                    break;
                // Uses the same single "Term" parameter as ByAutocompleteTerm. The two filters
                // differ only in the load method name set here.
                case Filter.ByCodeAutocompleteTerm:
                    this.LoadMethod = "ByCodeAutocompleteTerm";
                    break;
                case Filter.ByCodeCompany:
                    this.LoadMethod = "ByCodeCompany";
                    break;
                case Filter.ByCodeNameCompany:
                    this.LoadMethod = "ByCodeNameCompany";
                    break;
                case Filter.ByStockRequisitionSearchParameters:
                    this.LoadMethod = "ByStockRequisitionSearchParameters";
                    break;
                case Filter.ByWorksOrderSearchParameters:
                    this.LoadMethod = "ByWorksOrderSearchParameters";
                    break;
                case Filter.ByAssetItemSearchParameters:
                    this.LoadMethod = "ByAssetItemSearchParameters";
                    break;
                case Filter.ByAssetAssignmentSearchParameters:
                    this.LoadMethod = "ByAssetAssignmentSearchParameters";
                    break;
                case Filter.ByFleetItemSearchParameters:
                    this.LoadMethod = "ByFleetItemSearchParameters";
                    break;
                case Filter.ByFleetAssignmentSearchParameters:
                    this.LoadMethod = "ByFleetAssignmentSearchParameters";
                    break;
                case Filter.IntegrationNotExisting:
                    this.LoadMethod = "IntegrationNotExisting";
                    break;
                case Filter.ByLocation:
                    this.LoadMethod = "ByLocation";
                    break;
                case Filter.ForPOByWorksOrderSearchParameters:
                    this.LoadMethod = "ForPOByWorksOrderSearchParameters";
                    break;
                // An undeclared Filter value still gets its parameters from
                // ConvertIntoMethodParams. That switch has no default, so any arguments produce an
                // empty array rather than an exception.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived collections supply named parameters directly, bypassing Filter and the
        /// argument-count checks.
        /// </summary>
        protected DepartmentCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        /// <summary>
        /// Lets derived collections name the load method and its parameters directly, without the
        /// Filter switch.
        /// </summary>
        protected DepartmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        /// <summary>
        /// Maps positional args to key/value pairs according to filter. The order of args matters:
        /// each index is bound to a fixed key, so swapping two caller arguments silently swaps
        /// their meaning. Most filters demand an exact count and throw a plain Exception otherwise.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // This runs before any per-filter count check, so a filter that needs arguments but
            // receives none returns null instead of throwing. A null args array, as opposed to an
            // empty one, makes Enumerable.Count throw ArgumentNullException.
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> result = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                // These filters take no parameters, so any arguments passed are ignored. Zero
                // arguments gives null from the early return, while one or more gives an empty
                // array.
                case Filter.All:
                case Filter.AllValid:
                    break;
                case Filter.AllValidBySearchParameters:
                    // The caller passes 3 values, but 4 pairs are produced, because the current
                    // user's id is inserted between ONLY_VALID and COMPANY_ID.
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    // The user id comes from the logged-in user rather than from args, so callers
                    // cannot search on behalf of another user with this filter.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    break;
                case Filter.ByAccount:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_ID, args[0]));
                    break;
                case Filter.ByParentDepartment:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_ID, args[0]));
                    break;
                case Filter.ByCompany:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    break;
                case Filter.ByCompanyAndLocation:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[1]));
                    break;
                case Filter.ByUserCreated:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_CREATED_ID, args[0]));
                    break;
                case Filter.ByOrderSearchParameters:
                    // Five caller arguments become six pairs: search string, only-valid flag,
                    // company, location and the stockable-item flag, plus the current user's id
                    // taken from UserManager.
                    if (args.Count() != 5)
                        throw new Exception("Wrong number of parameters!");

                    User user = User.CurrentUser as User;
                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[3]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.STOCKABLE_ITEM_ADDED_TO_ORDER, args[4]));
                    break;
                case Filter.BySearchParameters:
                    // Thirteen positional arguments map to fifteen pairs. Two extra pairs, NOW and
                    // OFFSET, are computed here rather than supplied, and args[11], the free-text
                    // search string, comes after ATTRIBUTES instead of first.
                    if (args.Count() != 13)
                        throw new Exception("Wrong number of parameters!");

                    // The same utcNow value feeds both NOW and the offset calculation, so the two
                    // parameters stay consistent with each other.
                    DateTime utcNow = DateTime.UtcNow;
                    DateTime userTime = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);

                    result.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[3]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_LIMIT, args[4]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_ID, args[6]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNTLIMITFROM, args[7]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNTLIMITTO, args[8]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[9]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    // The offset is only the whole-hours component of the time-zone difference.
                    // For a default zone at UTC+5:30, userTime - utcNow is 5:30 and .Hours gives
                    // 5. For UTC-3 it gives -3. Fractional-hour offsets therefore lose their
                    // minutes.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (userTime - utcNow).Hours));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[10]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[11]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[12]));
                    break;
                case Filter.ByIdCollection:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                // Unlike AllValidBySearchParameters, the user id here is args[2] from the caller,
                // not the logged-in user. The same holds for the stock requisition, works order,
                // asset, fleet and purchase-order search filters below.
                case Filter.ForPermissions:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters for query.");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                // Takes a single department id, passed under the "Id" key.
                case Filter.AllowedParentDepartments:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.ID, args[0]));
                    break;
                // Both autocomplete filters share this argument layout. Only the LoadMethod set in
                // the constructor tells them apart.
                case Filter.ByAutocompleteTerm:
                case Filter.ByCodeAutocompleteTerm:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                case Filter.ByStockRequisitionSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByWorksOrderSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                // Argument order is company first, then code. This is the reverse of
                // ByCodeNameCompany below, where the code comes first.
                case Filter.ByCodeCompany:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[1]));
                    break;
                // Expects code, company, name and include-archived flag, in that order, each bound
                // to its own key.
                case Filter.ByCodeNameCompany:
                    if (args.Count() != 4)
                        throw new Exception("Wrong number of parameters for query.");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[2]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[3]));
                    break;
                case Filter.ByAssetItemSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByAssetAssignmentSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByFleetItemSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByFleetAssignmentSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                // Expects exactly two arguments: an integration history id followed by a company
                // code.
                case Filter.IntegrationNotExisting:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    result.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;
                case Filter.ByLocation:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    result.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[0]));
                    break;
                // Same three-argument layout as the works order search: search string, only-valid
                // flag and a caller-supplied user id.
                case Filter.ForPOByWorksOrderSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
            }
            // A filter not listed in this switch falls through with an empty list, so the result
            // is an empty array, never null, once at least one argument was given.
            return result.ToArray();
        }
    }
}
