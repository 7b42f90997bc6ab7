namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges purchase orders with the accounting package.
    /// </summary>
    public interface IPurchaseOrderManager : IIntegrationManager
    {
    }
}
