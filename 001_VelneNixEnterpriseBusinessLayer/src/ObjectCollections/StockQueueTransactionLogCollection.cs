/*
 * Wraps StockQueueTransactionLog records in a PersistentEntityCollection and offers six search
 * load methods plus "All". All six search filters share one nine-argument positional layout.
 * ConvertIntoMethodParams turns that layout into named pairs for the base constructor before the
 * constructor body stores the matching load-method name. A caller must therefore pass the values
 * in a fixed order, and the order is the same whichever search filter is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class StockQueueTransactionLogCollection : PersistentEntityCollection<StockQueueTransactionLog>
  {
    #region Constructors

    /// <summary>
    /// The name is assigned through base here and through this in the filter constructor. Both
    /// write the same inherited LoadMethod member.
    /// </summary>
    public StockQueueTransactionLogCollection() : base()
    {
      base.LoadMethod = "All";
    }

    /// <summary>
    /// Each filter sets a load-method name identical to its member name. There is no default
    /// branch, so an undefined cast value leaves LoadMethod unchanged from the base.
    /// </summary>
    public StockQueueTransactionLogCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.ActualForStorageLocationBySearchParameters:

          this.LoadMethod = "ActualForStorageLocationBySearchParameters";

          break;

        case Filter.ActualForUsageLocationBySearchParameters:

          this.LoadMethod = "ActualForUsageLocationBySearchParameters";

          break;

        case Filter.RequestedByStorageLocationBySearchParameters:

          this.LoadMethod = "RequestedByStorageLocationBySearchParameters";

          break;

        case Filter.RequestedByUsageLocationBySearchParameters:

          this.LoadMethod = "RequestedByUsageLocationBySearchParameters";

          break;

        case Filter.RequestedFromForStorageLocationBySearchParameters:

          this.LoadMethod = "RequestedFromForStorageLocationBySearchParameters";

          break;

        case Filter.BookedForStorageLocationBySearchParameters:

          this.LoadMethod = "BookedForStorageLocationBySearchParameters";

          break;

        case Filter.All:

          this.LoadMethod = "All";

          break;
      }
    }

    protected StockQueueTransactionLogCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    {
    }

    protected StockQueueTransactionLogCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    {
    }
    #endregion

    #region Private Methods

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // This check precedes the nine-argument check. A search filter called with no arguments
      // therefore passes null to the base instead of throwing.
      if (args.Count() == 0)
        return null;

      List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        case Filter.ActualForStorageLocationBySearchParameters:
        case Filter.ActualForUsageLocationBySearchParameters:
        case Filter.RequestedByStorageLocationBySearchParameters:
        case Filter.RequestedByUsageLocationBySearchParameters:
        case Filter.RequestedFromForStorageLocationBySearchParameters:
        case Filter.BookedForStorageLocationBySearchParameters:
        {
          // All six search filters share one nine-slot layout. For example, eight values throw,
          // and nine values produce nine pairs in the order below.
          if (args.Count() != 9)
          {
            throw new Exception("Wrong number of parameters!");
          }

          // Slots 0 to 8 map, in order, to: grouped action, created-on start, created-on end, user
          // name, document name, item id, location id, item account id and user id. Swapping two
          // values silently sends each under the other's key.
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_ACTION_GROUPED, args[0]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_ON_FROM, args[1]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_ON_TO, args[2]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[3]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[4]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[5]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[6]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[7]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[8]));

          break;
        }

        // All ignores its arguments. When some are passed, the base receives an empty array rather
        // than null.
        case Filter.All:
        default:
        {
          break;
        }
      }

      return methodParams.ToArray();
    }

    #endregion

    #region Subtypes

    #region Filter

    /// <summary>
    /// The six search members all share the same argument layout. A new member must be added to
    /// both switches to get a load-method name and converted arguments.
    /// </summary>
    public enum Filter
    {
      All,
      
      ActualForStorageLocationBySearchParameters,
      ActualForUsageLocationBySearchParameters,
      RequestedByStorageLocationBySearchParameters,
      RequestedByUsageLocationBySearchParameters,
      RequestedFromForStorageLocationBySearchParameters,

      BookedForStorageLocationBySearchParameters
    }

    #endregion

    #region Consts/Variables

    /// <summary>
    /// These nine key strings appear once each in the search layout. Their order in the pair array
    /// follows the args slots, not their order here.
    /// </summary>
    internal struct SearchArgs
    {
      public const string STOCK_QUEUE_ACTION_GROUPED = "StockQueueActionGrouped";
      public const string CREATED_ON_FROM = "CreatedOnFrom";
      public const string CREATED_ON_TO = "CreatedOnTo";
      public const string USER_NAME = "UserName";
      public const string DOCUMENT_NAME = "DocumentName";
      public const string ITEM_ID = "ItemId";
      public const string LOCATION_ID = "LocationId";
      public const string ITEM_ACCOUNT_ID = "ItemAccountId";
      public const string USER_ID = "UserId";
    }
    #endregion

    #endregion
  }
}
