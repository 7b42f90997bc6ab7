namespace VelneNix.Integration.Common.Base
{
    /// <summary>
    /// One line of an invoice read from an accounting package (InvoiceImportModel.Items).
    /// </summary>
    public class InvoiceItemImportModel
    {
    }
}
