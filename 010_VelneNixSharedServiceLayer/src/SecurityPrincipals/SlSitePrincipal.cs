namespace VelneNix.Shared.ServiceLayer.SecurityPrincipals
{
    using System;
    using System.Security.Principal;
    using Base;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using VelneNix.Shared.BusinessLayer.Principals;

    /// <summary>
    /// The System Site's implementation of IPrincipal
    /// </summary>
    public class SlSitePrincipal : IPrincipal
    {
        #region data members

        /// <summary>
        /// Every member forwards to this principal; it is set only in the constructors and never
        /// replaced.
        /// </summary>
        private SitePrincipal targetPrincipal;

        #endregion

        #region properties

        protected internal SitePrincipal TargetPrincipal
        {
            get { return this.targetPrincipal; }
        }

        /// <summary>
        /// The identity associated with the current principal.
        /// </summary>
        public IIdentity Identity
        {
            // A new identity wrapper is built on every read, so repeated reads do not return the
            // same instance.
            get { return new SlSiteIdentity(this.TargetPrincipal.Identity as SiteIdentity); }
        }

        #endregion


        /// <summary>
        /// Determines whether the current principal belongs to the specified role.
        /// </summary>
        /// <param name="role">The role name</param>
        /// <returns>True if the principal is in the role</returns>
        public bool IsInRole(string role)
        {
            return this.TargetPrincipal.IsInRole(role);
        }


        #region constructors

        /// <summary>
        /// When load is true, the user's roles are loaded when the principal is created.
        /// </summary>
        protected SlSitePrincipal(IUser user, bool load = false)
        {
            this.targetPrincipal = new SitePrincipal(user, load);
        }

        protected SlSitePrincipal(SitePrincipal principal)
        {
            this.targetPrincipal = principal;
        }

        #endregion

        #region methods

        /// <summary>
        /// Creates a new principal.
        /// </summary>
        /// <param name="user">An user</param>
        /// <param name="load">True if we should load user's roles</param>
        /// <returns>The site principal</returns>
        public static SlSitePrincipal Create(IUser user, bool load = false)
        {
            return new SlSitePrincipal(user, load);
        }

        /// <summary>
        /// Creates a new principal and verifies the supplied password to the object user.
        /// </summary>
        /// <param name="password">The password to validate</param>
        /// <param name="user">An user</param>
        /// <param name="load">True if we should load user's roles</param>
        /// <returns>The site principal</returns>
        public static SlSitePrincipal CreateAndValidateAccount(IUser user, string password, bool isLogin, bool load = false)
        {
            // The cast relies on the implicit conversion from SitePrincipal, so a null result from
            // validation comes back as null.
            return (SlSitePrincipal)SitePrincipal.CreateAndValidateAccount(user, password, isLogin, load, false);
        }

        /// <summary>
        /// Creates a new principal and verifies the supplied encrypted password to the object user.
        /// </summary>
        /// <param name="password">An encrypted password</param>
        /// <param name="user">An user</param>
        /// <param name="load">True if we should load user's roles</param>
        /// <returns>The site principal</returns>
        public static SlSitePrincipal DecryptAndValidateAccount(string password, IUser user, bool isLogin, bool load = false)
        {
            // The password arrives encrypted; the business principal decrypts it before
            // validating.
            return (SlSitePrincipal)SitePrincipal.DecryptAndValidateAccount(password, user, isLogin, load);
        }

        /// <summary>
        /// Check a clear password against the stored hash.
        /// </summary>
        /// <param name="password">The password to validate</param>
        /// <param name="checkRaw">Optionally checks against raw hash or hash2</param>
        /// <returns>The check result</returns>
        public bool CheckPassword(String password, bool checkRaw = false)
        {
            return this.TargetPrincipal.CheckPassword(password, checkRaw);
        }


        /// <summary>
        /// Check the clear password format against the supplied password rules.
        /// </summary>
        /// <param name="password">The password to validate</param>
        /// <returns>The check result</returns>
        public bool CheckPasswordFormat(String password)
        {
            return this.TargetPrincipal.CheckPasswordFormat(password);
        }


        /// <summary>
        /// Encrypt the password and stores it.
        /// </summary>
        /// <param name="password">The password to store</param>
        /// <param name="checkPasswordConstraints">If set to true, validate the password against the supplied password rules.</param>
        /// <param name="passwordResetGuid">Optionally resets user's password reset guid with new one and store in DB</param>
        /// <returns>Returns true for success or/and false with an errorMessage</returns>
        public bool StorePassword(String password, bool checkPasswordConstraints, Guid passwordResetGuid)
        {
            return this.TargetPrincipal.StorePassword(password, checkPasswordConstraints, passwordResetGuid);
        }


        /// <summary>
        /// Encrypt the password and stores it.
        /// </summary>
        /// <param name="password">The password to store</param>
        /// <param name="checkPasswordConstraints">If set to true, validate the password against the supplied password rules.</param>
        /// <param name="errorMessage">Returned validation error message</param>
        /// <returns>The check result</returns>
        public bool StorePassword(String password, bool checkPasswordConstraints, out String errorMessage)
        {
            return this.TargetPrincipal.StorePassword(password, checkPasswordConstraints, out errorMessage);
        }


        /// <summary>
        /// Checks if the minimum age is expired
        /// </summary>
        /// <param name="user">The user to check</param>
        /// <returns>True if its expired</returns>
        public static bool MinimumPasswordAgeIsExpired(IUser user)
        {
            return SitePrincipal.MinimumPasswordAgeIsExpired(user);
        }


        /// <summary>
        /// Always reports the password lifetime as expired.
        /// </summary>
        /// <returns>Always true</returns>
        public static bool IsPasswordExpired()
        {
            return true;
        }


        /// <summary>
        /// Checks if the lifetime is expired.
        /// </summary>
        /// <param name="user">The user to check</param>
        /// <returns>True if its expired</returns>
        public static bool IsPasswordExpired(IUser user)
        {
            return SitePrincipal.IsPasswordExpired(user);
        }
        #endregion


        #region casting

        /// <summary>
        /// A null wrapper converts to null; otherwise the wrapped principal itself is returned.
        /// </summary>
        public static implicit operator SitePrincipal(SlSitePrincipal principal)
        {
            if ((principal != null))
                return principal.TargetPrincipal;
            else
                return null;
        }

        public static implicit operator SlSitePrincipal(SitePrincipal principal)
        {
            if ((principal != null))
                return new SlSitePrincipal(principal);
            else
                return null;
        }


        #endregion
    }
}
