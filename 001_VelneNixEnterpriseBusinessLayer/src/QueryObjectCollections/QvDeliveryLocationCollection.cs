/*
 * Builds query collections of QvDeliveryLocation records from a Filter choice plus a positional
 * argument list. The Filter constructor first runs ConvertIntoMethodParams in its base
 * initializer. That method checks the argument count for the chosen filter and pairs each argument
 * with a SearchArgs key. The resulting array goes to the base collection, and only then does the
 * constructor body set LoadMethod to the name of the load routine. Several filters produce
 * identical key sets and differ only in LoadMethod. The protected constructors let derived types
 * pass named parameters, and optionally a method name, straight to the base without this mapping.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvDeliveryLocationCollection : PersistentEntityCollection<QvDeliveryLocation>
    {
        /// <summary>
        /// Each value selects one LoadMethod name in the constructor and one argument layout in
        /// ConvertIntoMethodParams. A value added here needs a case in both switches; otherwise it
        /// loads as All and any arguments given to it become an empty parameter array.
        /// </summary>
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
            GetByInvoiceWithSpecPermission
        }

        /// <summary>
        /// These are the key names under which each positional argument is handed to the base. The
        /// string values, not the constant names, are what travel in the pairs, so changing a value
        /// changes the parameter name sent, while renaming a constant does not.
        /// </summary>
        internal struct SearchArgs
        {
            /// <summary>
            /// The key here is CreatedByUserId, and only ByUserCreated uses it, as its first
            /// argument.
            /// </summary>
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
            /// Every filter that maps arguments uses this key except All and
            /// GetByInvoiceWithSpecPermission. It is the last key in each of those filters except
            /// BySearchParameters, where it is the seventh.
            /// </summary>
            public const string USER_ID = "UserId";
            public const string INVOICE_ID = "InvoiceId";
            public const string ISSUPPORTUSER = "IsSupportUser";
            public const string ISADMIN = "IsAdmin";
            public const string ATTRIBUTES = "Attributes";
            public const string COMPANY_ID = "CompanyId";
            public const string IMPORTED_STATUS = "ImportedStatus";
        }

        /// <summary>
        /// Passes an empty, non-null parameter array and sets no LoadMethod here, leaving that to
        /// whatever the base sets.
        /// </summary>
        public QvDeliveryLocationCollection() : base(Array.Empty<KeyValuePair<string, object>>()) { }

        /// <summary>
        /// The base initializer runs ConvertIntoMethodParams before this body, so a wrong argument
        /// count throws before LoadMethod is assigned. With no arguments at all, the base receives
        /// null instead of an array, whatever the filter.
        /// </summary>
        public QvDeliveryLocationCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                // ToString on an enum value yields its member name, so these first three cases
                // produce the same strings as the literals used below, such as "All".
                case Filter.All:
                    LoadMethod = Filter.All.ToString();
                    break;
                case Filter.AllValid:
                    LoadMethod = Filter.AllValid.ToString();
                    break;
                case Filter.ByUserCreated:
                    LoadMethod = Filter.ByUserCreated.ToString();
                    break;
                // From here on the load name is written as a literal that matches the enum member
                // name, with the one exception of GetByInvoiceWithSpecPermission.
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
                // The load name drops the Get prefix: this filter loads as
                // ByInvoiceWithSpecPermission.
                case Filter.GetByInvoiceWithSpecPermission:
                    LoadMethod = "ByInvoiceWithSpecPermission";
                    break;
                // Only a Filter value cast from an integer outside the declared members reaches
                // this branch. Such a value loads as All, and because ConvertIntoMethodParams has
                // no case for it either, any arguments yield an empty parameter array.
                default:
                    LoadMethod = Filter.All.ToString();
                    break;
            }
        }

        /// <summary>
        /// Lets a derived type supply already-named parameters directly, skipping the Filter count
        /// checks and leaving LoadMethod unset here.
        /// </summary>
        protected QvDeliveryLocationCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Same as the constructor above, but also passes an explicit method name to the base.
        /// </summary>
        protected QvDeliveryLocationCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Turns positional arguments into named pairs, with pair order following argument order.
        /// It throws a plain Exception when the count differs from the filter's fixed count. For
        /// example, ByAutocompleteTerm with ("ab", 5) returns [Term=ab, UserId=5], while ("ab")
        /// alone throws because two arguments are required.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns before any count check, so AllValid with no arguments
            // yields null instead of throwing.
            if (args.Count() == 0) return null;

            var l_Result = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All accepts any number of arguments and ignores them, returning an empty array
                // rather than null.
                case Filter.All:
                    break;
                case Filter.AllValid:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.ByUserCreated:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_CREATED_ID, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    break;
                // Order search, fleet search and ForPermissions share this three-key layout of
                // SearchString, OnlyValid and UserId; only LoadMethod tells them apart.
                case Filter.ByOrderSearchParameters:
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                // Takes ten arguments in a fixed order: Address comes before Name, and UserId sits
                // seventh, between IncludeArchived and CompanyId. Because each argument is keyed
                // by position alone, a swapped pair goes out under the wrong keys without any
                // error.
                case Filter.BySearchParameters:
                    if (args.Count() != 10) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ADDRESS, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.PHONE, args[3]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.TYPE, args[4]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[6]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[7]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[8]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[9]));
                    break;
                // Department, department supply, asset assignment and fleet assignment searches
                // all use the same four keys, DepartmentId, SearchString, OnlyValid and UserId, in
                // that order.
                case Filter.ByDepartmentSearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ByDepartmentSupplySearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                // Needs exactly two arguments: the typed term first, then the user id.
                case Filter.ByAutocompleteTerm:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    break;
                case Filter.ByAssetAssignmentSearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ByFleetSearchParameters:
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByFleetAssignmentSearchParameters:
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[3]));
                    break;
                case Filter.ForPermissions:
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.ByUserSearchParameters:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    break;
                // This is the only mapped filter without a UserId; its single argument goes out as
                // InvoiceId.
                case Filter.GetByInvoiceWithSpecPermission:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    l_Result.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;

            }

            // Filters with no case above still arrive here with an empty list and return an empty
            // array.
            return l_Result.ToArray();
        }

    }
}
