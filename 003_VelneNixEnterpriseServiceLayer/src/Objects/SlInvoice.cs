/*
 * Wraps an Invoice business entity and exposes its fields through pass-through properties that
 * read and write the wrapped object (Target), so the service layer never touches the entity
 * directly. The child lists (items, documents, status comments, delivery locations) come back as
 * service-layer lists, and each Get method returns null for an invoice with Id 0. Persistence and
 * permission checks are delegated unchanged. Approve, Reject and ForwardForApproval first run the
 * entity's workflow step. They then pick recipients, raise standard and in-app notifications,
 * narrow the list with NotificationChannel.UsersToEmail and send the invoice e-mail through
 * EmailProxy. Implicit conversions let SlInvoice and Invoice be used in place of each other.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Email;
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
using System.Linq;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlInvoice : SlIntegrationBase<Invoice>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Constructors

        public SlInvoice() { }

        public SlInvoice(int id) : base(id) { }

        /// <summary>
        /// Wraps an existing entity instead of creating one; the implicit conversion from Invoice
        /// at the end of the class goes through this constructor.
        /// </summary>
        protected internal SlInvoice(Invoice invoice) : base(invoice) { }

        /// <summary>
        /// The base class's parameterless constructor runs first, then the wrapped entity is
        /// replaced with one built from the guid.
        /// </summary>
        public SlInvoice(Guid guid)
        {
            targetEntity = new Invoice(guid);
        }

        /// <summary>
        /// Same as the guid constructor, but the entity is built from both the invoice guid and the
        /// company guid.
        /// </summary>
        public SlInvoice(Guid guid, Guid companyGuid)
        {
            targetEntity = new Invoice(guid, companyGuid);
        }

        #endregion Constructors

        #region Enums

        /// <summary>
        /// ApprovalStatus converts between this enum and Invoice.StatusApproval by numeric value,
        /// so each value here must keep the same number as its counterpart on the entity.
        /// </summary>
        public enum StatusApproval
        {
            WaitingForApproval = 1,
            Approved = 2,
            Rejected = 3
        }

        /// <summary>
        /// Converted to and from Invoice.StatusPosted by numeric value in PostedStatus, so the
        /// numbers must stay aligned.
        /// </summary>
        public enum StatusPosted
        {
            NotPosted = 1,
            Posted = 2
        }

        /// <summary>
        /// Converted by number to and from Invoice.IntegrationActions in IntegrationAction; None is
        /// 0, which is also the default value of an unset field.
        /// </summary>
        public enum IntegrationActions
        {
            None = 0,
            Export = 1,
            Unpost = 2
        }

        #endregion Enums

        #region Constants

        /// <summary>
        /// Composite format string with two placeholders; for example,
        /// string.Format(INVOICE_VIEW_URL, "base", 42) gives "base/Invoice/View/42".
        /// </summary>
        public const string INVOICE_VIEW_URL = "{0}/Invoice/View/{1}";
        /// <summary>
        /// Takes three positional arguments, filled in order into the three path segments around
        /// the fixed "/1/" segment.
        /// </summary>
        public const string INVOICE_QUICK_APPROVE_URL = "{0}/Login/ActionLogin/{1}/1/{2}";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Read-only here: the key comes from the entity and cannot be set through the wrapper.
        /// </summary>
        public int Id => Target.Id;

        /// <summary>
        /// The Required, DisplayName and StringLength annotations only take effect where
        /// DataAnnotations validation or model binding reads them; the setters themselves accept
        /// any value.
        /// </summary>
        [Required]
        public int CurrencyId { get => Target.CurrencyId; set => Target.CurrencyId = value; }

        [Required]
        public string Number { get => Target.Number; set => Target.Number = value; }

        [Required]
        [DisplayName("Invoice Date")]
        public DateTime Date { get => Target.Date; set => Target.Date = value; }

        public decimal Total { get => Target.Total; set => Target.Total = value; }
        public decimal Tax { get => Target.Tax; set => Target.Tax = value; }
        /// <summary>
        /// Exposed without a setter, so callers can change Total and Tax but can only read the
        /// gross figure the entity reports.
        /// </summary>
        public decimal GrossTotal => Target.GrossTotal;

        /// <summary>
        /// With ConvertEmptyStringToNull set to false, model binding keeps a submitted empty Terms
        /// as "" instead of turning it into null.
        /// </summary>
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Terms { get => Target.Terms; set => Target.Terms = value; }

        [Required]
        public string SupplierName { get => Target.SupplierName; set => Target.SupplierName = value; }

        [DisplayName("Receipt Date")]
        public DateTime? ReceiptDate { get => Target.ReceiptDate; set => Target.ReceiptDate = value; }

        [DisplayName("Due Date")]

        public DateTime? DueDate { get => Target.DueDate; set => Target.DueDate = value; }

        public DateTime? PostingDate { get => Target.PostingDate; set => Target.PostingDate = value; }

        /// <summary>
        /// Both directions are plain enum casts, so an out-of-range number on the entity comes
        /// through as an unnamed StatusApproval value rather than raising an error.
        /// </summary>
        public StatusApproval ApprovalStatus { get => (StatusApproval)Target.ApprovalStatus; set => Target.ApprovalStatus = (Invoice.StatusApproval)value; }
        public StatusPosted PostedStatus { get => (StatusPosted)Target.PostedStatus; set => Target.PostedStatus = (Invoice.StatusPosted)value; }
        public bool IsDeleted { get => Target.IsDeleted; set => Target.IsDeleted = value; }
        public int? SupplierId { get => Target.SupplierId; set => Target.SupplierId = value; }
        public bool ExportedToSage { get => Target.ExportedToSage; set => Target.ExportedToSage = value; }
        public decimal? TaxOverride { get => Target.TaxOverride; set => Target.TaxOverride = value; }
        public DateTime? SageExportDate { get => Target.SageExportDate; set => Target.SageExportDate = value; }
        public bool Exported { get => Target.Exported; set => Target.Exported = value; }
        public DateTime? ExportedDate { get => Target.ExportedDate; set => Target.ExportedDate = value; }
        public int? CompanyId { get => Target.CompanyId; set => Target.CompanyId = value; }
        public string CompanyName { get => Target.CompanyName; set => Target.CompanyName = value; }
        public string CompanyCode { get => Target.CompanyCode; set => Target.CompanyCode = value; }
        public string ExtensionData { get => Target.ExtensionData; set => Target.ExtensionData = value; }
        public string CurrencySymbol => Target.CurrencySymbol;
        public string Notes { get => Target.Notes; set => Target.Notes = value; }

        /// <summary>
        /// Limits JobCostCode to 50 characters when annotation validation runs.
        /// </summary>
        [StringLength(50)]
        public string JobCostCode { get => Target.JobCostCode; set => Target.JobCostCode = value; }
        public int? AuthorizedBy { get => Target.AuthorizedBy; set => Target.AuthorizedBy = value; }
        public int? ForwardedTo { get => Target.ForwardedTo; set => Target.ForwardedTo = value; }
        public int? RejectedBy { get => Target.RejectedBy; set => Target.RejectedBy = value; }
        public int? PostedBy { get => Target.PostedBy; set => Target.PostedBy = value; }
        public string AuthorizedByFullName { get => Target.AuthorizedByFullName; set => Target.AuthorizedByFullName = value; }
        public string ForwardedToFullName { get => Target.ForwardedToFullName; set => Target.ForwardedToFullName = value; }
        public string RejectedByFullName { get => Target.RejectedByFullName; set => Target.RejectedByFullName = value; }
        public string PostedByFullName { get => Target.PostedByFullName; set => Target.PostedByFullName = value; }
        public int? TermId { get => Target.TermId; set => Target.TermId = value; }
        public DateTime? AuthorizedDate { get => Target.AuthorizedDate; set => Target.AuthorizedDate = value; }
        public DateTime? ForwardedDate { get => Target.ForwardedDate; set => Target.ForwardedDate = value; }
        public DateTime? RejectedDate { get => Target.RejectedDate; set => Target.RejectedDate = value; }
        public string AuthorizedByEmail { get => Target.AuthorizedByEmail; set => Target.AuthorizedByEmail = value; }
        public string PostedByEmail { get => Target.PostedByEmail; set => Target.PostedByEmail = value; }
        public string ForwardedToEmail { get => Target.ForwardedToEmail; set => Target.ForwardedToEmail = value; }
        public string RejectedByEmail { get => Target.RejectedByEmail; set => Target.RejectedByEmail = value; }
        public string CreatedByEmail { get => Target.CreatedByEmail; set => Target.CreatedByEmail = value; }
        public string CreatedByFullName { get => Target.CreatedByFullName; set => Target.CreatedByFullName = value; }
        /// <summary>
        /// Maps onto a differently named entity field (TwinfieldPeriod), so searches for Period
        /// will not find the storage column under that name.
        /// </summary>
        public DateTime? Period { get => Target.TwinfieldPeriod; set => Target.TwinfieldPeriod = value; }
        public IntegrationActions IntegrationAction { get => (IntegrationActions)Target.IntegrationAction; set => Target.IntegrationAction = (Invoice.IntegrationActions)value; }
        public Guid Guid { get => Target.Guid; set => Target.Guid = value; }
        public bool NonPOInvoice { get => Target.NonPOInvoice; set => Target.NonPOInvoice = value; }
        public bool IgnoreCanLoadPermissions { get => Target.IgnoreCanLoadPermissions; set => Target.IgnoreCanLoadPermissions = value; }

        /// <summary>
        /// Delegates entirely to the entity; the result is whatever the entity computes for that PO
        /// number.
        /// </summary>
        public decimal GetTotalByPONumber(string poNumber)
        {
            return Target.GetTotalByPONumber(poNumber);
        }

        public string FilePath => Target.FilePath;

        public int NumOfDaysFromInvoiceDate { get => Target.NumOfDaysFromInvoiceDate; set => Target.NumOfDaysFromInvoiceDate = value; }
        public decimal PercentageOfEarlyPaymentDiscount { get => Target.PercentageOfEarlyPaymentDiscount; set => Target.PercentageOfEarlyPaymentDiscount = value; }
        public decimal DiscountValue { get => Target.DiscountValue; set => Target.DiscountValue = value; }
        public decimal TotalIncludingEarlyPaymentDiscount { get => Target.TotalIncludingEarlyPaymentDiscount; set => Target.TotalIncludingEarlyPaymentDiscount = value; }

        public SlCurrency Currency
        {
            get => Target.Currency;
            set => Target.Currency = value;
        }

        public SlSupplier Supplier
        {
            get => Target.Supplier;
            set => Target.Supplier = value;
        }

        /// <summary>
        /// Returns null for an unsaved invoice (Id 0). Without reload it converts the entity's
        /// current Items as they are. With reload it calls Items.Load() first. The last else
        /// belongs to that inner if, so a failed reload returns null rather than a stale list.
        /// </summary>
        public IEnumerable<SlInvoiceItem> GetItems(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload)
                return SlInvoiceItemCollection.FillList(Target.Items);
            else
                if (Target.Items.Load())
                return SlInvoiceItemCollection.FillList(Target.Items);
            else
                return null;
        }

        /// <summary>
        /// Same null and reload rules as GetItems, applied to the related documents.
        /// </summary>
        public IEnumerable<SlDocument> GetRelatedDocuments(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload)
                return SlDocumentCollection.FillList(Target.RelatedDocuments);
            else
                if (Target.RelatedDocuments.Load())
                return SlDocumentCollection.FillList(Target.RelatedDocuments);
            else
                return null;
        }

        /// <summary>
        /// Creates the entity's item collection when it is null, so items can be attached to a new
        /// invoice even though GetItems returns null for it until it has an Id.
        /// </summary>
        public void AddItems(IEnumerable<SlInvoiceItem> items, bool clear = false)
        {
            if (Target.Items == null)
                Target.Items = new Enterprise.BusinessLayer.ObjectCollections.InvoiceItemCollection();

            SlInvoiceItemCollection.AddItems(Target.Items, items, clear);
        }

        /// <summary>
        /// Also creates the collection on demand; the single item is appended with no clear option.
        /// </summary>
        public void AddItem(SlInvoiceItem item)
        {
            if (Target.Items == null)
                Target.Items = new Enterprise.BusinessLayer.ObjectCollections.InvoiceItemCollection();

            Target.Items.Add(item);
        }

        /// <summary>
        /// Same Id-0 and failed-reload null rules as GetItems, applied to status comments.
        /// </summary>
        public IEnumerable<SlInvoiceStatusComment> GetStatusComments(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload)
                return SlInvoiceStatusCommentCollection.FillList(Target.StatusComments);
            else
                if (Target.StatusComments.Load())
                return SlInvoiceStatusCommentCollection.FillList(Target.StatusComments);
            else
                return null;
        }

        /// <summary>
        /// Same pattern as GetItems, applied to the delivery locations the entity holds under
        /// specific permissions.
        /// </summary>
        public IEnumerable<SlDeliveryLocation> GetDeliveryLocationsWithSpecificPermissions(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload)
                return SlDeliveryLocationCollection.FillList(Target.DeliveryLocationsWithSpecificPermissions);
            else
                if (Target.DeliveryLocationsWithSpecificPermissions.Load())
                return SlDeliveryLocationCollection.FillList(Target.DeliveryLocationsWithSpecificPermissions);
            else
                return null;
        }

        /// <summary>
        /// Unlike AddStatusComment, this creates no collection, so Target.StatusComments must
        /// already exist when this is called.
        /// </summary>
        public void AddStatusComments(IEnumerable<SlInvoiceStatusComment> statusComments, bool clear = false)
        {
            SlInvoiceStatusCommentCollection.AddItems(Target.StatusComments, statusComments, clear);
        }

        /// <summary>
        /// Creates the comment collection when it is null before appending one comment.
        /// </summary>
        public void AddStatusComment(SlInvoiceStatusComment statusComment)
        {
            if (Target.StatusComments == null)
                Target.StatusComments = new Enterprise.BusinessLayer.ObjectCollections.InvoiceStatusCommentCollection();

            Target.StatusComments.Add(statusComment);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds a new list on each call, converting every entity attribute to ShSlAttribute
        /// through the implicit conversion in the assignment. Adding to or removing from the
        /// returned list does not change Target.Attributes.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var attributes = new List<ShSlAttribute>();

            foreach (ShAttribute attr in Target.Attributes)
            {
                ShSlAttribute slAttribute = attr;
                attributes.Add(slAttribute);
            }

            return attributes;
        }

        /// <summary>
        /// Each filtered getter calls GetAttributes again, so every call converts the whole
        /// collection once more. Where is deferred, so the flag is read when the result is
        /// enumerated.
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
        /// Each attribute is appended to the entity's attribute collection; with clear the existing
        /// attributes are removed first.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            // Clearing happens before any add, so with clear the collection holds exactly the
            // given attributes afterwards. A null sequence makes the foreach throw.
            if (clear)
                Target.Attributes.Clear();

            foreach (var item in attributes)
            {
                Target.Attributes.Add(item);
            }
        }

        /// <summary>
        /// Appends without any duplicate check.
        /// </summary>
        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }

        public bool Update(out List<string> validationMessages)
        {
            return Target.Update(out validationMessages);
        }

        public bool Delete(out List<string> validationMessages)
        {
            return Target.Delete(out validationMessages);
        }

        /// <summary>
        /// tempGuid and invoiceDocumentId are passed to the entity's Save unchanged; the wrapper
        /// adds no logic of its own.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid tempGuid = new Guid(), int? invoiceDocumentId = null)
        {
            return Target.Save(out validationMessages, tempGuid, invoiceDocumentId);
        }

        /// <summary>
        /// Marks the invoice as posted.
        /// </summary>
        /// <param name="validationMessages">The validation messages.</param>
        /// <returns>true if invoice has been posted, false otherwise.</returns>
        public bool MarkAsPosted(out List<string> validationMessages)
        {
            return Target.MarkAsPosted(out validationMessages);
        }

        /// <summary>
        /// Notifications and e-mail happen only when the entity's Approve succeeds; on failure the
        /// entity's validation messages are returned with nothing sent.
        /// </summary>
        public bool Approve(IEnumerable<int> approversToNotify, string comments, out List<string> validationMessages)
        {
            var notification = new SlNotification();

            var hasApproved = Target.Approve(comments, out validationMessages);
            if (hasApproved)
            {
                var recipientList = new List<string>();


                // Reject builds the same ascending, first-page descriptor for its user lookup.
                var descriptor = new SlObjectCollectionDescriptor
                {
                    OrderDirection = DbObject.OrderByDirection.Ascending,
                    PageNumber = 1,
                    RowsPerPage = -1
                };

                // Loads the users the InvoiceApprovers filter yields for this invoice. Only ids in
                // both this result and approversToNotify are notified; requested ids outside it
                // are dropped without notice.
                IEnumerable<SlUser> invoiceApproversOrCreatedByUser = SlUserCollection.Load(descriptor, SlUserCollection.Filter.InvoiceApprovers, Id);


                if (approversToNotify != null && invoiceApproversOrCreatedByUser != null)
                {
                    // For example, with approvers 5, 7 and 9 loaded and approversToNotify {7, 12},
                    // only user 7's address is used.
                    var emails = invoiceApproversOrCreatedByUser.Where(x => approversToNotify.Contains(x.Id)).ToList().Select(u => u.Email).ToList();

                    // The standard and in-app notifications use the full matched list. Only the
                    // list narrowed by UsersToEmail on the following lines is e-mailed.
                    notification.HanldeStandardExNotifications(emails, (int)Notification.NotificationTypes.InvoiceApproval, Target.Id, EntityType.Invoice,  Number, comments);

                    // Notificação Interna
                    Notification.CreateForListOfUsers(emails, Notification.NotificationTypes.InvoiceApproval, Target.Id, EntityType.Invoice, comments, objectCode: Number);
                    // Notificação Email
                    emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.InvoiceApproval);

                    foreach (var email in emails)
                    {
                        recipientList.Add(email);
                    }


                }

                // The creator gets an InvoiceAuthorisation notification unless the creator is
                // approving it or is already in approversToNotify. The result of
                // createdByUser.Load() is not checked here, unlike in Reject.
                if (Target.CreatedById != SlUser.CurrentUser.Id)
                {
                    if (approversToNotify == null || !approversToNotify.Contains(Target.CreatedById))
                    {
                        var createdByUser = new SlUser(Target.CreatedById);
                        createdByUser.Load();

                        var recipient = new List<string> { createdByUser.Email };

                        notification.HanldeStandardExNotifications(recipient, (int)Notification.NotificationTypes.InvoiceAuthorisation, Target.Id, EntityType.Invoice, Number, comments);
                        // Notificação Interna
                        Notification.CreateForListOfUsers(recipient, Notification.NotificationTypes.InvoiceAuthorisation, Target.Id, EntityType.Invoice, comments, objectCode: Number);
                        // Notificação Email
                        recipient = NotificationChannel.UsersToEmail(recipient, Notification.NotificationTypes.InvoiceAuthorisation);

                        if (recipient.Count() > 0)
                        {
                            recipientList.AddRange(recipient);
                        }
                    }
                }

                // One address goes as a direct recipient; two or more go as BCC so recipients do
                // not see each other's addresses. For example, one approver plus the creator makes
                // two, so both are sent as BCC.
                if (recipientList.Count > 0)
                {
                    if (recipientList.Count == 1)
                    {
                        EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceApproval, Id, recipientList);
                    }
                    else
                    {
                        EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceApproval, Id, bccReceivers: recipientList);
                    }
                }
            }

            return hasApproved;
        }

        /// <summary>
        /// Unlike Approve, the approver lookup runs whether or not the rejection succeeded.
        /// Notifications need both a successful rejection and a non-null lookup result.
        /// </summary>
        public bool Reject(IEnumerable<int> approversToNotify, string comments, out List<string> validationMessages)
        {
            var notification = new SlNotification();

            var hasRejected = Target.Reject(comments, out validationMessages);

            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1
            };

            IEnumerable<SlUser> invoiceApproversOrCreatedByUser = SlUserCollection.Load(descriptor, SlUserCollection.Filter.InvoiceApprovers, Id);

            if (hasRejected && invoiceApproversOrCreatedByUser != null)
            {
                var recipientList = new List<string>();
                List<string> emails = new List<string>();

                // When no approvers are given, control goes to the else branch and only the
                // creator can be notified.
                if (approversToNotify != null && approversToNotify.Count() > 0)
                {
                    emails = invoiceApproversOrCreatedByUser.Where(x => approversToNotify.Contains(x.Id)).Select(x => x.Email).ToList();

                    notification.HanldeStandardExNotifications(emails, (int)Notification.NotificationTypes.InvoiceRejection, Target.Id, EntityType.Invoice, Number, comments);

                    // Notificação Interna
                    Notification.CreateForListOfUsers(emails, Notification.NotificationTypes.InvoiceRejection, Target.Id, EntityType.Invoice, comments, objectCode: Number);
                    // Notificação Email
                    emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.InvoiceRejection);

                    // The creator is added only when they are not among the chosen approvers, are
                    // not the user rejecting, and their record loads. The creator gets the same
                    // InvoiceRejection type as the approvers.
                    if (!approversToNotify.Contains(Target.CreatedById))
                    {
                        if (SlUser.CurrentUser.Id != Target.CreatedById)
                        {
                            var createdByUser = new SlUser(Target.CreatedById);

                            if (createdByUser.Load())
                            {
                                var recipient = new List<string> { createdByUser.Email };

                                notification.HanldeStandardExNotifications(recipient, (int)Notification.NotificationTypes.InvoiceRejection, Target.Id, EntityType.Invoice, Number, comments);
                                // Notificação Interna
                                Notification.CreateForListOfUsers(recipient, Notification.NotificationTypes.InvoiceRejection, Target.Id, EntityType.Invoice, comments, objectCode: Number);
                                // Notificação Email
                                recipient = NotificationChannel.UsersToEmail(recipient, Notification.NotificationTypes.InvoiceRejection);
                                if (recipient.Count() > 0)
                                {
                                    emails.AddRange(recipient);
                                }
                            }
                        }
                    }
                }
                else
                {
                    
                    // Same creator rules as above, used when approversToNotify is null or empty.
                    if (SlUser.CurrentUser.Id != Target.CreatedById)
                    {
                        var createdByUser = new SlUser(Target.CreatedById);
                        if (createdByUser.Load())
                        {
                            var recipient = new List<string> { createdByUser.Email };

                            notification.HanldeStandardExNotifications(recipient, (int)Notification.NotificationTypes.InvoiceRejection, Target.Id, EntityType.Invoice, Number, comments);
                            // Notificação Interna
                            Notification.CreateForListOfUsers(recipient, Notification.NotificationTypes.InvoiceRejection, Target.Id, EntityType.Invoice, comments, objectCode: Number);
                            // Notificação Email
                            recipient = NotificationChannel.UsersToEmail(recipient, Notification.NotificationTypes.InvoiceRejection);
                            if (recipient.Count() > 0)
                            {
                                emails.AddRange(recipient);
                            }
                        }
                    }
                }

                // All recipients, even a single one, are sent as BCC. The list holds the
                // approvers' e-mail-channel addresses plus the creator's.
                EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceRejection, Id, bccReceivers: emails);
            }

            return hasRejected;
        }

        /// <summary>
        /// Each notification step runs before the e-mail is sent, so the in-app notification and
        /// any standard notification are raised even when sending fails. The forward itself is
        /// recorded on the invoice only when the e-mail reports success, and the method returns
        /// true only when both the e-mail and the forward succeed. validationMessages starts as an
        /// empty list so the caller always gets a list, even when the forward step is skipped.
        /// </summary>
        public bool ForwardForApproval(int userIdToForward, out List<string> validationMessages)
        {
            var notification = new SlNotification();

            validationMessages = new List<string>();
            var user = new SlUser(userIdToForward);
            // The result of Load() is not checked; user.Email is used as it stands after the call.
            user.Load();

            var recipient = new List<string> { user.Email };

            notification.HanldeStandardExNotifications(recipient, (int)Notification.NotificationTypes.InvoiceApproval, Target.Id, EntityType.Invoice, Number);

            Notification.CreateForListOfUsers(recipient, Notification.NotificationTypes.InvoiceApproval, Target.Id, EntityType.Invoice, null, objectCode: Number); // Notificação Interna
            recipient = NotificationChannel.UsersToEmail(recipient, Notification.NotificationTypes.InvoiceApproval); // Notificação Email

            // The forwarded user's e-mail-channel address, if any, goes as a direct recipient, and
            // their address is also passed as forwardedTo.
            bool hasSent = EmailProxy.SendInvoiceEmail(InvoiceEmail.EmailType.InvoiceApproval, Id, toReceivers: recipient, forwardedTo: user.Email);

            if (hasSent)
            {
                // The entity call replaces validationMessages, and its own return value is not
                // used. Success is judged only by whether it left the message list empty.
                Target.ForwardForApproval(user, out validationMessages);
                hasSent = validationMessages.Count == 0;
            }

            return hasSent;
        }

        public bool SaveExtensionData(string data, out List<string> validationMessages)
        {
            return Target.SaveExtensionData(data, out validationMessages);
        }

        public bool ClearExtensionData(out List<string> validationMessages)
        {
            return Target.ClearExtensionData(out validationMessages);
        }

        /// <summary>
        /// Returns the wrapped instance itself, so changes made through either type affect the same
        /// entity; a null wrapper converts to null.
        /// </summary>
        public static implicit operator Invoice(SlInvoice slInvoice)
        {
            return slInvoice?.Target;
        }

        /// <summary>
        /// A null entity gives null instead of a wrapper around null; otherwise the new wrapper
        /// shares the given entity.
        /// </summary>
        public static implicit operator SlInvoice(Invoice invoice)
        {
            return invoice == null ? null : new SlInvoice(invoice);
        }

        /// <summary>
        /// Static because the permission check is made on the Invoice type, not on a particular
        /// invoice.
        /// </summary>
        public static bool CanAddNew()
        {
            return Invoice.CanAddNew();
        }

        public bool CanView()
        {
            return Target.CanView();
        }

        public bool CanApprove()
        {
            return Target.CanApprove();
        }

        public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;

        public ShAttributeCollection Attributes => Target.Attributes;

        /// <summary>
        /// Does nothing when the entity has no attribute collection; loadValues is passed through
        /// to the collection's Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            if (Attributes != null) Attributes.Load(loadValues);
        }

        #endregion Methods
    }
}
