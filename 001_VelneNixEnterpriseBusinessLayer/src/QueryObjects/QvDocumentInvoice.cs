/*
 * Exposes one row that pairs a stored document with an invoice, from the source that the Table
 * attribute names as qvDocumentInvoice. The document side has its own id, name, size, notes,
 * archive flag, related object and creator and modifier fields. The invoice side, under
 * Invoice-prefixed names, adds number, dates, totals, tax, approval and posted statuses, the users
 * who authorized, posted, rejected or received it, and separate import and export external
 * references. Only id is marked with Key and Column; the rest carry VirtualColumn names. Every
 * property is a getter only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Invoices with their documents, for the invoice inbox.
    /// </summary>
    [Table("qvDocumentInvoice")]
    public class QvDocumentInvoice : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Id is the only field marked Key with a Column mapping, so it is the row's key. InvoiceId
        /// is a separate, nullable value.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [VirtualColumn("ApprovalStatus")]
        private Invoice.StatusApproval approvalStatus;
        [VirtualColumn("CompanyId")]
        private int? companyId;
        [VirtualColumn("CreatedBy")]
        private int createdBy;
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        /// <summary>
        /// CreatedOn is a non-nullable DateTime, unlike the other dates here, so an unfilled row
        /// reads DateTime.MinValue instead of null.
        /// </summary>
        [VirtualColumn("CreatedOn")]
        private DateTime createdOn;
        [VirtualColumn("CurrencyId")]
        private int? currencyId;
        [VirtualColumn("DueDate")]
        private DateTime? dueDate;
        [VirtualColumn("ExportedDate")]
        private DateTime? exportedDate;
        [VirtualColumn("ExtensionData")]
        private string extensionData;
        [VirtualColumn("ExternalLink")]
        private string externalLink;
        [VirtualColumn("ExternalReference")]
        private string externalReference;
        /// <summary>
        /// ExternalReferenceId is a plain int and reads 0 when unset, while the invoice's import
        /// and export reference ids are nullable. The two groups are independent fields.
        /// </summary>
        [VirtualColumn("ExternalReferenceId")]
        private int externalReferenceId;
        [VirtualColumn("Integration")]
        private ExternalReference.IntegrationType integration;
        [VirtualColumn("InvoiceAuthorizedBy")]
        private int? invoiceAuthorizedBy;
        [VirtualColumn("InvoiceAuthorizedByFullName")]
        private string invoiceAuthorizedByFullName;
        [VirtualColumn("InvoiceCreatedBy")]
        private int? invoiceCreatedBy;
        [VirtualColumn("InvoiceCreatedByName")]
        private string invoiceCreatedByName;
        [VirtualColumn("InvoiceCreatedOn")]
        private DateTime? invoiceCreatedOn;
        [VirtualColumn("InvoiceDate")]
        private DateTime? invoiceDate;
        /// <summary>
        /// The invoice's external reference is split into an Export group and an Import group, each
        /// with its own text, id, IntegrationType and EntityType. One row can carry both groups.
        /// Neither group is derived from the other, or from ExternalReference and Integration.
        /// </summary>
        [VirtualColumn("InvoiceExternalReferenceExport")]
        private string invoiceExternalReferenceExport;
        [VirtualColumn("InvoiceExternalReferenceIdExport")]
        private int? invoiceExternalReferenceIdExport;
        [VirtualColumn("InvoiceExternalReferenceIdImport")]
        private int? invoiceExternalReferenceIdImport;
        [VirtualColumn("InvoiceExternalReferenceImport")]
        private string invoiceExternalReferenceImport;
        [VirtualColumn("InvoiceExternalReferenceIntegrationExport")]
        private ExternalReference.IntegrationType invoiceExternalReferenceIntegrationExport;
        [VirtualColumn("InvoiceExternalReferenceIntegrationImport")]
        private ExternalReference.IntegrationType invoiceExternalReferenceIntegrationImport;
        [VirtualColumn("InvoiceExternalReferenceObjectExport")]
        private EntityType invoiceExternalReferenceObjectExport;
        [VirtualColumn("InvoiceExternalReferenceObjectImport")]
        private EntityType invoiceExternalReferenceObjectImport;
        [VirtualColumn("InvoiceForwardedTo")]
        private int? invoiceForwardedTo;
        [VirtualColumn("InvoiceForwardedToFullName")]
        private string invoiceForwardedToFullName;
        /// <summary>
        /// InvoiceId is nullable, like the other Invoice-prefixed ids and dates, so it can be null
        /// on a row whose document fields still hold values.
        /// </summary>
        [VirtualColumn("InvoiceId")]
        private int? invoiceId;
        [VirtualColumn("InvoiceModifiedBy")]
        private int? invoiceModifiedBy;
        [VirtualColumn("InvoiceModifiedByName")]
        private string invoiceModifiedByName;
        [VirtualColumn("InvoiceModifiedOn")]
        private DateTime? invoiceModifiedOn;
        [VirtualColumn("InvoiceNumber")]
        private string invoiceNumber;
        [VirtualColumn("InvoicePostedBy")]
        private int? invoicePostedBy;
        [VirtualColumn("InvoicePostedByFullName")]
        private string invoicePostedByFullName;
        [VirtualColumn("InvoiceRejectedBy")]
        private int? invoiceRejectedBy;
        [VirtualColumn("InvoiceRejectedByFullName")]
        private string invoiceRejectedByFullName;
        /// <summary>
        /// InvoiceTax and InvoiceTaxOverride sit side by side, and the class does not choose
        /// between them. A caller that wants the tax to apply must use its own rule, bearing in
        /// mind that either can be null.
        /// </summary>
        [VirtualColumn("InvoiceTax")]
        private decimal? invoiceTax;
        [VirtualColumn("InvoiceTaxOverride")]
        private decimal? invoiceTaxOverride;
        [VirtualColumn("InvoiceTotal")]
        private decimal? invoiceTotal;
        [VirtualColumn("IsArchived")]
        private bool isArchived;
        /// <summary>
        /// IsInvoiceDeleted and IsInvoiceExported are nullable bools with three states. A test such
        /// as IsInvoiceExported == true treats null the same as false.
        /// </summary>
        [VirtualColumn("IsInvoiceDeleted")]
        private bool? isInvoiceDeleted;
        [VirtualColumn("IsInvoiceExported")]
        private bool? isInvoiceExported;
        [VirtualColumn("JobCostCode")]
        private string jobCostCode;
        [VirtualColumn("ModifiedBy")]
        private int? modifiedBy;
        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;
        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;
        [VirtualColumn("Name")]
        private string name;
        [VirtualColumn("Notes")]
        private string notes;
        [VirtualColumn("Object")]
        private int @object;
        /// <summary>
        /// Operation and the approval and posted statuses are non-nullable enums. An unfilled row
        /// therefore reports each enum's zero value.
        /// </summary>
        [VirtualColumn("Operation")]
        private IntegrationHistory.IntegrationOperation operation;
        [VirtualColumn("PostedStatus")]
        private Invoice.StatusPosted postedStatus;
        [VirtualColumn("PostingDate")]
        private DateTime? postingDate;
        [VirtualColumn("ReceiptDate")]
        private DateTime? receiptDate;
        /// <summary>
        /// RelatedObject pairs an EntityType with the nullable RelatedObjectId. The type can have a
        /// value while the id is null.
        /// </summary>
        [VirtualColumn("RelatedObject")]
        private EntityType relatedObject;
        [VirtualColumn("RelatedObjectId")]
        private int? relatedObjectId;
        [VirtualColumn("Size")]
        private int size;
        [VirtualColumn("Supplier")]
        private string supplier;
        [VirtualColumn("SupplierId")]
        private int? supplierId;
        [VirtualColumn("Terms")]
        private string terms;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets nothing, so every field holds its default until it is filled. Nullable and string
        /// fields read null, Id, CreatedBy and Size read 0, and CreatedOn reads DateTime.MinValue.
        /// </summary>
        public QvDocumentInvoice()
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public Invoice.StatusApproval ApprovalStatus => approvalStatus;

        public int? CompanyId => companyId;

        public int CreatedBy => createdBy;

        public string CreatedByName => createdByName;

        public DateTime CreatedOn => createdOn;

        public int? CurrencyId => currencyId;

        public DateTime? DueDate => dueDate;

        public DateTime? ExportedDate => exportedDate;

        public string ExtensionData => extensionData;

        public string ExternalLink => externalLink;

        public string ExternalReference => externalReference;

        public int ExternalReferenceId => externalReferenceId;

        public ExternalReference.IntegrationType Integration => integration;

        public int? InvoiceAuthorizedBy => invoiceAuthorizedBy;

        public string InvoiceAuthorizedByFullName => invoiceAuthorizedByFullName;

        public int? InvoiceCreatedBy => invoiceCreatedBy;

        public string InvoiceCreatedByName => invoiceCreatedByName;

        public DateTime? InvoiceCreatedOn => invoiceCreatedOn;

        public DateTime? InvoiceDate => invoiceDate;

        public string InvoiceExternalReferenceExport => invoiceExternalReferenceExport;

        public int? InvoiceExternalReferenceIdExport => invoiceExternalReferenceIdExport;

        public int? InvoiceExternalReferenceIdImport => invoiceExternalReferenceIdImport;

        public string InvoiceExternalReferenceImport => invoiceExternalReferenceImport;

        public ExternalReference.IntegrationType InvoiceExternalReferenceIntegrationExport => invoiceExternalReferenceIntegrationExport;

        public ExternalReference.IntegrationType InvoiceExternalReferenceIntegrationImport => invoiceExternalReferenceIntegrationImport;

        public EntityType InvoiceExternalReferenceObjectExport => invoiceExternalReferenceObjectExport;

        public EntityType InvoiceExternalReferenceObjectImport => invoiceExternalReferenceObjectImport;

        public int? InvoiceForwardedTo => invoiceForwardedTo;

        public string InvoiceForwardedToFullName => invoiceForwardedToFullName;

        public int? InvoiceId => invoiceId;

        public int? InvoiceModifiedBy => invoiceModifiedBy;

        public string InvoiceModifiedByName => invoiceModifiedByName;

        public DateTime? InvoiceModifiedOn => invoiceModifiedOn;

        public string InvoiceNumber => invoiceNumber;

        public int? InvoicePostedBy => invoicePostedBy;

        public string InvoicePostedByFullName => invoicePostedByFullName;

        public int? InvoiceRejectedBy => invoiceRejectedBy;

        public string InvoiceRejectedByFullName => invoiceRejectedByFullName;

        public decimal? InvoiceTax => invoiceTax;

        public decimal? InvoiceTaxOverride => invoiceTaxOverride;

        public decimal? InvoiceTotal => invoiceTotal;

        public bool IsArchived => isArchived;

        public bool? IsInvoiceDeleted => isInvoiceDeleted;

        public bool? IsInvoiceExported => isInvoiceExported;

        public string JobCostCode => jobCostCode;

        public int? ModifiedBy => modifiedBy;

        public string ModifiedByName => modifiedByName;

        public DateTime? ModifiedOn => modifiedOn;

        public string Name => name;

        public string Notes => notes;

        public int Object => @object;

        public IntegrationHistory.IntegrationOperation Operation => operation;

        public Invoice.StatusPosted PostedStatus => postedStatus;

        public DateTime? PostingDate => postingDate;

        public DateTime? ReceiptDate => receiptDate;

        public EntityType RelatedObject => relatedObject;

        public int? RelatedObjectId => relatedObjectId;

        public int Size => size;

        public string Supplier => supplier;

        public int? SupplierId => supplierId;

        public string Terms => terms;

        #endregion
    }
}
