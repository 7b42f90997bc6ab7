namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges departments with the accounting package.
    /// </summary>
    public interface IDepartmentManager : IIntegrationManager
    {
    }
}
