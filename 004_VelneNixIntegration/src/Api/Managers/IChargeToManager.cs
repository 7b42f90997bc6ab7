namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges charge-to accounts with the accounting package.
    /// </summary>
    public interface IChargeToManager : IIntegrationManager
    {
    }
}
