using System;

namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Search values for the invoices to export. ApprovalStatus and PostedStatus hold the numbers of
    /// SlInvoiceWithPO.StatusApproval and StatusPosted.
    /// </summary>
    public interface IInvoiceCriteria
    {
        int UserId { get; }
        string InvoiceNumber { get; }
        string Supplier { get; }
        string PurchaseOrderNumber { get; }
        DateTime? DateFrom { get; }
        DateTime? DateTo { get; }
        int ApprovalStatus { get; }
        string Department { get; }
        string ChargeTo { get; }
        string GeneralLedgerCode { get; }
        string TaxCode { get; }
        string CompanyName { get; }
        int PostedStatus { get; }
        string Notes { get; }
    }
}
