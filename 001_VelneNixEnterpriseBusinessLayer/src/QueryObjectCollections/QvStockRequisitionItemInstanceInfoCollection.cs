/*
 * Builds a collection of QvStockRequisitionItemInstanceInfo query rows for one stock requisition.
 * The single positional argument becomes a StockRequisitionId pair for the base constructor.
 * LoadMethod is ByStockRequisition whichever Filter value is given, because the default branch
 * picks the same name.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvStockRequisitionItemInstanceInfoCollection : PersistentEntityCollection<QvStockRequisitionItemInstanceInfo>
    {
        public QvStockRequisitionItemInstanceInfoCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.ByStockRequisition:
                    LoadMethod = "ByStockRequisition";
                    break;
                   

                default:
                    LoadMethod = "ByStockRequisition";
                    break;
            }
        }

        /// <summary>
        /// With no arguments the base receives null. Any count other than one throws before the
        /// base constructor runs, and the value is passed on unchanged, e.g. 31 becomes
        /// StockRequisitionId=31.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.ByStockRequisition:
                    {
                        if (args.Count() != 1) throw new System.Exception("Wrong number of parameters for query.");
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                        break;
                    }                
            }

            return methodParams.ToArray();
        }

        public enum Filter
        {
            ByStockRequisition
        }

        internal struct SearchArgs
        {
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
        }
    }
}
