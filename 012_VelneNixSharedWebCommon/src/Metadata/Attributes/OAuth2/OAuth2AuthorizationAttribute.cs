/*
 * Authorizes Web API requests carrying a Bearer access token by asking the configured OAuth2 API
 * to validate it against the scopes given to the attribute. On success it installs a principal for
 * the token's user, stores the company in the request items, and adds the token to OAuth2Cache
 * with its expiration, company and user. Any failure sets actionContext.Response, which ends the
 * request before the action runs. That response is 500 when the API address is not configured and
 * 401 otherwise, with a reason phrase from the header check, the validation result, the upstream
 * response or a caught exception.
 */
using Newtonsoft.Json;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Cache.OAuth2;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.OAuth2.Managers;
using VelneNix.Shared.BusinessLayer.Principals;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using Settings = VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.WebCommon.Web;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace VelneNix.Shared.WebCommon.Metadata.Attributes.OAuth2
{
    public class OAuth2AuthorizationAttribute : AuthorizationFilterAttribute
    {
        #region Data members

        private const string AUTHORIZATION_HEADER_PREFIX = "BEARER";
        /// <summary>
        /// Scopes listed on the attribute. Two scopes X and Y are sent as the single string "X Y",
        /// and an attribute with no arguments sends an empty string.
        /// </summary>
        private Scopes[] scopes = null;

        #endregion

        #region Constructors

        public OAuth2AuthorizationAttribute(params Scopes[] scopes)
        {
            this.scopes = scopes;
        }

        #endregion

        #region Methods

        public override async Task OnAuthorizationAsync(HttpActionContext actionContext, CancellationToken cancellationToken)
        {
            base.OnAuthorization(actionContext);

            // A missing header, or a blank scheme or token, is rejected before any remote call.
            if (actionContext.Request.Headers.Authorization == null || string.IsNullOrWhiteSpace(actionContext.Request.Headers.Authorization.Scheme) || string.IsNullOrWhiteSpace(actionContext.Request.Headers.Authorization.Parameter))
            {
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                actionContext.Response.ReasonPhrase = "Invalid authorization header!";
                return;
            }

            string authSchema = actionContext.Request.Headers.Authorization.Scheme;
            string accessToken = actionContext.Request.Headers.Authorization.Parameter;

            try
            {
                // The scheme is upper-cased before comparison, so Bearer and bearer both pass; any
                // other scheme falls to the 401 branch below.
                if (authSchema.ToUpper() == AUTHORIZATION_HEADER_PREFIX)
                {
                    Guid companyGuid = Guid.Empty;

                    string oAuth2Api = Settings.ShInternalIntegrationSettings.OAuth2API;
                    // A missing API address is a server setup problem, so it answers 500 instead
                    // of 401.
                    if (string.IsNullOrWhiteSpace(oAuth2Api))
                    {
                        actionContext.Response = new HttpResponseMessage(HttpStatusCode.InternalServerError);
                        actionContext.Response.ReasonPhrase = "OAuth2API url is not defined in Enterprise application!";
                        return;
                    }
                    string oAuth2ApiValidateUrl = $"{oAuth2Api}/AccessTokenValidation";
                    // Posts the raw token, the space-joined scope names and the client application
                    // version to the AccessTokenValidation endpoint under the configured address.
                    HttpResponseMessage response = await Web.WebClient.ApiCallAsync(new Uri(oAuth2ApiValidateUrl), true, HttpMethod.Post.ToString(),
                        new
                        {
                            AccessToken = accessToken,
                            RequestedScope = string.Join(" ", scopes.Select(s => s.ToString()).ToArray()),
                            Version = Settings.ShClientApplicationSettings.Instance.ClientApplicationVersion.ToString(),
                        });

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The JSON body is read into AccessTokenValidationResponse by property
                        // name, and Success decides whether the token is accepted.
                        var responseObject = await response.Content.ReadAsAsync<AccessTokenValidationResponse>();
                        if (responseObject.Success)
                        {
                            // The user is built with the runtime type of UserManager.CurrentUser
                            // and the returned UserGuid, so that type needs a constructor that
                            // takes it. A successful reply without CompanyGuid or
                            // AccessTokenExpirationDate makes .Value throw, and the catch below
                            // turns that into a 401.
                            IUser usr = (IUser)Activator.CreateInstance(UserManager.CurrentUser.GetType(), responseObject.UserGuid);
                            SetPrincipal(actionContext, responseObject.CompanyGuid.Value, usr, true);
                            OAuth2Cache.Instance.AddAccessTokenToCache(accessToken, responseObject.AccessTokenExpirationDate.Value,
                                responseObject.CompanyGuid.Value, usr);
                        }
                        else
                        {
                            actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                            actionContext.Response.ReasonPhrase = responseObject.Error;
                            return;
                        }
                    }
                    else
                    {
                        actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                        actionContext.Response.ReasonPhrase = response.ReasonPhrase;
                        return;
                    }
                }
                else
                {
                    actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                    actionContext.Response.ReasonPhrase = "Invalid authorization header!";
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a network failure, an unreadable body or a failed user
                // construction, becomes a 401 carrying the exception message.
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                actionContext.Response.ReasonPhrase = ex.Message;
            }
        }

        /// <summary>
        /// Sets the principal on both the thread and the HTTP context so that code reading either
        /// sees the same user. It then records companyGuid under the CompanyGuid item for the rest
        /// of the request.
        /// </summary>
        private void SetPrincipal(HttpActionContext actionContext,
            Guid companyGuid, IUser user, bool loadLinkedData)
        {
            SitePrincipal principal = SitePrincipal.ValidateOAuth2Application(user, loadLinkedData);

            Thread.CurrentPrincipal = principal;
            HttpContext.Current.User = principal;

            if (HttpContext.Current.Items.Contains("CompanyGuid") &&
                HttpContext.Current.Items["CompanyGuid"] != null &&
                HttpContext.Current.Items["CompanyGuid"] is Guid)
            {
                HttpContext.Current.Items["CompanyGuid"] = companyGuid;
            }
            else
            {
                HttpContext.Current.Items.Add("CompanyGuid", companyGuid);
            }
        }

        #endregion

        #region Classes

        class AccessTokenValidationResponse
        {
            #region Properties

            public bool Success { get; set; }
            public string Error { get; set; }
            public Guid? CompanyGuid { get; set; }
            public DateTime? AccessTokenExpirationDate { get; set; }
            public Guid? UserGuid { get; set; }

            #endregion
        }

        #endregion
    }
}
