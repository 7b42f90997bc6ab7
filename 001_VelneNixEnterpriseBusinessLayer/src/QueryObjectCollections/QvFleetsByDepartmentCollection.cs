/*
 * Builds a fleet search with department, delivery location, maker, identifier and license number
 * filters, and sets the load method "ByDepartmentSearchParameters" for the
 * PersistentEntityCollection base. ConvertIntoMethodParams gets the values in constructor order
 * and requires exactly nine. It puts DBNull.Value in place of null, so empty filters reach the
 * base as database nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvFleetsByDepartmentCollection : PersistentEntityCollection<QvFleetsByDepartment>
    {
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string MAKER_NAME = "MakerName";
            public const string USER_NAME = "UserName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string IDENTIFIER = "Identifier";
            public const string LICENSE_NUMBER = "LicenseNumber";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        /// <summary>
        /// The order of the arguments in the base call decides which key each value is stored
        /// under.
        /// </summary>
        public QvFleetsByDepartmentCollection(int userId, string productName, string makerName, string userName, string departmentName, string deliveryLocationName, string identifier, string licenseNumber, bool includeArchived) : base(ConvertIntoMethodParams(userId, productName, makerName, userName, departmentName, deliveryLocationName, identifier, licenseNumber, includeArchived))
        {
            LoadMethod = "ByDepartmentSearchParameters";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            // Any count other than nine throws before an index is read. To add a constructor
            // parameter, change this number, a SearchArgs key and an Add line together.
            if (args.Count() != 9)
                throw (new Exception("Wrong number of parameters!"));

            // userId is an int and goes in as given. The other eight use ??, which matters only
            // for the strings, since the boxed bool is never null.
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_NAME, args[2] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[3] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[5] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[6] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.LICENSE_NUMBER, args[7] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[8] ?? DBNull.Value));

            return _Params.ToArray();
        }
    }
}
