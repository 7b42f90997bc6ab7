using VelneNix.Shared.BusinessLayer.Cache.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Cache.Base
{
    /// <summary>
    /// Base for cache providers, holding the default expiry used when a call gives none.
    /// </summary>
    public abstract class CacheProviderBase<TCache> : ICacheProvider
    {
        /// <summary>
        /// Default value for when time expiration is not set, in minutes
        /// Can be overwritten when passing in a specific value to the constructor
        /// </summary>
        private const int DEFAULT_EXPIRATION_TIME_IN_MINUTES = 60;

        /// <summary>
        /// Time in minutes for the default expiration time. This value will lead every createdCacheObject
        /// </summary>
        protected int initialCacheExpirationTime;

        /// <summary>
        /// The cache singleton (or shared) provider
        /// </summary>
        protected abstract TCache Cache { get; }

        /// <summary>
        /// Retrieve an element from cache
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        public abstract T Get<T>(string key) where T : ICacheable;

        /// <summary>
        /// Set an element in the cache
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        /// <param name="data">The object to put in cache</param>
        public abstract void Set<T>(string key, T data) where T : ICacheable;

        /// <summary>
        /// Set an element in the cache
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        /// <param name="data">The object to put in cache</param>
        /// <param name="cacheExpirationTime">Time in minutes for cache expiration</param>
        public abstract void Set<T>(string key, T data, int cacheExpirationTime) where T : ICacheable;

        /// <summary>
        /// Retrieve an element from cache, if not existent, it will execute the function (in parameter) so that it can be set in cache
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        /// <param name="getFunc">Function to execute in case the element is not set in cache</param>
        public abstract T GetWithSet<T>(string key, ICacheFunction<T> getFunc) where T : ICacheable;

        /// <summary>
        /// Retrieve an element from cache, if not existent, it will execute the function (in parameter) so that it can be set in cache
        /// </summary>
        /// <typeparam name="T">The type of element to get</typeparam>
        /// <param name="key">The key to grab the element</param>
        /// <param name="getFunc">Function to execute in case the element is not set in cache</param>
        /// <param name="cacheExpirationTime">Time in minutes for cache expiration</param>
        public abstract T GetWithSet<T>(string key, ICacheFunction<T> getFunc, int cacheExpirationTime) where T : ICacheable;

        /// <summary>
        /// Verifies the existence of an element in the cache
        /// </summary>
        /// <param name="key">Key to be verified</param>
        /// <returns>True if set or False if not</returns>
        public abstract bool IsSet(string key);

        /// <summary>
        /// Invalidate (remove) an element from cache
        /// </summary>
        /// <param name="key">The cached element to invalidate</param>
        public abstract void Invalidate(string key);

        /// <summary>
        /// Invalidate (remove) all element from cache
        /// </summary>
        public abstract void InvalidateAll();

        /// <summary>
        /// Uses <see cref="DEFAULT_EXPIRATION_TIME_IN_MINUTES"/> for caching purposes
        /// </summary>
        public CacheProviderBase() : this(DEFAULT_EXPIRATION_TIME_IN_MINUTES) { }

        /// <summary>
        /// Set the default expiration time for every cached element, unless specified otherwise.
        /// </summary>
        /// <param name="expirationTimeInMinutes">Time for expiration in minutes</param>
        public CacheProviderBase(int expirationTimeInMinutes)
        {
            // The value is in minutes and is not checked, so zero or a negative value gives
            // entries that are already expired.
            this.initialCacheExpirationTime = expirationTimeInMinutes;
        }
    }
}
