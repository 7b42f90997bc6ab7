namespace VelneNix.Integration.Api.Managers
{
    /// <summary>
    /// Exchanges invoices with the accounting package.
    /// </summary>
    public interface IInvoiceManager : IIntegrationManager
    {
    }
}
