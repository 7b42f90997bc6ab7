/*
 * Prepares a load of ImpApprovalRule entities, either all rules, rules for a set of ids, or rules
 * by error. ConvertIntoMethodParams maps positional arguments to named pairs as the base
 * constructor's argument. The constructor body then sets LoadMethod through base.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class ImpApprovalRuleCollection : PersistentEntityCollection<ImpApprovalRule>
  {
    public enum Filter { All, ByIdCollection, ByError }

    internal struct SearchArgs
    {
      public const string ID_COLLECTION = "IdCollection";

      public const string APPLICAION_ID = "ApplicationId";

      public const string OBJECT_ID = "ObjectId";
    }

    /// <summary>
    /// Sets no LoadMethod itself. Only the filtered constructor chooses one.
    /// </summary>
    public ImpApprovalRuleCollection() : base() { }

    public ImpApprovalRuleCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
          base.LoadMethod = "All";
          break;
        case Filter.ByIdCollection:
          base.LoadMethod = "ByIdCollection";
          break;
        case Filter.ByError:
          base.LoadMethod = "ByError";
          break;
        default:
          base.LoadMethod = "All";
          break;
      }
    }

    protected ImpApprovalRuleCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected ImpApprovalRuleCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // No arguments means null is passed to the base, which is the only way to use All without
      // values.
      if (args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        case Filter.All:

          // Unlike the All filter in the other collections here, this one needs exactly two
          // arguments: application id, then object id. These are the same pairs ByError sends.
          if (args.Count() != 2)
          {
            throw new Exception("Wrong number of parameters for query.");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.APPLICAION_ID, args[0]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[1]));

          break;

        case Filter.ByIdCollection:
          // One argument, passed whole under the IdCollection key.
          if (args.Count() != 1)
          {
            throw new Exception("Wrong number of parameters for query.");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));

          break;

        case Filter.ByError:
          if (args.Count() != 2)
          {
            throw new Exception("Wrong number of parameters for query.");
          }

          _params.Add(new KeyValuePair<string, object>(SearchArgs.APPLICAION_ID, args[0]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[1]));

          break;
      }

      return _params.ToArray();
    }
  }
}
