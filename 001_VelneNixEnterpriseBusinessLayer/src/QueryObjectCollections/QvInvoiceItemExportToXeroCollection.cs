/*
 * Builds the parameters for the invoice item export query for one Id and selects the
 * BySearchParameters load routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvInvoiceItemExportToXeroCollection : PersistentEntityCollection<QueryObjects.QvInvoiceItemExportToXero>
    {
        public QvInvoiceItemExportToXeroCollection(int Id) : base(QvInvoiceItemExportToXeroCollection.ConvertIntoMethodParams(new Object[] { Id }))
        {
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Protected pass-throughs let a derived class supply its own key/value pairs, bypassing
        /// ConvertIntoMethodParams.
        /// </summary>
        protected QvInvoiceItemExportToXeroCollection(params KeyValuePair<String, Object>[] methodParams) : base(methodParams) { }

        protected QvInvoiceItemExportToXeroCollection(string methodName, params KeyValuePair<String, Object>[] methodParams) : base(methodName, methodParams) { }

        internal struct SearchArgs
        {
            public const string ID = "Id";
            public const string NUMBER_OF_DECIMALS = "NumberOfDecimals";
        }
        public enum Filter
        {
            ByInvoiceId
        }


        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params Object[] args)
        {
            if (args.Count() == 0) return null;

            var listOfParams = new List<KeyValuePair<string, Object>>();

            if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

            listOfParams.Add(new KeyValuePair<String, Object>("Id", args[0]));
            // The decimal-place count is read from StaticProxy each time a collection is
            // constructed and sent alongside the Id. The query therefore gets whatever setting is
            // current at that moment.
            listOfParams.Add(new KeyValuePair<String, Object>("NumberOfDecimals", StaticProxy.DecimalPlaces));

            return listOfParams.ToArray();
        }
    }
}
