/*
 * Exports invoices as XML. It loads them through QBDInvoices with the given criteria, serializes
 * them, and returns the text in a MethodResult. Exceptions are logged and turned into a failed
 * result.
 */
using VelneNix.Integration.Api;
using VelneNix.Integration.Common;
using VelneNix.Integration.Common.Exporters;
using VelneNix.Integration.QBD.Data;
using System.Collections.Specialized;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Integration.QBD.Exporters
{
    public class QuickBooksDesktopInvoiceExporterXml : InvoiceExporterBase
    {
        private const string KEY_FAILED_TO_LOAD_INVOICES = "Load_Invoices_Failed";

        #region Public Methods

        public override IMethodResult ToFile(NameValueCollection criteria)
        {
            IMethodResult methodResult = null;

            try
            {
                var qbd = new QBDInvoices();
                // Criteria are passed through unchanged. Null, unknown or multi-key criteria load
                // all invoices, and only a single company code key filters.
                qbd.Load(criteria);
                var xml = qbd.ToXml();
                methodResult = new MethodResult { Success = true, Exception = null, Message = null, Result = xml };
            }
            catch (System.Exception exception)
            {
                StaticProxy.Logger.Log(exception);
                // Result is not set on failure, so callers must check Success before reading it.
                methodResult = new MethodResult { Success = false, Exception = exception, Message = "Failed to load invoices." };
            }

            return methodResult;
        }

        #endregion
    }
}
