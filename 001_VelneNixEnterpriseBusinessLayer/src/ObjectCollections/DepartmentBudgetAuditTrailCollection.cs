/*
 * Builds the load method name and named parameters for loading DepartmentBudgetAuditTrail entities
 * through PersistentEntityCollection. The caller picks a Filter and passes positional arguments.
 * ConvertIntoMethodParams runs first, as the base constructor's argument, and turns those
 * arguments into key/value pairs. The constructor body then sets LoadMethod to the filter's name.
 * Both filters expect the same six arguments, or none at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class DepartmentBudgetAuditTrailCollection : PersistentEntityCollection<DepartmentBudgetAuditTrail>
  {
    public enum Filter { All, BySearchParameters }

    /// <summary>
    /// Key names sent with the load call. The order they are declared in is not the order
    /// ConvertIntoMethodParams reads arguments in.
    /// </summary>
    internal struct SearchArgs
    {
      public const string FINANCIAL_PERIOD_START_DATE = "FinancialPeriodStartDate";

      public const string BUDGET_TYPE = "BudgetType";

      public const string TOTAL_BUDGET_FROM = "TotalBudgetFrom";

      public const string TOTAL_BUDGET_TO = "TotalBudgetTo";

      public const string SEARCH_STRING = "SearchString";

      public const string DEPARTMENT_ID = "DepartmentId";
    }

    public DepartmentBudgetAuditTrailCollection() : base() { }

    /// <summary>
    /// A wrong argument count throws inside ConvertIntoMethodParams before the base constructor
    /// runs, so no collection is created. A Filter value outside the enum falls back to "All".
    /// </summary>
    public DepartmentBudgetAuditTrailCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
          this.LoadMethod = "All";
          break;
        case Filter.BySearchParameters:
          this.LoadMethod = "BySearchParameters";
          break;
        default:
          this.LoadMethod = "All";
          break;
      }
    }

    protected DepartmentBudgetAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected DepartmentBudgetAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // With no arguments the base receives null rather than an empty array. For example, new
      // DepartmentBudgetAuditTrailCollection(Filter.All) gets LoadMethod "All" and null
      // parameters.
      if (args.Count() == 0) return null;

      var _params = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        case Filter.All:
        case Filter.BySearchParameters:
          // Both filters share one layout: department id, financial period start date, budget
          // type, total budget from, total budget to, then search string. Any count other than six
          // throws.
          if (args.Count() != 6) throw new Exception("Wrong number of parameters!");

          _params.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.FINANCIAL_PERIOD_START_DATE, args[1]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_TYPE, args[2]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.TOTAL_BUDGET_FROM, args[3]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.TOTAL_BUDGET_TO, args[4]));
          _params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[5]));

          break;
      }

      return _params.ToArray();
    }
  }
}
