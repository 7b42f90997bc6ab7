/*
 * Builds an asset search keyed by userId with product, category, attribute and identifier filters,
 * and sets the load method "ByMySearchParameters" for the PersistentEntityCollection base.
 * ConvertIntoMethodParams checks for exactly six values, pairs each with a SearchArgs key by
 * position and sends null strings as DBNull.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvAssetsMyCollection : PersistentEntityCollection<QvAssetsMy>
    {
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string CATEGORY_ID = "CategoryId";
            public const string ATTRIBUTES = "Attributes";
            public const string IDENTIFIER = "Identifier";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        /// <summary>
        /// The index reads expect this order: category, then attributes, then identifier. category
        /// goes out under "CategoryId".
        /// </summary>
        public QvAssetsMyCollection(int userId, string productName, string category, string attributes, string identifier, bool includeArchived) : base(ConvertIntoMethodParams(userId, productName, category, attributes, identifier, includeArchived))
        {
            LoadMethod = "ByMySearchParameters";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            // Any other count throws before an index is read.
            if (args.Count() != 6)
                throw (new Exception("Wrong number of parameters!"));

            _Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[2] ?? DBNull.Value));
            // For example, attributes null with identifier "A1" gives ("Attributes", DBNull.Value)
            // and then ("Identifier", "A1").
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[3] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[4] ?? DBNull.Value));
            _Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5] ?? DBNull.Value));

            return _Params.ToArray();
        }
    }
}
