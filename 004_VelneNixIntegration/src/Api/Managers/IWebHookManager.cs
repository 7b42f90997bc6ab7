namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges web hook notifications with the accounting package.
    /// </summary>
    public interface IWebHookManager : IIntegrationManager
    {
    }
}
