/*
 * Builds the filter for a per-department user expenditure report and passes it to the entity
 * collection base. The Filter constructor calls ConvertIntoMethodParams, which for
 * BySearchParameters takes 11 values. It appends the current UTC time, the default time zone's
 * hour offset and the signed-in user's Id, for 14 pairs in all. All constructors set LoadMethod to
 * "BySearchParameters". The parameterless and params-only constructors hand the base an empty pair
 * array rather than building filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;


namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>Defines the QvReportUserExpenditureByDepartmentCollection</summary>
    public class QvReportUserExpenditureByDepartmentCollection : PersistentEntityCollection<QvReportUserExpenditureByDepartment>
    {
        /// <summary>Defines the filters for query</summary>
        public enum Filter
        {
            /// <summary>Generate the select command</summary>
            BySearchParameters = 0
        }

        /// <summary>Constructor of the class QvReportUserExpenditureByDepartmentCollection</summary>
        public QvReportUserExpenditureByDepartmentCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // Every path sets the same name, so even a Filter value cast from an undefined number
            // loads with "BySearchParameters".
            switch (filter)
            {
                    case Filter.BySearchParameters:                          
                       base.LoadMethod = "BySearchParameters";
                       break;
                    default:
                       base.LoadMethod = "BySearchParameters";
                       break;
             }
          }

         /// <summary>Constructor of the class QvReportUserExpenditureByDepartmentCollection</summary>
         public QvReportUserExpenditureByDepartmentCollection() : base(new System.Collections.Generic.KeyValuePair<string, object>[] {})
         {
             // An empty pair array, not null, goes to the base, so no filter values are supplied.
             base.LoadMethod = "BySearchParameters";
         }
        
        /// <summary>Constructor of the class QvReportUserExpenditureByDepartmentCollection</summary>
        public QvReportUserExpenditureByDepartmentCollection(params object[] args) : base(new System.Collections.Generic.KeyValuePair<string, object>[] {})
        {
            base.LoadMethod = "BySearchParameters";
        }

        /// <summary>Generate the list of parameters</summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments means the base receives null instead of an array.
            if(args.Count() == 0) return null;
            var filterParameters = new List<KeyValuePair<string, object>>();

            // BySearchParameters is the only case. Another Filter value falls through the switch
            // and yields an empty array.
            switch (filter)
            {
                case Filter.BySearchParameters:

                    if(args.Count() == 11)
                    {
                        // Caller values go through unchanged, with no DBNull substitution. args[0]
                        // to args[7] become UserName through Status, with args[5] as the
                        // department Id.
                        filterParameters.Add(new KeyValuePair<string, object>("UserName", args[0]));
                        filterParameters.Add(new KeyValuePair<string, object>("FirstName", args[1]));
                        filterParameters.Add(new KeyValuePair<string, object>("LastName", args[2]));
                        filterParameters.Add(new KeyValuePair<string, object>("Phone", args[3]));
                        filterParameters.Add(new KeyValuePair<string, object>("Comment", args[4]));
                        filterParameters.Add(new KeyValuePair<string, object>("DepartmentId", args[5]));
                        filterParameters.Add(new KeyValuePair<string, object>("RoleId", args[6]));
                        filterParameters.Add(new KeyValuePair<string, object>("Status", args[7]));
                        // The UTC time is read once so that Now and the offset below refer to the
                        // same instant.
                        var utcNow = DateTime.UtcNow;
                        var currDateTime = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                        filterParameters.Add(new KeyValuePair<string, object>("Now", utcNow));
                        // Only the whole-hour part of the difference is kept. For a UTC+2 default
                        // zone at 08:00 UTC, currDateTime is 10:00 and Offset is 2. A UTC+05:30
                        // zone yields 5.
                        filterParameters.Add(new KeyValuePair<string, object>("Offset", (currDateTime - utcNow).Hours));
                        filterParameters.Add(new KeyValuePair<string, object>("From", args[8]));
                        filterParameters.Add(new KeyValuePair<string, object>("To", args[9]));
                        // Taken from the signed-in user rather than from args, and sent as UserID
                        // next to the UserName filter.
                        filterParameters.Add(new KeyValuePair<string, object>("UserID", Objects.User.CurrentUser.Id));
                        filterParameters.Add(new KeyValuePair<string, object>("IncludeArchived", args[10]));
                    }
                    else
                    {
                            // A count other than 11 throws. The 12-value layout used by the
                            // supplier report is rejected here.
                            throw new Exception("Wrong number of parameters for query!");
                    }
                break;
           }
           return filterParameters.ToArray();
        }

        /// <summary>
        /// Key names for these report queries. The strings are repeated as literals in
        /// ConvertIntoMethodParams, so changing a constant alone does not change what is sent.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USERNAME = "UserName";
            public const string FIRSTNAME = "FirstName";
            public const string LASTNAME = "LastName";
            public const string STATUS = "Status";
            public const string ROLE_ID = "RoleId";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string COMPANY_ID = "CompanyId";
            public const string PHONE = "Phone";
            public const string COMMENT = "Comment";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string FROM = "From";
            public const string TO = "To";
            public const string SUPPLIER_ID = "SupplierId";
            public const string USER_ID = "UserID";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }
    }
}
