/*
 * Provides the shared base for invoice managers. Subclasses supply the export formats and the
 * posting logic. The base holds the exporter dictionary, builds the positional argument array for
 * the export filter, and writes integration history records. History is written in two steps:
 * CreateIntegration creates a header record, and CreateIntegrationDetail then logs each object
 * against that header's Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Integration.Api;
using VelneNix.Integration.Api.Managers;
using VelneNix.Integration.Common.Metadata;
using SlExternalReference = VelneNix.Enterprise.ServiceLayer.Objects.SlExternalReference;
using SlIntegrationHistory = VelneNix.Enterprise.ServiceLayer.Objects.SlIntegrationHistory;
using SlIntegrationHistoryDetail = VelneNix.Enterprise.ServiceLayer.Objects.SlIntegrationHistoryDetail;
using SlInvoiceWithPO = VelneNix.Enterprise.ServiceLayer.Objects.SlInvoiceWithPO;

namespace VelneNix.Integration.Base
{
    public abstract class InvoiceManagerBase : IInvoiceManager
    {

        public abstract string DefaultExportFormat { get; }

        public abstract Task<IMethodResult> Export(string format);

        public abstract Task<IMethodResult> Export(string format, NameValueCollection criteria);

        public abstract Task<IMethodResult> Export(string format, int filter, params object[] args);

        public abstract Task<IMethodResult> MarkAsPosted(string csvInvoiceIds);

        #region IIntegrationManager Members

        /// <summary>
        /// Assigned only in the constructor; the dictionary reference passed in is stored as given.
        /// </summary>
        public IDictionary<string, IInvoiceExporter> Exporters { get; private set; }

        public virtual string RelatedIntegration { get; internal set; }

        #endregion

        /// <summary>
        /// Public and mutable; its current value is stamped onto every history record
        /// CreateIntegration creates, so changing it affects only records created afterwards.
        /// </summary>
        public SlExternalReference.IntegrationType Integration = SlExternalReference.IntegrationType.ExternalChanges;

        public InvoiceManagerBase(IDictionary<string, IInvoiceExporter> exporters)
        {
            Exporters = exporters;
        }

        /// <summary>
        /// The export search filter, cast from its enum to int to match the int filter parameter of
        /// the Export overload.
        /// </summary>
        public virtual int FilterForExport { get { return (int)SlInvoiceWithPO.SearchInvoicesFilter.SearchInvoicesFilterForExport; } }

        /// <summary>
        /// The values are positional, so their order is significant: reordering entries would hand
        /// values to the wrong search parameters. The approval and posted statuses are cast to the
        /// service-layer enums. A null invoiceCriteria throws a NullReferenceException.
        /// </summary>
        public virtual object[] CreateArgsForExport(IInvoiceCriteria invoiceCriteria)
        {
            return new object[]
            {
                invoiceCriteria.InvoiceNumber,
                invoiceCriteria.Supplier,
                invoiceCriteria.PurchaseOrderNumber,
                invoiceCriteria.DateFrom,
                invoiceCriteria.DateTo,
                invoiceCriteria.UserId,
                (SlInvoiceWithPO.StatusApproval) invoiceCriteria.ApprovalStatus,
                invoiceCriteria.Department,
                invoiceCriteria.ChargeTo,
                invoiceCriteria.GeneralLedgerCode,
                invoiceCriteria.TaxCode, 
                invoiceCriteria.CompanyName,
                (SlInvoiceWithPO.StatusPosted)invoiceCriteria.PostedStatus,
                invoiceCriteria.Notes
            };
        }

        public SlIntegrationHistory CreateIntegration(SlIntegrationHistory.IntegrationOperation operation, EntityType objectType)
        {
            var integration = new SlIntegrationHistory
            {
                Integration = Integration,
                Object = objectType,
                Operation = operation
            };

            // Returns null when Create does not report Success, so callers must check for null
            // before passing the result to CreateIntegrationDetail.
            if (integration.Create() == SlIntegrationHistory.ValidationResult.Success) return integration;
            return null;
        }

        public SlIntegrationHistoryDetail CreateIntegrationDetail(SlIntegrationHistory history, string objectDetails, int? pcId = null, string externalReference = null, string validationResultMessage = null, string validationMessages = null, string foreignKey = null)
        {

            // history must be non-null because its Id is read here; any optional arguments left
            // out are stored as null.
            var integrationDetail = new SlIntegrationHistoryDetail
            {
                IntegrationHistoryId = history.Id,
                ObjectId = pcId,
                ExternalReference = externalReference,
                ValidationResultMessage = validationResultMessage,
                ValidationMessages = validationMessages,
                ObjectDetails = objectDetails,
                ForeignKey = foreignKey,
            };

            // As with the header record, a failed Create yields null rather than an exception.
            if (integrationDetail.Create() == SlIntegrationHistoryDetail.ValidationResult.Success) return integrationDetail;
            return null;
        }
    }
}
