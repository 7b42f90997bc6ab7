using VelneNix.Integration.Api;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;

using System.Collections.Generic;
using VelneNix.Integration.Common;
using VelneNix.Integration.Common.Exporters;

namespace VelneNix.Integration.QBD.Exporters
{
    public class QuickBooksDesktopInvoiceExporterCsv : InvoiceExporterBase
    {
        private const string KEY_FAILED_TO_LOAD_INVOICES = "Load_Invoices_Failed";
        #region Public Methods

        /// <summary>
        /// Returns a fixed placeholder string as the result; the supplied invoices are not read, so
        /// the success result carries no invoice data.
        /// </summary>
        public override IMethodResult ToFile(IEnumerable<SlQvInvoiceExportWithItem> invoicesWithItems)
        {
            IMethodResult methodResult = null;

            try
            {
                string csv = "To QuickBooksDesktop CSV";
                methodResult = new MethodResult { Success = true, Exception = null, Message = null, Result = csv };
            }
            catch (System.Exception exception)
            {
                // Failures are logged here and returned as an unsuccessful result, so callers
                // never see the exception thrown.
                StaticProxy.Logger.Log(exception);
                methodResult = new MethodResult { Success = false, Exception = exception, Message = "Failed to load invoices." };
            }

            return methodResult;
        }

        #endregion
    }
}
