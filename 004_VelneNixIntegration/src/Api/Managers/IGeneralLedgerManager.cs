namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges general ledger codes with the accounting package.
    /// </summary>
    public interface IGeneralLedgerManager : IIntegrationManager
    {
    }
}
