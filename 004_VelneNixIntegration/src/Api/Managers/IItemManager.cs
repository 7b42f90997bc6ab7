namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges items with the accounting package.
    /// </summary>
    public interface IItemManager : IIntegrationManager
    {
    }
}
