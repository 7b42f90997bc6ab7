/*
 * Wraps SupplierItemPriceAuditTrail records in a PersistentEntityCollection and loads them by a
 * nine-field search, by item, code and supplier, or all at once. ConvertIntoMethodParams checks
 * the argument count for the chosen filter and maps each positional value to a named key. Those
 * pairs go to the base constructor, and the constructor body then records the matching load-method
 * name. The two keyed filters expect different positions for the same keys, so callers must follow
 * the order of the filter they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class SupplierItemPriceAuditTrailCollection : PersistentEntityCollection<SupplierItemPriceAuditTrail>
  {
    #region Constructors

    public SupplierItemPriceAuditTrailCollection() : base() { }

    /// <summary>
    /// All has no case of its own and reaches "All" through the default branch, as does any
    /// undefined cast value.
    /// </summary>
    public SupplierItemPriceAuditTrailCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.BySearchParameters:

          LoadMethod = "BySearchParameters";

          break;

        case Filter.ByItemCodeAndSupplier:

          LoadMethod = "ByItemCodeAndSupplier";

          break;

        default:

          LoadMethod = "All";

          break;
      }
    }

    protected SupplierItemPriceAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

    protected SupplierItemPriceAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

    #endregion

    #region Private Methods
    
    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // The zero-argument check runs first. BySearchParameters with no arguments returns null
      // without reaching its nine-argument check.
      if (args.Count() == 0)
        return null;

      List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

      // No branch handles All, so All called with arguments falls through the switch and returns
      // an empty array.
      switch (filter)
      {
        case Filter.BySearchParameters:
        {
          // For example, eight values throw "Wrong number of parameters for query." Nine values
          // give nine pairs, from code through the include-archived flag.
          if (args.Count() != 9)
            throw new Exception("Wrong number of parameters for query.");

          // The order is fixed: code, name, description, the price range from and to, supplier id,
          // item id, status and include-archived. Each slot's value goes under the key listed for
          // it.
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[2]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRICE_FROM, args[3]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRICE_TO, args[4]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[5]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[6]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[7]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[8]));

          break;
        }

        case Filter.ByItemCodeAndSupplier:
        {
          // This filter takes exactly three values. For example, item 12, code "A1" and supplier 3
          // give the pairs ItemId = 12, Code = "A1" and SupplierId = 3.
          if (args.Count() != 3)
            throw new Exception("Wrong number of parameters for query.");

          // Item id comes first here but seventh in BySearchParameters. Positions are not
          // interchangeable between the two filters.
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[1]));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[2]));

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
      BySearchParameters,
      ByItemCodeAndSupplier
    }

    /// <summary>
    /// BySearchParameters draws nine keys from this list and ByItemCodeAndSupplier three. ItemId,
    /// Code and SupplierId are shared by both.
    /// </summary>
    internal struct SearchArgs
    {
      public const string ITEM_ID = "ItemId";
      public const string SUPPLIER_ID = "SupplierId";
      public const string USER_ID = "UserId";
      public const string LOCATION_ID = "LocationId";
      public const string SELECTED_LOCATION_ID = "SelectedLocationId";
      public const string SELECTED_USER_ID = "SelectedUserId";
      public const string STOCK_REQUISITION_TYPE = "StockRequisitionType";
      public const string SEARCH_STRING = "SearchString";
      public const string ONLY_VALID = "OnlyValid";
      public const string NAME = "Name";
      public const string CODE = "Code";
      public const string DESCRIPTION = "Description";
      public const string STATUS = "Status";
      public const string PRICE_FROM = "PriceFrom";
      public const string PRICE_TO = "PriceTo";
      public const string INCLUDE_ARCHIVED = "IncludeArchived";
      public const string ID_COLLECTION = "IdCollection";
      public const string USE_EXTENDED_APPROVAL = "UseExtendedApproval";
      public const string DEPARTMENT_ID = "DepartmentId";
      public const string ASSIGNEDFOR_ID = "AssignedForId";
      public const string LOCATION_TYPE = "LocationType";
      public const string MAKER_ID = "MakerId";
      public const string SUPPLIERITEM_ID = "SupplierItemId";
      public const string CATEGORY_ID = "CategoryId";
      public const string ITEM_CONTROL_TAG = "ItemControlTag";
      public const string ITEM_ID_LIST = "ItemIdList";
      public const string COMPANY_ID = "CompanyId";
    }
    #endregion

  }
}
