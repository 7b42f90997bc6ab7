/*
 * Wraps a purchase-order invoice entity for the service layer. Every property reads or writes the
 * matching member of Target, converting between this class's enums and the entity's enums by
 * numeric value. The collection methods wrap the entity's child lists in service-layer objects,
 * and persistence, state changes and permission checks go straight to the entity. Approve and
 * Reject call the entity first and send notifications only when that call succeeds, while
 * ForwardForApproval notifies and emails first and forwards only if the email call returns true.
 * Implicit operators convert between the wrapper and the entity, so either can be passed where the
 * other is expected.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Linq;
using System.Web;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Target is the InvoiceWithPO entity held by SlIntegrationBase. This class declares no fields
    /// of its own, so every value read or written here lives on that entity.
    /// </summary>
    public class SlInvoiceWithPO : SlIntegrationBase<InvoiceWithPO>, ISinglePrimaryKeyEntity, IAttributeContainer           
    {

        
        #region Constants


        /// <summary>
        /// Format string with two placeholders: {0} comes before the /Invoice/View/ segment and {1}
        /// after it, and callers fill both.
        /// </summary>
        public const string Invoice_VIEW_URL = "{0}/Invoice/View/{1}";
        /// <summary>
        /// Format string with three placeholders: {0} comes before /Login/ActionLogin/, {1} sits
        /// between that path and the literal 1 segment, and {2} ends the path.
        /// </summary>
        public const string Invoice_QUICK_APPROVE_URL = "{0}/Login/ActionLogin/{1}/1/{2}";
        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes go straight to the entity. The Get methods below treat an Id of 0 as an
        /// invoice with no stored children and return null for it.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
            set { Target.Id = value; }
        }

        /// <summary>
        /// Read-only here, because the wrapper has no setter. The value can only be set on the
        /// entity itself.
        /// </summary>
        public string FilePath => Target.FilePath;

        [Required]
        public int CurrencyId
        {
            get { return Target.CurrencyId; }
            set { Target.CurrencyId = value; }
        }

        [Required]
        public string Number
        {
            get { return Target.Number; }
            set { Target.Number = value; }
        }

        [Required]
        [DisplayName("Invoice Date")]
        public DateTime Date
        {
            get { return Target.Date; }
            set { Target.Date = value; }
        }

        public decimal Total
        {
            get { return Target.Total; }
            set { Target.Total = value; }
        }

        public decimal Tax
        {
            get { return Target.Tax; }
            set { Target.Tax = value; }
        }

        /// <summary>
        /// Read-only, and the value comes from the entity. Total and Tax can be set through this
        /// wrapper, but it does not work out the gross figure from them.
        /// </summary>
        public decimal GrossTotal => Target.GrossTotal;

        /// <summary>
        /// With ConvertEmptyStringToNull off, an empty Terms value from model binding stays an
        /// empty string instead of becoming null.
        /// </summary>
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Terms
        {
            get { return Target.Terms; }
            set { Target.Terms = value; }
        }

        [Required]
        public string SupplierName
        {
            get { return Target.SupplierName; }
            set { Target.SupplierName = value; }
        }

        [DisplayName("Receipt Date")]
        public DateTime? ReceiptDate
        {
            get { return Target.ReceiptDate; }
            set { Target.ReceiptDate = value; }
        }

        [DisplayName("Due Date")]
        public DateTime? DueDate
        {
            get { return Target.DueDate; }
            set { Target.DueDate = value; }
        }

        public DateTime? PostingDate
        {
            get { return Target.PostingDate; }
            set { Target.PostingDate = value; }
        }

        /// <summary>
        /// Converts by underlying number in both directions, so entity value 2 reads as Approved.
        /// The numbers here must stay in line with Invoice.StatusApproval, and a number defined in
        /// neither enum passes through the cast without error.
        /// </summary>
        public StatusApproval ApprovalStatus
        {
            get { return (StatusApproval)Target.ApprovalStatus; }
            set { Target.ApprovalStatus = (Invoice.StatusApproval)value; }
        }

        /// <summary>
        /// Same numeric cast as ApprovalStatus: entity value 1 reads as NotPosted and 2 as Posted.
        /// </summary>
        public StatusPosted PostedStatus
        {
            get { return (StatusPosted)Target.PostedStatus; }
            set { Target.PostedStatus = (Invoice.StatusPosted)value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        public int? SupplierId
        {
            get { return Target.SupplierId; }
            set { Target.SupplierId = value; }
        }

        public bool ExportedToSage
        {
            get { return Target.ExportedToSage; }
            set { Target.ExportedToSage = value; }
        }

        public decimal? TaxOverride
        {
            get { return Target.TaxOverride; }
            set { Target.TaxOverride = value; }
        }

        public DateTime? SageExportDate
        {
            get { return Target.SageExportDate; }
            set { Target.SageExportDate = value; }
        }

        public bool Exported
        {
            get { return Target.Exported; }
            set { Target.Exported = value; }
        }

        public DateTime? ExportedDate
        {
            get { return Target.ExportedDate; }
            set { Target.ExportedDate = value; }
        }

        public int? CompanyId
        {
            get { return Target.CompanyId; }
            set { Target.CompanyId = value; }
        }

        public string CompanyName
        {
            get { return Target.CompanyName; }
            set { Target.CompanyName = value; }
        }

        public string CompanyCode
        {
            get { return Target.CompanyCode; }
            set { Target.CompanyCode = value; }
        }

        public string ExtensionData
        {
            get { return Target.ExtensionData; }
            set { Target.ExtensionData = value; }
        }

        public String CurrencySymbol
        {
            get { return Target.CurrencySymbol; }
            set { Target.CurrencySymbol = value; }
        }

        public String Notes
        {
            get { return Target.Notes; }
            set { Target.Notes = value; }
        }

        /// <summary>
        /// Validation rejects a code longer than 50 characters, so 51 characters fails and 50
        /// passes.
        /// </summary>
        [StringLength(50)]
        public string JobCostCode
        {
            get { return Target.JobCostCode; }
            set { Target.JobCostCode = value; }
        }

        public int? AuthorizedBy
        {
            get { return Target.AuthorizedBy; }
            set { Target.AuthorizedBy = value; }
        }

        public int? ForwardedTo
        {
            get { return Target.ForwardedTo; }
            set { Target.ForwardedTo = value; }
        }

        public int? RejectedBy
        {
            get { return Target.RejectedBy; }
            set { Target.RejectedBy = value; }
        }

        public int? PostedBy
        {
            get { return Target.PostedBy; }
            set { Target.PostedBy = value; }
        }

        public String AuthorizedByFullName
        {
            get { return Target.AuthorizedByFullName; }
            set { Target.AuthorizedByFullName = value; }
        }

        public String ForwardedToFullName
        {
            get { return Target.ForwardedToFullName; }
            set { Target.ForwardedToFullName = value; }
        }

        public String RejectedByFullName
        {
            get { return Target.RejectedByFullName; }
            set { Target.RejectedByFullName = value; }
        }

        public String PostedByFullName
        {
            get { return Target.PostedByFullName; }
            set { Target.PostedByFullName = value; }
        }

        public int? TermId
        {
            get { return Target.TermId; }
            set { Target.TermId = value; }
        }

        public DateTime? AuthorizedDate
        {
            get { return Target.AuthorizedDate; }
            set { Target.AuthorizedDate = value; }
        }

        public DateTime? ForwardedDate
        {
            get { return Target.ForwardedDate; }
            set { Target.ForwardedDate = value; }
        }

        public DateTime? RejectedDate
        {
            get { return Target.RejectedDate; }
            set { Target.RejectedDate = value; }
        }

        public String AuthorizedByEmail
        {
            get { return Target.AuthorizedByEmail; }
            set { Target.AuthorizedByEmail = value; }
        }

        public String PostedByEmail
        {
            get { return Target.PostedByEmail; }
            set { Target.PostedByEmail = value; }
        }

        public String ForwardedToEmail
        {
            get { return Target.ForwardedToEmail; }
            set { Target.ForwardedToEmail = value; }
        }

        public String RejectedByEmail
        {
            get { return Target.RejectedByEmail; }
            set { Target.RejectedByEmail = value; }
        }

        public String CreatedByEmail
        {
            get { return Target.CreatedByEmail; }
            set { Target.CreatedByEmail = value; }
        }

        public String CreatedByFullName
        {
            get { return Target.CreatedByFullName; }
            set { Target.CreatedByFullName = value; }

        }

        /// <summary>
        /// Exposed under a different name from the entity field that stores it, which is
        /// TwinfieldPeriod.
        /// </summary>
        public DateTime? Period
        {
            get { return Target.TwinfieldPeriod; }
            set { Target.TwinfieldPeriod = value; }
        }
        /// <summary>
        /// Numeric cast between the two IntegrationActions enums, so None (0) on this side is 0 on
        /// the entity and Unpost (2) is 2.
        /// </summary>
        public SlInvoiceWithPO.IntegrationActions IntegrationAction
        {
            get
            {
                return (IntegrationActions)Target.IntegrationAction;
            }
            set
            {
                Target.IntegrationAction = (Invoice.IntegrationActions)value;
            }
        }

        public Guid Guid
        {
            get { return Target.Guid; }
            set { Target.Guid = value; }
        }

        public bool NonPOInvoice
        {
            get { return Target.NonPOInvoice; }
            set { Target.NonPOInvoice = value; }
        }

        public bool IgnoreCanLoadPermissions
        {
            get { return Target.IgnoreCanLoadPermissions; }
            set { Target.IgnoreCanLoadPermissions = value; }
        }

        public int NumOfDaysFromInvoiceDate
        {
            get { return Target.NumOfDaysFromInvoiceDate; }
            set { Target.NumOfDaysFromInvoiceDate = value; }
        }

        public decimal PercentageOfEarlyPaymentDiscount
        {
            get { return Target.PercentageOfEarlyPaymentDiscount; }
            set { Target.PercentageOfEarlyPaymentDiscount = value; }
        }

        public decimal DiscountValue
        {
            get { return Target.DiscountValue; }
            set { Target.DiscountValue = value; }
        }

        public decimal TotalIncludingEarlyPaymentDiscount
        {
            get { return Target.TotalIncludingEarlyPaymentDiscount; }
            set { Target.TotalIncludingEarlyPaymentDiscount = value; }
        }

        /// <summary>
        /// The new modifier hides a base member of the same name. The getter casts the entity's
        /// currency to SlCurrency, and the setter hands the wrapper straight back to the entity.
        /// </summary>
        public new SlCurrency Currency
        {
            get
            {
                return (SlCurrency)Target.Currency;
            }
            set
            {
                Target.Currency = value;
            }
        }

        /// <summary>
        /// Follows the Currency pattern: it hides the base member, casts on read and assigns the
        /// wrapper straight to the entity on write.
        /// </summary>
        public new SlSupplier Supplier
        {
            get
            {
                return (SlSupplier)Target.Supplier;
            }
            set
            {
                Target.Supplier = value;
            }
        }

        #endregion

        #region Collection Methods

        /// <summary>
        /// Returns null for an Id of 0. Without reload it wraps whatever Target.Items already
        /// holds. With reload it first calls Load and returns null if Load reports failure, so null
        /// can mean either an unsaved invoice or a failed reload.
        /// </summary>
        public IEnumerable<SlInvoiceItemWithPO> GetItems(bool reload = false)
        {
            if (Target.Id == 0) return null;
            if (!reload) return SlInvoiceItemWithPOCollection.FillList(Target.Items);

            if (!Target.Items.Load()) return null;
            return SlInvoiceItemWithPOCollection.FillList(Target.Items);
        }

        /// <summary>
        /// Same contract as GetItems, applied to the entity's related documents.
        /// </summary>
        public IEnumerable<SlDocument> GetRelatedDocuments(bool reload = false)
        {
            if (Target.Id == 0) return null;
            if (!reload) return SlDocumentCollection.FillList(Target.RelatedDocuments);

            if (!Target.RelatedDocuments.Load()) return null;
            return SlDocumentCollection.FillList(Target.RelatedDocuments);
        }

        /// <summary>
        /// Creates the entity's item collection if it does not exist yet. The incoming sequence is
        /// copied into a list first, so a null sequence becomes an empty list before
        /// SlInvoiceItemWithPOCollection.AddItems sees it. The clear flag is passed on unchanged.
        /// </summary>
        public void AddItems(IEnumerable<SlInvoiceItemWithPO> items, bool clear = false)
        {
            if (Target.Items == null) Target.Items = new InvoiceItemWithPOCollection();

            var list = new List<SlInvoiceItemWithPO>();
            if (items != null)
            {
                foreach (var item in items)
                {
                    list.Add(item);
                }
            }
            SlInvoiceItemWithPOCollection.AddItems(Target.Items, list, clear);
        }

        /// <summary>
        /// Creates the collection on first use so that a single item can be added to a new invoice.
        /// </summary>
        public void AddItem(SlInvoiceItemWithPO item)
        {
            if (Target.Items == null) Target.Items = new InvoiceItemWithPOCollection();
            Target.Items.Add(item);
        }

        /// <summary>
        /// Same contract as GetItems: null for Id 0, or null when a requested reload fails.
        /// </summary>
        public IEnumerable<SlInvoiceStatusComment> GetStatusComments(bool reload = false)
        {
            if (Target.Id == 0) return null;
            if (!reload) return SlInvoiceStatusCommentCollection.FillList(Target.StatusComments);

            if (!Target.StatusComments.Load()) return null;
            return SlInvoiceStatusCommentCollection.FillList(Target.StatusComments);
        }

        /// <summary>
        /// Same null rules as GetItems, applied to the delivery locations with specific
        /// permissions.
        /// </summary>
        public IEnumerable<SlDeliveryLocation> GetDeliveryLocationsWithSpecificPermissions(bool reload = false)
        {
            if (Target.Id == 0) return null;
            if (!reload) return SlDeliveryLocationCollection.FillList(Target.DeliveryLocationsWithSpecificPermissions);

            if (!Target.DeliveryLocationsWithSpecificPermissions.Load()) return null;
            return SlDeliveryLocationCollection.FillList(Target.DeliveryLocationsWithSpecificPermissions);
        }

        /// <summary>
        /// Passes Target.StatusComments exactly as it is. Only AddStatusComment creates that
        /// collection when it is missing.
        /// </summary>
        public void AddStatusComments(IEnumerable<SlInvoiceStatusComment> statusComments, bool clear = false)
        {
            SlInvoiceStatusCommentCollection.AddItems(Target.StatusComments, statusComments, clear);
        }

        /// <summary>
        /// Creates the status comment collection on first use and then appends the one comment.
        /// </summary>
        public void AddStatusComment(SlInvoiceStatusComment statusComment)
        {
            if (Target.StatusComments == null) Target.StatusComments = new InvoiceStatusCommentCollection();
            Target.StatusComments.Add(statusComment);
        }

        #endregion

        #region Other Business Methods


        /// <summary>
        /// The entity does the whole calculation for the given PO number.
        /// </summary>
        public decimal GetGrossTotalByPONumber(string poNumber)
        {
            return Target.GetGrossTotalByPONumber(poNumber);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless and id constructors rely on the base class. The third constructor
        /// wraps an existing entity and is used by the implicit conversion below.
        /// </summary>
        public SlInvoiceWithPO() { }
        public SlInvoiceWithPO(int id) : base(id) { }
        protected internal SlInvoiceWithPO(InvoiceWithPO InvoiceWithPO) : base(InvoiceWithPO) { }
        /// <summary>
        /// The base parameterless constructor runs first, then targetEntity is replaced by an
        /// entity built from the guid.
        /// </summary>
        public SlInvoiceWithPO(Guid guid)
        {
            this.targetEntity = new InvoiceWithPO(guid);
        }

        /// <summary>
        /// Same as the single-guid constructor, but the entity is also given the company guid.
        /// </summary>
        public SlInvoiceWithPO(Guid guid, Guid companyGuid)
        {
            this.targetEntity = new InvoiceWithPO(guid, companyGuid);
        }

        #endregion

        #region Attribute, Validation and Transaction Methods

        public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;

        public ShAttributeCollection Attributes
        {
            get { return Target.Attributes; }
            set { Target.Attributes = value; }
        }

        /// <summary>
        /// Does nothing when the entity has no attribute collection. Otherwise loadValues is passed
        /// to the collection's Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            if (Attributes != null) Attributes.Load(loadValues);
        }

        /// <summary>
        /// Builds the full list at call time and converts each ShAttribute to ShSlAttribute by
        /// assignment. The filtered getters below all start from this list.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var list = new List<ShSlAttribute>();
            foreach (ShAttribute t in Target.Attributes)
            {
                ShSlAttribute i = t;
                list.Add(i);
            }
            return list;
        }

        /// <summary>
        /// The Where filter is deferred, but it runs over the list that GetAttributes has already
        /// built, so later changes to Target.Attributes are not reflected in the result.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetPrintableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsPrintable);
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsSearchable);
        }

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsExportable);
        }


        /// <summary>
        /// With clear the existing attributes are removed first; the others are appended, and a null
        /// sequence throws.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear)
                Target.Attributes.Clear();

            foreach (var attribute in attributes)
            {
                Target.Attributes.Add(attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }

        /// <summary>
        /// Validation messages come back from the entity through the out parameter. The bool is the
        /// entity's own result.
        /// </summary>
        public bool Update(out List<string> validationMessages)
        {
            return Target.Update(out validationMessages);
        }

        public bool Delete(out List<string> validationMessages)
        {
            return Target.Delete(out validationMessages);
        }

        /// <summary>
        /// tempGuid defaults to Guid.Empty and the document id to null. Both are passed to the
        /// entity unchanged.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid tempGuid = default(Guid), int? InvoiceWithPODocumentId = null)
        {
            return Target.Save(out validationMessages, tempGuid, InvoiceWithPODocumentId);
        }

        /// <summary>
        /// Entity call only. The wrapper sends no notifications when an invoice is marked as
        /// posted.
        /// </summary>
        public bool MarkAsPosted(out List<string> validationMessages)
        {
            return Target.MarkAsPosted(out validationMessages);
        }

        /// <summary>
        /// Approves through the entity, then notifies in two groups: chosen approvers get the
        /// InvoiceApproval type, and the creator gets the InvoiceAuthorisation type. The addresses
        /// left after channel filtering go into a single InvoiceAuthorisation email, and the
        /// entity's result is returned whatever happens during notification.
        /// </summary>
        public bool Approve(IEnumerable<int> approversToNotify, string comments, out List<string> validationMessages)
        {
            var notification = new SlNotification();

            // The entity call comes first, and its validation messages fill the out parameter.
            // Nothing below runs unless it returns true.
            var result = Target.Approve(comments, out validationMessages);

            if (result)
            {
                var selectedEmailAddresses = new List<string>();
                // Loads the users the InvoiceApprovers filter returns for this invoice's Id,
                // sorted descending, page 1.
                var searchDef = new SlObjectCollectionDescriptor() { OrderDirection = DbObject.OrderByDirection.Descending, PageNumber = 1, RowsPerPage = -1 };
                var contacts = SlUserCollection.Load(searchDef, SlUserCollection.Filter.InvoiceApprovers, this.Id);

                if (approversToNotify != null && contacts != null)
                {
                    // Only loaded approvers whose Id appears in approversToNotify are kept. An Id
                    // that is not in the loaded list is dropped silently, so with ids {5, 8} and
                    // loaded approvers {5, 7}, only user 5 is notified.
                    var activeContacts = contacts.Where(x => approversToNotify.Contains(x.Id)).ToList();

                    var notifyEmails = activeContacts.Select(u => u.Email).ToList();

                    // The full address list goes to both the standard notification call and the
                    // per-user notification records, before any channel filtering.
                    notification.HanldeStandardExNotifications(notifyEmails, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceApproval,
                        Target.Id, BusinessLayer.Base.EntityType.Invoice, Number, inDescription: comments);

                    VelneNix.Enterprise.BusinessLayer.Objects.Notification.CreateForListOfUsers(notifyEmails, VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceApproval,
                        Target.Id,
                        BusinessLayer.Base.EntityType.Invoice, comments, objectCode: Number);

                    // Narrows the list through NotificationChannel.UsersToEmail. Only what this
                    // returns is queued for email.
                    notifyEmails = NotificationChannel.UsersToEmail(notifyEmails, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceApproval);

                    foreach (var email in notifyEmails)
                    {
                        selectedEmailAddresses.Add(email);
                    }
                }

                // The creator is added only when someone other than the current user created the
                // invoice and the creator was not already among the chosen approvers. A null
                // approversToNotify counts as not chosen.
                if (Target.CreatedById != SlUser.CurrentUser.Id)
                {
                    if (approversToNotify == null || !approversToNotify.Contains(Target.CreatedById))
                    {
                        var creator = new SlUser(Target.CreatedById);

                        creator.Load();

                        var emailNotifications = new List<string>() { creator.Email };

                        notification.HanldeStandardExNotifications(emailNotifications, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceAuthorisation,
                                                                   Target.Id, BusinessLayer.Base.EntityType.Invoice, Number, inDescription: comments);

                        VelneNix.Enterprise.BusinessLayer.Objects.Notification.CreateForListOfUsers(emailNotifications, VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceAuthorisation,
                            Target.Id,
                            BusinessLayer.Base.EntityType.Invoice, comments, objectCode: Number);

                        emailNotifications = NotificationChannel.UsersToEmail(emailNotifications, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceAuthorisation);

                        // Adds the creator's address only if it came back from channel filtering.
                        if (emailNotifications.Count() > 0)
                        {
                            selectedEmailAddresses.AddRange(emailNotifications);
                        }
                    }
                }

                // One address is passed in the first list argument. Two or more go in the second,
                // with the first left null. With no addresses, no email is sent.
                if (selectedEmailAddresses.Count > 0)
                {
                    if (selectedEmailAddresses.Count == 1)
                    {
                        EmailProxy.SendInvoiceEmail(BusinessLayer.Email.InvoiceEmail.EmailType.InvoiceAuthorisation, Id, selectedEmailAddresses);
                    }
                    else
                    {
                        EmailProxy.SendInvoiceEmail(BusinessLayer.Email.InvoiceEmail.EmailType.InvoiceAuthorisation, Id, null, selectedEmailAddresses);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rejects through the entity, then sends InvoiceRejection notifications to the chosen
        /// approvers and to the creator. Both groups use the same type, and one rejection email
        /// carries every address that passes channel filtering.
        /// </summary>
        public bool Reject(IEnumerable<int> approversToNotify, string comments, out List<string> validationMessages)
        {
            var notification = new SlNotification();

            var result = Target.Reject(comments, out validationMessages);

            // Approvers are loaded before the result is checked. If the load returns null, nothing
            // below runs, not even the creator's notice.
            var searchDef = new SlObjectCollectionDescriptor() { OrderDirection = DbObject.OrderByDirection.Descending, PageNumber = 1, RowsPerPage = -1 };
            var contacts = SlUserCollection.Load(searchDef, SlUserCollection.Filter.InvoiceApprovers, this.Id);

            if (result && contacts != null)
            {
                var selectedEmailAddresses = new List<string>();

                // A non-null but empty approversToNotify takes the else branch, so only the
                // creator can be notified.
                if (approversToNotify != null && approversToNotify.Count() > 0)
                {
                    // The email list is replaced here by the approvers picked from the loaded
                    // list. These approvers get the InvoiceRejection notification type, as the
                    // creator does.
                    selectedEmailAddresses = contacts.Where(x => approversToNotify.Contains(x.Id)).Select(x => x.Email).ToList();

                    notification.HanldeStandardExNotifications(selectedEmailAddresses, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection,
                                                    Target.Id, BusinessLayer.Base.EntityType.Invoice, Number, inDescription: comments);

                    VelneNix.Enterprise.BusinessLayer.Objects.Notification.CreateForListOfUsers(selectedEmailAddresses, VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection,
                        Target.Id,
                        BusinessLayer.Base.EntityType.Invoice, comments, objectCode: Number);
                    selectedEmailAddresses = NotificationChannel.UsersToEmail(selectedEmailAddresses, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection);

                    //if the creator is not among users notified above, send him an email
                    if (!approversToNotify.Contains(Target.CreatedById) && !(SlUser.CurrentUser.Id == Target.CreatedById))
                    {
                        var creator = new SlUser(Target.CreatedById);

                        // Here, unlike in Approve, the creator is notified only if Load reports
                        // success.
                        if (creator.Load())
                        {
                            var emailCreator = new List<string>() { creator.Email };

                            notification.HanldeStandardExNotifications(emailCreator, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection,
                                Target.Id, BusinessLayer.Base.EntityType.Invoice, Number, inDescription: comments);

                            VelneNix.Enterprise.BusinessLayer.Objects.Notification.CreateForListOfUsers(emailCreator, VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection,
                                Target.Id,
                                BusinessLayer.Base.EntityType.Invoice, comments, objectCode: Number);

                            emailCreator = NotificationChannel.UsersToEmail(emailCreator, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection);

                            if (emailCreator.Count() > 0)
                            {
                                selectedEmailAddresses.AddRange(emailCreator);
                            }
                        }
                    }
                }
                else
                {
                    //notification creator if he is not the current user
                    if (!(SlUser.CurrentUser.Id == Target.CreatedById))
                    {
                        // This path has no approver list, so the creator is the only possible
                        // recipient, and only when the creator is not the current user.
                        var creator = new SlUser(Target.CreatedById);

                        if (creator.Load())
                        {
                            var emailCreator = new List<string>() { creator.Email };

                            notification.HanldeStandardExNotifications(emailCreator, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection,
                                Target.Id, BusinessLayer.Base.EntityType.Invoice, Number, inDescription: comments);

                            VelneNix.Enterprise.BusinessLayer.Objects.Notification.CreateForListOfUsers(emailCreator, VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection,
                                Target.Id,
                                BusinessLayer.Base.EntityType.Invoice, comments, objectCode: Number);

                            emailCreator = NotificationChannel.UsersToEmail(emailCreator, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceRejection);

                            if (emailCreator.Count() > 0)
                            {
                                selectedEmailAddresses.AddRange(emailCreator);
                            }
                        }
                    }
                }

                // Always called once this branch is reached, with the addresses in the second list
                // argument. The list may be empty if no one passed the checks or the channel
                // filtering.
                EmailProxy.SendInvoiceEmail(BusinessLayer.Email.InvoiceEmail.EmailType.InvoiceRejection, Id, null, selectedEmailAddresses);

            }

            return result;
        }

        /// <summary>
        /// The order is fixed: load the target user, create InvoiceApproval notifications, email
        /// that user, and only then forward the invoice on the entity. If the email call returns
        /// false, the invoice is not forwarded and the messages stay empty.
        /// </summary>
        public bool ForwardForApproval(int userIdToForward, out List<string> validationMessages)
        {
            var notification = new SlNotification();

            // Gives the out parameter an empty list in advance, because the entity call that would
            // fill it may be skipped.
            validationMessages = new List<string>();

            var user = new SlUser(userIdToForward);
            // Load's return value is not checked before user.Email is read below.
            user.Load();

            var userEmail = new List<string>() { user.Email };

            notification.HanldeStandardExNotifications(userEmail, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceApproval,
                Target.Id, BusinessLayer.Base.EntityType.Invoice, Number);

            VelneNix.Enterprise.BusinessLayer.Objects.Notification.CreateForListOfUsers(userEmail, VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceApproval,
                Target.Id,
                BusinessLayer.Base.EntityType.Invoice,
                objectCode: Number);

            userEmail = NotificationChannel.UsersToEmail(userEmail, (int)VelneNix.Enterprise.BusinessLayer.Objects.Notification.NotificationTypes.InvoiceApproval);

            // The filtered list goes in the first list argument, and the forwarded-to address is
            // passed separately as user.Email from before filtering.
            var result = EmailProxy.SendInvoiceEmail(BusinessLayer.Email.InvoiceEmail.EmailType.InvoiceApproval, Id, userEmail, null, forwardedTo: user.Email);


            // A validation failure from the forward step is part of the return value; the method
            // returns true only when both the email and the forward succeed.
            if (result)
            {
                // The entity assigns a new validationMessages list through the out parameter,
                // replacing the empty one made above.
                Target.ForwardForApproval(user, out validationMessages);
                result = validationMessages.Count == 0;
            }
            return result;
        }

        /// <summary>
        /// Both extension data methods go straight to the entity, which reports success and fills
        /// the messages.
        /// </summary>
        public bool SaveExtensionData(String data, out List<String> validationMessages)
        {
            return Target.SaveExtensionData(data, out validationMessages);
        }

        public bool ClearExtensionData(out List<String> validationMessages)
        {
            return Target.ClearExtensionData(out validationMessages);
        }
        #endregion

        #region Operators

        /// <summary>
        /// Null converts to null. Otherwise the entity already held as Target is returned.
        /// </summary>
        public static implicit operator InvoiceWithPO(SlInvoiceWithPO slInvoiceWithPO)
        {
            return (slInvoiceWithPO == null) ? null : slInvoiceWithPO.Target;
        }

        /// <summary>
        /// Null converts to null. Otherwise each conversion builds a new wrapper through the
        /// protected constructor.
        /// </summary>
        public static implicit operator SlInvoiceWithPO(InvoiceWithPO InvoiceWithPO)
        {
            return (InvoiceWithPO == null) ? null : new SlInvoiceWithPO(InvoiceWithPO);
        }

        #endregion

        #region STATIC METHODS
        /// <summary>
        /// Both order overloads ask InvoiceWithPO whether an invoice can be added for the given
        /// order. The overload without an order asks Invoice.
        /// </summary>
        public static bool CanAddNew(int orderId) { return InvoiceWithPO.CanAddNew(orderId); }

        public static bool CanAddNew(SlPurchaseRequestOrder order)
        {
            return InvoiceWithPO.CanAddNew(order);
        }

        public static bool CanAddNew() { return Invoice.CanAddNew(); }

        /// <summary>
        /// Instance permission checks, both answered entirely by the entity.
        /// </summary>
        public bool CanView()
        {
            return Target.CanView();
        }

        public bool CanApprove()
        {
            return Target.CanApprove();
        }
        #endregion

        #region Enums

        /// <summary>
        /// Starts at 1, so Approved is 2 and Rejected is 3. The default value 0 matches no member,
        /// and these numbers are what the ApprovalStatus casts rely on.
        /// </summary>
        public enum StatusApproval
        {
            WaitingForApproval = 1,
            Approved,
            Rejected
        }

        /// <summary>
        /// Starts at 1, so Posted is 2. The PostedStatus casts rely on these numbers matching the
        /// entity's enum.
        /// </summary>
        public enum StatusPosted
        {
            NotPosted = 1,
            Posted
        }

        /// <summary>
        /// None is 0, Export is 1 and Unpost is 2. IntegrationAction casts by these numbers.
        /// </summary>
        public enum IntegrationActions
        {
            None = 0,
            Export,
            Unpost
        }

        /// <summary>
        /// Its only member has the value 0, which is also this enum's default.
        /// </summary>
        public enum SearchInvoicesFilter
        {
            SearchInvoicesFilterForExport
        }

        #endregion
    }

}
