/*
 * Records how importing one invoice turned out: its number and id, whether it went in, and the
 * error text if it did not. ImportInvoicesStatusForm shows each record as one row of its list.
 */
namespace VelneNix.Integration.QBD.Data
{
    public class ImportInvoiceStatus
    {
        private string invoiceNumber;
        private bool successStatus;
        private string errorMessage;
        private int invoiceId;

        /// <summary>
        /// All four values are set here, and each stays writable afterwards through its property.
        /// </summary>
        public ImportInvoiceStatus(string invoiceNumber, bool successStatus, string errorMessage, int invoiceId)
        {
            InvoiceNumber = invoiceNumber;
            SuccessStatus = successStatus;
            ErrorMessage = errorMessage;
            InvoiceId = invoiceId;
        }

        public int InvoiceId { get => invoiceId; set => invoiceId = value; }
        public string InvoiceNumber { get => invoiceNumber; set => invoiceNumber = value; }
        public bool SuccessStatus { get => successStatus; set => successStatus = value; }
        public string ErrorMessage { get => errorMessage; set => errorMessage = value; }

    }
}
