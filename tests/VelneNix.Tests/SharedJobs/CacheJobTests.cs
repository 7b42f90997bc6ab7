using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http.Controllers;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Cache.OAuth2;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.OAuth2.Managers;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.WebCommon.Metadata.Attributes.OAuth2;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedJobs
{
    /// <summary>
    /// The access tokens that Web API's OAuth2 filter has validated with the OAuth2 service (here
    /// on this machine, at the OAuth2Api URL of the settings) are kept in OAuth2Cache until they
    /// expire or are invalidated; a logout is kept in StaticProxy's cache provider, over the
    /// session check it stands for.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class CacheJobTests : IDisposable
    {
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        static CacheJobTests()
        {
            // The application's virtual and physical root, which ASP.NET's host gives its domain and
            // System.Web's configuration reads during a request.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        public CacheJobTests()
        {
            SharedSettings.Use();
        }

        private static async Task<HttpActionContext> Authorize(string accessToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/invoices");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var call = new HttpActionContext(new HttpControllerContext { Request = request }, new ReflectedHttpActionDescriptor());
            await new OAuth2AuthorizationAttribute(Scopes.All).OnAuthorizationAsync(call, CancellationToken.None);
            return call;
        }

        [Fact]
        public async Task ValidatedAccessTokensAreCachedUntilTheyExpireOrAreInvalidated()
        {
            var name = "api" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
            var client = new User { Email = name, IsActive = true, PasswordDate = DateTime.UtcNow };
            Assert.True(client.Save());
            var company = Guid.NewGuid();
            string good = Guid.NewGuid().ToString("N"), stale = Guid.NewGuid().ToString("N");
            // The OAuth2 service knows two tokens of the client, one of them expired.
            using (var service = new LocalService((path, request, body) =>
            {
                var asked = JObject.Parse(body);
                if (path != "/oauth2/AccessTokenValidation" || request.Headers["Authorization"] == null || (string)asked["RequestedScope"] != "All")
                    return (404, "text/plain", "");
                string token = (string)asked["AccessToken"];
                if (token != good && token != stale)
                    return (200, "application/json", "{\"Success\":false,\"Error\":\"Unknown token\"}");
                var expiry = token == good ? DateTime.UtcNow.AddHours(1) : DateTime.UtcNow.AddSeconds(-1);
                return (200, "application/json", new JObject { ["Success"] = true, ["CompanyGuid"] = company, ["UserGuid"] = client.Guid, ["AccessTokenExpirationDate"] = expiry }.ToString());
            }))
            {
                using var hostUrl = HostUrls.Set("OAuth2Api", service.BaseUrl + "/oauth2");
                var caller = ShUser.CurrentUser;
                ShUser.CurrentUser = new User();
                // The request's HttpContext follows its asynchronous code, as ASP.NET makes it do:
                // Mono keeps HttpContext.Current in the call context under "c", which, as logical
                // data, flows into each continuation.
                CallContext.LogicalSetData("c", new HttpContext(new HttpRequest("", "http://localhost/api/invoices", ""), new HttpResponse(new StringWriter())));
                try
                {
                    Assert.Null((await Authorize(good)).Response);
                    Assert.Null((await Authorize(stale)).Response);
                    var refused = await Authorize("forged");
                    Assert.Equal((System.Net.HttpStatusCode.Unauthorized, "Unknown token"), (refused.Response.StatusCode, refused.Response.ReasonPhrase));
                }
                finally
                {
                    ShUser.CurrentUser = caller;
                    CallContext.FreeNamedDataSlot("c");
                }
            }

            var cache = OAuth2Cache.Instance;
            Guid companyFound = Guid.Empty;
            IUser userFound = null;
            Assert.True(cache.IsAccessTokenValidInCache(good, ref companyFound, ref userFound));
            Assert.Equal((company, client.Id), (companyFound, userFound.Id));
            Assert.False(cache.IsAccessTokenValidInCache("forged", ref companyFound, ref userFound));
            // An expired token is dropped when it is looked up.
            Assert.False(cache.IsAccessTokenValidInCache(stale, ref companyFound, ref userFound));
            Assert.False(cache.InvalidateAccessToken(stale));
            Assert.True(cache.InvalidateAccessToken(good));
            Assert.False(cache.IsAccessTokenValidInCache(good, ref companyFound, ref userFound));
        }

        [Fact]
        public void LogoutReplacesTheCachedSessionCheck()
        {
            var provider = StaticProxy.CacheProvider;
            var caller = ShUser.CurrentUser;
            StaticProxy.CacheProvider = new DefaultMemoryCacheProvider();
            string session = Guid.NewGuid().ToString(), name;
            try
            {
                using (var context = DatabaseAccessContext.CreateTransactionContext())
                {
                    var user = new User { Email = "session" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org", IsActive = true, PasswordDate = DateTime.UtcNow };
                    Assert.True(user.Save());
                    name = user.Username;
                    ShUser.CurrentUser = user;
                    // An open session: asked once of the audit trail, then kept.
                    Assert.False(StaticProxy.FindCacheLogout(name, session));
                    Assert.True(user.LogOut(session));
                    Assert.True(StaticProxy.FindCacheLogout(name, session));
                    context.Transaction.Rollback();
                }
                // With the logout row rolled back, the answer comes from the cache alone.
                Assert.True(StaticProxy.FindCacheLogout(name, session));
                Assert.False(StaticProxy.FindCacheLogout(name, Guid.NewGuid().ToString()));
            }
            finally
            {
                StaticProxy.CacheProvider = provider;
                ShUser.CurrentUser = caller;
            }
        }
    }
}
