/*
 * Wraps FleetImportAuditTrail records in a PersistentEntityCollection whose load method is picked
 * from five Filter values. ConvertIntoMethodParams turns the caller's single id into one named
 * pair, and that pair array goes to the base constructor. The constructor body then sets
 * LoadMethod to a string equal to the filter's member name. The argument check therefore runs
 * before the name is assigned, and a failing check leaves no half-built collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class FleetImportAuditTrailCollection : PersistentEntityCollection<FleetImportAuditTrail>
  {
    #region Constructors

    public FleetImportAuditTrailCollection() : base()
    {
    }

    /// <summary>
    /// Each listed filter maps to a load-method name spelled like its enum member. Any value not
    /// listed, such as one cast from an undefined number, becomes "All".
    /// </summary>
    public FleetImportAuditTrailCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
        default:

          LoadMethod = "All";

          break;

        case Filter.ByEvent:

          LoadMethod = "ByEvent";

          break;

        case Filter.ByFleetImport:

          LoadMethod = "ByFleetImport";

          break;

        case Filter.ByUser:

          LoadMethod = "ByUser";

          break;

        case Filter.BySecondaryUser:

          LoadMethod = "BySecondaryUser";

          break;
      }
    }

    public FleetImportAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {
    }

    public FleetImportAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {
    }

    #endregion

    #region Private Methods
    
    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // The empty-argument check comes before every count check. So Filter.ByUser with no
      // arguments returns null without throwing, while LoadMethod is still set to "ByUser".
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

        // Every keyed filter demands exactly one argument. For example, Filter.ByEvent with 3 and
        // 4 throws, while Filter.ByEvent with 3 yields ("EventId", 3).
        case Filter.ByEvent:
        {
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EVENT_ID, args[0]));

          break;
        }

        case Filter.ByFleetImport:
        {
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // The fleet-import id is stored under the key held by STOCK_REQUISITION_ID, whose value
          // is "FleetImportId".
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));

          break;
        }

        case Filter.ByUser:
        {
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));

          break;
        }

        case Filter.BySecondaryUser:
        {
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SECONDARY_USER_ID, args[0]));

          break;
        }
      }

      return methodParams.ToArray();
    }

    #endregion

    #region Subtypes

    /// <summary>
    /// The member order here differs from the order of the switch cases. Both switches match on
    /// members, not on numeric values, so reordering members changes neither mapping.
    /// </summary>
    public enum Filter
    {
      All,
      ByFleetImport,
      ByUser,
      BySecondaryUser,
      ByEvent
    }

    /// <summary>
    /// Each key string is paired with the caller's value. Every keyed filter uses exactly one of
    /// these four keys.
    /// </summary>
    internal struct SearchArgs
    {
      public const string EVENT_ID = "EventId";
      public const string STOCK_REQUISITION_ID = "FleetImportId";
      public const string USER_ID = "UserId";
      public const string SECONDARY_USER_ID = "SecondaryUserId";
    }

    #endregion
  }
}
