/*
 * Builds a CSV export of invoice lines in memory and returns it in a MethodResult, with one row
 * per SlQvInvoiceExportWithItem. Fields that need it are quoted. Any exception is logged and
 * returned as a failed result instead of being thrown.
 */
using VelneNix.Integration.Api;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VelneNix.Integration.Common;
using VelneNix.Integration.Common.Exporters;

namespace VelneNix.Integration.QBD.Exporters
{
    public class QuickBooksDesktopInvoiceExporterCsv : InvoiceExporterBase
    {
        private const string KEY_FAILED_TO_LOAD_INVOICES = "Load_Invoices_Failed";
        #region Public Methods

        /// <summary>
        /// A header line, then one line per invoice line with the fields the XML export gives
        /// QuickBooks Desktop (date in its fixed format, amounts in the invariant culture).
        /// </summary>
        public override IMethodResult ToFile(IEnumerable<SlQvInvoiceExportWithItem> invoicesWithItems)
        {
            IMethodResult methodResult = null;

            try
            {
                // The 11 header columns match the order of the values in each row array below, and
                // lines end with CRLF.
                var csv = new StringBuilder("InvoiceNumber,SupplierName,Date,Terms,Department,OrderNumber,ItemDescription,GeneralLedgerCode,JobCostCode,ItemTotal,Tax\r\n");
                foreach (var row in invoicesWithItems)
                {
                    // ItemTotal and Tax are formatted with the invariant culture, so the decimal
                    // separator is always '.', for example 1234.5 becomes "1234.5" whatever the
                    // server locale.
                    csv.Append(string.Join(",", new[] { row.InvoiceNumber, row.SupplierName, row.Date.ToString("dd/MM/yyyy hh:mm:ss", CultureInfo.InvariantCulture),
                        row.Terms, row.Department, row.OrderNumber, row.ItemDescription, row.GeneralLegderCode, row.JobCostCode,
                        row.ItemTotal.ToString(CultureInfo.InvariantCulture), row.Tax.ToString(CultureInfo.InvariantCulture) }.Select(ToCsvField))).Append("\r\n");
                }
                // Result holds the whole CSV text, including the header.
                methodResult = new MethodResult { Success = true, Exception = null, Message = null, Result = csv.ToString() };
            }
            catch (System.Exception exception)
            {
                StaticProxy.Logger.Log(exception);
                // Result is left unset on failure, so callers must check Success before reading
                // it.
                methodResult = new MethodResult { Success = false, Exception = exception, Message = "Failed to load invoices." };
            }

            return methodResult;
        }

        /// <summary>
        /// Wraps a field in double quotes only if it holds a comma, a quote, CR or LF, and doubles
        /// any inner quotes. For example, a,b becomes "a,b" and say "hi" becomes "say ""hi""". A
        /// null value is returned unchanged, and string.Join writes it as an empty field.
        /// </summary>
        private static string ToCsvField(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return value;

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}
