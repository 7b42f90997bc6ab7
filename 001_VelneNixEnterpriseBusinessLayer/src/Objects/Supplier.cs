/*
 * Holds one supplier record stored in the Supplier table and carries it through its life cycle:
 * loading, checked creation and saving, archiving, activation and a stepwise approval.
 * Column-marked fields are the stored values. Unmarked fields cache related objects, which the
 * property getters read on first access once an id is known. Load reads by primary key when id is
 * set; otherwise it uses the filter and arguments the constructor stored. Approval runs Forward to
 * enter the rule's first step, then Approve once per approver until each step's required count is
 * met; Reject ends it, and EditApproved sends an approved record back to waiting. The writing
 * methods report through a result enum plus a list of localized messages, and they log the
 * exceptions they catch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A supplier with its codes, terms and approval state.
    /// </summary>
    [Table("Supplier")]
    public class Supplier : IntegrationBase, ISinglePrimaryKeyEntity, IAttributeContainer, IGuidIdentifiable, IApprovable
    {
        #region Constants

        /// <summary>
        /// Query names handed to the inherited Load(name, parameters) overload by the filter switch
        /// in Load. Each one pairs with the parameter names used in its case there.
        /// </summary>
        private const string BY_ID_FILTER = "ById";
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_VALID_PURCHASE_ORDER_FILTER = "ByValidPurchaseOrder";
        private const string BY_IS_DUMMY_FILTER = "ByIsDummy";
        private const string BY_NAME_DEFAULT_CODE_FILTER = "ByNameDefaultCode";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";
        private const string BY_PUNCH_OUT_REFERENCE_FILTER = "ByPunchOutReference";

        #endregion

        #region Fields

        /// <summary>
        /// Fields marked Column are stored values of the Supplier table. id is the key; 0 means the
        /// record is not yet saved or loaded, and the lazy getters below check that before reading
        /// anything related.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("Address")]
        private string address;
        [Column("AppliedToTotalIncludingVAT")]
        private bool appliedToTotalIncludingVAT;
        [Column("ApprovalStatus")]
        private Supplier.StatusOfApproval approvalStatus;
        /// <summary>
        /// Cached related collection, built on the first read of Approvals once an id exists; it is
        /// not a column.
        /// </summary>
        private SupplierApprovalCollection approvals;
        private ShAttributeCollection attributes;
        [Column("AuthorizedBy")]
        private int? authorizedBy;
        /// <summary>
        /// VirtualColumn fields like this one are exposed through getter-only properties, and no
        /// member of this class assigns them, so they hold only what a load puts into them.
        /// </summary>
        [VirtualColumn("AuthorizedByEmail")]
        private string authorizedByEmail;
        [VirtualColumn("AuthorizedByName")]
        private string authorizedByName;
        [Column("AuthorizedDate")]
        private DateTime? authorizedDate;
        [Column("Code")]
        private string code;
        [VirtualColumn("CodeByAllCompany")]
        private string codeByAllCompany;
        [VirtualColumn("CodeByCompany")]
        private string codeByCompany;
        private SupplierCodeCollection codes;
        [Column("Comment")]
        private string comment;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [Column("ContactEmail")]
        private string contactEmail;
        [Column("ContactName")]
        private string contactName;
        [Column("ContactPhone")]
        private string contactPhone;
        private Currency currency;
        [Column("CurrencyId")]
        private int? currencyId;
        [VirtualColumn("CurrencyName")]
        private string currencyName;
        [Column("CurrencyThreeLetterCode")]
        private string currencyThreeLetterCode;
        private ApprovalRuleStep currentApprovalRuleStep;
        [Column("CurrentApprovalRuleStepId")]
        private int? currentApprovalRuleStepId;
        [Column("CustomAddress")]
        private string customAddress;
        [Column("DisableSupplierAcceptance")]
        private bool disableSupplierAcceptance;
        [Column("DisableTrackIfSupplierHasOpenedEmail")]
        private bool disableTrackIfSupplierHasOpenedEmail;
        [Column("EarlyPaymentDiscount")]
        private bool earlyPaymentDiscount;
        [Column("EditedBy")]
        private int? editedBy;
        [Column("Email")]
        private string email;
        [Column("Fax")]
        private string fax;
        [Column("FederalSunshineReportingClasification")]
        private Supplier.FederalSunshineClasification federalSunshineReportingClasification;
        private SupplierApprovalCollection forwardForApprovals;
        [VirtualColumn("GeneralLedgerCode")]
        private string generalLedgerCode;
        [Column("GeneralLedgerId")]
        private int? generalLedgerId;
        /// <summary>
        /// Each new instance starts with its own fresh Guid, so a supplier created here has one
        /// before it is first saved; the Guid setter replaces it.
        /// </summary>
        [Column("Guid")]
        private Guid guid = Guid.NewGuid();
        [Column("IntegrationType")]
        private string integrationType;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsAutomaticForward")]
        private bool isAutomaticForward;
        [Column("IsAutomaticallyPrepopulated")]
        private bool isAutomaticallyPrepopulated;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("IsDummy")]
        private bool isDummy;
        [Column("IsLastApprovalInSetp")]
        private bool isLastApprovalInSetp;
        private ItemCollection items;
        [Column("Name")]
        private string name;
        [Column("NonPOSupplier")]
        private bool nonPOSupplier;
        [Column("NumOfDaysFromInvoiceDate")]
        private int numOfDaysFromInvoiceDate;
        [Column("OnlineCatalogURL")]
        private string onlineCatalogURL;
        [Column("PercentageOfEarlyPaymentDiscount")]
        private decimal percentageOfEarlyPaymentDiscount;
        [Column("Phone")]
        private string phone;
        [Column("PunchOutReference")]
        private string punchOutReference;
        [Column("RejectedBy")]
        private int? rejectedBy;
        [VirtualColumn("RejectedByEmail")]
        private string rejectedByEmail;
        [VirtualColumn("RejectedByName")]
        private string rejectedByName;
        [Column("RejectedComment")]
        private string rejectedComment;
        [Column("RejectedDate")]
        private DateTime? rejectedDate;
        [VirtualColumn("RequestByEmail")]
        private string requestByEmail;
        [Column("SageImported")]
        private bool sageImported;
        [Column("SingleCodeId")]
        private int? singleCodeId;
        private SupplierCode singleCode;
        [Column("SupplierFriendlyName")]
        private string supplierFriendlyName;
        [Column("SupplierInvoiceTemplateIdentifier")]
        private string supplierInvoiceTemplateIdentifier;
        private Term term;
        [Column("TermId")]
        private int? termId;
        [VirtualColumn("TermName")]
        private string termName;
        /// <summary>
        /// Lookup stored by the filter constructor together with its arguments; Load reads them
        /// only while id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves id at 0; this is the starting point for a supplier that Create or CreateForUser
        /// then saves.
        /// </summary>
        public Supplier()
        {
        }

        /// <summary>
        /// Only stores the key; nothing is read until Load, which then goes by primary key.
        /// </summary>
        public Supplier(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Stores the lookup for Load. The number of args must match what Load expects for that
        /// filter: three for ByExternalReference, two for ByGuidAndCompanyGuid, one for the rest.
        /// Otherwise Load throws.
        /// </summary>
        public Supplier(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Shortcut for the ByGuid lookup with one argument; call Load to read the record.
        /// </summary>
        public Supplier(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// Shortcut for ByGuidAndCompanyGuid, passing guid and then companyGuid in the order Load
        /// reads them.
        /// </summary>
        public Supplier(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// No setter; in this class id is assigned only by the int constructor.
        /// </summary>
        public int Id => id;

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public bool AppliedToTotalIncludingVAT
        {
            get { return appliedToTotalIncludingVAT; }
            set { appliedToTotalIncludingVAT = value; }
        }

        public Supplier.StatusOfApproval ApprovalStatus
        {
            get { return approvalStatus; }
            set { approvalStatus = value; }
        }

        public SupplierApprovalCollection Approvals
        {
            get
            {
                // Built only once the supplier has an id, so an unsaved supplier gets null here.
                // The getter constructs the collection with the BySupplier filter and does not
                // call Load on it itself.
                if (approvals == null && Id != 0)
                {
                    approvals = new SupplierApprovalCollection(SupplierApprovalCollection.Filter.BySupplier, Id);
                }

                return approvals;
            }
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        /// <summary>
        /// Loads the attributes, with their values when asked. Does nothing when Attributes is null
        /// because the container definition is inactive.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        public int? AuthorizedBy
        {
            get { return authorizedBy; }
            set { authorizedBy = value; }
        }

        public string AuthorizedByEmail => authorizedByEmail;

        public string AuthorizedByName => authorizedByName;

        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
            set { authorizedDate = value; }
        }

        /// <summary>
        /// The federal sunshine reporting classification as its localized text.
        /// </summary>
        public string ClassificationName => federalSunshineReportingClasification.ToLocalizedString();

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string CodeByAllCompany => codeByAllCompany;

        public string CodeByCompany => codeByCompany;

        public SupplierCodeCollection Codes
        {
            get
            {
                // Null for an unsaved supplier unless a caller assigned Codes. The code checks in
                // Create and the update methods test for that null before counting.
                if (codes == null && Id != 0)
                {
                    codes = new SupplierCodeCollection(SupplierCodeCollection.Filter.BySupplier, Id);
                }

                return codes;
            }
            set { codes = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public string CompanyCode => companyCode;

        public string ContactEmail
        {
            get { return contactEmail; }
            set { contactEmail = value; }
        }

        public string ContactName
        {
            get { return contactName; }
            set { contactName = value; }
        }

        public string ContactPhone
        {
            get { return contactPhone; }
            set { contactPhone = value; }
        }

        /// <summary>
        /// Looked up by the runtime type's full name on every access and not cached, so Attributes
        /// re-checks the container each time it is still null.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public Currency Currency
        {
            get
            {
                // Read only for a non-zero id. The object is then cached until the setter replaces
                // it; a null or zero id gives null.
                if (currency == null && currencyId.HasValue && currencyId.Value != 0)
                {
                    currency = new Currency(currencyId.Value);
                }

                return currency;
            }
            set
            {
                // Keeps the stored id in step with the object; assigning null clears both.
                currencyId = value?.Id;
                currency = value;
            }
        }

        public int? CurrencyId
        {
            get { return currencyId; }
            set { currencyId = value; }
        }

        public string CurrencyName => currencyName;

        public string CurrencyThreeLetterCode
        {
            get { return currencyThreeLetterCode; }
            set { currencyThreeLetterCode = value; }
        }

        public ApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
                if (currentApprovalRuleStep == null && currentApprovalRuleStepId.HasValue && currentApprovalRuleStepId.Value != 0)
                {
                    // Read, as the approval reads the step's number and required approvers.
                    currentApprovalRuleStep = new ApprovalRuleStep(currentApprovalRuleStepId.Value);
                    currentApprovalRuleStep.Load();
                }

                return currentApprovalRuleStep;
            }
            set
            {
                // Stores the step's id along with the object, so an Update writes the step;
                // Forward sets the first step through here.
                currentApprovalRuleStepId = value?.Id;
                currentApprovalRuleStep = value;
            }
        }

        public int? CurrentApprovalRuleStepId
        {
            get { return currentApprovalRuleStepId; }
            // The step read before belongs to the old id.
            set { currentApprovalRuleStepId = value; currentApprovalRuleStep = null; }
        }

        public string CustomAddress
        {
            get { return customAddress; }
            set { customAddress = value; }
        }

        public bool DisableSupplierAcceptance
        {
            get { return disableSupplierAcceptance; }
            set { disableSupplierAcceptance = value; }
        }

        public bool DisableTrackIfSupplierHasOpenedEmail
        {
            get { return disableTrackIfSupplierHasOpenedEmail; }
            set { disableTrackIfSupplierHasOpenedEmail = value; }
        }

        public bool EarlyPaymentDiscount
        {
            get { return earlyPaymentDiscount; }
            set { earlyPaymentDiscount = value; }
        }

        public int? EditedBy
        {
            get { return editedBy; }
            set { editedBy = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string Fax
        {
            get { return fax; }
            set { fax = value; }
        }

        public Supplier.FederalSunshineClasification FederalSunshineReportingClasification
        {
            get { return federalSunshineReportingClasification; }
            set { federalSunshineReportingClasification = value; }
        }

        /// <summary>
        /// Builds the same BySupplier collection as Approvals, but as its own instance. Forward
        /// reads the field directly, so it forwards only a list a caller assigned through the
        /// setter or one already built by this getter.
        /// </summary>
        public SupplierApprovalCollection ForwardForApprovals
        {
            get
            {
                if (forwardForApprovals == null && Id != 0)
                {
                    forwardForApprovals = new SupplierApprovalCollection(SupplierApprovalCollection.Filter.BySupplier, Id);
                }

                return forwardForApprovals;
            }
            set { forwardForApprovals = value; }
        }

        public string GeneralLedgerCode => generalLedgerCode;

        public int? GeneralLedgerId
        {
            get { return generalLedgerId; }
            set { generalLedgerId = value; }
        }

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public string IntegrationType
        {
            get { return integrationType; }
            set { integrationType = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsAutomaticForward
        {
            get { return isAutomaticForward; }
            set { isAutomaticForward = value; }
        }

        public bool IsAutomaticallyPrepopulated
        {
            get { return isAutomaticallyPrepopulated; }
            set { isAutomaticallyPrepopulated = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public bool IsDummy
        {
            get { return isDummy; }
            set { isDummy = value; }
        }

        public bool IsLastApprovalInSetp
        {
            get { return isLastApprovalInSetp; }
            set { isLastApprovalInSetp = value; }
        }

        public ItemCollection Items
        {
            get
            {
                // Items linked to this supplier, built only once it has an id; null before that
                // unless a caller set them.
                if (items == null && Id != 0)
                {
                    items = new ItemCollection(ItemCollection.Filter.BySupplier, Id);
                }

                return items;
            }
            set { items = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool NonPOSupplier
        {
            get { return nonPOSupplier; }
            set { nonPOSupplier = value; }
        }

        public int NumOfDaysFromInvoiceDate
        {
            get { return numOfDaysFromInvoiceDate; }
            set { numOfDaysFromInvoiceDate = value; }
        }

        public string OnlineCatalogURL
        {
            get { return onlineCatalogURL; }
            set { onlineCatalogURL = value; }
        }

        public decimal PercentageOfEarlyPaymentDiscount
        {
            get { return percentageOfEarlyPaymentDiscount; }
            set { percentageOfEarlyPaymentDiscount = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        public string PunchOutReference
        {
            get { return punchOutReference; }
            set { punchOutReference = value; }
        }

        public int? RejectedBy
        {
            get { return rejectedBy; }
            set { rejectedBy = value; }
        }

        public string RejectedByEmail => rejectedByEmail;

        public string RejectedByName => rejectedByName;

        public string RejectedComment
        {
            get { return rejectedComment; }
            set { rejectedComment = value; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        public string RequestByEmail => requestByEmail;

        public bool SageImported
        {
            get { return sageImported; }
            set { sageImported = value; }
        }

        public SupplierCode SingleCode
        {
            get
            {
                // SingleCode has no setter and follows singleCodeId: a zero or missing id gives
                // null, and otherwise the code is read once and cached.
                if (singleCode == null && singleCodeId.HasValue && singleCodeId.Value != 0)
                {
                    singleCode = new SupplierCode(singleCodeId.Value);
                }

                return singleCode;
            }
        }

        public string SupplierFriendlyName
        {
            get { return supplierFriendlyName; }
            set { supplierFriendlyName = value; }
        }

        public string SupplierInvoiceTemplateIdentifier
        {
            get { return supplierInvoiceTemplateIdentifier; }
            set { supplierInvoiceTemplateIdentifier = value; }
        }

        public Term Term
        {
            get
            {
                // Same lazy read as Currency, keyed by termId; the setter keeps termId and the
                // cached object together.
                if (term == null && termId.HasValue && termId.Value != 0)
                {
                    term = new Term(termId.Value);
                }

                return term;
            }
            set
            {
                termId = value?.Id;
                term = value;
            }
        }

        public int? TermId
        {
            get { return termId; }
            set { termId = value; }
        }

        public string TermName
        {
            get { return termName; }
            set { termName = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                // Each case first checks the argument count and throws the inherited
                // WRONG_NUMBER_OF_PARAMETERS message on a mismatch, before any query runs. It then
                // loads through its named query with its parameter pairs.
                case Filter.ById:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ID_FILTER, new KeyValuePair<string, object>("Id", args[0]));
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
                case Filter.ByValidPurchaseOrder:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_VALID_PURCHASE_ORDER_FILTER, new KeyValuePair<string, object>("ValidPurchaseOrder", args[0]));
                case Filter.ByIsDummy:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_IS_DUMMY_FILTER, new KeyValuePair<string, object>("IsDummy", args[0]));
                // Takes three arguments in order: integration type, external reference id and
                // external foreign key value. The entity type is fixed to Supplier so that only
                // supplier references match.
                case Filter.ByExternalReference:
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]), new KeyValuePair<string, object>(FILTER_ENTITY_OBJECT_TYPE, EntityType.Supplier), new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]), new KeyValuePair<string, object>(FILTER_BY_EXTERNAL_FOREIGN_KEY, args[2]));
                case Filter.ByNameDefaultCode:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_DEFAULT_CODE_FILTER, new KeyValuePair<string, object>("NameDefaultCode", args[0]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                // Guid first and then CompanyGuid, the same order in which the two-Guid
                // constructor passes them.
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
                case Filter.ByPunchOutReference:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_PUNCH_OUT_REFERENCE_FILTER, new KeyValuePair<string, object>("PunchOutReference", args[0]));
            }

            // A filter value with no case here loads nothing and returns false.
            return false;
        }

        /// <summary>
        /// Makes an approved supplier usable on orders again.
        /// </summary>
        public ApproveValidationResult Activate(out List<string> validationMessages, string comments)
        {
            // The list is created first, so the caller can read it whatever result comes back.
            validationMessages = new List<string>();

            // Permission is checked before status, so a user without approve rights gets
            // HasNoApprovalRights even for a supplier that is not approved.
            if (!((User)User.CurrentUser).HasApprovePermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            // Only an Approved supplier can be switched on. Only IsActive changes; the approval
            // status stays as it is.
            if (ApprovalStatus != StatusOfApproval.Approved)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            IsActive = true;
            // The caller's comments become the audit message of this update.
            AuditMessage = comments;

            // No transaction context is opened, because there is a single Update. A false result
            // or an exception (logged, not rethrown) both lead to Error with the edit message.
            try
            {
                if (Update())
                {
                    return ApproveValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
            return ApproveValidationResult.Error;
        }

        /// <summary>
        /// Records the current user's approval at the current step and moves the record to the
        /// next step; after the last step the record is authorized.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Status is checked before CanApprove, so a wrong status gives StatusNotCorrect rather
            // than HasNoApprovalRights.
            if (ApprovalStatus != StatusOfApproval.ForwardForApproval)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            // Passing CanApprove also means CurrentApprovalRuleStep is not null, which every use
            // of it below relies on.
            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            // Each approver of a step approves once; the step is passed when as many approvers as
            // it requires have approved.
            var approvedInStep = new SupplierApprovalCollection(SupplierApprovalCollection.Filter.BySupplierStepApproved, Id, CurrentApprovalRuleStep.Id);
            approvedInStep.Load();
            // A user who has already approved in this step is turned away, so one person cannot
            // fill several of the step's required approvals.
            if (approvedInStep.Any(approved => approved.UserId == User.CurrentUser.Id))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_AlreadyApproved_Message"));
                return ApproveValidationResult.AlreadyApproved;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Built before any step change, so it records the step being approved, that
                    // step's number and its required count. Moving to the next step below resets
                    // the cached step.
                    var approval = new SupplierApproval
                    {
                        SupplierId = Id,
                        UserId = User.CurrentUser.Id,
                        Date = DateTime.UtcNow,
                        ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                        StepNumber = CurrentApprovalRuleStep.StepNumber,
                        NumberOfRequiredApprovers = CurrentApprovalRuleStep.NumberOfRequiredApprovers,
                        Status = SupplierApproval.ApprovalStatus.Approved
                    };

                    // Example: for a step needing 3 approvers with 1 already approved, 1 + 1 = 2 <
                    // 3, so only this approval is saved and the step stays. With 2 already
                    // approved, 3 is not below 3 and the step is passed. A step needing 0 or 1
                    // approvers is passed by the first approval.
                    if (approvedInStep.Count + 1 < CurrentApprovalRuleStep.NumberOfRequiredApprovers)
                    {
                        if (!approval.Save())
                        {
                            dbContext.Transaction.Rollback();
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_ApproveError_Message"));
                            return ApproveValidationResult.Error;
                        }

                        dbContext.Transaction.Commit();
                        return ApproveValidationResult.Success;
                    }

                    // With no following step, this user authorizes the record. Otherwise the
                    // record waits at the next step, with its status still ForwardForApproval.
                    var nextStep = GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                    if (nextStep == null)
                    {
                        ApprovalStatus = StatusOfApproval.Approved;
                        AuthorizedBy = User.CurrentUser.Id;
                        AuthorizedDate = DateTime.UtcNow;
                    }
                    else
                    {
                        // Setting the id drops the cached step, so the next read of
                        // CurrentApprovalRuleStep loads the new step.
                        CurrentApprovalRuleStepId = nextStep.Id;
                    }

                    // The approval and the supplier change are written in the same transaction
                    // context and rolled back together. Update is skipped when the approval save
                    // fails.
                    if (!approval.Save() || !Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_ApproveError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    // Authorize tells the caller that the last step was passed and the supplier is
                    // now Approved; Success means it moved on to another step.
                    return nextStep == null ? ApproveValidationResult.Authorize : ApproveValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_ApproveError_Message"));
                    return ApproveValidationResult.Error;
                }
            }
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasDeletePermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Archiving is a soft delete: the row stays, marked deleted and inactive, with the
            // audit action set to Archive. No approval status is checked first.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // A false Update and an exception both roll back and give the same edit error message;
            // the exception is also logged.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Only a record waiting in a step can be approved, by the system user or by one of the
        /// step's approvers.
        /// </summary>
        public bool CanApprove()
        {
            // Checks the status itself as well, so it answers false for any supplier not waiting
            // at a step, whoever calls it.
            if (ApprovalStatus != StatusOfApproval.ForwardForApproval || CurrentApprovalRuleStep == null)
            {
                return false;
            }

            // The step decides whether the current user may approve; the cast expects the current
            // user to be this layer's User type.
            return CurrentApprovalRuleStep.CanBeApprovedBy((User)User.CurrentUser);
        }

        /// <summary>
        /// Adds the supplier and moves the files staged under guid into its folder.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages, Guid guid = default(Guid))
        {
            validationMessages = new List<string>();

            // Checks run in a fixed order and stop at the first failure: add permission, a
            // non-blank name, a code, then uniqueness of name and code. Nothing is written before
            // all of them pass.
            if (!((User)User.CurrentUser).HasAddPermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (string.IsNullOrWhiteSpace(Name))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoName_Message"));
                return ValidationResult.NoName;
            }

            // A code counts if Code is non-blank or Codes has an entry. For a new supplier Codes
            // is null unless a caller assigned it, so in practice Code must be given.
            if (string.IsNullOrWhiteSpace(Code) && (Codes == null || Codes.Count == 0))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoCodes_Message"));
                return ValidationResult.NoCodes;
            }

            // CheckUniqueness adds its own message to the list, so only its result is passed on
            // here.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Save writes the new record. The file move follows inside the same
                    // transaction context, so a failed move rolls back the new record too.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    List<string> fileMessages;
                    // guid names the area where the files were staged. A failed move returns Error
                    // carrying the move's own messages, if it gave any, instead of a supplier
                    // message.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Adds a supplier asked for by a user while ordering: it starts waiting for approval and
        /// carries the code, name and catalogue address the user gave.
        /// </summary>
        public ValidationResult CreateForUser(out List<string> validationMessages, string userName, string supplierCode, string supplierName, string supplierOnlineCatalogURL, Guid guid = default(Guid))
        {
            // The given values overwrite anything set on the instance before. WaitingForApproval
            // means the supplier must be forwarded and approved before it becomes Approved.
            Code = supplierCode;
            Name = supplierName;
            OnlineCatalogURL = supplierOnlineCatalogURL;
            ApprovalStatus = StatusOfApproval.WaitingForApproval;
            // The requesting user's name becomes the audit message of the save.
            AuditMessage = userName;

            // All of Create's checks apply, including the current user's add permission and the
            // uniqueness of the given name and code.
            return Create(out validationMessages, guid);
        }

        /// <summary>
        /// Takes an approved supplier off the list of suppliers that can be ordered from.
        /// </summary>
        public ApproveValidationResult Deactivate(out List<string> validationMessages, string comments)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasApprovePermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            if (ApprovalStatus != StatusOfApproval.Approved)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            // Only IsActive changes and the supplier stays Approved, so Activate can switch it on
            // again without a new approval.
            IsActive = false;
            AuditMessage = comments;

            try
            {
                if (Update())
                {
                    return ApproveValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
            return ApproveValidationResult.Error;
        }

        /// <summary>
        /// Opens an approved supplier for change; it has to go through approval again.
        /// </summary>
        public ApproveValidationResult EditApproved(out List<string> validationMessages, string comments)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasApprovePermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            if (ApprovalStatus != StatusOfApproval.Approved)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            // Back at WaitingForApproval, the supplier must pass Forward and Approve again to
            // return to Approved. EditedBy records who reopened it.
            ApprovalStatus = StatusOfApproval.WaitingForApproval;
            EditedBy = User.CurrentUser.Id;
            AuditMessage = comments;

            try
            {
                if (Update())
                {
                    return ApproveValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
            return ApproveValidationResult.Error;
        }

        /// <summary>
        /// Sends the record into approval at the rule's first step; with no step to pass it is
        /// approved at once.
        /// </summary>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            validationMessages = new List<string>();

            try
            {
                var firstStep = GetNextApprovalRuleStep();
                // With no step to pass, the current user approves and authorizes the record
                // straight away, and any listed approvers are not saved.
                if (firstStep == null)
                {
                    ApprovalStatus = StatusOfApproval.Approved;
                    AuthorizedBy = User.CurrentUser.Id;
                    AuthorizedDate = DateTime.UtcNow;
                }
                else
                {
                    // Forwarded automatically under the advanced approval type, the listed
                    // approvers must be as many as the step still needs (as orders and
                    // requisitions check); the caller tells the requester of the refusal.
                    if (IsAutomaticForward && ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ConfigurationManagement.ApplicationSettings.ApprovalType.Advanced)
                    {
                        var approvedInStep = new SupplierApprovalCollection(SupplierApprovalCollection.Filter.BySupplierStepApproved, Id, firstStep.Id);
                        approvedInStep.Load();
                        // Example: if the first step needs 3 approvers and 1 approval is already
                        // recorded for it, exactly 2 approvers must be listed; listing 1 or 3
                        // gives RequiredListedApproversError. A null list fails as well.
                        if (forwardForApprovals == null || firstStep.NumberOfRequiredApprovers - approvedInStep.Count != forwardForApprovals.Count)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_ApproversListedApproversError_Message"));
                            return ForwardValidationResult.RequiredListedApproversError;
                        }
                    }

                    // The approvers the step's request goes to are those listed by the caller
                    // (AddForwardForApproval); they are kept as forwarded approvals of the step.
                    if (forwardForApprovals == null || forwardForApprovals.Count == 0)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoForwardToUser_Message"));
                        return ForwardValidationResult.Error;
                    }

                    // Setting CurrentApprovalRuleStep also stores its id, which the Update below
                    // writes.
                    ApprovalStatus = StatusOfApproval.ForwardForApproval;
                    CurrentApprovalRuleStep = firstStep;
                }

                // Status, step and audit text are written by the Update below, in one transaction
                // context with the listed approvals.
                AuditMessage = comment;
                using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
                {
                    bool saved = Update();
                    // Update runs first. After any failure the && stops further saves and the
                    // whole context is rolled back. A null list is walked as empty.
                    foreach (SupplierApproval forwarded in (IEnumerable<SupplierApproval>)forwardForApprovals ?? new SupplierApproval[0])
                    {
                        if (firstStep == null)
                        {
                            break;
                        }

                        // Each listed approval is completed with the supplier, the first step's
                        // id, number and required count, status Forwarded and the current UTC
                        // time, and then saved.
                        forwarded.SupplierId = Id;
                        forwarded.ApprovalRuleStepId = firstStep.Id;
                        forwarded.StepNumber = firstStep.StepNumber;
                        forwarded.NumberOfRequiredApprovers = firstStep.NumberOfRequiredApprovers;
                        forwarded.Status = SupplierApproval.ApprovalStatus.Forwarded;
                        forwarded.Date = DateTime.UtcNow;
                        saved = saved && forwarded.Save();
                    }

                    if (saved)
                    {
                        dbContext.Transaction.Commit();
                        return ForwardValidationResult.Success;
                    }

                    dbContext.Transaction.Rollback();
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            // Reached after a rollback or any caught exception. The exception is logged, and only
            // the generic forward error is reported.
            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_ForwardError_Message"));
            return ForwardValidationResult.Error;
        }

        /// <summary>
        /// The step that follows the given one in the rule that applies to this record's
        /// department; with no step given, the rule's first step. Null when there is none.
        /// </summary>
        public ApprovalRuleStep GetNextApprovalRuleStep(ApprovalRuleStep currentStep = null, decimal amount = 0m)
        {
            // Delegates to the shared helper with this record as the approvable. amount defaults
            // to 0, and no caller in this class passes one.
            return Extensions.GetNextApprovalRuleStep(this, currentStep, amount);
        }

        // Suppliers are approved by the rules for all departments.
        int? IApprovable.DepartmentId { get { return null; } set { } }

        /// <summary>
        /// Fixed values that tell the shared approval rules which application and which object type
        /// this record belongs to, so that supplier rules are the ones chosen.
        /// </summary>
        public ApprovalRule.Application ApprovalApplication => ApprovalRule.Application.VelneNix;

        public ApprovalRule.ApprovalRuleObject ApprovalObject => ApprovalRule.ApprovalRuleObject.Supplier;

        /// <summary>
        /// Present to satisfy IApprovable; nothing in this class reads or sets it.
        /// </summary>
        bool IApprovable.IsQuickApproval { get; set; }

        /// <summary>
        /// Control tags never apply to a supplier's approval, so this returns false for every tag.
        /// </summary>
        public bool HasItemsWithControlTag(ControlTag.TagType controlTag) => false;

        /// <summary>
        /// Records the current user's rejection at the current step and closes the approval.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (ApprovalStatus != StatusOfApproval.ForwardForApproval)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Unlike an approval, the rejection record carries only the step id, not the
                    // step number or required count, and its notes are left null.
                    var rejection = new SupplierApproval
                    {
                        SupplierId = Id,
                        UserId = User.CurrentUser.Id,
                        Date = DateTime.UtcNow,
                        ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                        Status = SupplierApproval.ApprovalStatus.Rejected,
                        Notes = null
                    };

                    // One rejection at any step ends the approval. The record becomes Rejected,
                    // and the current step id is left as it was.
                    ApprovalStatus = StatusOfApproval.Rejected;
                    RejectedBy = User.CurrentUser.Id;
                    RejectedDate = DateTime.UtcNow;

                    // Both writes share the transaction context. A failed rejection save skips
                    // Update and rolls back.
                    if (!rejection.Save() || !Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_RejectError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ApproveValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_RejectError_Message"));
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Saves the supplier's own fields; the code check can be skipped.
        /// </summary>
        public ValidationResult SimpleUpdate(out List<string> validationMessages, bool checkForCodes = true)
        {
            validationMessages = new List<string>();

            // The same checks as Update(out, Guid), needing edit permission. The code check can be
            // turned off with checkForCodes, and no staged files are moved.
            if (!((User)User.CurrentUser).HasEditPermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (string.IsNullOrWhiteSpace(Name))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoName_Message"));
                return ValidationResult.NoName;
            }

            if (checkForCodes && string.IsNullOrWhiteSpace(Code) && (Codes == null || Codes.Count == 0))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoCodes_Message"));
                return ValidationResult.NoCodes;
            }

            // Name and code uniqueness are checked even when the code check is turned off.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Saves the supplier and moves the files staged under guid into its folder.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages, Guid guid = default(Guid))
        {
            validationMessages = new List<string>();

            // The same order of checks as Create, but needing edit permission and writing through
            // Update rather than Save.
            if (!((User)User.CurrentUser).HasEditPermissionForSupplier)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (string.IsNullOrWhiteSpace(Name))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoName_Message"));
                return ValidationResult.NoName;
            }

            if (string.IsNullOrWhiteSpace(Code) && (Codes == null || Codes.Count == 0))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NoCodes_Message"));
                return ValidationResult.NoCodes;
            }

            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    List<string> fileMessages;
                    // Staged files are moved after the update. A failed move rolls back the update
                    // as well, with the move's own messages returned.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Runs two lookups and stops at the first clash, adding that clash's message to the
        /// caller's list.
        /// </summary>
        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // A supplier with the same name counts only if it is another record. Comparing ids
            // lets an existing supplier keep its own name, while a new one (Id 0) clashes with any
            // match.
            var sameName = new Supplier(Filter.ByName, Name);
            if (sameName.Load() && sameName.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            // Codes are checked the same way through a lookup by Code with a null company
            // argument. Only the Code field is checked here, not the entries in Codes.
            var sameCode = new SupplierCollection(SupplierCollection.Filter.ByCodeCompany, Code, null);
            sameCode.Load();
            if (sameCode.Any(supplier => supplier.Id != Id))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Supplier_CodeNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }
            // Success only when neither lookup finds another supplier.
            return ValidationResult.Success;
        }

        /// <summary>
        /// The placeholder supplier that items without a real supplier are linked to.
        /// </summary>
        public static Supplier DummySupplier
        {
            get
            {
                // Read from storage on each access and not cached. The Load result is not checked,
                // so a caller gets an instance whether or not a dummy supplier is found.
                var supplier = new Supplier(Filter.ByIsDummy, true);
                supplier.Load();
                return supplier;
            }
        }

        #endregion

        /// <summary>
        /// Starts at 1, so the default 0 of a new supplier matches no named classification until
        /// one is set.
        /// </summary>
        public enum FederalSunshineClasification
        {
            NA = 1,
            HCP,
            HCE
        }

        /// <summary>
        /// Starts at 1, so a new Supplier() has status 0 until one is set. In this class, Forward
        /// moves a record to ForwardForApproval, or straight to Approved when there is no step.
        /// Approve moves it through each step to Approved, Reject ends it as Rejected, and
        /// EditApproved returns Approved to WaitingForApproval.
        /// </summary>
        public enum StatusOfApproval
        {
            WaitingForApproval = 1,
            ForwardForApproval = 2,
            Approved = 3,
            Rejected = 4
        }

        /// <summary>
        /// Authorize is returned only by Approve when the last step is passed. AlreadyApproved is
        /// returned only when the user has already approved in the current step.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved,
            StatusNotCorrect,
            HasNoApprovalRights,
            Success,
            Authorize,
            Error
        }

        /// <summary>
        /// RequiredListedApproversError comes only from Forward's approver-count check for
        /// automatic forwarding under the advanced approval type.
        /// </summary>
        public enum ForwardValidationResult
        {
            Success,
            Error,
            RequiredListedApproversError
        }

        /// <summary>
        /// Values Load switches on. Each value has a fixed argument count, which Load checks before
        /// querying.
        /// </summary>
        public enum Filter
        {
            ById,
            ByName,
            ByValidPurchaseOrder,
            ByIsDummy,
            ByExternalReference,
            ByNameDefaultCode,
            ByGuid,
            ByGuidAndCompanyGuid,
            ByPunchOutReference
        }

        /// <summary>
        /// Shared by Create, CreateForUser, both update methods and Archive. CheckUniqueness
        /// supplies NameNotUnique and CodeNotUnique.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            CodeNotUnique,
            CantBeArchived,
            Error,
            Success,
            SupplierInUse,
            NoCodes,
            NoName
        }
    }
}
