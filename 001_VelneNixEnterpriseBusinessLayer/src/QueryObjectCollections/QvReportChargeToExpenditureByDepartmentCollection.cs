/*
 * Builds the search arguments for a charge-to expenditure by department report. It takes nine
 * caller values and adds the current UTC time, the default time zone's hour offset and the current
 * user's id. The params constructor routes the nine values through ConvertIntoMethodParams, which
 * returns twelve named pairs. The parameterless constructor gives the base a null array, since
 * ConvertIntoMethodParams returns null for no values. Unlike the purchase collections, null values
 * are passed as null, not DBNull.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static VelneNix.Enterprise.BusinessLayer.Objects.User;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvReportChargeToExpenditureByDepartmentCollection : PersistentEntityCollection<QvReportChargeToExpenditureByDepartment>
    {
        /// <summary>
        /// With no arguments ConvertIntoMethodParams returns null, so the base receives a null
        /// parameter array while LoadMethod is still set.
        /// </summary>
        public QvReportChargeToExpenditureByDepartmentCollection() : base(ConvertIntoMethodParams())
        {
            LoadMethod = "BySearchParameters";
        }

        protected QvReportChargeToExpenditureByDepartmentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        protected QvReportChargeToExpenditureByDepartmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Takes exactly nine values in the order Name, Status, From, To, CompanyId, Description,
        /// IncludeArchived, DepartmentId, DeliveryLocationID. Any other non-zero count throws.
        /// </summary>
        public QvReportChargeToExpenditureByDepartmentCollection(params object[] args) : base(ConvertIntoMethodParams(args))
        {
            LoadMethod = "BySearchParameters";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;
            var list = new List<KeyValuePair<string, object>>();

            if (args.Count() == 9)
            {
                list.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[1]));
                // The clock is read once, so Now and Offset describe the same instant.
                var utcNow = DateTime.UtcNow;
                var date = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                list.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                // Subtracting UTC from zone-local time gives the zone's offset, and .Hours keeps
                // only the whole-hour part. For example, UTC-05:00 gives -5, while UTC+05:30 gives
                // 5 and drops the 30 minutes.
                list.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (date - utcNow).Hours));
                list.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[2]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[3]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[4]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[5]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[6]));
                // The user id is taken from CurrentUser when the collection is built, not from the
                // caller's values.
                list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, CurrentUser.Id));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[7]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION, args[8]));
            }
            else
            {
                throw new Exception("Wrong number of parameters for query!");
            }
            return list.ToArray();
        }

        /// <summary>
        /// Single filter name, BySearchParameters, the same text assigned to LoadMethod in both
        /// public constructors.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// Key names for the twelve values. NOW, OFFSET and USER_ID are filled by the code rather
        /// than by the caller.
        /// </summary>
        internal struct SearchArgs
        {
            public const string NAME = "Name";
            public const string STATUS = "Status";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string COMPANY_ID = "CompanyId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string FROM = "From";
            public const string TO = "To";
            public const string DESCRIPTION = "Description";
            public const string USER_ID = "UserID";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string DELIVERY_LOCATION = "DeliveryLocationID";
        }
    }
}
