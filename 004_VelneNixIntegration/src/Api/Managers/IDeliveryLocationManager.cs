namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges delivery locations with the accounting package.
    /// </summary>
    public interface IDeliveryLocationManager : IIntegrationManager
    {
    }
}
