/*
 * Builds the named parameter list for an asset search and picks which load routine the base
 * PersistentEntityCollection runs. Each public constructor passes its arguments to a static
 * ConvertIntoMethodParams overload. That overload checks the count, pairs each position with a
 * fixed key and returns the array given to the base constructor, and the constructor body then
 * sets LoadMethod. The full search takes fourteen values, while the firearm and badge searches
 * share a six-value layout built around SearchString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
    public class QvAssetsCollection : PersistentEntityCollection<QueryObjects.QvAssets> {

        /// <summary>
        /// Passes an empty parameter array to the base and still selects the full search routine;
        /// this constructor supplies no search values.
        /// </summary>
        public QvAssetsCollection() : base(new KeyValuePair<string, Object>[] { }) {
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// The fourteen typed arguments are boxed in exactly the order BySearchParameters reads
        /// them, so reordering this array shifts every key; the single object[] binds to the
        /// filter-less ConvertIntoMethodParams overload.
        /// </summary>
        public QvAssetsCollection(int userId, string productName, string userName, string departmentName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string information, string category, string attributes, bool includeArchived)
            : base(QvAssetsCollection.ConvertIntoMethodParams(new Object[] { userId, productName, userName, departmentName, deliveryLocationName, identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, information, category, attributes, includeArchived })) {
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// args must fit the chosen filter's layout, fourteen values for BySearchParameters and six
        /// for the firearm and badge searches. The conversion runs as the base-constructor
        /// argument, so a wrong count throws before LoadMethod is set. A Filter value outside the
        /// named members falls back to the full routine here but gets an empty parameter array.
        /// </summary>
        public QvAssetsCollection(QvAssetsCollection.Filter filter, params Object[] args) : base(QvAssetsCollection.ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case QvAssetsCollection.Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case QvAssetsCollection.Filter.BySearchParametersFirearms:
                    this.LoadMethod = "BySearchParametersFirearms";
                    break;
                case QvAssetsCollection.Filter.BySearchParametersBadges:
                    this.LoadMethod = "BySearchParametersBadges";
                    break;
                default:
                    this.LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// Protected pass-throughs let a derived class hand over ready-made key/value pairs,
        /// optionally with a method name, without the count checks below.
        /// </summary>
        protected QvAssetsCollection(params KeyValuePair<String, Object>[] methodParams) : base(methodParams) { }

        protected QvAssetsCollection(string methodName, params KeyValuePair<String, Object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// The conversion methods write these same strings as literals rather than using the
        /// constants, so the two must be kept equal by hand.
        /// </summary>
        internal struct SearchArgs {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string USER_NAME = "UserName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string LOCATION_NAME = "LocationName";
            public const string IDENTIFIER = "Identifier";
            public const string EXPIRATION_DATE_FROM = "ExpirationDateFrom";
            public const string EXPIRATION_DATE_TO = "ExpirationDateTo";
            public const string SERVICE_DATE_FROM = "ServiceDateFrom";
            public const string SERVICE_DATE_TO = "ServiceDateTo";
            public const string INFORMATION = "Information";
            public const string CATEGORY_ID = "CategoryId";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string SEARCH_STRING = "SearchString";
        }

        /// <summary>
        /// Fixes both the argument layout and the LoadMethod name; the firearm and badge members
        /// share one layout and differ only in routine name.
        /// </summary>
        public enum Filter {
            BySearchParameters,
            BySearchParametersFirearms,
            BySearchParametersBadges,
        }

        /// <summary>
        /// Used by the typed constructor: an empty array yields null, otherwise the values go to
        /// the fourteen-value mapping.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params Object[] args) {
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();
            return QvAssetsCollection.BySearchParameters(args, listOfParams);
        }

        /// <summary>
        /// An empty args array yields null for every filter, before any count check.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvAssetsCollection.Filter filter, params Object[] args) {
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();
            switch (filter) {
                case QvAssetsCollection.Filter.BySearchParameters:
                    return QvAssetsCollection.BySearchParameters(args, listOfParams);
                case QvAssetsCollection.Filter.BySearchParametersFirearms:
                    return QvAssetsCollection.BySearchParametersLight(args, listOfParams);
                case QvAssetsCollection.Filter.BySearchParametersBadges:
                    return QvAssetsCollection.BySearchParametersLight(args, listOfParams);
            }
            // Reached only for a Filter value outside the named members; nothing was added, so the
            // array is empty.
            return listOfParams.ToArray();
        }

        /// <summary>
        /// Positions map to keys in a fixed order, so for example args[4] becomes LocationName and
        /// args[11] becomes CategoryId. Every value except UserId is replaced with DBNull.Value
        /// when null, so a database null is sent instead of a CLR null.
        /// </summary>
        private static KeyValuePair<string, object>[] BySearchParameters(object[] args, List<KeyValuePair<string, object>> listOfParams) {
            if (args.Count() != 14) { throw new Exception("Wrong number of parameters!"); }
            listOfParams.Add(new KeyValuePair<String, Object>("UserId", args[0]));
            listOfParams.Add(new KeyValuePair<String, Object>("ProductName", args[1] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("UserName", args[2] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("DepartmentName", args[3] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("LocationName", args[4] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("Identifier", args[5] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("ExpirationDateFrom", args[6] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("ExpirationDateTo", args[7] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("ServiceDateFrom", args[8] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("ServiceDateTo", args[9] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("Information", args[10] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("CategoryId", args[11] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("Attributes", args[12] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("IncludeArchived", args[13] ?? DBNull.Value));
            return listOfParams.ToArray();
        }

        /// <summary>
        /// Six-value layout in the order UserId, SearchString, UserName, DepartmentName,
        /// Attributes, IncludeArchived; as above, only UserId skips the DBNull.Value substitution.
        /// </summary>
        private static KeyValuePair<string, object>[] BySearchParametersLight(object[] args, List<KeyValuePair<string, object>> listOfParams) {
            if (args.Count() != 6) { throw new Exception("Wrong number of parameters!"); }
            listOfParams.Add(new KeyValuePair<String, Object>("UserId", args[0]));
            listOfParams.Add(new KeyValuePair<String, Object>("SearchString", args[1] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("UserName", args[2] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("DepartmentName", args[3] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("Attributes", args[4] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("IncludeArchived", args[5] ?? DBNull.Value));
            return listOfParams.ToArray();
        }
    }
}
