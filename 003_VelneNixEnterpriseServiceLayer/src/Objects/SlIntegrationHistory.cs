/*
 * Presents one integration run record to the service layer: which integration, which entity type,
 * which operation, plus a message and an email. It does this over a wrapped business object.
 * Enum-typed properties translate between service-layer and business-layer enums on every read and
 * write. Four computed properties turn the entity type and integration type into localized display
 * names and fixed action-name strings. Create forwards to the business object and maps its result
 * into this class's own ValidationResult.
 */
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlIntegrationHistory
      : SlAuditBase<IntegrationHistory>, ISinglePrimaryKeyEntity
    {
        #region [ Constructors ]

        public SlIntegrationHistory() { }

        public SlIntegrationHistory(int id)
            : base(id)
        { }

        protected internal SlIntegrationHistory(IntegrationHistory history)
            : base(history)
        { }

        #endregion

        #region [ Auxiliar Enumerators ]

        public enum ValidationResult
        {
            Error,
            Success
        }
        /// <summary>
        /// Operation casts by underlying value, so with implicit numbering Import is 0, Export 1,
        /// Unpost 2 and Connect 3. Inserting a member would shift every member after it.
        /// </summary>
        public enum IntegrationOperation
        {
            Import,
            Export,
            Unpost,
            Connect
        }

        #endregion

        #region [ Properties ]

        public int Id => Target.Id;

        /// <summary>
        /// Reading uses a plain cast, which keeps the underlying number, while writing goes through
        /// EnumMap.ByName instead. Changing member order or values in either IntegrationType enum
        /// can make the two directions disagree.
        /// </summary>
        public SlExternalReference.IntegrationType Integration
        {
            get { return (SlExternalReference.IntegrationType)Target.Integration; }
            set { Target.Integration = EnumMap.ByName<ExternalReference.IntegrationType>(value); }
        }
        /// <summary>
        /// This property uses the business layer's EntityType directly, so no conversion happens
        /// here.
        /// </summary>
        public EntityType Object
        {
            get { return Target.Object; }
            set { Target.Object = value; }
        }
        public IntegrationOperation Operation
        {
            get { return (IntegrationOperation)Target.Operation; }
            set { Target.Operation = (IntegrationHistory.IntegrationOperation)value; }
        }
        public string Message
        {
            get { return Target.Message; }
            set { Target.Message = value; }
        }
        public string Email
        {
            get { return Target.Email; }
            set { Target.Email = value; }
        }
        /// <summary>
        /// Looks up a display name for the entity type in the Admin resource group through
        /// Local.GetString. Any type not listed gives string.Empty rather than null.
        /// </summary>
        public string EntityLocalization
        {
            get
            {
                switch (Object)
                {
                    case EntityType.Department:
                        return Local.GetString("Admin", "Menu_Departments_Text");
                    case EntityType.ChargeTo:
                        return Local.GetString("Admin", "Menu_ChargeTo_Text");
                    case EntityType.GeneralLedger:
                        return Local.GetString("Admin", "Menu_GL_Text");
                    case EntityType.Invoice:
                        return Local.GetString("Admin", "Invoices_Integration_DisplayName");
                    case EntityType.Supplier:
                        return Local.GetString("Admin", "Menu_Suppliers_Text");
                    case EntityType.Tax:
                        return Local.GetString("Admin", "Menu_Tax_Text");
                    case EntityType.Term:
                        return Local.GetString("Admin", "Menu_Term_Text");
                    case EntityType.DeliveryLocation:
                        return Local.GetString("Admin", "Menu_DeliveryLocations_Text");
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Each of the four listed integration types maps to its own settings display-name key in
        /// the Admin group. Any other value gives string.Empty.
        /// </summary>
        public string IntegrationLocalization
        {
            get
            {
                switch (Integration)
                {
                    case SlExternalReference.IntegrationType.QuickBooks:
                        return Local.GetString("Admin", "Admin_QuickBooksIntegrationSettings_DisplayName");
                    case SlExternalReference.IntegrationType.Xero:
                        return Local.GetString("Admin", "Admin_XeroIntegrationSettings_DisplayName");
                    case SlExternalReference.IntegrationType.Twinfield:
                        return Local.GetString("Admin", "Admin_TwinfieldIntegrationSettings_DisplayName");
                    case SlExternalReference.IntegrationType.Exact:
                        return Local.GetString("Admin", "Admin_ExactIntegrationSettings_DisplayName");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns a fixed, non-localized name for each of the same eight entity types that
        /// EntityLocalization covers. Unlisted types give string.Empty.
        /// </summary>
        public string EntityAction
        {
            get
            {
                switch (Object)
                {
                    case EntityType.Department:
                        return "Departments";
                    case EntityType.ChargeTo:
                        return "ChargeToAccounts";
                    case EntityType.GeneralLedger:
                        return "GeneralLedgers";
                    case EntityType.Supplier:
                        return "Suppliers";
                    case EntityType.Tax:
                        return "Taxes";
                    case EntityType.Term:
                        return "Terms";
                    case EntityType.DeliveryLocation:
                        return "DeliveryLocations";
                    // Invoice breaks the plain plural pattern of the other cases and yields
                    // SearchInvoices.
                    case EntityType.Invoice:
                        return "SearchInvoices";
                    default:
                        return string.Empty;
                }
            }
        }


        /// <summary>
        /// Covers the same four integration types as IntegrationLocalization. Each name is the
        /// type's name followed by SimpleSettings, and any other value gives string.Empty.
        /// </summary>
        public string IntegrationAction
        {
            get
            {
                switch (Integration)
                {
                    case SlExternalReference.IntegrationType.QuickBooks:
                        return "QuickBooksSimpleSettings";
                    case SlExternalReference.IntegrationType.Xero:
                        return "XeroSimpleSettings";
                    case SlExternalReference.IntegrationType.Twinfield:
                        return "TwinfieldSimpleSettings";
                    case SlExternalReference.IntegrationType.Exact:
                        return "ExactSimpleSettings";
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion

        #region [ Public Methods ]

        /// <summary>
        /// Forwards creation to the business object and converts its result with EnumMap.ByName,
        /// whereas SlIntegrationHistoryDetail.Create uses a cast.
        /// </summary>
        public ValidationResult Create()
        {
            return EnumMap.ByName<ValidationResult>(Target.Create());
        }

        #endregion

        #region [ Implicit Converters ]

        public static implicit operator IntegrationHistory(SlIntegrationHistory slExternal) =>
            slExternal == null ? null : slExternal.Target;

        /// <summary>
        /// Null maps to null; otherwise a fresh wrapper around the same business object is
        /// returned.
        /// </summary>
        public static implicit operator SlIntegrationHistory(IntegrationHistory external) =>
            external == null ? null : new SlIntegrationHistory(external);

        #endregion
    }
}
