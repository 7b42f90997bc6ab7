/*
 * Maps a ChargeTo Filter plus positional arguments to the named parameter array and LoadMethod
 * string used by the base entity collection. The filter constructor's base call runs
 * ConvertIntoMethodParams first. That method validates the argument count for the chosen filter
 * and pairs values with SearchArgs keys. For some filters it also adds values of its own, such as
 * the current user's id, the current UTC time and the site's hour offset. The constructor body
 * then sets LoadMethod to the string spelled like the filter name, with "All" for any unlisted
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ChargeToCollection : PersistentEntityCollection<ChargeTo>
    {
        /// <summary>
        /// Key names for the parameter pairs; one key can serve several filters, as COMPANY_ID does
        /// in ByOrderSearchParameters, BySearchParameters and ByCompany.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedById";
            public const string DELIVERY_LOCATION_ID = "DeliveryLocationId";
            public const string ACCOUNT_ID = "AccountId";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string NAME = "Name";
            public const string DESCRIPTION = "Description";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string TERM = "Term";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string COMPANY_CODE = "CompanyCode";
            public const string USER_ID = "UserId";
            public const string COMPANY_ID = "CompanyId";
            public const string ATTRIBUTES = "Attributes";
            public const string IMPORTED_STATUS = "ImportedStatus";
        }

        /// <summary>
        /// Each member's name is also the LoadMethod string the constructor assigns for it.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByDeliveryLocation,
            ByUserCreated,
            ByAccount,
            ByOrderSearchParameters,
            BySearchParameters,
            ByAutocompleteTerm,
            IntegrationNotExisting,
            ByCompany
        }

        public ChargeToCollection()
            : base()
        {
            base.LoadMethod = "All";
        }

        /// <summary>
        /// A wrong argument count throws from ConvertIntoMethodParams during the base call, before
        /// this body runs.
        /// </summary>
        public ChargeToCollection(ChargeToCollection.Filter filter, params object[] args)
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
                case Filter.ByDeliveryLocation:
                    base.LoadMethod = "ByDeliveryLocation";
                    break;
                case Filter.ByUserCreated:
                    base.LoadMethod = "ByUserCreated";
                    break;
                case Filter.ByAccount:
                    base.LoadMethod = "ByAccount";
                    break;
                case Filter.ByOrderSearchParameters:
                    base.LoadMethod = "ByOrderSearchParameters";
                    break;
                case Filter.BySearchParameters:
                    base.LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByCompany:
                    base.LoadMethod = "ByCompany";
                    break;
                case Filter.ByAutocompleteTerm:
                    base.LoadMethod = "ByAutocompleteTerm";
                    break;
                case Filter.IntegrationNotExisting:
                    base.LoadMethod = "IntegrationNotExisting";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected overloads let derived classes hand ready-made parameter pairs, with or
        /// without a method name, directly to the base.
        /// </summary>
        protected ChargeToCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected ChargeToCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ChargeToCollection.Filter filter, params object[] args)
        {
            // Zero arguments returns null at once, so no filter's count check runs; All and
            // AllValid called with arguments get an empty array instead.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.All:
                case Filter.AllValid:
                    break;
                case Filter.ByDeliveryLocation:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_ID, args[0]));
                    break;
                case Filter.ByUserCreated:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY_ID, args[0]));
                    break;
                case Filter.ByAccount:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_ID, args[0]));
                    break;
                case Filter.ByOrderSearchParameters:
                    // Expects the search string, the only-valid flag and the company id; the user
                    // id does not come from the arguments but from User.CurrentUser.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    User user = (User.CurrentUser as User);

                    // Pairs are added as search string, only valid, user id, company id, so
                    // args[2] ends up as the fourth pair.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));

                    break;
                case Filter.BySearchParameters:
                    // Nine positional arguments: name, description, status, delivery location id,
                    // include archived, company id, attributes, search string, imported status.
                    if (args.Count() != 9) throw new Exception("Wrong number of parameters for query!");

                    // utcNow and siteDateTime are used only to derive Offset, with
                    // PcStaticProxy.DefaultTimeZone supplying the site zone.
                    DateTime utcNow = DateTime.UtcNow;
                    DateTime siteDateTime = (TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone));

                    vars.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[1]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_ID, args[3]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[4]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[5]));
                    // The computed Now, Offset and UserId pairs are inserted between company id
                    // and attributes, so the result holds twelve pairs and args[6] to args[8] come
                    // after them.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.NOW, DateTime.UtcNow));
                    // Offset keeps only the whole-hours component of the difference: UTC+09:30
                    // yields 9, UTC-03:00 yields -3.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (siteDateTime - utcNow).Hours));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[6]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[7]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[8]));
                    break;
                case Filter.ByCompany:
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    // ByCompany expects the company id, then the name, then the include-archived
                    // flag.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[2]));
                    break;
                case Filter.ByAutocompleteTerm:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                case Filter.IntegrationNotExisting:
                    // Expects the integration history id followed by the company code.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;
            }
            // A Filter value outside the listed cases matches nothing and also returns an empty
            // array.
            return vars.ToArray();
        }
    }
}
