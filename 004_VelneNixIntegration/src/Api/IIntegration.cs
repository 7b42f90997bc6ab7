/*
 * Exposes one accounting integration through fifteen manager properties, one per kind of record,
 * so a caller picks the manager for the entity it exchanges and checks it for null first.
 */
using VelneNix.Integration.Api.Managers;

namespace VelneNix.Integration.Api
{
    /// <summary>
    /// One accounting integration and the managers it offers; a manager it lacks reads null.
    /// </summary>
    public interface IIntegration
    {
        ILoginManager LoginManager { get; }
        IInvoiceManager InvoiceManager { get; }
        IPurchaseOrderManager PurchaseOrderManager { get; }
        ISupplierManager SupplierManager { get; }
        IChargeToManager ChargeToManager { get; }
        IGeneralLedgerManager GeneralLedgerManager { get; }
        IItemManager ItemManager { get; }
        ITermManager TermManager { get; }
        ITaxManager TaxManager { get; }
        IDepartmentManager DepartmentManager { get; }
        /// <summary>
        /// Like the charge-to, company, delivery-location and department managers, this one derives
        /// from IIntegrationManager.
        /// </summary>
        IDocumentManager DocumentManager { get; }
        ICompanyManager CompanyManager { get; }
        IShipmentManager ShipmentManager { get; }
        IWebHookManager WebHookManager { get; }
        IDeliveryLocationManager DeliveryLocationManager { get; }
    }
}
