namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges suppliers with the accounting package.
    /// </summary>
    public interface ISupplierManager : IIntegrationManager
    {
    }
}
