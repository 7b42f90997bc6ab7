/*
 * Process-wide singleton that maps OAuth2 access tokens to their expiry, company and user. Every
 * read and write takes the same lock. An expired token is removed when it is looked up, so lookups
 * also clean the cache.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Cache.OAuth2
{
    public sealed class OAuth2Cache
    {
        /// <summary>
        /// Passing true makes the Lazy thread-safe, so concurrent first calls still create exactly
        /// one instance.
        /// </summary>
        private static readonly Lazy<OAuth2Cache> lazyInitialization = new Lazy<OAuth2Cache>(() => { return new OAuth2Cache(); }, true);

        /// <summary>
        /// Created on the first add. Item1 is compared with DateTime.UtcNow, so expiry dates must
        /// be given in UTC.
        /// </summary>
        private Dictionary<string, Tuple<DateTime, Guid, IUser>> cachedAccessToken;

        private readonly object syncRoot = new object();

		#region Constructor

        /// <summary>
        /// Private constructor to keep singleton instance
        /// </summary>
        private OAuth2Cache()
        {
        }
		
		#endregion

		#region Instance

        public static OAuth2Cache Instance { get { return lazyInitialization.Value; } }
		
		#endregion
		
		#region Methods

        public void AddAccessTokenToCache(string accessToken, DateTime expirationDate, Guid companyGID, IUser user)
        {
            lock (syncRoot)
            {
                if (cachedAccessToken == null)
                {
                    cachedAccessToken = new Dictionary<string, Tuple<DateTime, Guid, IUser>>();
                }

                // Dictionary.Add throws for a token that is already present, so a token must be
                // invalidated before it is added again.
                cachedAccessToken.Add(accessToken, Tuple.Create(expirationDate, companyGID, user));
            }
        }

        /// <summary>
        /// The ref arguments are written only when true is returned. Otherwise they keep the
        /// caller's values.
        /// </summary>
        public bool IsAccessTokenValidInCache(string accessToken, ref Guid companyGID, ref IUser user)
        {
            lock (syncRoot)
            {
                if (cachedAccessToken != null)
                {
                    Tuple<DateTime, Guid, IUser> tuple;

                    if (cachedAccessToken.TryGetValue(accessToken, out tuple))
                    {
                        // The comparison is strict: an expiry equal to the current time counts as
                        // expired.
                        if (tuple.Item1 > DateTime.UtcNow)
                        {
                            companyGID = tuple.Item2;
                            user = tuple.Item3;
                            return true;
                        }
                        else
                        {
                            // This re-enters the lock, which Monitor allows on the same thread,
                            // and removes the expired entry before false is returned.
                            InvalidateAccessToken(accessToken);
                        }
                    }
                }

                return false;
            }
        }

        public bool InvalidateAccessToken(string accessToken)
        {
            lock (syncRoot)
            {
                if ((cachedAccessToken != null) && (cachedAccessToken.ContainsKey(accessToken)))
                {
                    return cachedAccessToken.Remove(accessToken);
                }

                return false;
            }
        }
        
        #endregion
    }
}
