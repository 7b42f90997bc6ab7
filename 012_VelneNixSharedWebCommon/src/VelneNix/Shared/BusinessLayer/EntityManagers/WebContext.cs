/*
 * Keeps per-request state for the business layer on the current System.Web request: a database
 * access context held in HttpContext.Items, and the signed-in user. Every member first checks for
 * a current request. Outside a request the getters return null, the setters do nothing and the
 * update methods return false. The plain and dynamic context methods all read and write one Items
 * key, so both getters cast whatever object was stored there last. The user comes from the
 * identity first, then from the session, and otherwise a fallback ShUser is loaded.
 */
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using System;
using System.Security.Principal;
using System.Web;

namespace VelneNix.Shared.BusinessLayer.EntityManagers
{
    public class WebContext : IContext
    {
        #region Private Static Fields

        /// <summary>
        /// This single Items key is shared by the plain and dynamic database contexts. Items lives
        /// for one request only, so a stored context never carries over to the next request.
        /// </summary>
        private const string CURRENT_USER_HTTP_TRANSACTION_CONTEXT = "CurrentUserTransactionContext";

        /// <summary>
        /// The request is System.Web's: this namespace also holds the ASP.NET Core HttpContext
        /// accessor, which the name would otherwise find first.
        /// </summary>
        private static class HttpContext
        {
            public static System.Web.HttpContext Current => System.Web.HttpContext.Current;
        }

        #endregion Private Static Fields

        #region Public Methods

        public DatabaseAccessContext GetDatabaseContext()
        {
            if (HttpContext.Current != null && HttpContext.Current.Items.Contains(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
                return (DatabaseAccessContext)HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT];

            return null;
        }

        /// <summary>
        /// Removing the key makes both GetDatabaseContext and GetDynamicDatabaseContext return null
        /// for the rest of the request.
        /// </summary>
        public void RemoveDatabaseContext()
        {
            if (HttpContext.Current != null)
                if (HttpContext.Current.Items.Contains(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
                    HttpContext.Current.Items.Remove(CURRENT_USER_HTTP_TRANSACTION_CONTEXT);
        }

        public void SetDatabaseContext(DatabaseAccessContext value)
        {
            if (HttpContext.Current != null)
                HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;
        }

        /// <summary>
        /// Stores the value as SetDatabaseContext does, but the result reports whether a request
        /// was there to hold it; false means nothing was stored.
        /// </summary>
        public bool UpdateDatabaseContext(DatabaseAccessContext value)
        {
            if (HttpContext.Current != null)
            {
                if (!HttpContext.Current.Items.Contains(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
                    HttpContext.Current.Items.Add(CURRENT_USER_HTTP_TRANSACTION_CONTEXT, value);
                else
                    HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;

                return true;
            }

            return false;
        }

        public DynamicDatabaseAccessContext GetDynamicDatabaseContext()
        {
            if (HttpContext.Current != null && HttpContext.Current.Items.Contains(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
                return (DynamicDatabaseAccessContext)HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT];

            return null;
        }

        public void SetDynamicDatabaseContext(DynamicDatabaseAccessContext value)
        {
            if (HttpContext.Current != null)
                HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;
        }

        public bool UpdateDynamicDatabaseContext(DynamicDatabaseAccessContext value)
        {
            if (HttpContext.Current != null)
            {
                if (!HttpContext.Current.Items.Contains(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
                    HttpContext.Current.Items.Add(CURRENT_USER_HTTP_TRANSACTION_CONTEXT, value);
                else
                    HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;

                return true;
            }

            return false;
        }

        public IUser GetCurrentUser()
        {
            if (HttpContext.Current != null)
            {
                // The first choice is an identity that itself carries the user object.
                if (HttpContext.Current.User != null && HttpContext.Current.User.Identity is IHaveUser)
                    return ((IHaveUser)HttpContext.Current.User.Identity).User;
                else
                {
                    // The second choice is a principal kept in session state under the identity's
                    // name. This needs both a session and a non-empty name.
                    if (HttpContext.Current.Session != null && HttpContext.Current.User != null)
                    {
                        if(!String.IsNullOrEmpty(HttpContext.Current.User.Identity.Name))
                        {
                            IPrincipal ipl =  HttpContext.Current.Session[HttpContext.Current.User.Identity.Name] as IPrincipal;
                            if(ipl != null)
                                return ((IHaveUser)ipl.Identity).User;
                        }
                    }

                    // This is the last choice, reached when neither source gives a user. A ShUser
                    // built with -1 is loaded with its linked data on every such call and is not
                    // cached.
                    ShUser user = new ShUser(-1);

                    ((PersistentEntity)user).Load();
                    ((PersistentEntity)user).LoadLinkedData();

                    return user;
                }
            }

            // With no current request there is no user at all.
            return null;
        }

        #endregion Public Methods
    }
}
