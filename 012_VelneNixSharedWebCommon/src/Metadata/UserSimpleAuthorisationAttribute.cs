/*
 * Authorizes Web API requests carrying HTTP Basic credentials. It decodes the header parameter,
 * splits it into user name and password, and lets the request through only when
 * UserManager.CheckAndLoginUser accepts them. A missing header or a non-Basic scheme gives a 401
 * with a reason phrase and is logged. Rejected credentials give a 401 without one.
 */
using VelneNix.Shared.BusinessLayer;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace VelneNix.Shared.WebCommon.Metadata
{
    public class UserSimpleAuthorisationAttribute : AuthorizationFilterAttribute
    {
        public UserSimpleAuthorisationAttribute()
            : base()
        {
        }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            try
            {
                if (actionContext.Request.Headers.Authorization == null ||
                    string.IsNullOrEmpty(actionContext.Request.Headers.Authorization.Parameter))
                {
                    actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                    actionContext.Response.ReasonPhrase = "Header missing!";
                    Logger.Log(new Exception("The authorization header is missing"));
                    return;
                }


                // The scheme must match Basic exactly, including case.
                if (actionContext.Request.Headers.Authorization.Scheme != null &&
                    actionContext.Request.Headers.Authorization.Scheme == "Basic")
                {
                    // Gets header parameters

                    string authenticationString = actionContext.Request.Headers.Authorization.Parameter;

                    // The parameter is Base64 of ISO-8859-1 text. Invalid Base64 throws a
                    // FormatException, which the catch below does not handle.
                    Encoding encoding = Encoding.GetEncoding("iso-8859-1");
                    string usernamePassword = encoding.GetString(Convert.FromBase64String(authenticationString));

                    // Gets username and password from header parameter

                    string[] details = usernamePassword.Split(new[] { ':' }, 2);
                    // The split keeps everything after the first colon, so "a:b:c" gives user a
                    // and password b:c. Decoded text with no colon leaves details with one
                    // element, and the next index throws.
                    string authenticatedUserName = details[0];
                    string authenticatedPassword = details[1];

                    if (!UserManager.CheckAndLoginUser(authenticatedUserName, authenticatedPassword))
                    {
                        actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                        return;
                    }

                    // The base filter runs only after a successful login.
                    base.OnAuthorization(actionContext);
                }
                else
                {
                    actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                    actionContext.Response.ReasonPhrase = "The authorization header is either empty or isn't Basic.";
                    Logger.Log(new Exception("The authorization header is either empty or isn't Basic."));
                    return;
                }
            }
            catch (KeyNotFoundException)
            {
                // Only KeyNotFoundException is turned into a 401 here.
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
            }
        }
    }
}
