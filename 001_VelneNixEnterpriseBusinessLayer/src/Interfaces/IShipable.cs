/*
 * Contract for objects holding a settable Shipment that is currently being created.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Interfaces
{
    public interface IShipable
    {
        Shipment ShipmentInCreation { get; set; }
    }
}
