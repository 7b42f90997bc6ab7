namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Settings an integration is switched on with; Implementation names the variant to use.
    /// </summary>
    public interface IIntegrationSettings
    {
        bool IsEnabled { get; }
        string Implementation { get; }
    }
}
