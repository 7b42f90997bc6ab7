/*
 * Authorizes Web API requests by taking the token from the Authorization header parameter and
 * handing it, with a prebuilt user, to SitePrincipal.DecryptAndValidateInternalApplication. The
 * returned principal is installed on the thread and the HTTP context. The scheme is not checked. A
 * missing token or any exception from validation sets a 401 response, with the exception message
 * as the reason phrase.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Principals;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Shared.WebCommon.Metadata
{
    public class TokenAuthorizationAttribute : AuthorizationFilterAttribute
    {
        #region Properties

        private IUser User { get; set; }

        #endregion

        #region Constructors

        public TokenAuthorizationAttribute()
        {

            // Built once per attribute instance from the runtime type of UserManager.CurrentUser
            // with the argument 1, then reused for every request this instance authorizes.
            User = (IUser)Activator.CreateInstance(UserManager.CurrentUser.GetType(), 1);

        }

        #endregion

        #region Methods

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            base.OnAuthorization(actionContext);

            if (actionContext.Request.Headers.Authorization == null ||
                string.IsNullOrEmpty(actionContext.Request.Headers.Authorization.Parameter))
            {
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                actionContext.Response.ReasonPhrase = "Token missing!";
            }
            else
            {
                string encryptedToken = actionContext.Request.Headers.Authorization.Parameter;

                try
                {
                    SitePrincipal principal = SitePrincipal.DecryptAndValidateInternalApplication(encryptedToken, User, true);

                    Thread.CurrentPrincipal = principal;
                    HttpContext.Current.User = principal;
                }
                catch (Exception ex)
                {
                    actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                    actionContext.Response.ReasonPhrase = ex.Message;
                }
            }
        }

        #endregion
    }
}
