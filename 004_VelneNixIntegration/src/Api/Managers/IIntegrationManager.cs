namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// A manager of one kind of record within an integration.
    /// </summary>
    public interface IIntegrationManager
    {
    }
}
