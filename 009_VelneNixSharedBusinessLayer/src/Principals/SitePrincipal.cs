/*
 * Wraps a user in a SiteIdentity-backed IPrincipal and decides whether that user may sign in.
 * Static factories build the principal and then run licence, active/deleted and existence checks.
 * The credential paths call ValidateAccount, which uses CheckPassword and, for non-SSO users,
 * CheckLockOut and CheckPasswordExpiration against the account policy held by
 * ShConfigurationManager. Token-based factories first URL-decode and decrypt an "@@"-separated
 * payload and check its timestamp before building the principal. On a login attempt the user's
 * failure count, lock flag, login dates and proxy are saved through IUser.Update, and the
 * StorePassword overloads run the format and minimum-age rules before saving a newly encrypted
 * password.
 */
using System;
using System.Linq;
using System.Security.Principal;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Shared.BusinessLayer.EntityManagers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Principals.Exceptions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

// ReSharper disable once CheckNamespace
namespace VelneNix.Shared.BusinessLayer.Principals
{
    /// <summary>
    /// Every static factory and instance check reads the user through the identity field that this
    /// principal wraps.
    /// </summary>
    public class SitePrincipal : IPrincipal
    {

        #region "Constructors"

        /// <summary>
        /// The load flag is forwarded unchanged to SiteIdentity.
        /// </summary>
        public SitePrincipal(IUser user, bool load = false)
        {
            this.identity = new SiteIdentity(user, load);
        }

