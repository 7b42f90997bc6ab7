using System.Collections.Generic;
using System.Collections.Specialized;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Integration.Api;

namespace VelneNix.Integration.Common.Exporters
{
    /// <summary>
    /// Base of the invoice exporters; a format overrides the ToFile it offers, the other one
    /// answers a failed result.
    /// </summary>
    public abstract class InvoiceExporterBase : IInvoiceExporter
    {
        public virtual IMethodResult ToFile(NameValueCollection criteria)
        {
            return MethodResult.Failed;
        }

        public virtual IMethodResult ToFile(IEnumerable<SlQvInvoiceExportWithItem> invoicesWithItems)
        {
            return MethodResult.Failed;
        }
    }
}
