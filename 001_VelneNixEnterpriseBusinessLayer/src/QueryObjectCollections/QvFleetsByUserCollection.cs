/*
 * Builds a per-user fleet search from seven arguments and sets the load method
 * "ByUserSearchParameters" for the PersistentEntityCollection base. Each argument is paired by
 * position with a SearchArgs key, with null replaced by DBNull.Value. A count other than seven
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvFleetsByUserCollection : PersistentEntityCollection<QvFleetsByUser>
    {
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string MAKER_NAME = "MakerName";
            public const string USER_NAME = "UserName";
            public const string IDENTIFIER = "Identifier";
            public const string LICENSE_NUMBER = "LicenseNumber";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        /// <summary>
        /// There is no department or location filter; includeArchived is last, at index 6.
        /// </summary>
        public QvFleetsByUserCollection(int userId, string productName, string makerName, string userName, string identifier, string licenseNumber, bool includeArchived) : base(ConvertIntoMethodParams(userId, productName, makerName, userName, identifier, licenseNumber, includeArchived))
        {
            // Set in the body, after the base constructor already holds the parameter array.
            LoadMethod = "ByUserSearchParameters";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            // Makes sure reading args[0] to args[6] can't go out of range.
            if (args.Count() != 7)
                throw (new Exception("Wrong number of parameters!"));

            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.MAKER_NAME, args[2] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[3] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[4] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.LICENSE_NUMBER, args[5] ?? DBNull.Value));
            // For example, includeArchived false gives ("IncludeArchived", false): a boxed bool is
            // never null, so ?? leaves it as it is.
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[6] ?? DBNull.Value));

            return _Params.ToArray();
        }
    }
}
