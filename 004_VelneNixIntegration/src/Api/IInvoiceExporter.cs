using System.Collections.Generic;
using System.Collections.Specialized;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Writes invoices to one file format, either loading them by criteria or from invoices already
    /// loaded.
    /// </summary>
    public interface IInvoiceExporter
    {
        IMethodResult ToFile(NameValueCollection criteria);
        IMethodResult ToFile(IEnumerable<SlQvInvoiceExportWithItem> invoicesWithItems);
    }
}
