/*
 * Models a supplier invoice of the Invoice table together with its lines, status comments,
 * supplier, currency, related documents and custom attributes, each loaded lazily. An invoice is
 * found by key or, when its id is zero, by Guid alone or by Guid plus company Guid through the
 * filter given to the constructor. Approval starts at WaitingForApproval and moves through Approve
 * or Reject. Both are gated by CanApprove and write the invoice and a status comment in one
 * transaction context. MarkAsPosted then needs Approved. Save writes the invoice, its lines and an
 * optional incoming-document link, then moves staged files, rolling everything back if a database
 * step or the file move fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A supplier invoice with its lines, approval and posting state.
    /// </summary>
    [Table("Invoice")]
    public class Invoice : IntegrationBase, ISinglePrimaryKeyEntity, IAttributeContainer, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Names passed to Load for the two lookups that Load uses when the id is zero.
        /// </summary>
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID_FILTER = "ByGuidAndCompanyGuid";

        #endregion

        #region Fields

        [Key, Column("Id")]
        protected int id;
        /// <summary>
        /// Starts at WaitingForApproval because StatusApproval has no member for 0, so a plain
        /// default would name no status.
        /// </summary>
        [Column("ApprovalStatus")]
        protected Invoice.StatusApproval approvalStatus = StatusApproval.WaitingForApproval;
        private ShAttributeCollection attributes;
        [Column("AuthorizedBy")]
        protected int? authorizedBy;
        [VirtualColumn("AuthorizedByEmail")]
        protected string authorizedByEmail;
        [VirtualColumn("AuthorizedByFullName")]
        protected string authorizedByFullName;
        [Column("AuthorizedDate")]
        protected DateTime? authorizedDate;
        [VirtualColumn("CompanyCode")]
        protected string companyCode;
        [Column("CompanyId")]
        protected int? companyId;
        [VirtualColumn("CompanyName")]
        protected string companyName;
        [VirtualColumn("CreatedByEmail")]
        protected string createdByEmail;
        [VirtualColumn("CreatedByFullName")]
        protected string createdByFullName;
        /// <summary>
        /// Cached object for Currency; currencyId is the mapped key, and 0 means no currency.
        /// </summary>
        private Currency currency;
        [Column("CurrencyId")]
        protected int currencyId;
        [VirtualColumn("CurrencySymbol")]
        protected string currencySymbol;
        [Column("Date")]
        protected DateTime date;
        private DeliveryLocationCollection deliveryLocationsWithSpecificPermissions;
        [Column("DiscountValue")]
        protected decimal discountValue;
        [Column("DueDate")]
        protected DateTime? dueDate;
        /// <summary>
        /// Exported and ExportedToSage are separate flags, each with its own date field; nothing in
        /// this class sets any of them.
        /// </summary>
        [Column("Exported")]
        protected bool exported;
        [Column("ExportedDate")]
        protected DateTime? exportedDate;
        [Column("ExportedToSage")]
        protected bool exportedToSage;
        [Column("ExtensionData")]
        protected string extensionData;
        [Column("ForwardedDate")]
        protected DateTime? forwardedDate;
        [Column("ForwardedTo")]
        protected int? forwardedTo;
        [VirtualColumn("ForwardedToEmail")]
        protected string forwardedToEmail;
        [VirtualColumn("ForwardedToFullName")]
        protected string forwardedToFullName;
        [VirtualColumn("GrossTotal")]
        protected decimal grossTotal;
        /// <summary>
        /// Each new instance gets a fresh Guid, so a new invoice has an identifier before it is
        /// first saved.
        /// </summary>
        [Column("Guid")]
        protected Guid guid = Guid.NewGuid();
        /// <summary>
        /// A stored flag; when it is true, CanView grants view to every user.
        /// </summary>
        [Column("IgnoreCanLoadPermissions")]
        protected bool ignoreCanLoadPermissions;
        /// <summary>
        /// Starts at None, the enum's 0 value.
        /// </summary>
        [Column("IntegrationAction")]
        protected Invoice.IntegrationActions integrationAction;
        [Column("IsDeleted")]
        protected bool isDeleted;
        private InvoiceItemCollection items;
        [Column("JobCostCode")]
        protected string jobCostCode;
        [Column("NonPOInvoice")]
        protected bool nonPOInvoice;
        [Column("Notes")]
        protected string notes;
        [Column("NumOfDaysFromInvoiceDate")]
        protected int numOfDaysFromInvoiceDate;
        [Column("Number")]
        protected string number;
        [Column("PercentageOfEarlyPaymentDiscount")]
        protected decimal percentageOfEarlyPaymentDiscount;
        [Column("PostedBy")]
        protected int? postedBy;
        [VirtualColumn("PostedByEmail")]
        protected string postedByEmail;
        [VirtualColumn("PostedByFullName")]
        protected string postedByFullName;
        /// <summary>
        /// Starts at NotPosted because StatusPosted, like StatusApproval, has no member for 0.
        /// </summary>
        [Column("PostedStatus")]
        protected Invoice.StatusPosted postedStatus = StatusPosted.NotPosted;
        [Column("PostingDate")]
        protected DateTime? postingDate;
        [Column("ReceiptDate")]
        protected DateTime? receiptDate;
        [Column("RejectedBy")]
        protected int? rejectedBy;
        [VirtualColumn("RejectedByEmail")]
        protected string rejectedByEmail;
        [VirtualColumn("RejectedByFullName")]
        protected string rejectedByFullName;
        [Column("RejectedDate")]
        protected DateTime? rejectedDate;
        private DocumentCollection relatedDocuments;
        [Column("SageExportDate")]
        protected DateTime? sageExportDate;
        private InvoiceStatusCommentCollection statusComments;
        private Supplier supplier;
        [Column("SupplierId")]
        protected int? supplierId;
        [VirtualColumn("SupplierName")]
        protected string supplierName;
        [Column("Tax")]
        protected decimal tax;
        /// <summary>
        /// Nullable, unlike Tax; nothing in this class chooses between the two.
        /// </summary>
        [Column("TaxOverride")]
        protected decimal? taxOverride;
        [Column("TermId")]
        protected int? termId;
        [Column("Terms")]
        protected string terms;
        [Column("Total")]
        protected decimal total;
        [Column("TotalIncludingEarlyPaymentDiscount")]
        protected decimal totalIncludingEarlyPaymentDiscount;
        [Column("TwinfieldPeriod")]
        protected DateTime? twinfieldPeriod;
        /// <summary>
        /// Set by the filter constructor and read by Load only when id is zero.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves id at zero, so Save(out ...) inserts the row instead of updating it.
        /// </summary>
        public Invoice()
        {
        }

        /// <summary>
        /// Sets only the key, so Load takes the primary-key branch.
        /// </summary>
        public Invoice(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Keeps the lookup for Load; nothing is read from the database until Load is called.
        /// </summary>
        public Invoice(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Same as the filter constructor with ByGuid and one argument, so Load's argument count
        /// check passes.
        /// </summary>
        public Invoice(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// Passes the two Guids in the order Load reads them: invoice Guid first, company Guid
        /// second.
        /// </summary>
        public Invoice(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Settable here, unlike the staged import rows. Load, Items, StatusComments,
        /// RelatedDocuments and Save all branch on whether it is zero.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public Invoice.StatusApproval ApprovalStatus
        {
            get { return approvalStatus; }
            set { approvalStatus = value; }
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    // Built once with a null second argument and then cached; later accesses reuse
                    // it without checking the container definition again.
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
            set { attributes = value; }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when Attributes is null, for example while the container definition is
            // inactive.
            Attributes?.Load(loadValues);
        }

        public int? AuthorizedBy
        {
            get { return authorizedBy; }
            set { authorizedBy = value; }
        }

        public string AuthorizedByEmail
        {
            get { return authorizedByEmail; }
            set { authorizedByEmail = value; }
        }

        public string AuthorizedByFullName
        {
            get { return authorizedByFullName; }
            set { authorizedByFullName = value; }
        }

        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
            set { authorizedDate = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public int? CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        /// <summary>
        /// Looked up on every access by the runtime type's full name, so a derived class gets the
        /// container registered for its own type.
        /// </summary>
        public virtual ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public string CreatedByEmail
        {
            get { return createdByEmail; }
            set { createdByEmail = value; }
        }

        public string CreatedByFullName
        {
            get { return createdByFullName; }
            set { createdByFullName = value; }
        }

        public Currency Currency
        {
            get
            {
                // Created from the id only when the id is non-zero and nothing is cached; the new
                // object is not loaded here.
                if (currency == null && currencyId != 0)
                {
                    currency = new Currency(currencyId);
                }

                return currency;
            }
            set
            {
                // Setting null sets the id to 0, which the getter treats as no currency.
                currencyId = value?.Id ?? 0;
                currency = value;
            }
        }

        public int CurrencyId
        {
            get { return currencyId; }
            set { currencyId = value; }
        }

        public string CurrencySymbol
        {
            get { return currencySymbol; }
            set { currencySymbol = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// A plain field without a Column attribute; nothing in this class fills it.
        /// </summary>
        public DeliveryLocationCollection DeliveryLocationsWithSpecificPermissions
        {
            get { return deliveryLocationsWithSpecificPermissions; }
            set { deliveryLocationsWithSpecificPermissions = value; }
        }

        public decimal DiscountValue
        {
            get { return discountValue; }
            set { discountValue = value; }
        }

        public DateTime? DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }

        public bool Exported
        {
            get { return exported; }
            set { exported = value; }
        }

        public DateTime? ExportedDate
        {
            get { return exportedDate; }
            set { exportedDate = value; }
        }

        public bool ExportedToSage
        {
            get { return exportedToSage; }
            set { exportedToSage = value; }
        }

        public string ExtensionData
        {
            get { return extensionData; }
            set { extensionData = value; }
        }

        public DateTime? ForwardedDate
        {
            get { return forwardedDate; }
            set { forwardedDate = value; }
        }

        public int? ForwardedTo
        {
            get { return forwardedTo; }
            set { forwardedTo = value; }
        }

        public string ForwardedToEmail
        {
            get { return forwardedToEmail; }
            set { forwardedToEmail = value; }
        }

        public string ForwardedToFullName
        {
            get { return forwardedToFullName; }
            set { forwardedToFullName = value; }
        }

        /// <summary>
        /// A read-only virtual column; nothing in this class computes it from Total, Tax or
        /// DiscountValue.
        /// </summary>
        public decimal GrossTotal => grossTotal;

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public bool IgnoreCanLoadPermissions
        {
            get { return ignoreCanLoadPermissions; }
            set { ignoreCanLoadPermissions = value; }
        }

        public Invoice.IntegrationActions IntegrationAction
        {
            get { return integrationAction; }
            set { integrationAction = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public InvoiceItemCollection Items
        {
            get
            {
                // Loaded by invoice only once Id is non-zero; for a new invoice it stays null
                // unless it is assigned.
                if (items == null && Id != 0)
                {
                    items = new InvoiceItemCollection(InvoiceItemCollection.Filter.ByInvoice, Id);
                }

                return items;
            }
            set { items = value; }
        }

        public string JobCostCode
        {
            get { return jobCostCode; }
            set { jobCostCode = value; }
        }

        public bool NonPOInvoice
        {
            get { return nonPOInvoice; }
            set { nonPOInvoice = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public int NumOfDaysFromInvoiceDate
        {
            get { return numOfDaysFromInvoiceDate; }
            set { numOfDaysFromInvoiceDate = value; }
        }

        public string Number
        {
            get { return number; }
            set { number = value; }
        }

        public decimal PercentageOfEarlyPaymentDiscount
        {
            get { return percentageOfEarlyPaymentDiscount; }
            set { percentageOfEarlyPaymentDiscount = value; }
        }

        public int? PostedBy
        {
            get { return postedBy; }
            set { postedBy = value; }
        }

        public string PostedByEmail
        {
            get { return postedByEmail; }
            set { postedByEmail = value; }
        }

        public string PostedByFullName
        {
            get { return postedByFullName; }
            set { postedByFullName = value; }
        }

        public Invoice.StatusPosted PostedStatus
        {
            get { return postedStatus; }
            set { postedStatus = value; }
        }

        public DateTime? PostingDate
        {
            get { return postingDate; }
            set { postingDate = value; }
        }

        public DateTime? ReceiptDate
        {
            get { return receiptDate; }
            set { receiptDate = value; }
        }

        public int? RejectedBy
        {
            get { return rejectedBy; }
            set { rejectedBy = value; }
        }

        public string RejectedByEmail
        {
            get { return rejectedByEmail; }
            set { rejectedByEmail = value; }
        }

        public string RejectedByFullName
        {
            get { return rejectedByFullName; }
            set { rejectedByFullName = value; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        /// <summary>
        /// The files of the incoming document the invoice was keyed from (its scan, the mail it
        /// came with); none when it was keyed by hand.
        /// </summary>
        public DocumentCollection RelatedDocuments
        {
            get
            {
                if (relatedDocuments == null && Id != 0)
                {
                    // Looks up the incoming document whose invoice is this one and uses its Id as
                    // the object id. If no document loads, the collection is asked for object id
                    // 0.
                    var keyedFrom = new InvoiceDocument(InvoiceDocument.Filter.ByInvoice, Id);
                    relatedDocuments = new DocumentCollection(DocumentCollection.Filter.ByObject, EntityType.InvoiceDocument, keyedFrom.Load() ? keyedFrom.Id : 0);
                }

                return relatedDocuments;
            }
            set { relatedDocuments = value; }
        }

        public DateTime? SageExportDate
        {
            get { return sageExportDate; }
            set { sageExportDate = value; }
        }

        public InvoiceStatusCommentCollection StatusComments
        {
            get
            {
                // Lazy by invoice Id, like Items. AddStatusComment saves new rows directly and
                // does not add them to this cached collection.
                if (statusComments == null && Id != 0)
                {
                    statusComments = new InvoiceStatusCommentCollection(InvoiceStatusCommentCollection.Filter.ByInvoice, Id);
                }

                return statusComments;
            }
            set { statusComments = value; }
        }

        public Supplier Supplier
        {
            get
            {
                // Built only for a non-null, non-zero supplier id, from the id alone and without
                // loading.
                if (supplier == null && supplierId.HasValue && supplierId.Value != 0)
                {
                    supplier = new Supplier(supplierId.Value);
                }

                return supplier;
            }
            set
            {
                // Setting null clears SupplierId, so the getter then returns null.
                supplierId = value?.Id;
                supplier = value;
            }
        }

        public int? SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        public decimal Tax
        {
            get { return tax; }
            set { tax = value; }
        }

        public decimal? TaxOverride
        {
            get { return taxOverride; }
            set { taxOverride = value; }
        }

        public int? TermId
        {
            get { return termId; }
            set { termId = value; }
        }

        public string Terms
        {
            get { return terms; }
            set { terms = value; }
        }

        public decimal Total
        {
            get { return total; }
            set { total = value; }
        }

        public decimal TotalIncludingEarlyPaymentDiscount
        {
            get { return totalIncludingEarlyPaymentDiscount; }
            set { totalIncludingEarlyPaymentDiscount = value; }
        }

        public DateTime? TwinfieldPeriod
        {
            get { return twinfieldPeriod; }
            set { twinfieldPeriod = value; }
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
                case Filter.ByGuid:
                    // An argument count other than the one the filter needs throws instead of
                    // returning false, so a mismatched constructor call fails at load time.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_AND_COMPANY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]), new KeyValuePair<string, object>("CompanyGuid", args[1]));
            }

            // Reached only for a Filter value that has no case above; nothing is loaded.
            return false;
        }

        /// <summary>
        /// Approves the invoice for the current user and keeps the comment in its status history.
        /// </summary>
        public bool Approve(string comments, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_NoPermissions_Message"));
                return false;
            }

            // Status, approver and UTC time are set on the object before the write. If the write
            // fails they stay changed on this object even though the transaction is rolled back.
            ApprovalStatus = StatusApproval.Approved;
            AuthorizedBy = User.CurrentUser.Id;
            AuthorizedDate = DateTime.UtcNow;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // If Update returns false, the comment is not attempted. A false from either
                    // call rolls the transaction back and gives the ApproveError message; an
                    // exception is logged and does the same.
                    if (!Update() || !AddStatusComment(comments))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_ApproveError_Message"));
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_ApproveError_Message"));
                    return false;
                }
            }
        }

        public static bool CanAddNew()
        {
            var user = (User)User.CurrentUser;
            // Adding needs the All access type; system users pass without a permission check.
            return user.IsSystem || user.HasAddPermission(Permission.PermissionObjectType.InvoiceInstance, Permission.PermissionAccessType.All);
        }

        /// <summary>
        /// A waiting invoice can be approved by the user it was forwarded to or by anyone with the
        /// approve right on invoices.
        /// </summary>
        public bool CanApprove()
        {
            // Only a waiting invoice qualifies; an approved or rejected one returns false for
            // every user, including system users.
            if (ApprovalStatus != StatusApproval.WaitingForApproval)
            {
                return false;
            }

            var user = (User)User.CurrentUser;
            // ForwardedTo is nullable, so an invoice that was never forwarded matches no user in
            // this test.
            return user.IsSystem || ForwardedTo == user.Id ||
                user.HasApprovePermission(Permission.PermissionObjectType.InvoiceInstance);
        }

        public bool CanView()
        {
            var user = (User)User.CurrentUser;
            // Any one of five conditions grants view: the stored ignore flag, a system user, the
            // All view right, the Own view right on an invoice the user created, or being the user
            // it was forwarded to.
            return IgnoreCanLoadPermissions || user.IsSystem ||
                user.HasViewPermission(Permission.PermissionObjectType.InvoiceInstance, Permission.PermissionAccessType.All) ||
                (CreatedById == user.Id && user.HasViewPermission(Permission.PermissionObjectType.InvoiceInstance, Permission.PermissionAccessType.Own)) ||
                ForwardedTo == user.Id;
        }

        public bool ClearExtensionData(out List<string> validationMessages)
        {
            // Clearing writes null into ExtensionData and goes through the same Update as any
            // other change.
            return SaveExtensionData(null, out validationMessages);
        }

        /// <summary>
        /// Invoices are kept: deleting marks the row as deleted.
        /// </summary>
        public bool Delete(out List<string> validationMessages)
        {
            // IsDeleted stays true on this object even when the update fails.
            IsDeleted = true;
            return Update(out validationMessages);
        }

        /// <summary>
        /// Hands the invoice to the given user for approval.
        /// </summary>
        public void ForwardForApproval(User user, out List<string> validationMessages)
        {
            // The outcome shows only in validationMessages: an empty list means the update
            // succeeded, and one ForwardError message means it did not.
            validationMessages = new List<string>();

            // Forwarding resets the status to waiting, so an approved or rejected invoice can be
            // sent round again, and CanApprove then lets the new target act on it.
            ApprovalStatus = StatusApproval.WaitingForApproval;
            ForwardedTo = user.Id;
            ForwardedDate = DateTime.UtcNow;

            // No transaction context is opened here; a single base Update call runs, and an
            // exception is logged and reported as ForwardError.
            try
            {
                if (Update())
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_ForwardError_Message"));
        }

        /// <summary>
        /// The net total of this invoice's lines that belong to the given purchase order.
        /// </summary>
        public decimal GetTotalByPONumber(string poNumber)
        {
            // Calls Load on the lines each time before summing. Example: lines of 100 and 25 on
            // PO-7 and 50 on PO-8 give 125 for PO-7. A number that matches no line gives 0, and
            // the match is exact and case-sensitive.
            Items.Load();
            return Items.Where(item => item.PurchaseOrderNumber == poNumber).Sum(item => item.Total);
        }

        /// <summary>
        /// Marks the invoice as posted to the accounts by the current user.
        /// </summary>
        public bool MarkAsPosted(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Only an approved invoice goes to the accounts.
            if (ApprovalStatus != StatusApproval.Approved)
            {
                // The same message, formatted with the invoice Number, is used both for the
                // not-approved case and for a failed write.
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Invoice", "Invoice_MarkAsPostedError_Message"), Number));
                return false;
            }

            // Set on the object before the write and left changed if the write fails.
            PostedStatus = StatusPosted.Posted;
            PostedBy = User.CurrentUser.Id;
            PostingDate = DateTime.UtcNow;

            // No status comment is written for posting, unlike Approve and Reject, and no
            // transaction context is opened.
            try
            {
                if (Update())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(string.Format(StaticProxy.Local.GetString("Invoice", "Invoice_MarkAsPostedError_Message"), Number));
            return false;
        }

        /// <summary>
        /// Rejects the invoice for the current user and keeps the comment in its status history.
        /// </summary>
        public bool Reject(string comments, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_NoPermissions_Message"));
                return false;
            }

            // Same flow as Approve, but with Rejected status and the rejecting user and UTC time.
            // These fields stay changed on the object if the write fails.
            ApprovalStatus = StatusApproval.Rejected;
            RejectedBy = User.CurrentUser.Id;
            RejectedDate = DateTime.UtcNow;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update() || !AddStatusComment(comments))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_RejectError_Message"));
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_RejectError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Saves the invoice and its lines, moves the files staged under tempGuid into its folder
        /// and, when the invoice was keyed from an incoming document, links that document to it.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid tempGuid, int? invoiceDocumentId)
        {
            validationMessages = new List<string>();

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A zero Id inserts the invoice and any other Id updates it. The lines are
                    // saved only after that write succeeded, and SaveItems stamps each line with
                    // the Id as it stands then.
                    if (!(Id == 0 ? Save() : Update()) || !SaveItems(validationMessages))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_SaveError_Message"));
                        return false;
                    }

                    // The incoming document is linked only when an id is given and the document
                    // loads; the link is written inside the same transaction context, after the
                    // lines.
                    if (invoiceDocumentId.HasValue)
                    {
                        var document = new InvoiceDocument(invoiceDocumentId.Value);
                        if (document.Load())
                        {
                            document.InvoiceId = Id;
                            document.Update();
                        }
                    }

                    // Files are moved last, after all database writes, so a failed move rolls the
                    // database back. fileMessages may be null, and is then skipped.
                    List<string> fileMessages;
                    if (CopyFromTempToEntityDirectory(tempGuid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return false;
                    }

                    // Commit is reached only when the invoice, its lines and the file move all
                    // succeeded.
                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_SaveError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// The new list is replaced by the one Update fills.
        /// </summary>
        public bool SaveExtensionData(string data, out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            ExtensionData = data;
            return Update(out validationMessages);
        }

        /// <summary>
        /// Wraps the base Update with logging and a localized EditError message; Delete and
        /// SaveExtensionData both go through it.
        /// </summary>
        public bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                if (Update())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Invoice_EditError_Message"));
            return false;
        }

        /// <summary>
        /// Saves the lines held in Items against this invoice; what refuses a line goes into
        /// validationMessages.
        /// </summary>
        protected virtual bool SaveItems(List<string> validationMessages)
        {
            // Stops at the first line that fails and leaves later lines unwritten; the caller then
            // rolls the transaction back.
            foreach (InvoiceItem item in Items)
            {
                item.InvoiceId = Id;
                // An InvoicePosition of 0 marks a line as new and inserts it; any other value
                // updates it.
                if (!(item.InvoicePosition == 0 ? item.Save() : item.Update()))
                {
                    return false;
                }
            }

            return true;
        }

        private bool AddStatusComment(string comment)
        {
            // Copies ApprovalStatus and PostedStatus as they are at this moment, so callers set
            // the new status before calling.
            var statusComment = new InvoiceStatusComment
            {
                InvoiceId = Id,
                UserId = User.CurrentUser.Id,
                DTS = DateTime.UtcNow,
                Comment = comment,
                ApprovalStatus = ApprovalStatus,
                PostingStatus = PostedStatus
            };

            return statusComment.Save();
        }

        #endregion

        /// <summary>
        /// Explicit values 0 to 2, with None as the field's starting value.
        /// </summary>
        public enum IntegrationActions
        {
            None = 0,
            Export = 1,
            Unpost = 2
        }

        public enum StatusApproval
        {
            WaitingForApproval = 1,
            Approved = 2,
            Rejected = 3
        }

        public enum StatusPosted
        {
            NotPosted = 1,
            Posted = 2
        }

        /// <summary>
        /// ByGuid needs one argument and ByGuidAndCompanyGuid needs two; Load checks these counts.
        /// </summary>
        public enum Filter
        {
            ByGuid,
            ByGuidAndCompanyGuid
        }
    }
}
