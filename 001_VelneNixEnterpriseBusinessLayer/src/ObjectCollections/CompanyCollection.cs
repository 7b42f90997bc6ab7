/*
 * Converts a Company Filter and positional arguments into named parameter pairs plus a LoadMethod
 * string for the base entity collection. The base-constructor call runs ConvertIntoMethodParams
 * first. That method checks the argument count for each filter, pairs values with SearchArgs keys
 * and, for ByIntegration, adds a fixed entity type. The constructor body then chooses LoadMethod
 * by filter name, defaulting to "All". Several filters share a mapping and differ only in
 * LoadMethod, for example ForOrderingByUser and ForInvoicingByUser, or the two autocomplete
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class CompanyCollection : PersistentEntityCollection<Company>
    {
        #region Constants

        /// <summary>
        /// Key names for the parameter pairs; TERM, USER_ID, CODE_COLLECTION and INTEGRATION_TYPE
        /// each serve more than one filter.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string ADDRESS = "Address";
            public const string PHONE = "Phone";
            public const string EMAIL = "Email";
            public const string STATUS = "Status";
            public const string ACTIVE = "Active";
            public const string TERM = "Term";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string USER_ID = "UserId";
            public const string CODE_COLLECTION = "CodeCollection";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string INTEGRATION_TYPE = "IntegrationType";
            public const string INTEGRATION_OPERATION = "IntegrationOperation";
            public const string ATTRIBUTES = "Attributes";
            public const string ENTITY_OBJECT_TYPE = "EntityObjectType";
            public const string FOREIGN_KEY = "ForeignKey";
            public const string SEARCH_STRING = "SearchString";
            public const string ID_COLLECTION = "IdCollection";
            public const string ONLY_VALID = "OnlyValid";
        }

        #endregion Constants

        /// <summary>
        /// Filter names double as the LoadMethod strings set in the constructor switch.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            ByAutocompleteTerm,
            ForOrderingByUser,
            ForInvoicingByUser,
            ByCodeCollection,
            ForInvoicingByCodeCollectionAndUser,
            IntegrationNotExisting,
            ByIntegration,
            ByCodeAutocompleteTerm,
            AllNotArchived,
            ByIdCollection,
            ForPermissions
        }
        /// <summary>
        /// Sets LoadMethod to "All" without building any parameters.
        /// </summary>
        public CompanyCollection()
            : base()
        {
            base.LoadMethod = "All";
        }

        /// <summary>
        /// A count mismatch throws from ConvertIntoMethodParams during the base call, so in that
        /// case the LoadMethod switch is never reached.
        /// </summary>
        public CompanyCollection(CompanyCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {

            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    base.LoadMethod = "AllValid";
                    break;
                case Filter.AllNotArchived:
                    base.LoadMethod = "AllNotArchived";
                    break;
                case Filter.BySearchParameters:
                    base.LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByAutocompleteTerm:
                    base.LoadMethod = "ByAutocompleteTerm";
                    break;
                case Filter.ByCodeAutocompleteTerm:
                    base.LoadMethod = "ByCodeAutocompleteTerm";
                    break;
                case Filter.ForOrderingByUser:
                    base.LoadMethod = "ForOrderingByUser";
                    break;
                case Filter.ForInvoicingByUser:
                    base.LoadMethod = "ForInvoicingByUser";
                    break;
                case Filter.ByCodeCollection:
                    base.LoadMethod = "ByCodeCollection";
                    break;
                case Filter.ForInvoicingByCodeCollectionAndUser:
                    base.LoadMethod = "ForInvoicingByCodeCollectionAndUser";
                    break;
                case Filter.IntegrationNotExisting:
                    base.LoadMethod = "IntegrationNotExisting";
                    break;
                case Filter.ByIntegration:
                    base.LoadMethod = "ByIntegration";
                    break;
                case Filter.ByIdCollection:
                    base.LoadMethod = "ByIdCollection";
                    break;
                case Filter.ForPermissions:
                    base.LoadMethod = "ForPermissions";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(CompanyCollection.Filter filter, params object[] args)
        {
            // No arguments returns null before any check, so every filter, ByIntegration included,
            // accepts an empty argument list here without throwing.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                // All and AllValid ignore their arguments; AllNotArchived has no case at all and
                // likewise ends with an empty array.
                case Filter.All:
                case Filter.AllValid:
                    break;
                case Filter.ByIdCollection:
                    // (1) Number Of Params Check
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                case Filter.BySearchParameters:
                    // Eight arguments in order: code, name, address, phone, status, include
                    // archived, attributes, search string.
                    if (args.Count() != 8)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ADDRESS, args[2]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.PHONE, args[3]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[6]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[7]));
                    break;
                case Filter.ByAutocompleteTerm:
                // Both autocomplete filters send the single term under the same TERM key; only
                // LoadMethod tells them apart.
                case Filter.ByCodeAutocompleteTerm:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                case Filter.ForOrderingByUser:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.ForInvoicingByUser:
                    // Same mapping as ForOrderingByUser: the one argument is taken as the user id.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.ForInvoicingByCodeCollectionAndUser:
                    // Expects the user id first, then the code collection.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.CODE_COLLECTION, args[1]));
                    break;
                case Filter.ByCodeCollection:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.CODE_COLLECTION, args[0]));
                    break;
                case Filter.IntegrationNotExisting:
                    // Expects the integration type first, then the integration operation.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_TYPE, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_OPERATION, args[1]));
                    break;
                case Filter.ByIntegration:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // EntityType.Company is added as a fixed first pair, so callers pass only the
                    // integration type and the foreign key; for example, args (t, k) give
                    // EntityObjectType = Company, IntegrationType = t, ForeignKey = k.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_OBJECT_TYPE, EntityType.Company));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_TYPE, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.FOREIGN_KEY, args[1]));
                    break;
                case Filter.ForPermissions:
                    // Expects the search string, the only-valid flag, then the user id.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters for query.");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
            }
            // Any filter value outside the listed cases returns an empty array.
            return vars.ToArray();
        }
    }
}
