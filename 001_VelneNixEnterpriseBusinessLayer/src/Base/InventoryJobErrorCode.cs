/*
 * Numbered result codes for inventory jobs: Success is zero, and each failure has its own value
 * from 1 to 11.
 */
namespace VelneNix.Enterprise.BusinessLayer.Base
{
    public enum InventoryJobErrorCode
    {
        Success = 0,
        RelatedObjectError = 1,
        RelatedShipmentStatusError = 2,
        RelatedOrderStatusError = 3,
        DocumentStatusError = 4,
        InsufficientStockError = 5,
        InstanceNotAvailableError = 6,
        InstanceBookedError = 7,
        InstanceUnBookedError = 8,
        BookedQtyError = 9,
        RemainingQtyError = 10,
        ItemsQuantityError = 11
    }
}
