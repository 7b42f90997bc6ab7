/*
 * Builds a collection of QvTransactionLogErrors query rows for one object, identified by an object
 * value and its id. The filter constructor converts the two positional arguments into Object and
 * ObjectId pairs for the base constructor and sets LoadMethod to BySearchParameters. The
 * parameterless constructor sets no LoadMethod. The protected constructors forward parameters or a
 * method name to the base unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvTransactionLogErrorsCollection : PersistentEntityCollection<QvTransactionLogErrors>
    {
        public QvTransactionLogErrorsCollection() : base()
        {
        }

        public QvTransactionLogErrorsCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // Both branches pick BySearchParameters, so the filter only matters to parameter
            // conversion.
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                default:
                    LoadMethod = "BySearchParameters";
                    break;
            }
        }

        protected QvTransactionLogErrorsCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        protected QvTransactionLogErrorsCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// No args gives null; otherwise exactly two are required, or it throws. For example,
        /// ("Invoice", 15) gives Object="Invoice", ObjectId=15.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.BySearchParameters:
                    {
                        if (args.Count() != 2) throw new System.Exception("Wrong number of parameters!");
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[1]));
                        break;
                    }

            }

            return methodParams.ToArray();
        }

        public enum Filter
        {
            BySearchParameters
        }

        internal struct SearchArgs
        {
            public const string OBJECT = "Object";
            public const string OBJECT_ID = "ObjectId";
        }
    }
}
