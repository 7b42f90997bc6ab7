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

        public override void InvalidateAll()
        {
            // The keys are gathered first, since removing entries while enumerating the cache
            // would change it under the enumerator.
            var keys = new System.Collections.Generic.List<string>();
            foreach (System.Collections.DictionaryEntry entry in Cache)
                keys.Add((string)entry.Key);
            foreach (string key in keys)
                Cache.Remove(key);
        }

        public override T GetWithSet<T>(string key, ICacheFunction<T> getFunc)
        {
            return GetWithSet(key, getFunc, initialCacheExpirationTime);
        }

        /// <summary>
        /// On a miss, getFunc's result is stored with the given expiry and returned. A null
        /// result is not stored, so the next call runs getFunc again.
        /// </summary>
        public override T GetWithSet<T>(string key, ICacheFunction<T> getFunc, int cacheExpirationTime)
        {
            T data = Get<T>(key);

            if (data == null)
            {
                data = getFunc.Invoke();
                if (data != null)
                    Set(key, data, cacheExpirationTime);
            }

            return data;
        }
    }
}
