/*
 * A collection of query rows for invoice items not yet posted, loaded by company code. The filter
 * constructor first converts its arguments into named parameters, then picks the load method for
 * the chosen filter. ByCompanyCode is the only filter defined. The user id parameter is read from
 * the current user while the collection is being constructed, not taken from the caller.
 */
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace VelneNix.Integration.QBD.BusinessLayer.QueryObjectsCollections
{
    public class QvNotPostedInvoiceItemCollection: VelneNix.Shared.BusinessLayer.Entities.Base.PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.QueryObjects.QvNotPostedInvoiceItem>
    {
        #region " Constructors "

        public QvNotPostedInvoiceItemCollection():base()
        {
        }


        /// <summary>
        /// The base gets the parameters before the switch sets LoadMethod; a filter with no case
        /// leaves LoadMethod as the base left it.
        /// </summary>
        public QvNotPostedInvoiceItemCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.ByCompanyCode:
                    LoadMethod = "ByCompanyCode";
                    break;                
                default:
                    break;
            }
        }


        protected QvNotPostedInvoiceItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        protected QvNotPostedInvoiceItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        { }

        #endregion

        #region " Search "


        public enum Filter
        {
            ByCompanyCode
        }

        #endregion

        #region " Search Args "

        public struct SearchArgs
        {
            public const String USER_ID = "UserId";
            public const String COMPANY_CODE = "CompanyCode";
        }

        #endregion

        #region " Private "

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments, null is returned for any filter, and the base gets no parameters.
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> searchParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.ByCompanyCode:
                    // Exactly one argument, the company code, is accepted; zero is caught above,
                    // and two or more throw here.
                    if (args.Count() != 1)
                        throw new Exception("Not enough parameters for query!");
                    // A current user must exist when the collection is constructed.
                    searchParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, VelneNix.Shared.BusinessLayer.StaticProxy.UserManager.CurrentUser.Id));
                    searchParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[0]));
                    break;                
                default:
                    break;
            }

            // A filter with no case reaches this point and returns an empty array rather than
            // null.
            return searchParams.ToArray();
        }
        #endregion
    }
}
