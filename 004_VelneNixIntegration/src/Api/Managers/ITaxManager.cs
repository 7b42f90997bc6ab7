namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges tax codes with the accounting package.
    /// </summary>
    public interface ITaxManager : IIntegrationManager
    {
    }
}
