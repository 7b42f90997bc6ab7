namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The line items an invoice template gives a document, read from the JSON its
    /// LineItemsFromTemplate column holds.
    /// </summary>
    public class LineItems
    {
    }
}
