/*
 * Prepares a load of FleetImportApprovalRule entities: all rules, only valid ones, or those
 * matching five search values. ConvertIntoMethodParams maps the positional arguments to named
 * pairs as the base constructor's argument. The constructor body then stores the filter's name in
 * LoadMethod through base.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class FleetImportApprovalRuleCollection : PersistentEntityCollection<FleetImportApprovalRule>
  {
    public enum Filter { All, AllValid, BySearchParameters }

    internal struct SearchArgs
    {
      public const string THRESHOLD = "Threshold";
      public const string NUMBER_OF_APPROVERS = "NumberOfApproversRequired";
      public const string NUMBER_OF_SUPPLIER_APPROVERS = "NumberOfSupplierApproversRequired";
      public const string STATUS = "Status";
      public const string INCLUDE_ARCHIVED = "IncludeArchived";
    }

    public FleetImportApprovalRuleCollection() : base() { }

    /// <summary>
    /// A count error throws before the base constructor runs. An unlisted Filter value loads with
    /// "All".
    /// </summary>
    public FleetImportApprovalRuleCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
          base.LoadMethod = "All";
          break;
        case Filter.AllValid:
          base.LoadMethod = "AllValid";
          break;
        case Filter.BySearchParameters:
          base.LoadMethod = "BySearchParameters";
          break;
        default:
          base.LoadMethod = "All";
          break;
      }
    }

    protected FleetImportApprovalRuleCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected FleetImportApprovalRuleCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // Without arguments the base gets null instead of an empty array.
      if (args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // All and AllValid take no values. Any arguments passed are dropped and an empty array is
        // returned.
        case Filter.All:
          break;
        case Filter.AllValid:
          break;
        case Filter.BySearchParameters:
          // Exactly five arguments, in this order: threshold, number of approvers required, number
          // of supplier approvers required, status, include-archived flag.
          if (args.Count() != 5) throw new Exception("Wrong number of parameters!");

          _params.Add(new KeyValuePair<string, object>(SearchArgs.THRESHOLD, args[0]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_APPROVERS, args[1]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_SUPPLIER_APPROVERS, args[2]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[3]));

          _params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[4]));

          break;
      }

      return _params.ToArray();
    }
  }
}
