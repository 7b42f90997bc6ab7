/*
 * Prepares a load of DepartmentStoreLocation entities, by store location or by department, or the
 * department's default location for the signed-in user. ConvertIntoMethodParams runs first, as the
 * base constructor's argument, and maps positional arguments to named pairs. The constructor body
 * then stores the filter's name in LoadMethod. DefaultLocationByDepartment adds the current user's
 * id itself, so callers supply only the department.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class DepartmentStoreLocationCollection : PersistentEntityCollection<DepartmentStoreLocation>
  {
    public enum Filter { All, ByStoreLocation, ByDepartment, DefaultLocationByDepartment }

    internal struct SearchArgs
    {
      public const string DELIVERY_LOCATION_ID = "DeliveryLocationId";
      public const string DEPARTMENT_ID = "DepartmentId";

      public const string CURRENT_USER_ID = "CurrentUserId";
    }

    public DepartmentStoreLocationCollection() : base()
    {
      LoadMethod = "All";
    }

    /// <summary>
    /// A count check fails inside ConvertIntoMethodParams before the base constructor is entered,
    /// so no instance exists after the exception. An unlisted Filter value loads with "All".
    /// </summary>
    public DepartmentStoreLocationCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
          this.LoadMethod = "All";
          break;
        case Filter.ByStoreLocation:
          this.LoadMethod = "ByStoreLocation";
          break;
        case Filter.ByDepartment:
          this.LoadMethod = "ByDepartment";
          break;
        case Filter.DefaultLocationByDepartment:
          this.LoadMethod = "DefaultLocationByDepartment";
          break;
        default:
          this.LoadMethod = "All";
          break;
      }
    }

    protected DepartmentStoreLocationCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected DepartmentStoreLocationCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // No arguments means null is handed to the base, whatever the filter.
      if(args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // All ignores arguments. If some are passed, the result is an empty array rather than
        // null.
        case Filter.All:
          break;
        case Filter.ByStoreLocation:
          // Exactly one argument, used as the delivery location id.
          if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

          _params.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_ID, args[0]));

          break;
        case Filter.ByDepartment:
          if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

          _params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));

          break;
        case Filter.DefaultLocationByDepartment:
          // Exactly one argument, the department id. The user id is not taken from the caller.
          if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

          _params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
          // Reads User.CurrentUser.Id when the collection is constructed. If no arguments were
          // given, the null return above comes first and this pair is never added.
          _params.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, User.CurrentUser.Id));

          break;
      }

      return _params.ToArray();
    }
  }
}
