/*
 * Builds a fixed five-value parameter list for the ByMySearchParameters load routine and hands it
 * to the base collection. The single public constructor boxes its typed arguments in order and
 * passes them through ConvertIntoMethodParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvFleetsMyCollection : PersistentEntityCollection<QueryObjects.QvFleetsMy>
    {
        public QvFleetsMyCollection(int userId, string productName, string makerName, string identifier, bool includeArchived)
            : base(QvFleetsMyCollection.ConvertIntoMethodParams(new Object[] { userId, productName, makerName, identifier, includeArchived }))
        {
            base.LoadMethod = "ByMySearchParameters";
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string MAKER_NAME = "MakerName";
            public const string IDENTIFIER = "Identifier";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params Object[] args)
        {
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();

            // The constructor always passes UserId, ProductName, MakerName, Identifier,
            // IncludeArchived in that order. Null strings become DBNull.Value, while UserId and
            // IncludeArchived come from non-nullable parameters.
            if (args.Count() != 5) { throw new Exception("Wrong number of parameters!"); }
            listOfParams.Add(new KeyValuePair<String, Object>("UserId", args[0]));
            listOfParams.Add(new KeyValuePair<String, Object>("ProductName", args[1] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("MakerName", args[2] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("Identifier", args[3] ?? DBNull.Value));
            listOfParams.Add(new KeyValuePair<String, Object>("IncludeArchived", args[4] ?? DBNull.Value));

            return listOfParams.ToArray();
        }
    }
}
