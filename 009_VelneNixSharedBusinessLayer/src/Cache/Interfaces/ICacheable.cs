namespace VelneNix.Shared.BusinessLayer.Cache.Interfaces
{
    /// <summary>
    /// Marks a type whose instances may be held by an ICacheProvider.
    /// </summary>
    public interface ICacheable
    {
    }
}
