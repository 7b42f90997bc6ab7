/*
 * Supplies the invoice operations the integration framework calls for QuickBooks Desktop:
 * exporting invoices through format-keyed exporters and marking invoices as posted. Export looks
 * up the exporter by the format string. It then either hands the exporter raw criteria, or first
 * loads invoice rows using a filter number and positional arguments. FilterForExport and
 * CreateArgsForExport supply a filter number and argument array of the shape that filtered Export
 * passes to the invoice collection. MarkAsPosted walks a comma-separated id list and gathers
 * failure messages from each invoice.
 */
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Integration.Api;
using VelneNix.Integration.Base;
using VelneNix.Integration.Common;
using VelneNix.Integration.Common.Metadata;
using VelneNix.Integration.QBD.Exporters;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace VelneNix.Integration.QBD.Managers
{
    public class QuickBooksDesktopInvoiceManager : InvoiceManagerBase
    {
        #region Constants
        private const string KEY_CSVORDERID_EMPTY = "CSV_OrderId_empty";
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Registers the two built-in exporters under lower-case keys. Lookups use the dictionary's
        /// default comparer, so a format of CSV would not match.
        /// </summary>
        public QuickBooksDesktopInvoiceManager()
            : this(new Dictionary<string, IInvoiceExporter>() 
            {
                { "xml", new QuickBooksDesktopInvoiceExporterXml() },
                { "csv", new QuickBooksDesktopInvoiceExporterCsv() }
            })
        {
        }

        /// <summary>
        /// Lets a caller supply its own format-to-exporter map. The Export methods only accept
        /// formats present as keys in it.
        /// </summary>
        public QuickBooksDesktopInvoiceManager(IDictionary<string, IInvoiceExporter> exporters)
            : base(exporters)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// For an export to succeed, this value must also be a key in the exporters map.
        /// </summary>
        public override string DefaultExportFormat
        {
            get { return "csv"; }
        }
        #endregion

        #region Public methods
        [RequireLogin]
        public override async Task<IMethodResult> Export(string format)
        {
            // Delegates with empty criteria, so the exporter receives no filtering values.
            return await Export(format, new NameValueCollection());
        }

        [RequireLogin]
        public override async Task<IMethodResult> Export(string format, NameValueCollection criteria)
        {
            // An unknown format returns a failed result with a message instead of throwing.
            if (!Exporters.ContainsKey(format))
            {
                return new MethodResult()
                {
                    Success = false,
                    Message = string.Format("Integration with {0} does not support export of {1} to {2} format.", QuickBooksDesktopIntegration.NAME, Entities.INVOICE, format)                
                };
            }
            return Exporters[format].ToFile(criteria);
        }

        /// <summary>
        /// Parses each comma-separated entry with int.TryParse, which tolerates surrounding spaces:
        /// an input of 12, 15,x processes invoices 12 and 15 and silently skips x. Ids whose
        /// invoice does not load are also skipped without a message. A success result therefore
        /// means only that no loaded invoice reported a failure.
        /// </summary>
        [RequireLogin]
        public override async Task<IMethodResult> MarkAsPosted(string csvInvoiceIds)
        {
            if (string.IsNullOrEmpty(csvInvoiceIds))
            {
                return new MethodResult()
                {
                    Success = false,
                    Exception = null,
                    Message = "InvoiceId is empty."
                };
            }

            try
            {
                List<string> messages = new List<string>();

                foreach (string id in csvInvoiceIds.Split(','))
                {
                    if (id.Split(' ').Length > 0)
                    {
                        int invoiceId;
                        if (int.TryParse(id, out invoiceId))
                        {
                            SlInvoiceWithPO invoice = new SlInvoiceWithPO(invoiceId);

                            if (invoice.Load())
                            {
                                List<string> vms = new List<string>();
                                // An invoice's messages are collected only when its MarkAsPosted
                                // returns false, and later ids are still processed.
                                bool markMessageResult = invoice.MarkAsPosted(out vms);
                                if (!markMessageResult)
                                {
                                    messages.AddRange(vms);
                                }
                            }
                        }
                    }
                }
                // All collected messages are joined with spaces into one failure result.
                if (messages.Count > 0)
                {
                    return new MethodResult()
                    {
                        Success = false,
                        Exception = null,
                        Message = string.Join(" ", messages)
                    };
                }
                else
                {
                    return MethodResult.Ok;
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged and reported as the generic failed result, and
                // any messages gathered so far are dropped.
                Logger.Log(ex);
                return MethodResult.Failed;
            }
        }

        [RequireLogin]
        public override async Task<IMethodResult> Export(string format, int filter, params object[] args)
        {
            if (!Exporters.ContainsKey(format))
            {
                return new MethodResult()
                {
                    Success = false,
                    Message = string.Format("Integration with {0} does not support export of {1} to {2} format.", QuickBooksDesktopIntegration.NAME, Entities.INVOICE, format)
                };
            }

            // The rows reach the exporter ordered by invoice number, ascending.
            var descriptor = new SlObjectCollectionDescriptor()
            {
                RowsPerPage = -1,
                PageNumber = 1,
                OrderBy = "InvoiceNumber",
                OrderDirection = Shared.BusinessLayer.DAL.Base.DbObject.OrderByDirection.Asc
            };

            // The integer filter is cast to the collection's Filter enum and args are passed
            // positionally, so their order must match what that filter expects.
            var invoices = SlQvInvoiceExportWithItemCollection.Load(descriptor, (SlQvInvoiceExportWithItemCollection.Filter)filter, args);
            return Exporters[format].ToFile(invoices);
        }
        #endregion

        #region Filtering methods
        /// <summary>
        /// Zero, which the filtered Export casts to the collection's Filter enum.
        /// </summary>
        public override int FilterForExport
        {
            get { return 0; }
        }

        /// <summary>
        /// Builds the positional arguments for that filter. Whatever the criteria hold, the
        /// approval slot always carries Approved and the posted slot always carries NotPosted.
        /// </summary>
        public override object[] CreateArgsForExport(IInvoiceCriteria invoiceCriteria)
        {
            return new object[] {
                invoiceCriteria.UserId,
                invoiceCriteria.InvoiceNumber,
                invoiceCriteria.Supplier,
                invoiceCriteria.PurchaseOrderNumber,
                invoiceCriteria.DateFrom,
                invoiceCriteria.DateTo,
                SlInvoiceWithPO.StatusApproval.Approved,
                invoiceCriteria.Department,
                invoiceCriteria.ChargeTo,
                invoiceCriteria.GeneralLedgerCode,
                invoiceCriteria.TaxCode,
                invoiceCriteria.CompanyName,
                SlInvoiceWithPO.StatusPosted.NotPosted,
                invoiceCriteria.Notes
            };
        }

        #endregion
    }
}
