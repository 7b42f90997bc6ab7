/*
 * Builds fleet queries in one of two modes chosen by the Filter enum: a twelve-argument search or
 * a lookup by fleet item. Both constructors first run ConvertIntoMethodParams, which picks the key
 * set and the expected argument count from the filter. They then set LoadMethod to the matching
 * name for the PersistentEntityCollection base. The typed constructor is a shortcut for the search
 * mode and fixes the argument order. Null values are sent as DBNull.Value, except the user id,
 * which is passed as given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvFleetsCollection : PersistentEntityCollection<QvFleets>
    {
        /// <summary>
        /// The mode and raw arguments the generic constructor received.
        /// </summary>
        private Filter filter;
        private object[] args;
        public enum Filter
        {
            BySearchParameters,
            ByFleetItemId
        }
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string MAKER_NAME = "MakerName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string USER_NAME = "UserName";
            public const string LOCATION_NAME = "LocationName";
            public const string LOCATION_INDEX = "LocationIndex";
            public const string IDENTIFIER = "Identifier";
            public const string LICENSE_NUMBER = "LicenseNumber";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string FLEET_ITEM_ID = "FleetItemId";
        }

        /// <summary>
        /// The args array is passed straight on as the params array. With no args,
        /// ConvertIntoMethodParams returns null and no count check runs. A Filter value outside the
        /// two cases leaves LoadMethod unassigned here.
        /// </summary>
        public QvFleetsCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            this.filter = filter;
            this.args = args;
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByFleetItemId:
                    LoadMethod = "ByFleetItemId";
                    break;
            }
        }
        /// <summary>
        /// The argument order differs from the SearchArgs declaration: includeArchived comes before
        /// attributes, at indexes 10 and 11. attributes is a DataTable, passed through as an object
        /// value.
        /// </summary>
        public QvFleetsCollection(int userId, string productName, string supplierName, string makerName, string departmentName,
            string userName, string deliveryLocationName, string deliveryLocationIndex, string identifier, string licenseNumber, bool includeArchived, DataTable attributes) :
           base(ConvertIntoMethodParams(Filter.BySearchParameters, userId, productName, supplierName, makerName, departmentName, userName, deliveryLocationName, deliveryLocationIndex, identifier, licenseNumber, includeArchived, attributes))
        {
            filter = Filter.BySearchParameters;
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Returns null for an empty argument list and an empty array for a filter not listed
        /// below. Otherwise it returns one pair per expected argument; a wrong count throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.BySearchParameters:
                    if (args.Count() != 12)
                        throw (new Exception("Wrong number of parameters!"));

                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[2] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_NAME, args[3] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[5] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_NAME, args[6] ?? DBNull.Value));
                    // deliveryLocationName and deliveryLocationIndex from the typed constructor go
                    // out as "LocationName" and "LocationIndex".
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_INDEX, args[7] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[8] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.LICENSE_NUMBER, args[9] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[10] ?? DBNull.Value));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[11] ?? DBNull.Value));
                    break;
                // The fleet item lookup takes exactly (userId, fleetItemId). For example, args (5,
                // null) give ("UserId", 5) and ("FleetItemId", DBNull.Value).
                case Filter.ByFleetItemId:
                    if (args.Count() != 2)
                        throw (new Exception("Wrong number of parameters!"));

                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    _Params.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ITEM_ID, args[1] ?? DBNull.Value));
                    break;
            }

            return _Params.ToArray();
        }
    }
}
