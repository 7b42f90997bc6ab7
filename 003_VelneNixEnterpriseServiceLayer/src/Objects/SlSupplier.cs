/*
 * Wraps a business-layer Supplier entity as a service-layer object. Almost every property reads or
 * writes the matching member of the wrapped Target, so this class holds no supplier data of its
 * own. Create, CreateForUser, Update, SimpleUpdate and Archive pass the call to Target and fire
 * the matching Notify hook only when the result is Success. Forward, Approve, Reject and the
 * out-of-office method also send notifications to the requester or the approvers, through
 * SlNotification, Notification, NotificationChannel and EmailProxy. The nested enums are converted
 * to and from the business-layer enums by casting, which maps by numeric value.
 */
using Newtonsoft.Json;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using EntityType = VelneNix.Enterprise.BusinessLayer.Base.EntityType;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Target and targetEntity are inherited from SlIntegrationBase&lt;Supplier&gt;, since this
    /// class declares neither. Implicit operators at the end convert in both directions between
    /// this wrapper and Supplier. That lets Supplier values be returned where SlSupplier is
    /// expected, as DummySupplier does.
    /// </summary>
    public class SlSupplier : SlIntegrationBase<Supplier>,
        VelneNix.Shared.BusinessLayer.Interfaces.ISinglePrimaryKeyEntity,
        VelneNix.Shared.BusinessLayer.Attributes.Interfaces.IAttributeContainer
    {
        /// <summary>
        /// Read-only, because the identity comes from the wrapped entity. Several methods below
        /// treat an Id of 0 as a supplier that is not yet saved and return null for it.
        /// </summary>
        [CustomFieldSelectorExportColumn("CustomField_Supplier_ExportId")]
        public int Id
        {
            get
            {
                return Target.Id;
            }
        }
        /// <summary>
        /// Required and StringLength(100) are DataAnnotations metadata. The setter does no checking
        /// of its own and writes the value straight into Target.
        /// </summary>
        [Required]
        [StringLength(100)]
        [CustomFieldSelectorExportColumn("CustomField_Supplier_ExportName")]
        public string Name
        {
            get
            {
                return Target.Name;
            }
            set
            {
                Target.Name = value;
            }
        }
        /// <summary>
        /// Same annotations and pass-through setter as Name. Target.Create and Update can report
        /// CodeNotUnique or NoCodes in ValidationResult.
        /// </summary>
        [Required]
        [StringLength(100)]
        [CustomFieldSelectorExportColumn("CustomField_Supplier_ExportCode")]
        public string Code
        {
            get
            {
                return Target.Code;
            }
            set
            {
                Target.Code = value;
            }
        }
        /// <summary>
        /// Read-only pass-through. Only Target decides how this value is built.
        /// </summary>
        public string CodeByAllCompany
        {
            get
            {
                return Target.CodeByAllCompany;
            }
        }
        /// <summary>
        /// The 200-character limit applies through the annotation. The setter itself accepts any
        /// length.
        /// </summary>
        [StringLength(200)]
        public string Address
        {
            get
            {
                return Target.Address;
            }
            set
            {
                Target.Address = value;
            }
        }
        /// <summary>
        /// Unlike Address, this carries no StringLength annotation.
        /// </summary>
        public string CustomAddress { get => Target.CustomAddress;
            set => Target.CustomAddress = value; }
        [StringLength(50)]
        public string Phone
        {
            get
            {
                return Target.Phone;
            }
            set
            {
                Target.Phone = value;
            }
        }        
        /// <summary>
        /// DataType(EmailAddress) only marks the kind of value. StringLength(100) is the only limit
        /// declared here.
        /// </summary>
        [DataType(DataType.EmailAddress)]
        [StringLength(100)]
        public string Email
        {
            get
            {
                return Target.Email;
            }
            set
            {
                Target.Email = value;
            }
        }
        [StringLength(50)]
        public string Fax
        {
            get
            {
                return Target.Fax;
            }
            set
            {
                Target.Fax = value;
            }
        }
        [StringLength(60)]
        public string ContactName
        {
            get
            {
                return Target.ContactName;
            }
            set
            {
                Target.ContactName = value;
            }
        }
        /// <summary>
        /// Same annotation pattern as Email. The value is stored separately from Email on Target.
        /// </summary>
        [DataType(DataType.EmailAddress)]
        [StringLength(100)]
        public string ContactEmail
        {
            get
            {
                return Target.ContactEmail;
            }
            set
            {
                Target.ContactEmail = value;
            }
        }
        [StringLength(50)]
        public string ContactPhone
        {
            get
            {
                return Target.ContactPhone;
            }
            set
            {
                Target.ContactPhone = value;
            }
        }
        [StringLength(500)]
        public string Comment
        {
            get
            {
                return Target.Comment;
            }
            set
            {
                Target.Comment = value;
            }
        }
        /// <summary>
        /// Pass-through to Target. The Filter enum has a ByPunchOutReference member, so the
        /// constructor that takes a Filter can look a supplier up by this value.
        /// </summary>
        public string PunchOutReference
        {
            get
            {
                return Target.PunchOutReference;
            }
            set
            {
                Target.PunchOutReference = value;
            }
        }

        public string SupplierInvoiceTemplateIdentifier
        {
            get
            {
                return Target.SupplierInvoiceTemplateIdentifier;
            }
            set
            {
                Target.SupplierInvoiceTemplateIdentifier = value;
            }
        }

        /// <summary>
        /// Pass-through flag. Activate and Deactivate below change it through Target rather than
        /// through this setter.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return Target.IsActive;
            }
            set
            {
                Target.IsActive = value;
            }
        }
        public bool IsDeleted
        {
            get
            {
                return Target.IsDeleted;
            }
            set
            {
                Target.IsDeleted = value;
            }
        }
        /// <summary>
        /// The wrapper exposes both the id and the Term object. Each goes to its own member on
        /// Target, and this class does not keep them in step.
        /// </summary>
        public int? TermId
        {
            get
            {
                return Target.TermId;
            }
            set
            {
                Target.TermId = value;
            }
        }
        public bool SageImported
        {
            get
            {
                return Target.SageImported;
            }
            set
            {
                Target.SageImported = value;
            }
        }        
        public int? CurrencyId
        {
            get
            {
                return Target.CurrencyId;
            }
            set
            {
                Target.CurrencyId = value;
            }
        }
        /// <summary>
        /// GetApprovers and GetAllApprovers use this id when it is not null. When it is null, they
        /// ask GetNextApprovalRuleStep(null) for a step instead.
        /// </summary>
        public int? CurrentApprovalRuleStepId
        {
            get
            {
                return Target.CurrentApprovalRuleStepId;
            }
            set
            {
                Target.CurrentApprovalRuleStepId = value;
            }
        }
        /// <summary>
        /// AuthorizedBy and RejectedBy hold user ids. The matching names and emails further down
        /// are read-only values that come from Target.
        /// </summary>
        public int? AuthorizedBy
        {
            get
            {
                return Target.AuthorizedBy;
            }
            set
            {
                Target.AuthorizedBy = value;
            }
        }
        public int? RejectedBy
        {
            get
            {
                return Target.RejectedBy;
            }
            set
            {
                Target.RejectedBy = value;
            }
        }
        public string RejectedComment
        {
            get
            {
                return Target.RejectedComment;
            }
            set
            {
                Target.RejectedComment = value;
            }
        }
        /// <summary>
        /// Nullable, so a supplier that has never been authorized or rejected returns null rather
        /// than a default date.
        /// </summary>
        public DateTime? AuthorizedDate
        {
            get
            {
                return Target.AuthorizedDate;
            }
            set
            {
                Target.AuthorizedDate = value;
            }
        }
        public DateTime? RejectedDate
        {
            get
            {
                return Target.RejectedDate;
            }
            set
            {
                Target.RejectedDate = value;
            }
        }

        public bool IsDummy
        {
            get
            {
                return Target.IsDummy;
            }
            set
            {
                Target.IsDummy = value;
            }
        }
        public string TermName
        {
            get
            {
                return Target.TermName;
            }
            set
            {
                Target.TermName = value;
            }
        }

        public bool DisableTrackIfSupplierHasOpenedEmail { 
            get => Target.DisableTrackIfSupplierHasOpenedEmail; 
            set => Target.DisableTrackIfSupplierHasOpenedEmail = value; 
        }

        public bool DisableSupplierAcceptance { 
            get => Target.DisableSupplierAcceptance; 
            set => Target.DisableSupplierAcceptance = value; 
        }

        public string ClassificationName
        {
            get
            {
                return Target.ClassificationName;
            }
        }
        public string CurrencyName
        {
            get
            {
                return Target.CurrencyName;
            }
        }
        public string CurrencyThreeLetterCode
        {
            get
            {
                return Target.CurrencyThreeLetterCode;
            }
            set
            {
                Target.CurrencyThreeLetterCode = value;
            }
        }
        /// <summary>
        /// Casts between this nested enum and Supplier.FederalSunshineClasification by numeric
        /// value. NA is 1, HCP is 2 and HCE is 3, so the business enum needs members with the same
        /// numbers.
        /// </summary>
        public FederalSunshineClasification FederalSunshineReportingClasification
        {
            get
            {
                return (FederalSunshineClasification)Target.FederalSunshineReportingClasification;
            }
            set
            {
                Target.FederalSunshineReportingClasification = (Supplier.FederalSunshineClasification)value;
            }
        }
        /// <summary>
        /// Casts by number in both directions. WaitingForApproval is 1 and Rejected is 4, so an
        /// unset value of 0 on Target comes back as an unnamed StatusOfApproval value.
        /// </summary>
        public StatusOfApproval ApprovalStatus
        {
            get
            {
                return (StatusOfApproval)Target.ApprovalStatus;
            }
            set
            {
                Target.ApprovalStatus = (Supplier.StatusOfApproval)value;
            }
        }
        public string AuthorizedByName
        {
            get
            {
                return Target.AuthorizedByName;
            }
        }
        public string RejectedByName
        {
            get
            {
                return Target.RejectedByName;
            }
        }
        public string AuthorizedByEmail
        {
            get
            {
                return Target.AuthorizedByEmail;
            }
        }
        public string RejectedByEmail
        {
            get
            {
                return Target.RejectedByEmail;
            }
        }
        public SlApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
                return Target.CurrentApprovalRuleStep;
            }
            set
            {
                Target.CurrentApprovalRuleStep = value;
            }
        }
        public bool IsLastApprovalInSetp
        {
            get
            {
                return Target.IsLastApprovalInSetp;
            }
            set
            {
                Target.IsLastApprovalInSetp = value;
            }
        }
        public bool IsAutomaticForward
        {
            get
            {
                return Target.IsAutomaticForward;
            }
            set
            {
                Target.IsAutomaticForward = value;
            }
        }
        /// <summary>
        /// Read from the global client application configuration, not from Target. It gives the
        /// same answer for every supplier instance.
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            get
            {
                return
                    ShConfigurationManager.Instance.ClientApp
                        .EmailNotificationsEnabled;
            }
        }

        /// <summary>
        /// Reads Target.RequestByEmail, the same address Forward, Reject and HandleApprovalResult
        /// use for notifications to the requester.
        /// </summary>
        public string RequestedByEmail
        {
            get
            {
                return Target.RequestByEmail;
            }
        }
        public int? GeneralLedgerId
        {
            get
            {
                return Target.GeneralLedgerId;
            }
            set
            {
                Target.GeneralLedgerId = value;
            }
        }
        public string SupplierFriendlyName
        {
            get { return Target.SupplierFriendlyName; }
            set { Target.SupplierFriendlyName = value; }
        }
        public int? EditedBy
        {
            get { return Target.EditedBy; }
            set { Target.EditedBy = value; }
        }
        public string CodeByCompany
        {
            get { return Target.CodeByCompany; }
        }
        public string CompanyCode
        {
            get { return Target.CompanyCode; }
        }
        public string GeneralLedgerCode
        {
            get { return Target.GeneralLedgerCode; }
        }
        /// <summary>
        /// One-line pass-through, the same as the block-bodied properties above.
        /// </summary>
        public bool NonPOSupplier { get => Target.NonPOSupplier; set => Target.NonPOSupplier= value; }

        public Guid Guid
        {
            get
            {
                return Target.Guid;
            }
            set
            {
                Target.Guid = value;
            }
        }
        public string OnlineCatalogURL
        {
            get
            {
                return Target.OnlineCatalogURL;
            }
            set
            {
                Target.OnlineCatalogURL = value;
            }
        }
        /// <summary>
        /// EarlyPaymentDiscount works together with NumOfDaysFromInvoiceDate,
        /// PercentageOfEarlyPaymentDiscount and AppliedToTotalIncludingVAT below. This wrapper
        /// stores each one separately and checks none of them.
        /// </summary>
        public bool EarlyPaymentDiscount
        {
            get
            {
                return Target.EarlyPaymentDiscount;
            }
            set
            {
                Target.EarlyPaymentDiscount = value;
            }
        }
        public bool IsAutomaticallyPrepopulated { 
            get { return Target.IsAutomaticallyPrepopulated; }
            set { Target.IsAutomaticallyPrepopulated = value; }
        }
        public int NumOfDaysFromInvoiceDate { 
            get { return Target.NumOfDaysFromInvoiceDate; }
            set { Target.NumOfDaysFromInvoiceDate = value; }
        }
        public decimal PercentageOfEarlyPaymentDiscount { 
            get { return Target.PercentageOfEarlyPaymentDiscount; }
            set { Target.PercentageOfEarlyPaymentDiscount = value; }
        }
        public bool AppliedToTotalIncludingVAT { 
            get { return Target.AppliedToTotalIncludingVAT; }
            set { Target.AppliedToTotalIncludingVAT = value; }
        }
        public string IntegrationType 
        { 
            get { return Target.IntegrationType; }
            set { Target.IntegrationType = value; }
        }
        /// <summary>
        /// Static. Each read converts Supplier.DummySupplier through the implicit operator, so it
        /// builds a new SlSupplier every time and returns null if the business value is null.
        /// </summary>
        public static SlSupplier DummySupplier
        {
            get
            {
                return Supplier.DummySupplier;
            }
        }

        public SlTerm Term
        {
            get
            {
                return Target.Term;
            }
            set
            {
                Target.Term = value;
            }
        }
        /// <summary>
        /// Read-only. The SupplierCode returned by Target becomes an SlSupplierCode through that
        /// type's own conversion.
        /// </summary>
        public SlSupplierCode SingleCode
        {
            get
            {
                return Target.SingleCode;
            }
        }
        public SlCurrency Currency
        {
            get
            {
                return Target.Currency;
            }
            set
            {
                Target.Currency = value;
            }
        }

        /// <summary>
        /// Creates the approvals collection the first time it is needed, so callers can add items
        /// to a fresh supplier. Forward and SendOutOfTheOfficeNotification walk this collection to
        /// notify each forwarded approver.
        /// </summary>
        public void AddForwardForApproval(SlSupplierApproval item)
        {
            if (Target.ForwardForApprovals == null)
                Target.ForwardForApprovals = new BusinessLayer.ObjectCollections.SupplierApprovalCollection();

            Target.ForwardForApprovals.Add(item);
        }
        /// <summary>
        /// Values are cast from the results of Target.Approve, Reject, EditApproved, Deactivate and
        /// Activate by number. Success is 3 and Authorize is 4, and HandleApprovalResult sends
        /// different notifications for these two.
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
        /// Numbering starts at 1, so HCP is 2 and HCE is 3.
        /// </summary>
        public enum FederalSunshineClasification
        {
            NA = 1,
            HCP, HCE
        }
        
        /// <summary>
        /// The constructor casts this value to Supplier.Filter by number. For example, ByGuid is 6
        /// and needs member 6 of the business enum to be the same lookup. The params args are
        /// passed on unchanged.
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
        /// Declared for callers. No method in this class returns it.
        /// </summary>
        public enum FileUploadValidationResult
        {
            InvalidFileType,
            Success,
            Error
        }
        /// <summary>
        /// Forward casts Target.Forward's result to this enum. Success is 0, Error is 1 and
        /// RequiredListedApproversError is 2, and the last one sends a separate notification.
        /// </summary>
        public enum ForwardValidationResult
        {
            Success,
            Error,
            RequiredListedApproversError
        }
        /// <summary>
        /// Explicit values 1 to 4 line up with the casts in ApprovalStatus.
        /// </summary>
        public enum StatusOfApproval
        {
            WaitingForApproval = 1,
            ForwardForApproval = 2,
            Approved = 3,
            Rejected = 4
        }
        /// <summary>
        /// Assigns no target entity here, so the supplier's state depends on what the base class
        /// sets up by default.
        /// </summary>
        public SlSupplier()
        {            
        }
        /// <summary>
        /// Passes the id to the base constructor, which decides how the entity is loaded.
        /// </summary>
        public SlSupplier(int id) 
            : base(id)
        {
        }
        /// <summary>
        /// Used by the implicit conversion from Supplier to wrap an existing business object.
        /// </summary>
        protected internal SlSupplier(Supplier supplier)
            : base(supplier)
        {
        }
        /// <summary>
        /// Builds the business entity with the same filter and arguments. The meaning of args
        /// depends on the filter, for example a guid for ByGuid.
        /// </summary>
        public SlSupplier(Filter filter, params object[] args)
        {
            targetEntity = new Supplier((Supplier.Filter)filter, args);
        } 
        /// <summary>
        /// Matches the ByGuidAndCompanyGuid kind of lookup, passing both guids straight to the
        /// Supplier constructor.
        /// </summary>
        public SlSupplier(Guid guid, Guid companyGuid)
        {
            targetEntity = new Supplier(guid, companyGuid);
        }         

        /// <summary>
        /// Copies into a new list, casting each item to ShSlAttribute. Adding to or removing from
        /// the returned list does not change Target.Attributes. Use AddAttribute or the Attributes
        /// property for that.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            List<ShSlAttribute> toReturn = new List<ShSlAttribute>();
            foreach (var item in Target.Attributes)
            {                
                ShSlAttribute slAttribute = (ShSlAttribute)item;
                toReturn.Add(slAttribute);
            }
            return toReturn;
        }
        /// <summary>
        /// Filters a fresh copy from GetAttributes. The Where is deferred, but it runs over that
        /// copied list, not the live collection.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsSearchable);
        }
        /// <summary>
        /// Same pattern as GetSearchableAttributes, keeping only attributes with IsExportable set.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsExportable);
        }

        /// <summary>
        /// Attributes are appended as given, so repeating a call without clear adds them again.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            // Clearing happens before the loop, so with clear set the collection ends up holding
            // exactly the given attributes.
            if (clear)
                Target.Attributes.Clear();

            foreach (var item in attributes)
            {
                Target.Attributes.Add(item);
            }
        }
        /// <summary>
        /// Appends without checking for duplicates, the same as AddAttributes.
        /// </summary>
        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }
        /// <summary>
        /// Delegates entirely to Target. This wrapper does not check ApprovalStatus first.
        /// </summary>
        public bool CanApprove()
        {
            return Target.CanApprove();
        }
        /// <summary>
        /// Creates Target.Items on first use, so the first item added to a new supplier starts a
        /// fresh collection.
        /// </summary>
        public void AddInvoiceItem(SlItem item)
        {
            if (Target.Items == null)
                Target.Items = new BusinessLayer.ObjectCollections.ItemCollection();

            Target.Items.Add(item);
        }
        /// <summary>
        /// Passes the existing Target.Items and the clear flag to SlItemCollection.AddItems, which
        /// does the adding.
        /// </summary>
        public void AddInvoiceItems(IEnumerable<SlItem> items, bool clear = false)
        {
            SlItemCollection.AddItems(Target.Items, items, clear);
        }
        public void AddSupplierCode(SlSupplierCode item)
        {
            if (Target.Codes == null)
                Target.Codes = new BusinessLayer.ObjectCollections.SupplierCodeCollection();

            Target.Codes.Add(item);
        }
        /// <summary>
        /// Makes sure Codes exists before SlSupplierCodeCollection.AddItems gets it, so a supplier
        /// with no codes can take a first batch.
        /// </summary>
        public void AddSupplierCodes(IEnumerable<SlSupplierCode> codes, bool clear = false)
        {
            if (Target.Codes == null)
                Target.Codes = new BusinessLayer.ObjectCollections.SupplierCodeCollection();

            SlSupplierCodeCollection.AddItems(
                Target.Codes,
                codes,
                clear);
        }
        
        /// <summary>
        /// An Id of 0 means the supplier is not saved, so it returns null. Without reload it
        /// converts whatever the in-memory AuditTrail holds. With reload it calls Load first and
        /// returns null if Load returns false. Callers therefore get null both for an unsaved
        /// supplier and for a failed reload, and an empty list only when loading found nothing.
        /// </summary>
        public IEnumerable<ShSlAuditTrail> GetAuditTrail(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return ShSlAuditTrailCollection.FillList(Target.AuditTrail);

            if (Target.AuditTrail.Load())
                return ShSlAuditTrailCollection.FillList(Target.AuditTrail);
            else
                return null;
        }
        /// <summary>
        /// Same null, in-memory and reload pattern as GetAuditTrail, applied to Target.Items.
        /// </summary>
        public IEnumerable<SlItem> GetItems(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return SlItemCollection.FillList(Target.Items);

            if (Target.Items.Load())
                return SlItemCollection.FillList(Target.Items);
            else
                return null;
        }
        /// <summary>
        /// Same pattern as GetAuditTrail, applied to Target.Codes.
        /// </summary>
        public IEnumerable<SlSupplierCode> GetSupplierCodes(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return SlSupplierCodeCollection.FillList(Target.Codes);

            if (Target.Codes.Load())
                return SlSupplierCodeCollection.FillList(Target.Codes);
            else
                return null;
        }
        
        /// <summary>
        /// A default Guid is Guid.Empty and is passed through unchanged. The comparison casts this
        /// class's Success (value 5) into Supplier.ValidationResult, so NotifyOnCreate runs only
        /// when Target reports the member numbered 5. The same numeric cast turns the result back
        /// for the caller.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages,
            Guid guid = new Guid())
        {
            var toReturn = Target.Create(
                out validationMessages,
                guid);

            if (toReturn == (Supplier.ValidationResult)ValidationResult.Success)
                NotifyOnCreate();

            return (ValidationResult)toReturn;
        }
        /// <summary>
        /// Same success check and NotifyOnCreate hook as Create. The user name, code, name and
        /// catalog URL go to Target.CreateForUser unchanged.
        /// </summary>
        public ValidationResult CreateForUser(out List<string> validationMessages, 
            string userName, 
            string supplierCode, 
            string supplierName, 
            string supplierOnlineCatalogURL, 
            Guid guid = new Guid())
        {
            var toReturn = Target.CreateForUser(out validationMessages,
                userName,
                supplierCode,
                supplierName,
                supplierOnlineCatalogURL,
                guid);

            if (toReturn == (Supplier.ValidationResult)ValidationResult.Success)
                NotifyOnCreate();

            return (ValidationResult)toReturn;
        }
        /// <summary>
        /// Fires NotifyOnUpdate only on Success. Failing results come back with Target's validation
        /// messages and no notification.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages,
            Guid guid = new Guid())
        {
            var toReturn = Target.Update(
                out validationMessages,
                guid);

            if (toReturn == (Supplier.ValidationResult)ValidationResult.Success)
                NotifyOnUpdate();

            return (ValidationResult)toReturn;
        }
        /// <summary>
        /// checkForCodes defaults to true and is passed straight to Target.SimpleUpdate. On success
        /// it fires the same NotifyOnUpdate hook as Update.
        /// </summary>
        public ValidationResult SimpleUpdate(out List<string> validationMessages,
            bool checkForCodes = true)
        {
            var toReturn = Target.SimpleUpdate(
                out validationMessages, checkForCodes);

            if (toReturn == (Supplier.ValidationResult)ValidationResult.Success)
                NotifyOnUpdate();

            return (ValidationResult)toReturn;
        }
        /// <summary>
        /// Fires NotifyOnArchive only on Success. Other results, such as CantBeArchived or
        /// SupplierInUse, are returned without a notification.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            var toReturn = Target.Archive(out validationMessages);

            if (toReturn == (Supplier.ValidationResult)ValidationResult.Success)
                NotifyOnArchive();

            return (ValidationResult)toReturn;
        }
        /// <summary>
        /// Returns true without consulting Target. The outcome of an archive attempt is still
        /// reported by Archive's ValidationResult.
        /// </summary>
        public bool CanBeArchived() 
        {
            return true;
        }

        /// <summary>
        /// Same null, in-memory and reload pattern as GetAuditTrail, applied to Target.Approvals.
        /// </summary>
        public IEnumerable<SlSupplierApproval> GetApprovals(
            bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return SlSupplierApprovalCollection.FillList(Target.Approvals);

            if (Target.Approvals.Load())
                return SlSupplierApprovalCollection.FillList(Target.Approvals);
            else
                return null;
        }
        /// <summary>
        /// Returns null for an unsaved supplier. The conditional operator evaluates
        /// GetNextApprovalRuleStep(null).Id only when CurrentApprovalRuleStepId is null. The
        /// descriptor asks for page 1 with RowsPerPage -1, in ascending order of the concatenated
        /// first and last name. The step id and this supplier's Id are the filter arguments.
        /// </summary>
        public IEnumerable<SlUser> GetApprovers()
        {
            if (Target.Id != 0)
            {
                return SlUserCollection.Load(new SlObjectCollectionDescriptor
                {
                    OrderDirection = DbObject.OrderByDirection.ASC,
                    PageNumber = 1,
                    RowsPerPage = -1,
                    OrderBy = "UM.user_firstname+UM.user_lastname"
                },
                SlUserCollection.Filter.SupplierApprovers,
                CurrentApprovalRuleStepId != null ? CurrentApprovalRuleStepId : GetNextApprovalRuleStep(null).Id,
                this.Id);
            }
            else
                return null;
        }

        /// <summary>
        /// Same step-id choice and descriptor as GetApprovers, but it uses the SupplierAllApprovers
        /// filter. Its OrderBy uses the U alias instead of UM, so each ordering string is kept with
        /// its own filter.
        /// </summary>
        public IEnumerable<SlUser> GetAllApprovers()
        {
            if (Target.Id != 0)
            {
                return SlUserCollection.Load(new SlObjectCollectionDescriptor
                {
                    OrderDirection = DbObject.OrderByDirection.ASC,
                    PageNumber = 1,
                    RowsPerPage = -1,
                    OrderBy = "U.user_firstname+U.user_lastname"
                },
                SlUserCollection.Filter.SupplierAllApprovers,
                CurrentApprovalRuleStepId != null ? CurrentApprovalRuleStepId : GetNextApprovalRuleStep(null).Id,
                this.Id);
            }
            else
                return null;
        }

        /// <summary>
        /// Passes a decimal zero as the second argument to Target. GetApprovers and GetAllApprovers
        /// call this with null when the supplier has no current step.
        /// </summary>
        public SlApprovalRuleStep GetNextApprovalRuleStep
            (SlApprovalRuleStep currentApprovalRuleStep)
        {
            return Target.GetNextApprovalRuleStep(currentApprovalRuleStep, 0m);
        }

        /// <summary>
        /// Works only after Target.Forward has run. On Success, each forwarded approval gets a
        /// standard notification, an in-app notification and an email. When the current user is not
        /// the creator, the creator also gets one in-app forwarded notice per approval, and one
        /// email after the loop. With three approvals the creator gets three notices but one email.
        /// On RequiredListedApproversError, only the requester is told. Any other result sends
        /// nothing.
        /// </summary>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {

            SlNotification util = new SlNotification();

            var toReturn = Target.Forward(out validationMessages, comment);
            if (toReturn == (Supplier.ForwardValidationResult)ForwardValidationResult.Success)
            {
                foreach (SupplierApproval approval in Target.ForwardForApprovals)
                {
                    SlSupplierApproval slApproval = approval;

                    // Each approver is notified alone through a one-item list. The order of the
                    // four calls matters: UsersToEmail replaces the list, so the standard and
                    // in-app notifications must use the original address first.
                    List<string> approvalUser = new List<string>() { slApproval.UserEmail };
                    util.HanldeStandardExNotifications(approvalUser, (int)Notification.NotificationTypes.SupplierApprovalRequestSentToMe, Target.Id, EntityType.Supplier, this.Name, comment);
                    Notification.CreateForListOfUsers(approvalUser, Notification.NotificationTypes.SupplierApprovalRequestSentToMe, Target.Id, EntityType.Supplier, comment, Name);
                    approvalUser = NotificationChannel.UsersToEmail(approvalUser, Notification.NotificationTypes.SupplierApprovalRequestSentToMe);
                    EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierForwardForApproval, comment, approvalUser);

                    // The creator is skipped when they forwarded the supplier themselves.
                    // IsValidUser decides whether the list holds the requester's email or is null.
                    if(Target.CreatedById != SlUser.CurrentUser.Id) { 
                        List<string> creator = this.IsValidUser(Target.CreatedById) ? new List<string>() { Target.RequestByEmail } : null;
                        // The approval's UserId is passed so each creator notice names the
                        // approver it was forwarded to.
                        util.HanldeStandardExNotifications(creator, (int)Notification.NotificationTypes.SupplierMySupplierForwarded, Target.Id, EntityType.Supplier, this.Name, comment, slApproval.UserId);
                        Notification.CreateForListOfUsers(creator, Notification.NotificationTypes.SupplierMySupplierForwarded, Target.Id, EntityType.Supplier, comment, Name, userid: slApproval.UserId);
                    }
                }


                // Sent once, after the loop, so the creator gets one forwarding email however many
                // approvals were notified.
                if (Target.CreatedById != SlUser.CurrentUser.Id)
                {
                    List<string> creator = this.IsValidUser(Target.CreatedById) ? new List<string>() { Target.RequestByEmail } : null;
                    creator = NotificationChannel.UsersToEmail(creator, Notification.NotificationTypes.SupplierMySupplierForwarded);
                    EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierForwardForApproval, comment, creator);
                }
            }

            if (toReturn == (Supplier.ForwardValidationResult)ForwardValidationResult.RequiredListedApproversError)
            {
                // Compares emails with upper-casing on both sides, so the requester is told about
                // the approval error only when someone else did the forward.
                if (Target.RequestByEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
                {
                    var approvalUser = this.IsValidUser(Target.CreatedById) ? new List<string>() { Target.RequestByEmail } : null;
                    util.HanldeStandardExNotifications(approvalUser, (int)Notification.NotificationTypes.MySupplierAutomaticApprovalError, Target.Id, EntityType.Supplier, this.Name, comment);
                    Notification.CreateForListOfUsers(approvalUser, Notification.NotificationTypes.MySupplierAutomaticApprovalError, Target.Id, EntityType.Supplier, comment, Name);
                    approvalUser = NotificationChannel.UsersToEmail(approvalUser, Notification.NotificationTypes.MySupplierAutomaticApprovalError);
                    EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierAutomaticApprovalError, comment, approvalUser);
                }
            }            

            return (ForwardValidationResult)toReturn;
        }

        /// <summary>
        /// Returns true on every path and always gives back an empty validationMessages list. The
        /// requester is notified only when the current user is not the creator and at least one
        /// forwarded approval exists. It sends one set of notifications per forwarded approval, so
        /// two approvals mean two emails.
        /// </summary>
        public bool SendOutOfTheOfficeNotification(out List<string> validationMessages, 
            string outOfTheOfficeApprovers = null, string comment = null)
        {
            validationMessages = new List<string>();
            bool toReturn = true;
            // The null-conditional leaves outUsers null when no approvers string is given.
            // Otherwise each "<BR>" separator becomes a comma.
            var outUsers = outOfTheOfficeApprovers?.Replace("<BR>", ",");

            SlNotification util = new SlNotification();
            if (Target.CreatedById != SlUser.CurrentUser.Id)
            {
                if (Target.ForwardForApprovals != null && Target.ForwardForApprovals.Count > 0)
                {
                    foreach (SupplierApproval approval in Target.ForwardForApprovals)
                    {
                        SlSupplierApproval slApproval = approval;

                        // A new one-item list is built on each pass because UsersToEmail reassigns
                        // it before the email is sent.
                        List<string> creator = new List<string>() { Target.RequestByEmail };
                        util.HanldeStandardExNotifications(creator, (int)Notification.NotificationTypes.MySupplierApprovalOutOfOfficeError, Target.Id, EntityType.Supplier, this.Name, comment);
                        Notification.CreateForListOfUsers(creator, Notification.NotificationTypes.MySupplierApprovalOutOfOfficeError, Target.Id, EntityType.Supplier, comment, Name);
                        creator = NotificationChannel.UsersToEmail(creator, Notification.NotificationTypes.MySupplierApprovalOutOfOfficeError);
                        EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierOutOfTheOfficeError, comment, creator);

                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// The numeric cast turns Target's result into ApproveValidationResult before
        /// HandleApprovalResult reads it to pick the notification.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            ApproveValidationResult toReturn = (ApproveValidationResult)Target.Approve(out validationMessages);
            HandleApprovalResult(ref toReturn);
            return toReturn;
        }
        /// <summary>
        /// comments is used only for the notification and email. Target.Reject receives just the
        /// messages list. The requester is notified only on Success and only when someone other
        /// than the creator rejected.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            ApproveValidationResult toReturn = (ApproveValidationResult)Target.Reject(out validationMessages);
            
            SlNotification util = new SlNotification();

            if (Target.CreatedById != SlUser.CurrentUser.Id && toReturn == ApproveValidationResult.Success)
            {
                var approvalUser = new List<string>() { Target.RequestByEmail };
                util.HanldeStandardExNotifications(approvalUser, (int)Notification.NotificationTypes.MySupplierRejected, Target.Id, EntityType.Supplier, this.Name, comments);
                Notification.CreateForListOfUsers(approvalUser, Notification.NotificationTypes.MySupplierRejected, Target.Id, EntityType.Supplier, comments, Name);
                approvalUser = NotificationChannel.UsersToEmail(approvalUser, Notification.NotificationTypes.MySupplierRejected);
                EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierRejected, comments, approvalUser);
            }
            return toReturn;
        }
        /// <summary>
        /// Delegates to Target and casts the result. Unlike Approve and Reject, it sends no
        /// notifications.
        /// </summary>
        public ApproveValidationResult EditApproved(out List<string> validationMessages, string comments)
        {            
            return (ApproveValidationResult)Target.EditApproved(out validationMessages, comments);
        }
        /// <summary>
        /// Delegates and casts with no notifications, as EditApproved does. Activate below follows
        /// the same pattern.
        /// </summary>
        public ApproveValidationResult Deactivate(out List<string> validationMessages, string comments)
        {
            return (ApproveValidationResult)Target.Deactivate(out validationMessages, comments);
        }
        public ApproveValidationResult Activate(out List<string> validationMessages, string comments)
        {
            return (ApproveValidationResult)Target.Activate(out validationMessages, comments);
        }

        /// <summary>
        /// Success sends MySupplierApproved and the SupplierApprove email. Authorize sends
        /// MySupplierFinallyApproved and the SupplierAuthorize email. Every other result sends
        /// nothing. In both branches the requester is skipped when they are the current user, and
        /// no comment is passed.
        /// </summary>
        private void HandleApprovalResult(ref ApproveValidationResult result)
        {
            SlNotification util = new SlNotification();
            if (result == ApproveValidationResult.Success)
            {
                if (Target.CreatedById != SlUser.CurrentUser.Id) {
                    var approvalUser = new List<string>() { Target.RequestByEmail };
                    util.HanldeStandardExNotifications(approvalUser, (int)Notification.NotificationTypes.MySupplierApproved, Target.Id, EntityType.Supplier, this.Name);
                    Notification.CreateForListOfUsers(approvalUser, Notification.NotificationTypes.MySupplierApproved, Target.Id, EntityType.Supplier, null, Name);
                    approvalUser = NotificationChannel.UsersToEmail(approvalUser, Notification.NotificationTypes.MySupplierApproved);
                    EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierApprove, null, approvalUser);
                }
            } else if (result == ApproveValidationResult.Authorize)
            {
                if (Target.CreatedById != SlUser.CurrentUser.Id)
                {
                    var approvalUser = new List<string>() { Target.RequestByEmail };
                    util.HanldeStandardExNotifications(approvalUser, (int)Notification.NotificationTypes.MySupplierFinallyApproved, Target.Id, EntityType.Supplier, this.Name);
                    Notification.CreateForListOfUsers(approvalUser, Notification.NotificationTypes.MySupplierFinallyApproved, Target.Id, EntityType.Supplier, null, Name);
                    approvalUser = NotificationChannel.UsersToEmail(approvalUser, Notification.NotificationTypes.MySupplierFinallyApproved);
                    EmailProxy.SendSupplierApproval(Target.Id, SupplierApprovalEmail.EmailType.SupplierAuthorize, null, approvalUser);
                }
            }
        }

        /// <summary>
        /// Ids of zero or below return false without building a user. Otherwise the user is loaded,
        /// and the answer is the loaded user's IsValidUser.
        /// </summary>
        public bool IsValidUser(int userID)
        {
            if (userID > 0)
            {
                SlUser user = new SlUser(userID);
                bool loaded = user.Load();
                return user.IsValidUser;
            }
            else
                return false;
        }

        /// <summary>
        /// Null converts to null. Any other wrapper gives its Target, so a wrapper can be passed
        /// wherever a Supplier is expected.
        /// </summary>
        public static implicit operator Supplier(SlSupplier slSupplier)
        {
            return slSupplier == null ? null : slSupplier.Target;
        }
        /// <summary>
        /// Builds a new wrapper on every conversion. Two conversions of the same Supplier give two
        /// different SlSupplier objects, so comparing them by reference is false.
        /// </summary>
        public static implicit operator SlSupplier(Supplier supplier)
        {
            return supplier == null ? null : new SlSupplier(supplier);
        }

        public VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition
        {
            get
            {
                return Target.ContainerDefinition;
            }
        }
        /// <summary>
        /// Exposes the live collection, unlike GetAttributes, which returns a copy. Changes made
        /// through this property reach Target directly.
        /// </summary>
        public VelneNix.Shared.BusinessLayer.Attributes.NonDb.ShAttributeCollection Attributes
        {
            get
            {
                return Target.Attributes;
            }
        }
        /// <summary>
        /// Skips loading when Target has no attribute collection. loadValues is passed straight to
        /// Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            if (Attributes != null)
                Attributes.Load(loadValues);
        }

        /// <summary>
        /// Cast to and from Supplier.ValidationResult by number. NoPermissions is 0 and Success is
        /// 5, so the business enum needs the same member order for the Success checks in Create and
        /// Update to work.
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
