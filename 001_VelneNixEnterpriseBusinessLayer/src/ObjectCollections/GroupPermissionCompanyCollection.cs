/*
 * Prepares a load of GroupPermissionCompany entities, either all of them, by group permission or
 * by group. ConvertIntoMethodParams maps the one filter argument to a named pair as the base
 * constructor's argument. The constructor body then sets LoadMethod to the filter's name.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class GroupPermissionCompanyCollection : PersistentEntityCollection<GroupPermissionCompany>
  {
    public enum Filter { All, ByGroupPermission, ByGroup }

    internal struct SearchArgs
    {
      public const string GROUP_PERMISSION_ID = "GroupPermissionId";
      public const string GROUP_ID = "GroupId";
    }

    public GroupPermissionCompanyCollection() : base()
    {
      LoadMethod = "All";
    }

    /// <summary>
    /// Argument count is checked in ConvertIntoMethodParams before the base constructor runs. An
    /// unknown Filter value falls back to "All".
    /// </summary>
    public GroupPermissionCompanyCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
          this.LoadMethod = "All";
          break;
        case Filter.ByGroupPermission:
          this.LoadMethod = "ByGroupPermission";
          break;
        case Filter.ByGroup:
          this.LoadMethod = "ByGroup";
          break;
        default:
          this.LoadMethod = "All";
          break;
      }
    }

    protected GroupPermissionCompanyCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
    protected GroupPermissionCompanyCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // Zero arguments sends null to the base, so ByGroup with no id does not throw.
      if(args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // No values are read for All. Extra arguments produce an empty array.
        case Filter.All:

          break;

        case Filter.ByGroupPermission:
          // One argument, the group permission id. ByGroup below follows the same rule with the
          // group id.
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_PERMISSION_ID, args[0]));
          break;

        case Filter.ByGroup:
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters!");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_ID, args[0]));
          break;

      }

      return _params.ToArray();
    }
  }
}
