/*
 * Wraps a producer of a cacheable value, called through Invoke.
 */
namespace VelneNix.Shared.BusinessLayer.Cache.Interfaces
{
    public interface ICacheFunction<T> where T: ICacheable
    {
        T Invoke();
    }
}
