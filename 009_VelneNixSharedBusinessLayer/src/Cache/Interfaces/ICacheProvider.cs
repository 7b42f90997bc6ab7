/*
 * A string-keyed cache of cacheable items, with optional expiry times, lookups, presence checks,
 * and invalidation of one key or of all keys.
 */
namespace VelneNix.Shared.BusinessLayer.Cache.Interfaces
{
    public interface ICacheProvider
    {
        T Get<T> (string key) where T : ICacheable;
        void Set<T>(string key, T data) where T : ICacheable;
        void Set<T>(string key, T data, int cacheExpirationTime) where T : ICacheable;
        T GetWithSet<T>(string key, ICacheFunction<T> getFunc) where T : ICacheable;
        T GetWithSet<T>(string key, ICacheFunction<T> getFunc, int cacheExpirationTime) where T : ICacheable;
        bool IsSet(string key);

        void Invalidate(string key);
        void InvalidateAll();
    }
}
