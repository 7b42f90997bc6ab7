/*
 * Wraps a single IdCollection string into the parameter list for the ByIdCollection load routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvPurchaseRequestOrderItemCollection : PersistentEntityCollection<QueryObjects.QvPurchaseRequestOrderItem>
    {
        public QvPurchaseRequestOrderItemCollection(string IdCollection) : base(QvPurchaseRequestOrderItemCollection.ConvertIntoMethodParams(new Object[] { IdCollection }))
        {
            this.LoadMethod = "ByIdCollection";
        }

        internal struct SearchArgs
        {
            public const string ID_COLLECTION = "IdCollection";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params Object[] args)
        {
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();

            // The constructor always passes exactly one value, so the throw is not reached through
            // it; the string is not replaced with DBNull.Value, so a null stays null.
            if (args.Count() == 1)
                listOfParams.Add(new KeyValuePair<String, Object>("IdCollection", args[0]));
            else
            {
                throw new Exception("Wrong number of parameters!");
            }
            return listOfParams.ToArray();
        }
    }
}
