/*
 * Builds a collection of QvFleetNonDASReport records from eight positional search arguments.
 * ConvertIntoMethodParams pairs these with SearchArgs keys in the base initializer, before the
 * constructor body sets LoadMethod. Unlike the Epact report collections, the user id comes from
 * the caller as the last argument.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvFleetNonDASReportCollection : PersistentEntityCollection<QvFleetNonDASReport>
    {
        public enum Filter
        {
            BySearchParameters
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string IS_HYBRID = "IsHybrid";
            public const string IS_LIGHT_DUTY = "IsLightDuty";
            public const string UTILIZATION_FROM = "UtilizationFrom";
            public const string UTILIZATION_TO = "UtilizationTo";
            /// <summary>
            /// The keys sent for the mileage bounds are AvgMileageFrom and AvgMileageTo, and the
            /// key for AGENCY is AgencyName, not the constant names.
            /// </summary>
            public const string MILEAGE_FROM = "AvgMileageFrom";
            public const string MILEAGE_TO = "AvgMileageTo";
            public const string AGENCY = "AgencyName";
        }

        public QvFleetNonDASReportCollection() : base(Array.Empty<KeyValuePair<string, object>>()) { }

        public QvFleetNonDASReportCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                // Only a Filter value cast from an out-of-range integer reaches this branch and
                // loads as All.
                default: LoadMethod = "All"; break;
            }
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null before the eight-count check.
            if (args.Count() == 0) return null;

            var result = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Arguments are taken in this order: IsHybrid, IsLightDuty, UtilizationFrom,
                    // UtilizationTo, AvgMileageFrom, AvgMileageTo, AgencyName and UserId. For
                    // example, (true, false, 10, 90, 0, 20000, "Parks", 42) sends IsHybrid=true
                    // first and UserId=42 last.
                    if (args.Count() != 8)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    result.Add(new KeyValuePair<string, object>(SearchArgs.IS_HYBRID, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.IS_LIGHT_DUTY, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.UTILIZATION_FROM, args[2]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.UTILIZATION_TO, args[3]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.MILEAGE_FROM, args[4]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.MILEAGE_TO, args[5]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.AGENCY, args[6]));
                    // UserId is taken from the eighth argument, so callers must place it last; it
                    // is not read from the current user here.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[7]));
                    break;
            }

            return result.ToArray();
        }
    }
}
