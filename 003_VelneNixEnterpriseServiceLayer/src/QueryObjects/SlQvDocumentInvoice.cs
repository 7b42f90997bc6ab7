/*
 * Wraps a QvDocumentInvoice record for the service layer and exposes two groups of values. The
 * first group is the document's own values: id, name, size, related object, audit fields and
 * external reference. The second group is the values of its invoice. The class keeps no fields, so
 * each property reads Target on every access. Dates come back exactly as stored, with no time-zone
 * conversion or formatting. Integration, Operation, ApprovalStatus, PostedStatus and both
 * InvoiceExternalReferenceIntegration members cast the record's values to service-layer enums
 * without validation: a stored 2 becomes the member whose value is 2, or an unnamed value that
 * prints as "2" if there is none. The EntityType members pass through uncast.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvDocumentInvoice' service layer query object instance.
    /// </summary>
    public class SlQvDocumentInvoice : SlObject<QvDocumentInvoice>
    {
        #region Public Properties

        /// <inheritdoc cref="SlDocument.Id" />
        public int Id => Target.Id;

        /// <inheritdoc cref="SlDocument.Name" />
        public string Name => Target.Name;

        /// <inheritdoc cref="SlDocument.Size" />
        public int Size => Target.Size;

        /// <inheritdoc cref="SlDocument.RelatedObjectId" />
        public int? RelatedObjectId => Target.RelatedObjectId;

        /// <inheritdoc cref="SlDocument.RelatedObject" />
        public EntityType RelatedObject => Target.RelatedObject;

        /// <inheritdoc cref="SlDocument.CreatedOn" />
        public DateTime CreatedOn => Target.CreatedOn;

        /// <inheritdoc cref="SlDocument.ModifiedOn" />
        public DateTime? ModifiedOn => Target.ModifiedOn;

        /// <inheritdoc cref="SlDocument.CreatedBy" />
        public int CreatedBy => Target.CreatedBy;

        /// <inheritdoc cref="SlDocument.ModifiedBy" />
        public int? ModifiedBy => Target.ModifiedBy;

        /// <inheritdoc cref="SlDocument.CreatedByName" />
        public string CreatedByName => Target.CreatedByName;

        /// <inheritdoc cref="SlDocument.ModifiedByName" />
        public string ModifiedByName => Target.ModifiedByName;

        /// <inheritdoc cref="SlDocument.IsArchived" />
        public bool IsArchived => Target.IsArchived;
        
        /// <inheritdoc cref="SlDocument.ExternalReference" />
        public string ExternalReference => Target.ExternalReference;

        /// <inheritdoc cref="SlDocument.ExternalReferenceId" />
        public int ExternalReferenceId => Target.ExternalReferenceId;

        /// <inheritdoc cref="SlDocument.Integration" />
        public SlExternalReference.IntegrationType Integration => (SlExternalReference.IntegrationType)Target.Integration;

        /// <inheritdoc cref="SlDocument.Object" />
        public int Object => Target.Object;

        /// <inheritdoc cref="SlDocument.Operation" />
        public SlIntegrationHistory.IntegrationOperation Operation => (SlIntegrationHistory.IntegrationOperation)Target.Operation;

        /// <inheritdoc cref="SlInvoice.InvoiceId" />
        public int? InvoiceId => Target.InvoiceId;

        /// <inheritdoc cref="SlInvoice.CurrencyId" />
        public int? CurrencyId => Target.CurrencyId;

        /// <inheritdoc cref="SlInvoice.InvoiceNumber" />
        public string InvoiceNumber => Target.InvoiceNumber;

        /// <inheritdoc cref="SlInvoice.InvoiceDate" />
        public DateTime? InvoiceDate => Target.InvoiceDate;

        /// <inheritdoc cref="SlInvoice.InvoiceTotal" />
        public decimal? InvoiceTotal => Target.InvoiceTotal;

        /// <inheritdoc cref="SlInvoice.InvoiceTax" />
        public decimal? InvoiceTax => Target.InvoiceTax;

        /// <inheritdoc cref="SlInvoice.Terms" />
        public string Terms => Target.Terms;

        /// <inheritdoc cref="SlInvoice.Supplier" />
        public string Supplier => Target.Supplier;

        /// <inheritdoc cref="SlInvoice.PostingDate" />
        public DateTime? PostingDate => Target.PostingDate;

        /// <inheritdoc cref="SlInvoice.ReceiptDate" />
        public DateTime? ReceiptDate => Target.ReceiptDate;

        /// <inheritdoc cref="SlInvoice.DueDate" />
        public DateTime? DueDate => Target.DueDate;

        /// <inheritdoc cref="SlInvoice.ApprovalStatus" />
        public SlInvoice.StatusApproval ApprovalStatus => (SlInvoice.StatusApproval)Target.ApprovalStatus;

        /// <inheritdoc cref="SlInvoice.PostedStatus" />
        public SlInvoice.StatusPosted PostedStatus => (SlInvoice.StatusPosted)Target.PostedStatus;

        /// <inheritdoc cref="SlInvoice.IsInvoiceDeleted" />
        public bool? IsInvoiceDeleted => Target.IsInvoiceDeleted;

        /// <inheritdoc cref="SlInvoice.SupplierId" />
        public int? SupplierId => Target.SupplierId;

        /// <inheritdoc cref="SlInvoice.InvoiceTaxOverride" />
        public decimal? InvoiceTaxOverride => Target.InvoiceTaxOverride;

        /// <inheritdoc cref="SlInvoice.IsInvoiceExported" />
        public bool? IsInvoiceExported => Target.IsInvoiceExported;

        /// <inheritdoc cref="SlInvoice.ExportedDate" />
        public DateTime? ExportedDate => Target.ExportedDate;

        /// <inheritdoc cref="SlInvoice.CompanyId" />
        public int? CompanyId => Target.CompanyId;

        /// <inheritdoc cref="SlInvoice.ExtensionData" />
        public string ExtensionData => Target.ExtensionData;

        /// <inheritdoc cref="SlInvoice.Notes" />
        public string Notes => Target.Notes;

        /// <inheritdoc cref="SlInvoice.InvoiceCreatedBy" />
        public int? InvoiceCreatedBy => Target.InvoiceCreatedBy;

        /// <inheritdoc cref="SlInvoice.InvoiceModifiedBy" />
        public int? InvoiceModifiedBy => Target.InvoiceModifiedBy;

        /// <inheritdoc cref="SlInvoice.InvoiceCreatedOn" />
        public DateTime? InvoiceCreatedOn => Target.InvoiceCreatedOn;

        /// <inheritdoc cref="SlInvoice.InvoiceModifiedOn" />
        public DateTime? InvoiceModifiedOn => Target.InvoiceModifiedOn;

        /// <inheritdoc cref="SlInvoice.JobCostCode" />
        public string JobCostCode => Target.JobCostCode;

        /// <inheritdoc cref="SlInvoice.InvoiceAuthorizedBy" />
        public int? InvoiceAuthorizedBy => Target.InvoiceAuthorizedBy;

        /// <inheritdoc cref="SlInvoice.InvoiceForwardedTo" />
        public int? InvoiceForwardedTo => Target.InvoiceForwardedTo;

        /// <inheritdoc cref="SlInvoice.InvoiceRejectedBy" />
        public int? InvoiceRejectedBy => Target.InvoiceRejectedBy;

        /// <inheritdoc cref="SlInvoice.InvoicePostedBy" />
        public int? InvoicePostedBy => Target.InvoicePostedBy;

        /// <inheritdoc cref="SlInvoice.InvoiceModifiedByName" />
        public string InvoiceModifiedByName => Target.InvoiceModifiedByName;

        /// <inheritdoc cref="SlInvoice.InvoiceCreatedByName" />
        public string InvoiceCreatedByName => Target.InvoiceCreatedByName;

        /// <inheritdoc cref="SlInvoice.InvoiceAuthorizedByFullName" />
        public string InvoiceAuthorizedByFullName => Target.InvoiceAuthorizedByFullName;

        /// <inheritdoc cref="SlInvoice.InvoiceForwardedToFullName" />
        public string InvoiceForwardedToFullName => Target.InvoiceForwardedToFullName;

        /// <inheritdoc cref="SlInvoice.InvoiceRejectedByFullName" />
        public string InvoiceRejectedByFullName => Target.InvoiceRejectedByFullName;

        /// <inheritdoc cref="SlInvoice.InvoicePostedByFullName" />
        public string InvoicePostedByFullName => Target.InvoicePostedByFullName;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceExport" />
        public string InvoiceExternalReferenceExport => Target.InvoiceExternalReferenceExport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceIdExport" />
        public int? InvoiceExternalReferenceIdExport => Target.InvoiceExternalReferenceIdExport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceIntegrationExport" />
        public SlExternalReference.IntegrationType InvoiceExternalReferenceIntegrationExport => (SlExternalReference.IntegrationType)Target.InvoiceExternalReferenceIntegrationExport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceObjectExport" />
        public EntityType InvoiceExternalReferenceObjectExport => Target.InvoiceExternalReferenceObjectExport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceImport" />
        public string InvoiceExternalReferenceImport => Target.InvoiceExternalReferenceImport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceIdImport" />
        public int? InvoiceExternalReferenceIdImport => Target.InvoiceExternalReferenceIdImport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceIntegrationImport" />
        public SlExternalReference.IntegrationType InvoiceExternalReferenceIntegrationImport => (SlExternalReference.IntegrationType)Target.InvoiceExternalReferenceIntegrationImport;

        /// <inheritdoc cref="SlInvoice.InvoiceExternalReferenceObjectImport" />
        public EntityType InvoiceExternalReferenceObjectImport => Target.InvoiceExternalReferenceObjectImport;

        /// <inheritdoc cref="SlInvoice.ExternalLink" />
        public string ExternalLink => Target.ExternalLink;
        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvDocumentInvoice()
        {
        }

        /// <inheritdoc />
        public SlQvDocumentInvoice(int id) : base(id)
        {
        }

        /// <summary>
        /// <see cref="SlObject{TQueryObject}" />
        /// </summary>
        public SlQvDocumentInvoice(QvDocumentInvoice qvDocumentInvoice) : base(qvDocumentInvoice)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvDocumentInvoice" /> instance to the
        /// <see cref="QvDocumentInvoice" /> instance.
        /// </summary>
        public static implicit operator QvDocumentInvoice(SlQvDocumentInvoice slQvDocumentInvoice)
        {
            // Lets a wrapper go anywhere a QvDocumentInvoice is expected without an explicit cast.
            // A null wrapper yields null through the null-conditional access rather than throwing.
            // Any other wrapper yields its Target. Together with the reverse operator below, a
            // round trip from record to wrapper and back ends at the Target of the wrapper that
            // was built.
            return slQvDocumentInvoice?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvDocumentInvoice" /> instance to the
        /// <see cref="SlQvDocumentInvoice" /> instance.
        /// </summary>
        public static implicit operator SlQvDocumentInvoice(QvDocumentInvoice qvDocumentInvoice)
        {
            // A null record stays null instead of being wrapped, so callers can test the result
            // for null the same way they would test the record. Any other record goes through the
            // record constructor, and a new wrapper is allocated on each call. Two conversions of
            // one record therefore give two separate wrapper objects over the same source.
            return qvDocumentInvoice != null ? new SlQvDocumentInvoice(qvDocumentInvoice) : null;
        }

        #endregion
    }
}
