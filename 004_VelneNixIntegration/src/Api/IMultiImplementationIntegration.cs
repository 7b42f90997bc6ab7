namespace VelneNix.Integration.Api
{
    /// <summary>
    /// An integration that picks one of several variants of type T.
    /// </summary>
    public interface IMultiImplementationIntegration<T>
    {
    }
}
