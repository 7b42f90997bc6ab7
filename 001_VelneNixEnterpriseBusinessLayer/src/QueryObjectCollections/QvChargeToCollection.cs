/*
 * Builds a collection of charge-to rows, chosen by a Filter that decides both the parameter pairs
 * and the LoadMethod name. The public filter constructor first converts its arguments with
 * ConvertIntoMethodParams, where only BySearchParameters adds pairs, and then maps the filter to a
 * method name. For a search, the caller's eight values are joined by the current user's id, the
 * current UTC time and the default time zone's hour offset. The protected constructors let derived
 * classes pass ready-made pairs, optionally with a method name, without this conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvChargeToCollection : PersistentEntityCollection<QvChargeTo>
    {
        #region Inner Classes

        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters
        }

        internal struct SearchArgs
        {
            // ChargeTo ID
            internal const string CHARGE_TO_ID = "ChargeToId";
            
            // ChargeTo Name
            internal const string CHARGE_TO_NAME = "ChargeToName";

            // Company Id
            internal const string COMPANY_ID = "CompanyId";

            // Location Id
            internal const string LOCATION_ID = "LocationID";

            // Created User Id
            internal const string USER_CREATED_ID = "CreatedById";

            // Search string
            internal const string SEARCH_STRING = "SearchString";
            
            // Whether or not to only return valid object.  Set default to True
            internal const string ONLY_VALID = "OnlyValid";

            // User ID
            internal const string USER_ID = "UserId";
          
            // Description
            internal const string DESCRIPTION = "Description";

            // Location
            internal const string LOCATION = "Location";

            // Status
            internal const string STATUS_ID = "StatusId";

            // Archived
            internal const string INCLUDEARCHIVED = "IncludeArchived";

            // Total Expenditure Amount With Currency
            internal const string TOTAL_EXPENDITURE_WITH_CURRENCY = "TotalExpenditureWithCurrency";

            // Monthly Expenditure Amount With Currency
            internal const string MONTHLY_EXPENDITURE_WITH_CURRENCY = "MonthlyExpenditureWithCurrency";
           
            // Now date
            internal const string NOW = "Now";

            // Offset
            internal const string OFFSET = "Offset";

            // Some attributes equivalent to ChargeTo, MyCharteTo... etc 
            internal const string ATTRIBUTES = "Attributes";

            // Imported status
            internal const string IMPORTED_STATUS = "ImportedStatus";
        }
        #endregion
               
        /// <summary>
        /// Parameterless: no pairs and no LoadMethod are set here.
        /// </summary>
        public QvChargeToCollection() :
            base()
        {
        }

        public QvChargeToCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {

            // The default branch only catches values cast to Filter outside its three members, and
            // those load as All.
            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;

                case Filter.AllValid:
                    base.LoadMethod = "AllValid";
                    break;

                case Filter.BySearchParameters:
                    base.LoadMethod = "BySearchParameters";
                    break;

                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        protected QvChargeToCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected QvChargeToCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Returns null when no arguments are given, whatever the filter. For All and AllValid with
        /// arguments the switch adds nothing and an empty array is returned, so those filters
        /// ignore any arguments passed.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> results = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Any count other than eight throws, for example seven or nine values.
                case Filter.BySearchParameters:

                    // Filter by search params
                    if (args.Count() == 8)
                    {                        
                        /* ChargeToName, Description, Company Id, Location, Status Id, Include archived, attributes, imported status */

                        DateTime utcNow = DateTime.UtcNow;
                        // Offset is the whole-hour part of local minus UTC time, for example 1 for
                        // UTC+1, while Now stays in UTC.
                        DateTime dateTimeNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);

                        results.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[0]));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[1]));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[3]));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.STATUS_ID, args[4]));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDEARCHIVED, args[5]));
                        // The user id is not taken from args but from User.CurrentUser when the
                        // collection is built, so the search follows whoever is current at that
                        // moment.
                        results.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dateTimeNow - utcNow).Hours));
                        // Attributes and imported status come from args[6] and args[7] but are
                        // added after the user and time pairs.
                        results.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[6]));
                        results.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[7]));
                    }
                    else
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    break;
            }
            return results.ToArray();
        }
    }
}
