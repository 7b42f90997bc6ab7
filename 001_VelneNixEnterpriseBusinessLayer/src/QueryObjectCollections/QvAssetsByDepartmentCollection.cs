/*
 * Builds an asset search filtered by user, product, department, delivery location, category and
 * attributes, and names the load method "ByDepartmentSearchParameters" for the
 * PersistentEntityCollection base. The constructor passes its eight arguments by position to
 * ConvertIntoMethodParams. That method pairs each value with a SearchArgs key by index and turns
 * null into DBNull.Value, so the argument order in the base call must match the index order there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvAssetsByDepartmentCollection : PersistentEntityCollection<QvAssetsByDepartment>
    {
        /// <summary>
        /// Key names that go with each value; the base gets the string value, not the constant's
        /// name.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string USER_NAME = "UserName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string CATEGORY_ID = "CategoryId";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        /// <summary>
        /// category is sent under the key "CategoryId". The int and bool arguments are boxed and
        /// can't be null, so only the strings can become DBNull.Value.
        /// </summary>
        public QvAssetsByDepartmentCollection(int userId, string productName, string userName, string departmentName, string deliveryLocationName, string category, string attributes, bool includeArchived) : base(ConvertIntoMethodParams(userId, productName, userName, departmentName, deliveryLocationName, category, attributes, includeArchived))
        {
            // Set in the body, so it is assigned only after the base constructor already has the
            // parameter array.
            LoadMethod = "ByDepartmentSearchParameters";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            if (args.Count() != 8)
                throw (new Exception("Wrong number of parameters!"));

            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            // For example, productName null and userName "x" give ("ProductName", DBNull.Value)
            // and ("UserName", "x").
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[2] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[3] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[4] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[5] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[6] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[7] ?? DBNull.Value));

            return _Params.ToArray();
        }
    }
}
