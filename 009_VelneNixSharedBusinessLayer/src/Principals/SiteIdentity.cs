/*
 * Exposes an IUser as an IIdentity by copying its email, existence and validity flags when built
 * from a user. The protected internal constructor loads the user through Initialize. The public
 * parameterless one leaves all fields unset, so Name and User are null and IsAuthenticated is
 * false. Dispose releases the held user.
 */
using System;
using System.Security.Principal;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Principals
{
    public class SiteIdentity : IIdentity, IDisposable, IHaveUser
    {
        protected IUser user;
        protected string name;
        protected bool userExists;
        private bool isValidUser;

        public string AuthenticationType
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                // True only for a user that exists and is valid.
                return userExists && isValidUser;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public IUser User
        {
            get
            {
                return user;
            }
        }

        public bool UserExists
        {
            get
            {
                return userExists;
            }
        }

        public bool IsValidUser
        {
            get
            {
                return isValidUser;
            }
        }

        protected internal SiteIdentity(IUser user, bool load = false)
        {
            Initialize(user, load);
        }

        public SiteIdentity()
        {
        }

        ~SiteIdentity()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the user is disposed only by an explicit Dispose call,
        /// after which User returns null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && user != null)
            {
                user.Dispose();

                user = null;
            }
        }

        private void Initialize(IUser user, bool load)
        {
            // Load runs first because the three values below are copied from the loaded user, so
            // they do not follow later changes.
            user.Load();

            this.user = user;

            name = user.Email;
            userExists = user.Exists;
            isValidUser = user.IsValidUser;

            // Linked data loads only when it was requested and the user exists.
            if (userExists & load)
            {
                this.user.LoadLinkedData();
            }
        }
    }
}
