/*
 * Wraps FleetImportApproval records in a PersistentEntityCollection and chooses one of three load
 * methods through Filter. The filter constructor first runs ConvertIntoMethodParams on its loose
 * arguments to build named key/value pairs. It passes those pairs to the base constructor, and
 * only then, in its own body, stores the matching method name in LoadMethod. Both the pairs and
 * the name come from the same Filter value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class FleetImportApprovalCollection : PersistentEntityCollection<FleetImportApproval>
  {
    #region Constructors

    public FleetImportApprovalCollection() : base()
    {
    }

    /// <summary>
    /// The arguments are converted before the base constructor runs, so a wrong argument count
    /// throws before LoadMethod is ever assigned. A Filter value cast from an undefined number
    /// falls to "All".
    /// </summary>
    public FleetImportApprovalCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
        default:

          LoadMethod = "All";

          break;

        case Filter.ByFleetImport:

          LoadMethod = "ByFleetImport";

          break;

        case Filter.ByUser:

          LoadMethod = "ByUser";

          break;
      }
    }

    protected FleetImportApprovalCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {
    }

    protected FleetImportApprovalCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {
    }

    #endregion

    #region Private Methods
    
    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // With no arguments this returns null rather than an empty array. So Filter.All alone gives
      // the base null, while Filter.All with extra arguments gives an empty array, because the All
      // case adds nothing.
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

        case Filter.ByFleetImport:
        {
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // For example, Filter.ByFleetImport with 42 yields a one-entry array holding
          // ("FleetImportId", 42).
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMNET_ID, args[0]));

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

      }

      return methodParams.ToArray();
    }

    #endregion

    #region Subtypes

    public enum Filter
    {
      All,
      ByFleetImport,
      ByUser
    }

    internal struct SearchArgs
    {
      public const string ASSET_ASSIGNMNET_ID = "FleetImportId";
      public const string USER_ID = "UserId";
    }

    #endregion
  }
}
