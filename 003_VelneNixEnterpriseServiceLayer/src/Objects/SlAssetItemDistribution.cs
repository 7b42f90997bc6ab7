/*
 * Wraps a business-layer asset item distribution object held in Target and exposes its fields as
 * properties. Each getter and setter reads or writes Target directly, so the wrapper stores none
 * of these values itself. Two implicit conversions let callers pass either the wrapper or the
 * business object where the other is expected, with null mapping to null in both directions.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Attributes;
using VelneNix.Shared.ServiceLayer.Base;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
  #region Classes

  public class SlAssetItemDistribution : SlAuditBase<AssetItemDistribution>
  {
    #region Enums

    /// <summary>
    /// No explicit values are given, so Delivery, Supply and Unbook get 0, 1 and 2 in declaration
    /// order, and inserting a member shifts the later ones.
    /// </summary>
    public enum DistributionType
    {
      Delivery,
      Supply,
      Unbook
    }

    /// <summary>
    /// Each member has a fixed number, so reordering them leaves their integer values unchanged.
    /// </summary>
    public enum ValidationResult
    {
      NoPermission = 0,
      AssetItemAndLocationSectionNotUnique = 1,
      QtyLessThanZero = 2,
      Error = 3,
      Success = 4
    }

    #endregion

    #region Properties

    /// <summary>
    /// Read-only, because the identity comes from the wrapped object.
    /// </summary>
    public int Id
    {
      get { return Target.Id; }
    }

    [Required]
    public int AssetItemId
    {
      get
      {
        return Target.AssetItemId;
      }
      set
      {
        Target.AssetItemId = value;
      }
    }

    public int StockItemInstanceInfoId
    {
      get
      {
        return Target.StockItemInstanceInfoId;
      }
      set
      {
        Target.StockItemInstanceInfoId = value;
      }
    }

    [Required]
    public int PurchaseOrderItemId
    {
      get
      {
        return Target.PurchaseOrderItemId;
      }
      set
      {
        Target.PurchaseOrderItemId = value;
      }
    }

    /// <summary>
    /// Nullable, so a distribution can exist without a location section, and null is written
    /// through to Target unchanged.
    /// </summary>
    public int? LocationSectionId
    {
      get
      {
        return Target.LocationSectionId;
      }
      set
      {
        Target.LocationSectionId = value;
      }
    }

    public string ItemName
    {
      get
      {
        return Target.ItemName;
      }
      set
      {
        Target.ItemName = value;
      }
    }

    public string ItemCode
    {
      get
      {
        return Target.ItemCode;
      }
      set
      {
        Target.ItemCode = value;
      }
    }

    public string LocationSectionName
    {
      get
      {
        return Target.LocationSectionName;
      }
      set
      {
        Target.LocationSectionName = value;
      }
    }

    public SlAssetItem AssetItem
    {
      get
      {
        return Target.AssetItem;
      }
      set
      {
        Target.AssetItem = value;
      }
    }
    
    public SlStockItemInstanceInfo StockItemInstanceInfo
    {
      get
      {
        return Target.StockItemInstanceInfo;
      }
      set
      {
        Target.StockItemInstanceInfo = value;
      }
    }

    #endregion

    #region Constructors

    public SlAssetItemDistribution()
    {
    }

    /// <summary>
    /// The id is handed to the base class, which decides how Target is obtained for it.
    /// </summary>
    public SlAssetItemDistribution(int id)
      : base(id)
    { }

    public SlAssetItemDistribution(AssetItemDistribution stockItemDistribution)
      : base(stockItemDistribution)
    { }

    #endregion

    #region Operators
    public static implicit operator AssetItemDistribution(SlAssetItemDistribution slObject)
    {
      // A null wrapper gives null instead of failing when Target is read.
      return slObject == null ? null : slObject.Target;
    }

    public static implicit operator SlAssetItemDistribution(AssetItemDistribution blObject)
    {
      // Each conversion creates a new wrapper, so converting the same object twice gives two
      // wrappers that share one Target.
      return blObject == null ? null : new SlAssetItemDistribution(blObject);
    }
    #endregion
  }

  #endregion
}
