#region Using Directives

using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Shared.ServiceLayer.Base;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
  #region Classes

  /// <summary>
  /// Service-layer wrapper over a FleetItemFuelCost. Every property reads and writes Target
  /// directly, so changes land on the wrapped entity at once.
  /// </summary>
  public class SlFleetItemFuelCost : SlObject<FleetItemFuelCost>, IImportable
  {
    #region Enums

    /// <summary>
    /// There is no member with value 0, so default(FuelCostInputType) is not a named value.
    /// </summary>
    public enum FuelCostInputType
    {
      Import = 1,
      Manual = 2
    }

    #endregion

    #region Properties

    public int Id
    {
      get { return Target.Id; }
    }

    public int FleetItemId
    {
      get
      {
        return Target.FleetItemId;
      }
      set
      {
        Target.FleetItemId = value;
      }
    }

    public String ImportNumber
    {
      get
      {
        return Target.ImportNumber;
      }
      set
      {
        Target.ImportNumber = value;
      }
    }

    public SlFleetItemFuelCost.FuelCostInputType InputType
    {
      get
      {
        return (FuelCostInputType)Target.InputType;
      }
      set
      {
        Target.InputType = (FleetItemFuelCost.FuelCostInputType)value;
      }
    }

    public DateTime TransactionDate
    {
      get
      {
        return Target.TransactionDate;
      }
      set
      {
        Target.TransactionDate = value;
      }
    }

    public DateTime TransactionTime
    {
      get
      {
        return Target.TransactionTime;
      }
      set
      {
        Target.TransactionTime = value;
      }
    }

    public String TransactionId
    {
      get
      {
        return Target.TransactionId;
      }
      set
      {
        Target.TransactionId = value;
      }
    }

    public decimal Quantity
    {
      get
      {
        return Target.Quantity;
      }
      set
      {
        Target.Quantity = value;
      }
    }

    public decimal Price
    {
      get
      {
        return Target.Price;
      }
      set
      {
        Target.Price = value;
      }
    }

    public decimal Cost
    {
      get
      {
        return Target.Cost;
      }
      set
      {
        Target.Cost = value;
      }
    }

    public String Location
    {
      get
      {
        return Target.Location;
      }
      set
      {
        Target.Location = value;
      }
    }

    public String Description
    {
      get
      {
        return Target.Description;
      }
      set
      {
        Target.Description = value;
      }
    }

    public String Product
    {
      get
      {
        return Target.Product;
      }
      set
      {
        Target.Product = value;
      }
    }

    public Object CardNumber
    {
      get
      {
        return Target.CardNumber;
      }
      set
      {
        Target.CardNumber = value;
      }
    }

    public Object LicenseNumber
    {
      get
      {
        return Target.LicenseNumber;
      }
      set
      {
        Target.LicenseNumber = value;
      }
    }

    public decimal Odometer
    {
      get
      {
        return Target.Odometer;
      }
      set
      {
        Target.Odometer = value;
      }
    }

    public SlFleetItem FleetItem
    {
      get
      {
        return Target.FleetItem;
      }
      set
      {
        Target.FleetItem = value;
      }
    }

    #endregion

    #region Constructors

    public SlFleetItemFuelCost()
    {
    }

    public SlFleetItemFuelCost(Int32 id)
      : base(id)
    { }

    /// <summary>
    /// Wraps an existing entity rather than loading one by id. The implicit conversion below uses
    /// it.
    /// </summary>
    protected internal SlFleetItemFuelCost(FleetItemFuelCost fuelCost)
      : base(fuelCost)
    { }

    #endregion

    #region Operators

    /// <summary>
    /// A null wrapper converts to null instead of throwing.
    /// </summary>
    public static implicit operator FleetItemFuelCost(SlFleetItemFuelCost slFuelCost)
    {
      return slFuelCost == null ? null : slFuelCost.Target;
    }

    /// <summary>
    /// Each conversion builds a new wrapper, so converting the same entity twice gives two wrappers
    /// that are not reference-equal.
    /// </summary>
    public static implicit operator SlFleetItemFuelCost(FleetItemFuelCost fuelCost)
    {
      return fuelCost == null ? null : new SlFleetItemFuelCost(fuelCost);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Forwards to the business object. Because the list is passed by ref, it may be replaced, so
    /// read it back after the call.
    /// </summary>
    public void Import(ref IList<Tuple<ImportErrorSeverity, string>> importErrors, params object[] args)
    {
      Target.Import(ref importErrors, args);
    }

    /// <summary>
    /// Same ref contract as Import: callers should use the list as it stands after the call.
    /// </summary>
    public void Validate(ref IList<Tuple<ImportErrorSeverity, string>> validationErrors, params object[] args)
    {
      Target.Validate(ref validationErrors, args);
    }

    #endregion
  }

  #endregion
}
