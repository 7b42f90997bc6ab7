/*
 * Wraps a SiteIdentity so it can be used as a .NET IIdentity and an IHaveUser, forwarding identity
 * and user queries to the wrapped object. Implicit conversions move between the wrapper and the
 * wrapped identity, mapping null to null. Disposing the wrapper disposes the wrapped identity and
 * drops it.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Principals;
using System;

namespace VelneNix.Shared.ServiceLayer.SecurityPrincipals
{
    public class SlSiteIdentity : IDisposable, System.Security.Principal.IIdentity, IHaveUser
    {
        private SiteIdentity targetIdentity;
        protected internal SiteIdentity TargetIdentity
        {
            get { return targetIdentity; }
        }

        /// <summary>
        /// AuthenticationType is always empty. The other properties forward to the wrapped
        /// identity, so they throw NullReferenceException after Dispose has cleared it.
        /// </summary>
        public string AuthenticationType { get { return string.Empty; } }
        public bool IsAuthenticated { get { return TargetIdentity.IsAuthenticated; } }
        public string Name { get { return TargetIdentity.Name; } }
        public IUser User { get { return TargetIdentity.User; } }
        public bool UserExists { get { return TargetIdentity.UserExists; } }
        public bool IsValidUser { get { return TargetIdentity.IsValidUser; } }

        protected internal SlSiteIdentity(SiteIdentity identity) { targetIdentity = identity; }

        public SlSiteIdentity() { targetIdentity = new SiteIdentity(); }

        public static implicit operator SiteIdentity(SlSiteIdentity identity) { return (identity != null) ? identity.TargetIdentity : null; }

        /// <summary>
        /// Each conversion creates a new wrapper around the same SiteIdentity, so disposing any one
        /// wrapper disposes the identity shared by all of them.
        /// </summary>
        public static implicit operator SlSiteIdentity(SiteIdentity identity) { return (identity != null) ? new SlSiteIdentity(identity) : null; }

        #region Dispose handling

        /// <summary>
        /// Called when the Garbage Collector finalizes this object
        /// </summary>
        ~SlSiteIdentity() { Dispose(false); }

        /// <summary>
        /// Called when the user wants to get rid of this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handle the Garbage Collector calling this object's destructor and the user calling Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the wrapped identity. The finalizer passes false
            // and does nothing, because the target may already have been finalized.
            if (disposing && (targetIdentity != null))
            {
                targetIdentity.Dispose();
                // Clearing the field makes repeated Dispose calls do nothing.
                targetIdentity = null;
            }
        }
        #endregion
    }
}
