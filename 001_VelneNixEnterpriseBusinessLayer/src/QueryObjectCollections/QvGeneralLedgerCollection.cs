/*
 * Builds general ledger query collections. A caller picks a Filter and passes positional
 * arguments. The static ConvertIntoMethodParams pairs each argument with a SearchArgs key and
 * hands the array to the PersistentEntityCollection base; the constructor then sets LoadMethod to
 * the filter's name. The conversion is evaluated as the base constructor argument, so a wrong
 * argument count throws before the base constructor runs. An argument's position alone decides
 * which key it is bound to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvGeneralLedgerCollection : PersistentEntityCollection<QvGeneralLedger>
    {
        /// <summary>
        /// Chooses both the load method name and how the positional arguments are mapped. All is 0
        /// and the rest follow in declaration order, 1 through 6.
        /// </summary>
        public enum Filter
        {
            All = 0,
            ByCompany,
            ByPurchaseOrder,
            BySearchParameters,
            ByAutocompleteTerm,
            AllValid,
            IntegrationNotExisting
        }

        #region Constructors

        /// <summary>
        /// Passes nothing to the base and does not assign LoadMethod.
        /// </summary>
        public QvGeneralLedgerCollection()
            : base()
        {
        }

        /// <summary>
        /// Each filter's name becomes LoadMethod after the base has received the converted
        /// parameters. A value outside the enum, such as a cast (Filter)99, falls to the default
        /// branch and gets "All".
        /// </summary>
        public QvGeneralLedgerCollection(QvGeneralLedgerCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.ByCompany:
                    LoadMethod = "ByCompany";
                    break;
                case Filter.ByPurchaseOrder:
                    LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByAutocompleteTerm:
                    LoadMethod = "ByAutocompleteTerm";
                    break;
                case Filter.IntegrationNotExisting:
                    LoadMethod = "IntegrationNotExisting";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived code pass already named parameters straight to the base, bypassing the
        /// filter mapping. LoadMethod is not assigned here.
        /// </summary>
        protected QvGeneralLedgerCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Forwards a method name and named parameters to the base without any filter conversion.
        /// </summary>
        protected QvGeneralLedgerCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region ConvertIntoMethodParams Method

        /// <summary>
        /// Returns null when no arguments are given. Otherwise it returns the pairs in argument
        /// order. For All, AllValid or an unknown filter given arguments, the result is an empty
        /// array rather than null. Example: ByPurchaseOrder with (42, "abc") gives [OrderId=42,
        /// SearchString="abc"].
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvGeneralLedgerCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> lst = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                case Filter.ByCompany:
                    // Each filter demands an exact count and throws a plain Exception otherwise.
                    // Values are not checked, and nulls are passed on unchanged, not turned into
                    // DBNull.
                    if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 2) { throw new Exception("Wrong number of parameters!"); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_ID, args[0]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    break;
                case Filter.BySearchParameters:
                    // Seven fixed positions: search string, include-archived flag, status, code,
                    // description, company id, imported status. Swapping two arguments of the same
                    // type binds them to the wrong keys without any error.
                    if (args.Count() != 7) { throw new Exception("Wrong number of parameters!"); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHAIVED, args[1]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[3]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[4]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[5]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[6]));
                    break;
                case Filter.ByAutocompleteTerm:
                    if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                case Filter.IntegrationNotExisting:
                    // Position 0 is the integration history id and position 1 the company code.
                    if (args.Count() != 2) { throw new Exception("Wrong number of parameters for query."); }
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    lst.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;
                default:
                    break;
            }
            
            return lst.ToArray();
        }

        #endregion

        /// <summary>
        /// These string values, not the constant names, are the keys the base receives. Editing a
        /// value changes the parameter name seen by the loader.
        /// </summary>
        internal struct SearchArgs
        {
            public const string IMPORTED_STATUS = "ImportedStatus";
            public const string COMPANY_ID = "CompanyId";
            public const string COMPANY_CODE = "CompanyCode";
            public const string ORDER_ID = "OrderId";
            public const string SEARCH_STRING = "SearchString";
            public const string CODE = "Code";
            public const string DESCRIPTION = "Description";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHAIVED = "IncludeArchived";
            public const string TERM = "Term";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
        }
    }
}
