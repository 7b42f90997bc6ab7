/*
 * Wraps one stock-item batch query row for the service layer with read-write properties. Every
 * getter and setter goes straight to the same-named field on the wrapped Target, so writes change
 * the business object and no value is held in the wrapper. Implicit operators convert in both
 * directions and map null to null.
 */
using System;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  public class SlQvItemBatchesByLocationAndInventoryItemTag : SlObject<BusinessLayer.QueryObjects.QvItemBatchesByLocationAndInventoryItemTag>
  {
    public DateTime ReceivedDate
    {
      get { return Target.ReceivedDate; }
      set { Target.ReceivedDate = value; }
    }

    public decimal TotalQuantity
    {
      get { return Target.TotalQuantity; }
      set { Target.TotalQuantity = value; }
    }

    public decimal BookedQuantity
    {
      get { return Target.BookedQuantity; }
      set { Target.BookedQuantity = value; }
    }

    /// <summary>
    /// Setters write each quantity on its own; nothing here keeps AvailableQuantity in step with
    /// TotalQuantity and BookedQuantity.
    /// </summary>
    public decimal AvailableQuantity
    {
      get { return Target.AvailableQuantity; }
      set { Target.AvailableQuantity = value; }
    }

    /// <summary>
    /// Nullable, unlike ReceivedDate, so a batch can have no expiration date.
    /// </summary>
    public DateTime? BatchExpirationDate
    {
      get { return Target.BatchExpirationDate; }
      set { Target.BatchExpirationDate = value; }
    }

    public int StockRequisitionId
    {
      get { return Target.StockRequisitionId; }
      set { Target.StockRequisitionId = value; }
    }

    public string RequisitionNumber
    {
      get { return Target.RequisitionNumber; }
      set { Target.RequisitionNumber = value; }
    }

    public int StockItemBatchId
    {
      get { return Target.StockItemBatchId; }
      set { Target.StockItemBatchId = value; }
    }

    public string ItemMake
    {
      get { return Target.ItemMake; }
      set { Target.ItemMake = value; }
    }

    public string ItemName
    {
      get { return Target.ItemName; }
      set { Target.ItemName = value; }
    }

    public string LocationName
    {
      get { return Target.LocationName; }
      set { Target.LocationName = value; }
    }

    /// <summary>
    /// A single display name, set alongside the separate nullable ids StockUserId and
    /// StockDepartmentId.
    /// </summary>
    public string UserOrDepartmentName
    {
      get { return Target.UserOrDepartmentName; }
      set { Target.UserOrDepartmentName = value; }
    }

    /// <summary>
    /// Nullable ids; either one can be null, and no check here relates them to each other.
    /// </summary>
    public int? StockUserId
    {
      get { return Target.StockUserId; }
      set { Target.StockUserId = value; }
    }

    public int? StockDepartmentId
    {
      get { return Target.StockDepartmentId; }
      set { Target.StockDepartmentId = value; }
    }

    public SlQvItemBatchesByLocationAndInventoryItemTag()
    {
    }

    /// <summary>
    /// Passes the row to the base class, which exposes it as Target for every property.
    /// </summary>
    public SlQvItemBatchesByLocationAndInventoryItemTag(BusinessLayer.QueryObjects.QvItemBatchesByLocationAndInventoryItemTag QvItemBatchesByLocationAndInventoryItemTag) :
      base(QvItemBatchesByLocationAndInventoryItemTag)
    {
    }

    public static implicit operator BusinessLayer.QueryObjects.QvItemBatchesByLocationAndInventoryItemTag(SlQvItemBatchesByLocationAndInventoryItemTag slQvItemBatchesByLocationAndInventoryItemTag)
    {
      // A null wrapper yields null through the null-conditional access.
      return slQvItemBatchesByLocationAndInventoryItemTag?.Target;
    }

    public static implicit operator SlQvItemBatchesByLocationAndInventoryItemTag(BusinessLayer.QueryObjects.QvItemBatchesByLocationAndInventoryItemTag QvItemBatchesByLocationAndInventoryItemTag)
    {
      // A null business object yields a null wrapper rather than an empty one.
      return QvItemBatchesByLocationAndInventoryItemTag == null ? null : new SlQvItemBatchesByLocationAndInventoryItemTag(QvItemBatchesByLocationAndInventoryItemTag);
    }
  }
}
