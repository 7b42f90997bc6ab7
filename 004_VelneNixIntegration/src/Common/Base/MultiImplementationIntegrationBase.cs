/*
 * Base for integrations that can run on one of several backends of type T, each exposing the same
 * set of managers. Each manager getter returns the manager injected through the second constructor
 * when one was given, and otherwise the matching manager of Implementation, which is picked from
 * Implementations by the key in Settings.Implementation or falls back to DefaultImplementation.
 * Because Settings is read on every access, changing the configured key switches the backend
 * without rebuilding the object. IsSupported uses reflection on the resolved invoice or shipment
 * manager to tell whether a requested method exists and is not marked as unsupported.
 */
using VelneNix.Integration.Api;
using VelneNix.Integration.Api.Managers;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VelneNix.Integration.Common.Base
{
    /// <summary>
    /// T is itself an IIntegration, so every backend provides the full set of manager properties
    /// this class forwards to.
    /// </summary>
    public abstract class MultiImplementationIntegrationBase<T> : IIntegration, IMultiImplementationIntegration<T> where T : IIntegration
    {
        private ILoginManager loginManager;

        private IInvoiceManager invoiceManager;

        private IPurchaseOrderManager purchaseOrderManager;

        private ISupplierManager supplierManager;

        private IChargeToManager chargeToManager;

        private IGeneralLedgerManager generalLedgerManager;

        private IItemManager itemManager;

        private ITermManager termManager;

        private ITaxManager taxManager;

        private IDepartmentManager departmentManager;

        private IDocumentManager documentManager;

        private ICompanyManager companyManager;

        private IShipmentManager shipmentManager;

        private IWebHookManager webHookManager;

        private IDeliveryLocationManager deliveryLocationManager;

        /// <summary>
        /// Used whenever Implementations is null or lacks the configured key; if it returns null,
        /// any manager getter without an injected manager throws NullReferenceException.
        /// </summary>
        public abstract T DefaultImplementation { get; }

        /// <summary>
        /// Leaves every manager field null, so all managers come from the selected implementation.
        /// </summary>
        public MultiImplementationIntegrationBase(IDictionary<string, T> implementations)
        {
            Implementations = implementations;
        }

        /// <summary>
        /// Managers passed here take priority over the implementation's; omitted ones stay null and
        /// fall through to Implementation. Implementations is left null unless a derived class sets
        /// it, so the fallback is then DefaultImplementation.
        /// </summary>
        public MultiImplementationIntegrationBase(
            ILoginManager loginManager = null,
            IInvoiceManager invoiceManager = null,
            IPurchaseOrderManager purchaseOrderManager = null,
            ISupplierManager supplierManager = null,
            IChargeToManager chargeToManager = null,
            IGeneralLedgerManager generalLedgerManager = null,
            IItemManager itemManager = null,
            ITermManager termManager = null,
            ITaxManager taxManager = null,
            IDepartmentManager departmentManager = null,
            ICompanyManager companyManager = null,
            IShipmentManager shipmentManager = null,
            IWebHookManager webHookManager = null,
            IDeliveryLocationManager deliveryLocationManager = null)
        {
            this.loginManager = loginManager;
            this.invoiceManager = invoiceManager;
            this.purchaseOrderManager = purchaseOrderManager;
            this.supplierManager = supplierManager;
            this.chargeToManager = chargeToManager;
            this.generalLedgerManager = generalLedgerManager;
            this.itemManager = itemManager;
            this.termManager = termManager;
            this.taxManager = taxManager;
            this.departmentManager = departmentManager;
            this.companyManager = companyManager;
            this.shipmentManager = shipmentManager;
            this.webHookManager = webHookManager;
            this.deliveryLocationManager = deliveryLocationManager;
        }

        public bool IsEnabled => Settings.IsEnabled;

        #region Properties

        public IDictionary<string, T> Implementations { get; protected set; }

        public abstract IIntegrationSettings Settings { get; }

        public T Implementation
        {
            get
            {
                if (Implementations != null)
                {
                    // A null configured key is looked up as the empty string, so an implementation
                    // registered under "" is chosen when no key is set; a null key would make a
                    // Dictionary throw.
                    if (Implementations.ContainsKey(Settings.Implementation ?? String.Empty))
                    {
                        return Implementations[Settings.Implementation ?? String.Empty];
                    }
                }

                return DefaultImplementation;
            }
        }

        public abstract string Name { get; }

        public abstract string OfficialName { get; }

        public ILoginManager LoginManager
        {
            get
            {
                // Example: with no injected login manager, Settings.Implementation = "A" and
                // Implementations holding "A", this returns Implementations["A"].LoginManager;
                // with key "B" absent, it returns DefaultImplementation.LoginManager. The other
                // manager getters below follow the same rule.
                if (loginManager != null) return loginManager;
                return Implementation.LoginManager;
            }
        }

        public IInvoiceManager InvoiceManager
        {
            get
            {
                if (invoiceManager != null) return invoiceManager;
                return Implementation.InvoiceManager;
            }
        }

        public IPurchaseOrderManager PurchaseOrderManager
        {
            get
            {
                if (purchaseOrderManager != null) return purchaseOrderManager;
                return Implementation.PurchaseOrderManager;
            }
        }

        public ISupplierManager SupplierManager
        {
            get
            {
                if (supplierManager != null) return supplierManager;
                return Implementation.SupplierManager;
            }
        }

        public IGeneralLedgerManager GeneralLedgerManager
        {
            get
            {
                if (generalLedgerManager != null) return generalLedgerManager;
                return Implementation.GeneralLedgerManager;
            }
        }

        public IChargeToManager ChargeToManager
        {
            get
            {
                if (chargeToManager != null) return chargeToManager;
                return Implementation.ChargeToManager;
            }
        }

        public IItemManager ItemManager
        {
            get
            {
                if (itemManager != null) return itemManager;
                return Implementation.ItemManager;
            }
        }

        public ITermManager TermManager
        {
            get
            {
                if (termManager != null) return termManager;
                return Implementation.TermManager;
            }
        }

        public ICompanyManager CompanyManager
        {
            get
            {
                if (companyManager != null) return companyManager;
                return Implementation.CompanyManager;
            }
        }

        public ITaxManager TaxManager
        {
            get
            {
                if (taxManager != null) return taxManager;
                return Implementation.TaxManager;
            }
        }

        public IDepartmentManager DepartmentManager
        {
            get
            {
                if (departmentManager != null) return departmentManager;
                return Implementation.DepartmentManager;
            }
        }

        public IWebHookManager WebHookManager
        {
            get
            {
                if (webHookManager != null) return webHookManager;
                return Implementation.WebHookManager;
            }
        }

        public IDocumentManager DocumentManager
        {
            get
            {
                if (documentManager != null) return documentManager;
                return Implementation.DocumentManager;
            }
        }

        public IShipmentManager ShipmentManager
        {
            get
            {
                if (shipmentManager != null) return shipmentManager;
                return Implementation.ShipmentManager;
            }
        }

        public IDeliveryLocationManager DeliveryLocationManager
        {
            get
            {
                if (deliveryLocationManager != null) return deliveryLocationManager;
                return Implementation.DeliveryLocationManager;
            }
        }

        /// <summary>
        /// Twelve entries, built fresh on each call through the getters, so any entry may be null;
        /// LoginManager, DepartmentManager and WebHookManager are not included.
        /// </summary>
        public IIntegrationManager[] Managers => new IIntegrationManager[] { InvoiceManager, PurchaseOrderManager, SupplierManager, ChargeToManager, GeneralLedgerManager, ItemManager, TaxManager, DocumentManager, CompanyManager, TermManager, ShipmentManager, DeliveryLocationManager };

        /// <summary>
        /// Answers true only for a valid filter whose Entity is exactly "Invoice" or "Shipment"
        /// (case-sensitive), whose manager is present, and whose manager's runtime type has a
        /// public method named filter.Method matching filter.Args without a NotSupportedAttribute.
        /// </summary>
        public bool IsSupported(IIntegrationFilter filter)
        {
            if (!filter.IsValid)
            {
                return false;
            }

            switch (filter.Entity)
            {
                case "Invoice":
                    {
                        if (InvoiceManager == null)
                        {
                            return false;
                        }

                        // Reflection runs on the concrete manager type, so methods declared only
                        // by the implementing class are found, and an overload is chosen by the
                        // parameter types in filter.Args, not by name alone.
                        var methodInfo = InvoiceManager.GetType().GetMethod(filter.Method, filter.Args);
                        if (methodInfo is null)
                            return false;
                        // The attribute is read from this method declaration only (inherit false),
                        // so marking a base declaration does not hide an override.
                        if (methodInfo.GetCustomAttribute<Metadata.NotSupportedAttribute>(false) != null)
                        {
                            return false;
                        }

                        break;
                    }

                case "Shipment":
                    {
                        if (ShipmentManager == null)
                        {
                            return false;
                        }

                        var methodInfo = ShipmentManager.GetType().GetMethod(filter.Method, filter.Args);
                        if (methodInfo is null)
                            return false;

                        if (methodInfo.GetCustomAttribute<Metadata.NotSupportedAttribute>(false) != null)
                        {
                            return false;
                        }

                        break;
                    }

                // Any other entity name is reported as unsupported, even when a manager for it
                // exists.
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// File export support is decided by each derived integration and is not checked by
        /// IsSupported.
        /// </summary>
        public abstract bool IsFileExportSupported(IIntegrationFilter filter);

        #endregion Properties
    }
}
