/*
 * Signs users in through StaticProxy.UserManager, SitePrincipal and PcSitePrincipalProxy, with a
 * LocalService whose Answer callback plays the APIs of two SSO providers. The constructor adds
 * both providers to the SSO settings file through SharedSettings.ChangeFile and swaps in a default
 * account policy. Dispose undoes these in reverse order: policy, file, service, then the admin
 * sign-in. NewUser creates users and Stored reloads them by name; each test works inside a
 * transaction it rolls back, so only the service's recorded requests outlive it.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Wrappers;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.Principals.Exceptions;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedJobs
{
    /// <summary>
    /// Sign-in through the user manager and SitePrincipal. Users of an SSO provider that logs in
    /// through its API (SSO.config) are checked by SSOManager against that provider's API, here a
    /// service on this machine that knows one password; the others by their stored password under
    /// the account policy's lockout. Each test's users are rolled back.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class SignInTests : IDisposable
    {
        /// <summary>
        /// The one password Answer accepts for either provider; test users get a different stored
        /// password, so each assertion shows which check was used.
        /// </summary>
        private const string SsoPassword = "sso-secret";
        private readonly LocalService sso;
        private readonly ShClientApplicationSettings client;
        private readonly ShAccountPolicySettings policy;
        private readonly IDisposable providers;
        /// <summary>
        /// Set by a field initialiser, so the admin is signed in before the constructor runs and is
        /// signed out last in Dispose.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public SignInTests()
        {
            SharedSettings.Use();
            sso = new LocalService(Answer);
            // The SSO providers of this machine's service (the host ships none).
            providers = SharedSettings.ChangeFile(() => ShSSOSettings.Instance, "SSOConfiguration", document => document.Root.Add(XElement.Parse("<SSOProviders>"
                + "<SSOProvider Name=\"Acme OneLogin\" Provider=\"OneLogin\" IsAvailable=\"true\"><UseAPIForLogin>true</UseAPIForLogin><ApplicationId>app-1</ApplicationId>"
                + "<ApplicationKey>key-1</ApplicationKey><SubDomain>acme</SubDomain><APIPath>" + sso.BaseUrl + "/onelogin</APIPath></SSOProvider>"
                + "<SSOProvider Name=\"Acme Okta\" Provider=\"OKTA\" IsAvailable=\"true\"><UseAPIForLogin>true</UseAPIForLogin>"
                + "<ApplicationKey>okta-key</ApplicationKey><APIPath>" + sso.BaseUrl + "/okta</APIPath></SSOProvider>"
                + "</SSOProviders>")));
            client = ShClientApplicationSettings.Instance;
            policy = client.AccountPolicySettings;
            // A new ShAccountPolicySettings gives the lockout test its default threshold, whatever
            // the host configured; the original is kept in policy for Dispose.
            client.AccountPolicySettings = new ShAccountPolicySettings();
        }

        public void Dispose()
        {
            client.AccountPolicySettings = policy;
            providers.Dispose();
            sso.Dispose();
            signedIn.Dispose();
        }

        /// <summary>
        /// OneLogin's token and login calls and Okta's authn call, each checking the credentials
        /// the settings give.
        /// </summary>
        private (int, string, string) Answer(string path, System.Net.HttpListenerRequest request, string body)
        {
            // Both providers send their configured credentials in this header, in the formats the
            // cases below compare against.
            string authorization = request.Headers["authorization"];
            switch (path)
            {
                // Token call: the configured application id and key return access token tok-7. Any
                // other credentials still get HTTP 200, with the 401 given only in the body's
                // status code.
                case "/onelogin/auth/oauth2/token":
                    return authorization == "client_id:app-1, client_secret:key-1"
                        ? (200, "application/json", "{\"status\":{\"code\":200},\"data\":[{\"access_token\":\"tok-7\"}]}")
                        : (200, "application/json", "{\"status\":{\"code\":401}}");
                case "/onelogin/api/1/login/auth":
                    var login = JObject.Parse(body);
                    // Login passes only with the token from the token call, the configured
                    // subdomain and the SSO password.
                    bool authenticated = authorization == "bearer:tok-7" && (string)login["subdomain"] == "acme" && (string)login["password"] == SsoPassword;
                    return (200, "application/json", authenticated
                        ? "{\"status\":{\"code\":200},\"data\":[{\"status\":\"Authenticated\"}]}"
                        : "{\"status\":{\"code\":400},\"data\":[{}]}");
                case "/okta/api/v1/authn":
                    // The second provider's authn call also requires the exact user agent; any
                    // mismatch returns an error-code body.
                    bool success = authorization == "SSWS okta-key" && request.UserAgent == "Zenrovex" && (string)JObject.Parse(body)["password"] == SsoPassword;
                    return (200, "application/json", success ? "{\"status\":\"SUCCESS\"}" : "{\"errorCode\":\"E0000004\"}");
            }
            // Any path outside the three known calls gets a 404 with an empty body.
            return (404, "text/plain", "");
        }

        private static string NewUser(string ssoProvider, string password)
        {
            // Eight hex characters of a new Guid keep usernames distinct between runs; the signin
            // prefix is what the final request assertion looks for.
            var name = "signin" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
            var user = new ShUser
            {
                Username = name, Password = ProxyProvider.EncryptPassword(name, password), IsActive = true, PasswordDate = DateTime.UtcNow,
                UseSSO = ssoProvider != null, SSOProvider = ssoProvider,
            };
            Assert.True(user.Save());
            return name;
        }

        private static ShUser Stored(string name)
        {
            // Reloading by username lets each assertion see the stored state, not the object
            // NewUser saved.
            var user = new ShUser(ShUser.Filter.ByUsername, name);
            Assert.True(user.Load());
            return user;
        }

        [Fact]
        public void SsoUsersSignInThroughTheirProvidersApiNotTheStoredPassword()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var oneLogin = NewUser("Acme OneLogin", "local-secret");
                // The SSO password succeeds although the stored password is local-secret, so the
                // check went to the provider's API.
                Assert.True(StaticProxy.UserManager.CheckAndLoginUser(oneLogin, SsoPassword));
                Assert.Equal(oneLogin, Thread.CurrentPrincipal.Identity.Name);
                var signedIn = Stored(oneLogin);
                // A successful SSO sign-in records SSO as the last login proxy, keeps the failure
                // count at 0 and sets the first login date.
                Assert.Equal((LoginProxy.SSO, 0), (signedIn.LastLoginProxy, signedIn.CountLoginFailed));
                Assert.NotNull(signedIn.FirstLoginDate);

                // For an SSO user the stored password is refused and counts as one failed attempt.
                Assert.False(StaticProxy.UserManager.CheckAndLoginUser(oneLogin, "local-secret"));
                Assert.Equal(1, Stored(oneLogin).CountLoginFailed);

                var okta = NewUser("Acme Okta", "local-secret");
                // SitePrincipal takes the provider route for the second provider too: the SSO
                // password yields a principal and the stored password throws.
                Assert.NotNull(SitePrincipal.CreateAndValidateAccount(Stored(okta), SsoPassword, true));
                Assert.Throws<InvalidCredentialsException>(() => SitePrincipal.CreateAndValidateAccount(Stored(okta), "local-secret", true));
                context.Transaction.Rollback();
            }
            // Checked after the rollback because the service's request log lies outside the
            // transaction; the login body must carry the generated username.
            Assert.Contains(sso.Requests, r => r.Path == "/onelogin/api/1/login/auth" && r.Body.Contains("\"username_or_email\":\"signin"));
        }

        [Fact]
        public void WrongPasswordsLockTheAccountAtTheThresholdEvenForTheRightOneLater()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var name = NewUser(null, "s3cret!");
                // With the default policy, the first two wrong passwords throw
                // InvalidCredentialsException and the third locks the account, so the counts run
                // 1, 2, 3 with the lock at 3.
                Assert.Throws<InvalidCredentialsException>(() => SitePrincipal.CreateAndValidateAccount(Stored(name), "guess", true));
                Assert.Throws<InvalidCredentialsException>(() => SitePrincipal.CreateAndValidateAccount(Stored(name), "guess", true));
                Assert.Throws<UserLockedOutException>(() => SitePrincipal.CreateAndValidateAccount(Stored(name), "guess", true));
                Assert.Equal((true, 3), (Stored(name).IsLocked, Stored(name).CountLoginFailed));

                // Once the account is locked, even the right password throws
                // UserLockedOutException; the lock takes precedence over a correct password.
                Assert.Throws<UserLockedOutException>(() => SitePrincipal.CreateAndValidateAccount(Stored(name), "s3cret!", true));
                context.Transaction.Rollback();
            }
        }

        /// <summary>
        /// The web application's sign-in by token: "time@@user id@@password" encrypted with the
        /// public key, good for an hour and for the user it names only.
        /// </summary>
        [Fact]
        public void EncryptedTokenSignsInItsOwnUserWithinTheHour()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var name = "token" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
                var user = new User { Email = name, Password = ProxyProvider.EncryptPassword(name, "s3cret!"), IsActive = true, PasswordDate = DateTime.UtcNow };
                Assert.True(user.Save());
                // Builds the token as the web application's sign-in expects it: round-trip ("o")
                // time, user id and plain password joined by @@, encrypted with the public key at
                // 1024 and URL-encoded.
                string Token(DateTime time, int id, string password) => HttpUtility.UrlEncode(ProxyProvider.EncryptText(time.ToString("o") + "@@" + id + "@@" + password, 1024, ShKeysSettings.Instance.PublicKeyXml));

                Assert.Equal(name, PcSitePrincipalProxy.DecryptAndValidateAccount(user.Id, Token(DateTime.UtcNow, user.Id, "s3cret!"), false, false).Identity.Name);
                // The proxy wraps failures, so each assertion looks at InnerException for the real
                // cause.
                Assert.IsType<InvalidCredentialsException>(Assert.ThrowsAny<Exception>(() => PcSitePrincipalProxy.DecryptAndValidateAccount(user.Id, Token(DateTime.UtcNow, user.Id, "guess"), false, false)).InnerException);
                // A token naming user.Id + 1 but passed for user.Id is refused even though the
                // password is right.
                Assert.Contains("Token does not match the user!", Assert.ThrowsAny<Exception>(() => PcSitePrincipalProxy.DecryptAndValidateAccount(user.Id, Token(DateTime.UtcNow, user.Id + 1, "s3cret!"), false, false)).InnerException.Message);
                // A token two hours old lies outside the one-hour window.
                Assert.Contains("Token expired!", Assert.ThrowsAny<Exception>(() => PcSitePrincipalProxy.DecryptAndValidateAccount(user.Id, Token(DateTime.UtcNow.AddHours(-2), user.Id, "s3cret!"), false, false)).InnerException.Message);
                context.Transaction.Rollback();
            }
        }

        [Fact]
        public void EncryptedTokenOfAnArchivedUserIsRefused()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var name = "gone" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
                var user = new User { Email = name, Password = ProxyProvider.EncryptPassword(name, "s3cret!"), IsActive = false, IsDeleted = true, PasswordDate = DateTime.UtcNow };
                Assert.True(user.Save());
                var token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(DateTime.UtcNow.ToString("o") + "@@" + user.Id + "@@s3cret!", 1024, ShKeysSettings.Instance.PublicKeyXml));

                // Here the exception arrives directly, not wrapped as in the previous test, and a
                // token with the right password is refused because of the user's state.
                Assert.Throws<InactiveUserException>(() => PcSitePrincipalProxy.DecryptAndValidateAccount(user.Id, token, false, false));
                context.Transaction.Rollback();
            }
        }
    }
}
