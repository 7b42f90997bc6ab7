/*
 * Wraps StockQueueDistributionDetails records in a PersistentEntityCollection whose only load
 * method is "All". The parameterless constructor and the filter constructor both set that name.
 * The filter's arguments are reduced by ConvertIntoMethodParams to null or an empty array before
 * the base constructor sees them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class StockQueueDistributionDetailsCollection : PersistentEntityCollection<StockQueueDistributionDetails>
  {
    #region Constructors

    /// <summary>
    /// LoadMethod is assigned here too, so both public constructors end with the same "All" load
    /// method.
    /// </summary>
    public StockQueueDistributionDetailsCollection() : base()
    {
      LoadMethod = "All";

      return;
    }

    public StockQueueDistributionDetailsCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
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

    protected StockQueueDistributionDetailsCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {

      return;
    }

    protected StockQueueDistributionDetailsCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {

      return;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// The nested default branches add no pairs. For example, Filter.All with 5 yields an empty
    /// array, and Filter.All alone yields null.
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
