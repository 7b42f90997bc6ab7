/*
 * Checks that HttpRuntimeCacheProvider.GetWithSet runs its load function only when the key is
 * absent, returns the same cached object on a hit, and loads a fresh object once InvalidateAll has
 * cleared the cache.
 */
using VelneNix.Shared.BusinessLayer.Cache.Base;
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.WebCommon.Cache.Providers;
using Xunit;

namespace VelneNix.Tests.Web
{
    /// <summary>
    /// The web cache provider over ASP.NET's runtime cache.
    /// </summary>
    public class CacheTests
    {
        private class CountingFunction : ICacheFunction<UserLogoutCache>
        {
            /// <summary>
            /// Counts each Invoke, so an unchanged count shows a cache hit and a higher count shows
            /// a reload.
            /// </summary>
            public int Calls;

            public UserLogoutCache Invoke()
            {
                Calls++;
                return new UserLogoutCache();
            }
        }

        [Fact]
        public void GetWithSetLoadsOnceUntilInvalidated()
        {
            var cache = new HttpRuntimeCacheProvider();
            var load = new CountingFunction();

            UserLogoutCache first = cache.GetWithSet("web-cache-test", load);
            Assert.Same(first, cache.GetWithSet("web-cache-test", load));
            Assert.Equal(1, load.Calls);

            // After clearing, IsSet must report the key gone, and the next GetWithSet must build a
            // new object, which brings Calls to 2.
            cache.InvalidateAll();

            Assert.False(cache.IsSet("web-cache-test"));
            Assert.NotSame(first, cache.GetWithSet("web-cache-test", load, 5));
            Assert.Equal(2, load.Calls);
        }
    }
}
