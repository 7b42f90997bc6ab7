/*
 * Wraps StockQueueInstanceTransactionLog records in a PersistentEntityCollection with "All" as its
 * only load method. The filter constructor passes null or an empty array to the base through
 * ConvertIntoMethodParams. It then sets the method name for Filter.All.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class StockQueueInstanceTransactionLogCollection : PersistentEntityCollection<StockQueueInstanceTransactionLog>
  {
    #region Constructors

    public StockQueueInstanceTransactionLogCollection() : base()
    {
      LoadMethod = "All";
      
      return;
    }

    /// <summary>
    /// This switch has no default branch. A Filter value cast from an undefined number leaves
    /// LoadMethod as the base constructor left it.
    /// </summary>
    public StockQueueInstanceTransactionLogCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:

          LoadMethod = "All";

          break;
      }

      return;
    }

    protected StockQueueInstanceTransactionLogCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {
      
      return;
    }

    protected StockQueueInstanceTransactionLogCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {
      
      return;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Extra arguments are accepted but never mapped. Any non-empty argument list becomes an empty
    /// array, and no arguments becomes null.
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
