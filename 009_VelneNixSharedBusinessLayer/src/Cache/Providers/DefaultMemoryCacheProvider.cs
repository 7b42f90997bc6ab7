using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using VelneNix.Shared.BusinessLayer.Cache.Base;
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using System;

namespace VelneNix.Shared.BusinessLayer.Cache.Providers
{
    /// <summary>
    /// Cache provider backed by an in-process MemoryCache, with entries expiring at an absolute
    /// time.
    /// </summary>
    public class DefaultMemoryCacheProvider : CacheProviderBase<MemoryCache>
    {
        private MemoryCache cache;
        private object sync = new object();

        /// <summary>
        ///  Uses <see cref="DEFAULT_EXPIRATION_TIME_IN_MINUTES"/> for caching purposes
        /// </summary>
        public DefaultMemoryCacheProvider() { }

        /// <summary>
        /// Set the default expiration time for every cache object, unless specified otherwise
        /// </summary>
        /// <param name="expirationTimeInMinutes">Time for expiration in minutes</param>
        public DefaultMemoryCacheProvider(int expirationTimeInMinutes) : base(expirationTimeInMinutes)
        {
        }

        /// <summary>
        /// Retrieve the memory cache. If cache does not exist, create it
        /// 
        /// https://docs.microsoft.com/en-us/aspnet/core/performance/caching/memory
        /// </summary>
        protected override MemoryCache Cache
        {
            // Two threads calling this at the same time may each create a cache, and entries set
            // in the one that is replaced are lost.
            get
            {
                // no lock needed, see: http://stackoverflow.com/a/33365474
                if (cache == null)
                {
                    cache = new MemoryCache(new MemoryCacheOptions());
                }

                return cache;
            }
        }

        /// <summary>
        /// Get an element in the cache
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="key">Key to retrieve object</param>
        /// <returns>Returns object, If key is not set, returns the type default</returns>
        public override T Get<T>(string key)
        {
            // A missing key returns null, and this cast throws when T is a value type.
            return (T)Cache.Get(key);
        }

        /// <summary>
        /// Sets an object in the cache
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="key">The key to relate the object with</param>
        /// <param name="data">Object to be set into cache</param>
        public override void Set<T>(string key, T data)
        {
            this.Set<T>(key, data, initialCacheExpirationTime);
        }

        /// <summary>
        /// Sets an object in the cache
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="key">The key to relate the object with</param>
        /// <param name="data">Object to be set into cache</param>
        public override void Set<T>(string key, T data, int cacheExpirationTime)
        {
            // The expiry is absolute, so reading an entry does not extend it; for example, 60
            // minutes from 10:00 gives 11:00.
            Cache.Set<T>(key, data, DateTime.Now.Add(TimeSpan.FromMinutes(cacheExpirationTime)));
        }

        /// <summary>
        /// Verifies the existence of an object in the cache
        /// </summary>
        /// <param name="key">Key to be verified</param>
        /// <returns>True if set or False if not</returns>
        public override bool IsSet(string key)
        {
            // An entry stored with a null value counts as not set.
            return Cache.Get(key) != null;
        }

        /// <summary>
        /// Invalidate (remove) an element from cache
        /// </summary>
        /// <param name="key">The cached object to invalidate</param>
        public override void Invalidate(string key)
        {
            // An entry holding null is never removed here.
            if (Cache.Get(key) != null)
            {
                Cache.Remove(key);
            }
        }

        /// <summary>
        /// Invalidate (remove) all element from cache
        /// </summary>
        public override void InvalidateAll()
        {
            // MemoryCache offers no call that clears every entry.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Retrieve an element from cache, if not existent, it will execute the function (in parameter) so that it can be set in cache
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        /// <param name="getFunc">Function to execute in case element is not set in cache</param>
        public override T GetWithSet<T>(string key, ICacheFunction<T> getFunc)
        {
            return GetWithSet<T>(key, getFunc, initialCacheExpirationTime);
        }

        /// <summary>
        /// Retrieve an element from cache, if not existent, it will execute the function (in parameter) so that it can be set in cache
        /// Sets a custom expiration time for the object in context
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        /// <param name="getFunc">Function to execute in case element is not set in cache</param>
        /// <param name="cacheExpirationTime">Custom cache expiration time</param>
        public override T GetWithSet<T>(string key, ICacheFunction<T> getFunc, int cacheExpirationTime)
        {
            // Check, load and store are not atomic, so parallel misses each call getFunc and the
            // last value written wins.
            T data = default(T);

            data = (T)Cache.Get(key);

            if (data == null)
            {
                // A null result is stored as well, and since null reads as a miss, getFunc runs
                // again on every later call.
                data = getFunc.Invoke();

                var cacheEntryOptions = new MemoryCacheEntryOptions()
                {
                    // Set cache entry to absolute expiration
                    AbsoluteExpiration = DateTime.Now.Add(TimeSpan.FromMinutes(cacheExpirationTime))
                };

                Cache.Set<T>(key, data, cacheEntryOptions);
            }

            return data;
        }
    }
}
