namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges companies with the accounting package.
    /// </summary>
    public interface ICompanyManager : IIntegrationManager
    {
    }
}
