namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Signs in to the accounting package; Integration points back at the integration it serves.
    /// </summary>
    public interface ILoginManager
    {
        IIntegration Integration { get; set; }
    }
}
