/*
 * Abstract base for an integration that holds an optional manager per business entity, all passed
 * to the constructor and each allowed to be null. The login manager is handed a back-reference to
 * the integration as it is stored. IsSupported answers capability questions by using reflection on
 * the runtime type of the matching manager, and it only recognises the Invoice and Shipment
 * entities.
 */
namespace VelneNix.Integration.Base {
    using Api;
    using Api.Managers;
    using System.Reflection;
    using VelneNix.Integration.Common.Metadata;

    /// <summary>
    /// IntegrationBase class.
    /// </summary>
    public abstract class IntegrationBase : IIntegration {

        #region Properties

        /// <summary>
        /// Settings
        /// </summary>
        public abstract IIntegrationSettings Settings { get; }

        /// <summary>
        /// Name
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// OfficialName
        /// </summary>
        public abstract string OfficialName { get; }

        /// <summary>
        /// Whether file export is supported for the given filter.
        /// </summary>
        public abstract bool IsFileExportSupported(IIntegrationFilter filter);

        #endregion

        /// <summary>
        /// IntegrationBase constructor.
        /// </summary>
        public IntegrationBase(ILoginManager loginManager = null, IInvoiceManager invoiceManager = null, IPurchaseOrderManager purchaseOrderManager = null, ISupplierManager supplierManager = null, IChargeToManager chargeToManager = null, IGeneralLedgerManager generalLedgerManager = null, IItemManager itemManager = null, ITermManager termManager = null, ITaxManager taxManager = null, IDepartmentManager departmentManager = null, IDocumentManager documentManager = null, ICompanyManager companyManager = null, IShipmentManager shipmentManager = null, IWebHookManager webHookManager = null, IDeliveryLocationManager deliveryLocationmanager = null) {
            // This runs inside the base constructor, so the login manager receives this instance
            // before any derived constructor body has run, and derived state such as Settings may
            // not be ready yet when the reference is taken.
            LoginManager = loginManager;
            InvoiceManager = invoiceManager;
            PurchaseOrderManager = purchaseOrderManager;
            SupplierManager = supplierManager;
            ChargeToManager = chargeToManager;
            GeneralLedgerManager = generalLedgerManager;
            ItemManager = itemManager;
            TermManager = termManager;
            TaxManager = taxManager;
            DepartmentManager = departmentManager;
            DocumentManager = documentManager;
            CompanyManager = companyManager;
            ShipmentManager = shipmentManager;
            WebHookManager = webHookManager;
            DeliveryLocationManager = deliveryLocationmanager;
        }

        /// <summary>
        /// IsEnabled
        /// </summary>
        public bool IsEnabled => Settings.IsEnabled;

        /// <summary>
        /// Managers
        /// </summary>
        public IIntegrationManager[] Managers => new IIntegrationManager[] { InvoiceManager, PurchaseOrderManager, SupplierManager, ChargeToManager, GeneralLedgerManager, ItemManager, TermManager, TaxManager, DepartmentManager, DocumentManager, CompanyManager, ShipmentManager, WebHookManager, DeliveryLocationManager };

        /// <summary>
        /// Login Manager
        /// </summary>
        public ILoginManager LoginManager {
            get { return loginManager; }
            private set {
                loginManager = value;
                // A null login manager is stored as null with no back-reference, so LoginManager
                // stays null rather than throwing here.
                if (value != null) {
                    loginManager.Integration = this;
                }
            }
        }
        /// <summary>
        /// Backing field for LoginManager, kept explicitly because its setter must also set the
        /// Integration back-reference on the manager.
        /// </summary>
        private ILoginManager loginManager;

        /// <summary>
        /// Invoice Manager
        /// </summary>
        public IInvoiceManager InvoiceManager { get; protected set; }

        /// <summary>
        /// PurchaseOrder Manager
        /// </summary>
        public IPurchaseOrderManager PurchaseOrderManager { get; protected set; }

        /// <summary>
        /// Supplier Manager
        /// </summary>
        public ISupplierManager SupplierManager { get; protected set; }

        /// <summary>
        /// ChargeToManager
        /// </summary>
        public IChargeToManager ChargeToManager { get; protected set; }

        /// <summary>
        /// GeneralLedger Manager
        /// </summary>
        public IGeneralLedgerManager GeneralLedgerManager { get; protected set; }

        /// <summary>
        /// Term Manager
        /// </summary>
        public ITermManager TermManager { get; protected set; }

        /// <summary>
        /// Item Manager
        /// </summary>
        public IItemManager ItemManager { get; protected set; }

        /// <summary>
        /// Tax Manager
        /// </summary>
        public ITaxManager TaxManager { get; protected set; }

        /// <summary>
        /// Department Manager
        /// </summary>
        public IDepartmentManager DepartmentManager { get; protected set; }

        /// <summary>
        /// Document Manager
        /// </summary>
        public IDocumentManager DocumentManager { get; protected set; }

        /// <summary>
        /// CompanyManager
        /// </summary>
        public ICompanyManager CompanyManager { get; protected set; }

        /// <summary>
        /// ShipmentManager
        /// </summary>
        public IShipmentManager ShipmentManager { get; protected set; }

        /// <summary>
        /// WebHookManager
        /// </summary>
        public IWebHookManager WebHookManager { get; protected set; }

        /// <summary>
        /// DeliveryLocationManager
        /// </summary>
        public IDeliveryLocationManager DeliveryLocationManager { get; protected set; }

        /// <summary>
        /// Checks whether a method is supported by reading its attributes
        /// </summary>
        public bool IsSupported(IIntegrationFilter filter) {
            // An invalid filter is rejected before its Entity, Method or Args are read, so the
            // reflection lookups below only see filters that report themselves valid.
            if (filter.IsValid == false) {
                return false;
            }
            // The entity is matched as an exact, case-sensitive string, so "invoice" falls through
            // to the default branch and returns false.
            switch (filter.Entity) {
                case "Invoice": {
                    // With no invoice manager supplied, no invoice method can be supported.
                    if (InvoiceManager == null) {
                        return false;
                    }
                    // The lookup uses the manager's runtime type and the public method whose
                    // parameter types exactly match filter.Args, so an overload with other
                    // parameter types does not count as a match.
                    MethodInfo method = InvoiceManager.GetType().GetMethod(filter.Method, filter.Args);
                    // Passing false means a NotSupportedAttribute is checked only on the method as
                    // found on the runtime type, not on overridden base declarations. For example,
                    // a method that is found and carries no such attribute reaches the break below
                    // and the result is true.
                    if (method == null || method.GetCustomAttribute<NotSupportedAttribute>(false) != null) {
                        return false;
                    }
                    break;
                }
                case "Shipment": {
                    // This has the same shape as the invoice branch: a missing shipment manager
                    // means unsupported.
                    if (ShipmentManager == null) {
                        return false;
                    }
                    // As with invoices, the match needs the exact method name and argument types
                    // on the concrete shipment manager's type.
                    MethodInfo method = ShipmentManager.GetType().GetMethod(filter.Method, filter.Args);
                    if (method == null || method.GetCustomAttribute<NotSupportedAttribute>(false) != null) {
                        return false;
                    }
                    break;
                }
                default:
                    // Any other entity reports unsupported, even one whose manager is present,
                    // such as Supplier or Item, because this method only inspects the invoice and
                    // shipment managers.
                    return false;
            }
            // This is reached only from a branch that found a matching method without
            // NotSupportedAttribute.
            return true;
        }

    }

}
