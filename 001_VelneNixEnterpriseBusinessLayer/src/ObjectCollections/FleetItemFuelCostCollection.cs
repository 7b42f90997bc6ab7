/*
 * Wraps FleetItemFuelCost records in a PersistentEntityCollection that loads either all rows or
 * the rows for one fleet item. The filter constructor converts its arguments into named pairs for
 * the base constructor, then sets LoadMethod to match the filter. The conversion runs first, so an
 * argument-count error surfaces before any load method is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class FleetItemFuelCostCollection : PersistentEntityCollection<FleetItemFuelCost>
  {
    #region Constructors

    public FleetItemFuelCostCollection() : base()
    {
    }

    /// <summary>
    /// Only ByFleetItem gets its own name. All, and any undefined Filter value, map to "All".
    /// </summary>
    public FleetItemFuelCostCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
        default:

          LoadMethod = "All";

          break;

        case Filter.ByFleetItem:

          LoadMethod = "ByFleetItem";

          break;
      }
    }

    protected FleetItemFuelCostCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {
    }

    protected FleetItemFuelCostCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {
    }

    #endregion

    #region Private Methods
    
    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // No arguments means null is passed to the base. Filter.All with arguments yields an empty
      // array instead, because its case adds no pair.
      if (args.Count() == 0)
        return null;

      List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        case Filter.All:
        default:
        {
          break;          
        }

        case Filter.ByFleetItem:
        {
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // For example, Filter.ByFleetItem with 7 yields ("FleetItemId", 7). Passing two ids
          // throws instead.
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FLEETITEM_ID, args[0]));

          break;
        }
      }

      return methodParams.ToArray();
    }

    #endregion

    #region Subtypes

    public enum Filter
    {
      All,
      ByFleetItem
    }

    internal struct SearchArgs
    {
      public const string FLEETITEM_ID = "FleetItemId";
    }

    #endregion
  }
}
