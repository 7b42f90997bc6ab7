/*
 * Builds a per-user asset search with twelve filters, including optional expiration and service
 * date ranges, and names the load method "ByUserSearchParameters" for the
 * PersistentEntityCollection base. The constructor passes its arguments by position to
 * ConvertIntoMethodParams. That method checks there are exactly twelve, pairs each with a
 * SearchArgs key by index and replaces null with DBNull.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvAssetsByUserCollection : PersistentEntityCollection<QvAssetsByUser>
    {
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string USER_NAME = "UserName";
            public const string LOCATION_NAME = "LocationName";
            public const string IDENTIFIER = "Identifier";
            public const string EXPIRATION_DATE_FROM = "ExpirationDateFrom";
            public const string EXPIRATION_DATE_TO = "ExpirationDateTo";
            public const string SERVICE_DATE_FROM = "ServiceDateFrom";
            public const string SERVICE_DATE_TO = "ServiceDateTo";
            public const string CATEGORY_ID = "CategoryId";
            public const string ATTRIBUTES = "Attributes";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        /// <summary>
        /// deliveryLocationName is sent under "LocationName" and category under "CategoryId". A
        /// DateTime? with no value boxes to null, so an unset date bound reaches the base as
        /// DBNull.Value; a set one is boxed as a DateTime.
        /// </summary>
        public QvAssetsByUserCollection(int userId, string productName, string userName, string deliveryLocationName, string identifier, DateTime? expirationDateFrom, DateTime? expirationDateTo, DateTime? serviceDateFrom, DateTime? serviceDateTo, string category, string attributes, bool includeArchived) : base(ConvertIntoMethodParams(userId, productName, userName, deliveryLocationName, identifier, expirationDateFrom, expirationDateTo, serviceDateFrom, serviceDateTo, category, attributes, includeArchived))
        {
            LoadMethod = "ByUserSearchParameters";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            // The index reads below assume positions 0 to 11 exist; any other length throws a
            // plain Exception.
            if (args.Count() != 12)
                throw (new Exception("Wrong number of parameters!"));

            // userId is a boxed int and is passed without null replacement.
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[2] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_NAME, args[3] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[4] ?? DBNull.Value));
            // Date bounds come in from/to pairs: indexes 5 and 6 for expiration, 7 and 8 for
            // service. If two arguments are swapped in the constructor's base call, the values
            // move to the wrong key with no error.
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_FROM, args[5] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_TO, args[6] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_FROM, args[7] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_TO, args[8] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[9] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[10] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[11] ?? DBNull.Value));

            return _Params.ToArray();
        }
    }
}
