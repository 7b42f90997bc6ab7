namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges payment terms with the accounting package.
    /// </summary>
    public interface ITermManager : IIntegrationManager
    {
    }
}
