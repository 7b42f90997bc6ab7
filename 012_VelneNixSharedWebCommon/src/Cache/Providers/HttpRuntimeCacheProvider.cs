using VelneNix.Shared.BusinessLayer.Cache.Base;
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using System;
using System.Web;
using System.Web.Caching;

namespace VelneNix.Shared.WebCommon.Cache.Providers
{
    /// <summary>
    /// Entries live in the process-wide ASP.NET runtime cache, so they are shared by every request
    /// in the application domain and lost when it recycles.
    /// </summary>
    public class HttpRuntimeCacheProvider : CacheProviderBase<System.Web.Caching.Cache>
    {
        protected override System.Web.Caching.Cache Cache => HttpRuntime.Cache;

        public override T Get<T>(string key)
        {
            try
            {
                // A missing key and a stored value of the wrong type both yield default(T), so
                // callers cannot tell a miss from a failed cast.
                if (Cache[key] == null)
                {
                    return default(T);
                }

                return (T)Cache[key];
            }
            catch
            {
                return default(T);
            }
        }

        public override void Set<T>(string key, T data)
        {
            Set(key, data, initialCacheExpirationTime);
        }

        public override void Set<T>(string key, T data, int cacheExpirationTime)
        {
            // Absolute expiry in minutes with no sliding window: an entry set with 10 expires ten
            // minutes later however often it is read.
            Cache.Insert(key, data, null, DateTime.Now.AddMinutes(cacheExpirationTime), TimeSpan.Zero);
        }

        public override bool IsSet(string key)
        {
            return Cache[key] != null;
        }

        public override void Invalidate(string key)
        {
            Cache.Remove(key);
        }
    }
}
