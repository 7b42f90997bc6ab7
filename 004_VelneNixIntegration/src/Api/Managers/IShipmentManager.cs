namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges shipments with the accounting package.
    /// </summary>
    public interface IShipmentManager : IIntegrationManager
    {
    }
}