        /// <summary>
        /// Builds a principal without loading and runs no licence, status or password check; a
        /// construction failure is rethrown as a plain Exception naming the username.
        /// </summary>
        public static SitePrincipal Create(IUser user)
        {
            try
            {
                return new SitePrincipal(user, false);
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to create a security context for user '{0}'.", user.Username);
                throw new Exception(message, ex);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: construction, licence suspension, trial expiry,
        /// active/deleted status, existence, and finally the password through ValidateAccount. A
        /// false result from ValidateAccount yields null.
        /// </summary>
        public static SitePrincipal CreateAndValidateAccount(IUser user, string password, bool isLogin,
                                                        bool load = false, bool checkRaw = false)
        {
            SitePrincipal instance;
            try
            {
                instance = new SitePrincipal(user, load);
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to create a security context for user '{0}'.", user.Username);
                throw new Exception(message, ex);
            }

            // Suspension is tested before anything about the user, so it applies to system users
            // as well.
            if (ShConfigurationManager.Instance.LicenceStatus.IsSuspended)
                throw new LicencesSuspendedException();

            // Trial expiry is skipped for system users and whenever licence checking is switched
            // off.
            if (!instance.identity.User.IsSystem && ShConfigurationManager.Instance.LicenceStatus.IsLicenceCheckOn && IsTrialLicenceExpired())
            {
                throw new LicenceExpiredException();
            }

            // Status is tested before existence, so an inactive or deleted record reports
            // InactiveUserException even when UserExists is false.
            if (instance.identity.User.IsDeleted || !instance.identity.User.IsActive)
            {
                throw new InactiveUserException("User is not enabled");
            }

            if (!instance.identity.UserExists)
            {
                throw new InvalidCredentialsException();
            }

            try
            {
                if (ValidateAccount(instance, password, isLogin, checkRaw))
                {
                    return instance;
                }
                else
                {
                    return null;
                }

            }
            catch (SitePrincipalException sp)
            {
                // Only exceptions raised inside ValidateAccount reach this handler; those of the
                // SitePrincipalException family get the login and id attached and keep their type,
                // while any other exception is wrapped with its message.
                sp.UserLogin = instance.identity.User.Username;
                sp.UserId = instance.identity.User.Id;
                throw sp;
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to validate login for user '{0}'. Reason: {1}",
                                                                        user.Username, ex.Message);
                throw new Exception(message, ex);
            }
        }
        /// <summary>
        /// The password argument is a URL-encoded encrypted token. After decryption it must split
        /// on "@@" into exactly three parts: a timestamp, the numeric user id, and a value passed
        /// to ValidateAccount with checkRaw set, so that value may equal the stored Password
        /// verbatim or match it after EncryptPassword. Unlike CreateAndValidateAccount, this path
        /// runs no licence checks.
        /// </summary>
        public static SitePrincipal DecryptAndValidateAccount(string password, IUser user, bool isLogin,
                                                                            bool load = false)
        {
            SitePrincipal instance;
            // Starts at 0, so if the token fails before its id is parsed, the error message names
            // user 0.
            int userID = 0;

            string[] splitParameters = null;
            try
            {
                password = System.Net.WebUtility.UrlDecode(password);
                password = ProxyProvider.DecryptText(password, 1024, ShConfigurationManager.Instance.Keys.PrivateAndPublicKeyXml);
                splitParameters = password.Split(new string[] { "@@" }, StringSplitOptions.None);

                if (splitParameters.Length != 3)
                {
                    throw new Exception("Wrong number of parameters passed");
                }

                // Parsed with the current culture and adjusted to UTC, so a timestamp carrying an
                // offset is compared in UTC.
                DateTime expirationTime = DateTime.Parse(splitParameters[0], null, System.Globalization.DateTimeStyles.AdjustToUniversal);

                // The token stays accepted until one hour past its embedded time: a token stamped
                // 10:00 UTC passes at 10:59 and fails at 11:01.
                if (DateTime.UtcNow.AddHours(-1) > expirationTime)
                {
                    throw new Exception("Token expired!");
                }

                if (!int.TryParse(splitParameters[1], out userID))
                {
                    throw new Exception("Wrong message format!");
                }

                // The id inside the token must equal the supplied user's Id; a null user is
                // rejected here rather than failing at construction.
                if (user == null || user.Id != userID)
                {
                    throw new Exception("Token does not match the user!");
                }

                instance = new SitePrincipal(user, load);
            }
            catch (Exception ex)
            {
                // Every token failure, including expiry and mismatch, surfaces as a plain
                // Exception wrapping the specific reason.
                var message = string.Format("Unable to create a security context for user '{0}'.", userID);
                throw new Exception(message, ex);
            }

            if (!instance.identity.User.IsActive || instance.identity.User.IsDeleted)
            {
                throw new InactiveUserException("User is not enabled");
            }

            if (!instance.identity.UserExists)
            {
                throw new InvalidCredentialsException();
            }

            try
            {
                if (ValidateAccount(instance, splitParameters[2], isLogin, true))
                {
                    return instance;
                }
                else
                {
                    return null;
                }
            }
            catch (AccountPolicyException ap)
            {
                // Here only AccountPolicyException is enriched and rethrown with its type kept;
                // any other exception type from ValidateAccount is wrapped in a plain Exception
                // with the username and reason.
                ap.UserLogin = instance.identity.User.Username;
                ap.UserId = instance.identity.User.Id;
                throw ap;
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to validate login for user '{0}'. Reason: {1}",
                                            instance.identity.User.Username, ex.Message);
                throw new Exception(message, ex);
            }
        }
        /// <summary>
        /// The token has two "@@" parts: a timestamp in invariant "ddMMyyyy H:mm:ss" format and a
        /// value that must parse as a GUID but is not used further. It is decrypted with the key
        /// XML from ShKeysSettings rather than ShConfigurationManager. No password or licence is
        /// checked; the principal is returned after the status and existence checks.
        /// </summary>
        public static SitePrincipal DecryptAndValidateInternalApplication(string password, IUser user, bool load = false)
        {
            SitePrincipal instance;
            // Reading user.Id before the try means a null user throws NullReferenceException here,
            // without the wrapping message.
            int userID = user.Id;
            string[] splitParameters = null;
            try
            {
                password = System.Net.WebUtility.UrlDecode(password);
                password = ProxyProvider.DecryptText(password, 1024, ShKeysSettings.Instance.PrivateAndPublicKeyXml);
                splitParameters = password.Split(new string[] { "@@" }, StringSplitOptions.None);

                if (splitParameters.Length != 2)
                {
                    throw new Exception("Wrong number of parameters passed");
                }

                // ParseExact without a DateTimeStyles value leaves the Kind unspecified, and the
                // result is compared against UtcNow as-is, so the timestamp is read as UTC.
                DateTime expirationTime = DateTime.ParseExact(splitParameters[0], "ddMMyyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                // The same one-hour grace period after the embedded time applies as in
                // DecryptAndValidateAccount.
                if (DateTime.UtcNow.AddHours(-1) > expirationTime)
                {
                    throw new Exception("Token expired!");
                }

                if (!Guid.TryParse(splitParameters[1], out _))
                {
                    throw new Exception("Wrong message format!");
                }

                instance = new SitePrincipal(user, load);
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to create a security context for user '{0}'. {1}", userID, ex.Message);
                throw new Exception(message, ex);
            }

            if (!instance.identity.User.IsActive || instance.identity.User.IsDeleted)
            {
                throw new InactiveUserException("User is not enabled");
            }

            if (!instance.identity.UserExists)
            {
                throw new InvalidCredentialsException();
            }

            return instance;
        }
        /// <summary>
        /// Applies the same status and existence checks as the internal token path, but no token or
        /// credential of any kind is examined.
        /// </summary>
        public static SitePrincipal ValidateInternalApplication(IUser user, bool load = false)
        {
            SitePrincipal instance;
            int userID = user.Id;
            try
            {
                instance = new SitePrincipal(user, load);
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to create a security context for user '{0}'. {1}", userID, ex.Message);
                throw new Exception(message, ex);
            }

            if (!instance.identity.User.IsActive || instance.identity.User.IsDeleted)
            {
                throw new InactiveUserException("User is not enabled");
            }

            if (!instance.identity.UserExists)
            {
                throw new InvalidCredentialsException();
            }

            return instance;
        }
        /// <summary>
        /// Identical to ValidateInternalApplication apart from the inactive-user message.
        /// </summary>
        public static SitePrincipal ValidateOAuth2Application(IUser user, bool load = false)
        {
            SitePrincipal instance;
            int userID = user.Id;
            try
            {
                instance = new SitePrincipal(user, load);
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to create a security context for user '{0}'. {1}", userID, ex.Message);
                throw new Exception(message, ex);
            }

            if (!instance.identity.User.IsActive || instance.identity.User.IsDeleted)
            {
                throw new InactiveUserException("User is not active or it is archived!");
            }

            if (!instance.identity.UserExists)
            {
                throw new InvalidCredentialsException();
            }

            return instance;
        }
        /// <summary>
        /// Validates the same two-part token format as DecryptAndValidateInternalApplication
        /// without any user. It returns true on success, and every failure throws a wrapped
        /// Exception instead of returning false.
        /// </summary>
        public static bool SimpleDecryptAndValidateInternalApplication(string token)
        {
            string[] splitParameters = null;
            try
            {
                token = System.Net.WebUtility.UrlDecode(token);
                token = ProxyProvider.DecryptText(token, 1024, ShKeysSettings.Instance.PrivateAndPublicKeyXml);
                splitParameters = token.Split(new string[] { "@@" }, StringSplitOptions.None);

                if (splitParameters.Length != 2)
                {
                    throw new Exception("Wrong number of parameters passed");
                }

                DateTime expirationTime = DateTime.ParseExact(splitParameters[0], "ddMMyyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                if (DateTime.UtcNow.AddHours(-1) > expirationTime)
                {
                    throw new Exception("Token expired!");
                }

                if (!Guid.TryParse(splitParameters[1], out _))
                {
                    throw new Exception("Wrong message format!");
                }
                return true;
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to create a security context for user application {0}", ex.Message);
                throw new Exception(message, ex);
            }
        }

        /// <summary>
        /// The expiry is LicenceStartDate plus LicenceDaysPeriod days, converted from UTC into the
        /// configured general time zone, then compared with today's UTC date at midnight. For
        /// example, a 30-day period ending at 02:00 local time counts as expired only once today's
        /// UTC date is the following day or later.
        /// </summary>
        private static bool IsTrialLicenceExpired()
        {
            DateTime expireDate = TimeZoneInfo.ConvertTimeFromUtc(ShConfigurationManager.Instance.LicenceStatus.LicenceStartDate.AddDays(ShConfigurationManager.Instance.LicenceStatus.LicenceDaysPeriod), ShConfigurationManager.Instance.General.TimeZone);
            DateTime currentdate = DateTime.UtcNow.Date;

            if (expireDate < currentdate)
                return true;
            else
                return false;

        }
        /// <summary>
        /// The method returns true on success. A wrong password always throws, and for a login
        /// attempt the failure is recorded first. With a correct password, SSO-API users skip the
        /// lockout and expiry checks, while other users must not be locked and must not have an
        /// expired password.
        /// </summary>
        private static bool ValidateAccount(SitePrincipal principal, string password, bool isLogin,
                                                                bool checkRaw = false)
        {
            if (principal.CheckPassword(password, checkRaw))
            {
                if (UseSSOAPIforLogin(principal.identity))
                {
                    if (isLogin)
                    {
                        // IsLogin and DontUpdateAuditTrail are raised only around Update and
                        // lowered afterwards, so later saves of the same user object behave
                        // normally.
                        principal.identity.User.CountLoginFailed = 0;
                        // FirstLoginDate is set only when neither login date exists, so a user
                        // with a LastLoginDate but no FirstLoginDate keeps it empty.
                        if (!principal.identity.User.FirstLoginDate.HasValue)
                            if (!principal.identity.User.LastLoginDate.HasValue)
                                principal.identity.User.FirstLoginDate = DateTime.UtcNow;

                        principal.identity.User.LastLoginDate = DateTime.UtcNow;
                        principal.identity.User.OneTimeOnlyToken = null;
                        principal.identity.User.LastLoginProxy = LoginProxy.SSO;
                        principal.identity.User.IsLogin = true;
                        principal.identity.User.DontUpdateAuditTrail = true;
                        principal.identity.User.Update();
                        principal.identity.User.DontUpdateAuditTrail = false;
                        principal.identity.User.IsLogin = false;
                    }

                    return true;
                }

                else if (!principal.CheckLockOut(ShConfigurationManager.Instance.AccountPolicy))
                {
                    // Verify password expiration
                    if (principal.CheckPasswordExpiration(ShConfigurationManager.Instance.AccountPolicy))
                    {
                        // CheckPassword skips its own expiry check when WindowsAuthentication is
                        // on, but this check does not, so an expired password is still refused
                        // here after a correct password.
                        throw new PasswordExpiredException("Password expired");
                    }

                    if (isLogin)
                    {
                        principal.identity.User.CountLoginFailed = 0;
                        if (!principal.identity.User.FirstLoginDate.HasValue)
                            if (!principal.identity.User.LastLoginDate.HasValue)
                                principal.identity.User.FirstLoginDate = DateTime.UtcNow;

                        principal.identity.User.LastLoginDate = DateTime.UtcNow;
                        // Same success bookkeeping as the SSO branch, recorded as a Standard
                        // login.
                        principal.identity.User.LastLoginProxy = LoginProxy.Standard;
                        principal.identity.User.OneTimeOnlyToken = null;
                        principal.identity.User.DontUpdateAuditTrail = true;
                        principal.identity.User.IsLogin = true;
                        principal.identity.User.Update();
                        principal.identity.User.DontUpdateAuditTrail = false;
                        principal.identity.User.IsLogin = false;
                    }

                    return true;
                }
                else
                {
                    // The password is correct but the account is still within its lockout window,
                    // or is locked with no duration set. The login is refused, and no counters are
                    // touched in this branch.
                    throw new UserLockedOutException("User is locked-out");
                }
            }
            else
            {
                if (isLogin)
                {
                    IUser user = principal.identity.User;
                    try
                    {
                        ShAccountPolicySettings accountSettings = ShConfigurationManager.Instance.AccountPolicy;

                        // if lockout time is finished, clear
                        if (accountSettings.AccountLockoutDuration > 0 && user.IsLocked)
                        {
                            // A lock lapses AccountLockoutDuration minutes after the last failure,
                            // and a locked user with no LastLoginFailed is unlocked at once.
                            // Clearing before the increment means this failure starts a fresh
                            // count at 1.
                            if (user.LastLoginFailed == null || user.LastLoginFailed.Value.AddMinutes(accountSettings.AccountLockoutDuration) < DateTime.UtcNow)
                            {
                                user.CountLoginFailed = 0;
                                user.IsLocked = false;

                            }
                        }

                        // With a threshold of 3, failures move the count 0→1, 1→2, 2→3, and the
                        // third triggers the lock; system users are counted but never locked here.
                        user.CountLoginFailed++;

                        // check lockout
                        if (accountSettings.AccountLockoutThreshold > 0 && user.CountLoginFailed >= accountSettings.AccountLockoutThreshold && !user.IsSystem)
                        {
                            // if user was not locked before, update it
                            if (!user.IsLocked)
                            {
                                user.IsLocked = true;
                            }

                            // A user who is already locked keeps getting UserLockedOutException
                            // while the count keeps rising.
                            throw new UserLockedOutException("User is locked-out");
                        }

                        throw new InvalidCredentialsException();
                    }
                    finally
                    {
                        // This runs whichever exception leaves the try, so every failed login
                        // attempt is saved with its time, count and lock flag, and any one-time
                        // token is cleared.
                        user.LastLoginFailed = DateTime.UtcNow;
                        user.DontUpdateAuditTrail = true;
                        user.OneTimeOnlyToken = null;
                        user.LastLoginProxy = LoginProxy.Standard;
                        user.Update();
                        user.DontUpdateAuditTrail = false;
                    }
                }
                else
                {
                    // A wrong password outside a login attempt changes no stored state.
                    throw new InvalidCredentialsException();
                }
            }

        }
        #endregion

        #region "IPrincipal Public Members"

        /// <summary>
        /// Protected, so subclasses read the same identity that the static factories set through
        /// the constructor.
        /// </summary>
        protected SiteIdentity identity;
        public IIdentity Identity
        {
            get { return this.identity; }
        }

        /// <summary>
        /// Always returns false, so role checks through this principal never succeed.
        /// </summary>
        public bool IsInRole(string role)
        {
            return false;
        }

        #endregion

        #region "Public Methods"
        /// <summary>
        /// True only when the user has UseSSO, a non-blank SSOProvider, and a configured provider
        /// whose Name equals it exactly with UseAPIForLogin set.
        /// </summary>
        private static bool UseSSOAPIforLogin(SiteIdentity identity)
        {
            if (identity.User.UseSSO &&  !String.IsNullOrWhiteSpace(identity.User.SSOProvider))
            {
                return ShSSOSettings.Instance.SSOProviders.Any(x => (x.Name == identity.User.SSOProvider) && x.UseAPIForLogin);
            }
            return false;
        }

        private bool CheckPasswordExpiration()
        {
            return true;
        }
        /// <summary>
        /// A non-system user with no PasswordDate counts as expired even when MaximumPasswordAge is
        /// 0. Otherwise a password expires once PasswordDate plus the maximum age in days is at or
        /// before now, and never for system users. For example, with a maximum age of 90, a
        /// password set exactly 90 days ago is already expired.
        /// </summary>
        private bool CheckPasswordExpiration(ShAccountPolicySettings settings)
        {
            IUser user = (Identity as SiteIdentity).User;
            if (user.PasswordDate is null && !user.IsSystem)
                return true;
            if (settings.MaximumPasswordAge > 0)
            {
                if (user.PasswordDate == null ||
                        user.PasswordDate.Value.AddDays(settings.MaximumPasswordAge) <= DateTime.UtcNow)
                {
                    return !user.IsSystem ? (true) : (false);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true while the user is locked. With a positive AccountLockoutDuration, a lock
        /// older than that many minutes since LastLoginFailed (or with no LastLoginFailed) is
        /// cleared and saved, and the method returns false; for example, with a duration of 15 and
        /// a last failure at 10:00, the lock holds until just after 10:15. With a duration of 0
        /// this method never clears the lock.
        /// </summary>
        private bool CheckLockOut(ShAccountPolicySettings settings)
        {
            IUser user = (Identity as SiteIdentity).User;
            if (user.IsLocked)
            {
                var lockOutTime = settings.AccountLockoutDuration;

                // Verify remainings minutes
                if (lockOutTime > 0)
                {
                    if (user.LastLoginFailed == null ||
                        user.LastLoginFailed.Value.AddMinutes(lockOutTime) < DateTime.UtcNow)
                    {
                        // Remove lock out
                        user.IsLocked = false;
                        user.CountLoginFailed = 0;

                        // Update database
                        user.DontUpdateAuditTrail = true;
                        user.Update();
                        user.DontUpdateAuditTrail = false;

                        return false;
                    }
                    else
                    {
                        // Remaining time on lock out
                        return true;
                    }
                }
                else
                {
                    // Specific Lock out
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false for a missing user. SSO-API users are checked through SSOManager against
        /// the first matching provider. Other users get PasswordExpiredException for an expired
        /// password unless WindowsAuthentication is on; with checkRaw the input may equal the
        /// stored Password verbatim, and otherwise it must equal EncryptPassword(Username, input).
        /// </summary>
        public bool CheckPassword(string password, bool checkRaw = false)
        {
            try
            {
                var checkExistsUser = this.identity.UserExists;

                if (!checkExistsUser)
                    return false;

                if (UseSSOAPIforLogin(this.identity))
                {
                    var ssoConfiguration = ShSSOSettings.Instance.SSOProviders.FirstOrDefault(x => (x.Name == identity.User.SSOProvider) && x.UseAPIForLogin);
                    if (SSOManager.CheckPassword(this.identity, password, ssoConfiguration))
                    {
                        return true;
                    }
                }
                else
                {


                    if (CheckPasswordExpiration(ShConfigurationManager.Instance.AccountPolicy) && !ShConfigurationManager.Instance.AccountPolicy.WindowsAuthentication)
                    {
                        // Cause the password is expired
                        throw new PasswordExpiredException("Password expired");
                    }

                    if (checkRaw && identity.User.Password == password)
                    {
                        return true;
                    }

                    if (identity.User.Password == ProxyProvider.EncryptPassword(identity.User.Username, password))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (PasswordExpiredException ex)
            {
                // PasswordExpiredException passes through unwrapped so callers can catch it by
                // type; any other failure, including one from the SSO call, is wrapped.
                throw ex;
            }
            catch (Exception ex)
            {
                var message = string.Format("Unable to store password for user '{0}'.", this.identity.Name);
                throw new Exception(message, ex);
            }
        }

        public bool CheckPasswordFormat(string password)
        {
            return CheckPasswordFormat(password, ShConfigurationManager.Instance.AccountPolicy);
        }

        /// <summary>
        /// Reports a broken rule only by throwing, naming the rule through
        /// PasswordFormatExceptionType. The checks run in order: null arguments, minimum length,
        /// complexity pattern, then forbidden words.
        /// </summary>
        private static bool CheckPasswordFormat(string password, ShAccountPolicySettings accountSettings)
        {
            // If no password exception is thrown
            if (password == null)
                throw new ApplicationException("Password is null");

            // If no accountSettings exception is thrown
            if (accountSettings == null)
                throw new ApplicationException("accountSettings is null");

            // If length is not according to the Account Policy
            if (password.Length < accountSettings.MinimumPasswordLength)
                throw new PasswordFormatException(PasswordFormatException.PasswordFormatExceptionType.MinimumLength,
                    string.Format("Password must have a minumum length of:{0} chars!", accountSettings.MinimumPasswordLength));

            // If password complexity
            if (!string.IsNullOrEmpty(accountSettings.PasswordComplexity))
            {
                // Check specific password complexity regular expression
                System.Text.RegularExpressions.Regex passwordRegEx =
                           new System.Text.RegularExpressions.Regex(accountSettings.PasswordComplexity);

                // IsMatch succeeds if the pattern matches anywhere in the password unless the
                // configured pattern anchors itself.
                if (!passwordRegEx.IsMatch(password))
                    throw new PasswordFormatException(PasswordFormatException.PasswordFormatExceptionType.PasswordComplexity,
                                                             string.Format("Password doesn't respect the format"));
            }

            if (!string.IsNullOrEmpty(accountSettings.PasswordInvalid))
            {
                // Check for invalid words
                char[] charsToTrim = { Convert.ToChar(",") };
                // PasswordInvalid is a comma-separated list. Each entry is trimmed and compared
                // with the whole password ignoring case, so with "password, admin" the input
                // "Admin" is rejected but "admin1" is not.
                string[] invalidWords = accountSettings.PasswordInvalid.Split(charsToTrim);

                // Check each invalid word
                foreach (string word in invalidWords)
                {
                    string trimmedWord = word.Trim();
                    if (String.Compare(password, trimmedWord, true) == 0)
                    {
                        // Password is a invalid word
                        throw new PasswordFormatException(PasswordFormatException.PasswordFormatExceptionType.ForbiddenWord,
                                                                        string.Format("This Password belongs to a list of invalid words"));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This is the reset path. The user must exist (otherwise false is returned), must be
        /// valid, and the supplied GUID must be non-empty and equal the user's PasswordResetGuid.
        /// Constraint checks are optional, and the result comes from ChangePassword.
        /// </summary>
        public bool StorePassword(string password, bool checkPasswordConstraints, System.Guid passwordResetGuid)
        {
            try
            {
                if (!this.identity.UserExists)
                {
                    return false;
                }

                // Not a valid user
                if (!(this.Identity as SiteIdentity).IsValidUser)
                {
                    throw new AccountPolicyException("User account is not valid!");
                }


                // Rejecting Guid.Empty stops a user with no pending reset from being matched by
                // passing the empty GUID.
                if (!this.identity.User.PasswordResetGuid.Equals(passwordResetGuid) || passwordResetGuid.Equals(Guid.Empty))
                {
                    throw new AccountPolicyException(AccountPolicyException.AccountFormatExceptionType.GUIDAndUSernameDontMatch,
                                                                    string.Format("Identifier provided is not valid for this username!"));
                }

                if (checkPasswordConstraints)
                {

                    if (!CheckPasswordFormat(password, ShConfigurationManager.Instance.AccountPolicy))
                    {
                        throw new ApplicationException("There was a problem in the password format");
                    }

                    // A password changed too recently cannot be replaced while the constraints are
                    // enforced.
                    if (!MinimumPasswordAgeIsExpired(this.identity.User))
                    {
                        throw new AccountPolicyException(AccountPolicyException.AccountFormatExceptionType.MinimalPasswordAge, string.Empty);
                    }

                }

                // Change password
                this.identity.User.Password = ProxyProvider.EncryptPassword(this.identity.User.Username, password);
                this.identity.User.PasswordDate = DateTime.UtcNow;
                // The GUID is cleared before saving, so the same reset identifier cannot set a
                // password twice.
                this.identity.User.PasswordResetGuid = Guid.Empty;
                return this.identity.User.ChangePassword();

            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Requires no reset GUID and no validity check, only that the user exists. errorMessage is
        /// set to empty at entry, and failures are reported by throwing.
        /// </summary>
        public bool StorePassword(string password, bool checkPasswordConstraints, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                if (!this.identity.UserExists)
                {
                    return false;
                }

                if (checkPasswordConstraints)
                {
                    // Check password format
                    if (!CheckPasswordFormat(password, ShConfigurationManager.Instance.AccountPolicy))
                    {
                        throw new ApplicationException("There was a problem in the password format");
                    }

                    // Check passoword minimum age
                    if (!MinimumPasswordAgeIsExpired(this.identity.User))
                    {
                        throw new AccountPolicyException(AccountPolicyException.AccountFormatExceptionType.MinimalPasswordAge, string.Empty);
                    }

                }

                // Change password
                this.identity.User.Password = ProxyProvider.EncryptPassword(this.identity.User.Username, password);
                this.identity.User.PasswordDate = DateTime.UtcNow;
                return this.identity.User.ChangePassword();

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// True when MinimumPasswordAge is 0, when there is no PasswordDate, or when PasswordDate
        /// plus that many days is strictly before now. For example, with a minimum of 1 day, a
        /// password changed 23 hours ago gives false.
        /// </summary>
        public static bool MinimumPasswordAgeIsExpired(IUser user)
        {
            if (ShConfigurationManager.Instance.AccountPolicy.MinimumPasswordAge == 0)
                return true;

            if (user.PasswordDate == null)
                return true;

            if (user.PasswordDate.Value.AddDays(ShConfigurationManager.Instance.AccountPolicy.MinimumPasswordAge) < DateTime.UtcNow)
                return true;

            return false;
        }
        public static bool IsPasswordExpired()
        {
            return true;
        }
        /// <summary>
        /// Unlike CheckPasswordExpiration, a MaximumPasswordAge of 0 means never expired, even
        /// without a PasswordDate. Otherwise a missing date, or one at or past the maximum age,
        /// counts as expired except for system users.
        /// </summary>
        public static bool IsPasswordExpired(IUser user)
        {
            if (ShConfigurationManager.Instance.AccountPolicy.MaximumPasswordAge == 0)
                return false;

            if (user.PasswordDate == null || user.PasswordDate.Value.AddDays(ShConfigurationManager.Instance.AccountPolicy.MaximumPasswordAge) <= DateTime.UtcNow)
            {
                return !user.IsSystem ? true : false;
            }

            return false;
        }

        #endregion
    }
}
