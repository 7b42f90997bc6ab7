/*
 * Builds a collection of QvFleetEpactAcquiredReport records for one search filter. It maps
 * DateFrom, DateTo and MSACounty arguments to named pairs and adds the current user's id itself.
 * The pairs reach the base before the constructor body sets LoadMethod.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvFleetEpactAcquiredReportCollection : PersistentEntityCollection<QvFleetEpactAcquiredReport>
    {
        public enum Filter
        {
            BySearchParameters
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
            public const string MSA_COUNTY = "MSACounty";
        }

        public QvFleetEpactAcquiredReportCollection() : base(Array.Empty<KeyValuePair<string, object>>()) { }

        public QvFleetEpactAcquiredReportCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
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
            // With no arguments the result is null, and User.CurrentUser is never read.
            if (args.Count() == 0) return null;

            var result = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // The caller supplies three arguments, but four pairs result because UserId is
                    // added first.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // UserId comes from User.CurrentUser.Id at construction time, not from the
                    // caller, so the collection is tied to whichever user is current when it is
                    // built.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.MSA_COUNTY, args[2]));
                    break;
            }

            return result.ToArray();
        }
    }
}
