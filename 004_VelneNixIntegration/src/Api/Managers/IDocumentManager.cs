namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges documents with the accounting package.
    /// </summary>
    public interface IDocumentManager : IIntegrationManager
    {
    }
}
