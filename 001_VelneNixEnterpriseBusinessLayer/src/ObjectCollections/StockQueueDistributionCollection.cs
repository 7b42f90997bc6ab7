/*
 * Wraps StockQueueDistribution records in a PersistentEntityCollection that has a single load
 * method, "All". Each public constructor sets that name. ConvertIntoMethodParams never adds a
 * pair, so the base receives either null or an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class StockQueueDistributionCollection : PersistentEntityCollection<StockQueueDistribution>
  {
    #region Constructors

    /// <summary>
    /// Unlike the keyed collections, the parameterless constructor sets LoadMethod explicitly here.
    /// </summary>
    public StockQueueDistributionCollection() : base()
    {
      LoadMethod = "All";

      return;
    }

    public StockQueueDistributionCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:
        default:

          LoadMethod = "All";

          break;
      }

      return;
    }

    protected StockQueueDistributionCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {

      return;
    }

    protected StockQueueDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {

      return;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Both switches hold only a default branch. The result is null when no arguments are given and
    /// an empty array otherwise, whatever values are passed.
    /// </summary>
    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      switch (filter)
      {
        default:
        {
          if (args.Count() == 0)
            return null;

          List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

          switch (filter)
          {
            default:
            {
              break;
            }
          }

          return methodParams.ToArray();
        }
      }
    }

    #endregion

    #region Subtypes

    #region Filter

    public enum Filter
    {
      All
    }

    #endregion
    #endregion
  }
}
