/*
 * Loads invoice rows for a company code and the current user, and posts or unposts a set of
 * invoices. The filter constructor turns its single argument into a CompanyCode pair, adds the
 * user id from StaticProxy.UserManager and sets LoadMethod to "ByCompanyCode". Post works inside a
 * transaction context. It builds a localized comment naming the current user, adds it for the
 * given invoices, then posts or unposts them, and commits only when posting reports success.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using NodaTime;
using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectsCollections
{
    public class QvNotPostedInvoiceCollection : PersistentEntityCollection<QvNotPostedInvoice>
    {
        #region Inner Classes
        public enum Filter
        {
            ByCompanyCode
        }

        public struct SearchArgs
        {
            // User ID
            public const string USER_ID = "UserId";
           
            //Company Id
            public const string COMPANY_CODE = "CompanyCode";
        }

        /// <summary>
        /// Chooses the direction of Post and which localized comment text is written.
        /// </summary>
        public enum PostAction
        {
            Post,
            Unpost
        }
        #endregion

        #region Constructors

        public QvNotPostedInvoiceCollection() :
           base()
        {
        }

        /// <summary>
        /// With no arguments ConvertIntoMethodParams returns null, but LoadMethod is still set for
        /// ByCompanyCode.
        /// </summary>
        public QvNotPostedInvoiceCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {

            switch (filter)
            {
                case Filter.ByCompanyCode:
                    base.LoadMethod = "ByCompanyCode";
                    break;
            }
        }

        protected QvNotPostedInvoiceCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected QvNotPostedInvoiceCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Empty args return null. ByCompanyCode needs exactly one value, and any other count
        /// throws. The user id comes from StaticProxy.UserManager, not from args.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> results = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.ByCompanyCode:
                    if (args.Count() != 1)
                        throw new Exception("Not enough parameters for query!");

                    results.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, StaticProxy.UserManager.CurrentUser.Id));
                    results.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[0]));

                    break;
            }
            return results.ToArray();
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Returns true only when PostInvoices succeeds and the commit runs. A false result or any
        /// exception rolls back and returns false, and exceptions are logged rather than rethrown.
        /// </summary>
        public bool Post(List<Guid> ids, Guid companyGuid, PostAction action, bool isAPI)
        {           
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    string comment = null;
                    // Four resource keys cover Post or Unpost, each with and without API, and each
                    // is formatted with the current user's full name. If the current user cannot
                    // be cast to User, the cast throws inside the try and ends in the catch.
                    if (action == PostAction.Post)
                        comment = isAPI ? string.Format(StaticProxy.Local.GetString("Invoice", "Comment_PostedViaAPI_Message"),
                            ((User)User.CurrentUser).FullName) : string.Format(
                           StaticProxy.Local.GetString("Invoice", "Comment_Posted_Message"), ((User)User.CurrentUser).FullName);
                    else
                        comment = isAPI ? string.Format(StaticProxy.Local.GetString("Invoice", "Comment_UnPostedViaAPI_Message"),
                            ((User)User.CurrentUser).FullName) : string.Format(
                           StaticProxy.Local.GetString("Invoice", "Comment_UnPosted_Message"), ((User)User.CurrentUser).FullName);

                    // Comments are added before the posting call; a failed post afterwards rolls
                    // the transaction back.
                    this.AddPostedComments(ids, companyGuid, comment, action);
                    bool result = this.PostInvoices(ids, companyGuid, action);

                    if (result)
                    {
                        dbContext.Transaction.Commit();
                    }
                    else
                    {
                        // Rolls back and reports false when PostInvoices returns false, without
                        // raising an exception.
                        dbContext.Transaction.Rollback();
                        return false;
                    }

                    return true;
                }
                catch (Exception e)
                {
                    StaticProxy.Logger.Log(e);
                    dbContext.Transaction.Rollback();
                    return false;
                }
            }
        }


        #endregion
    }
}
