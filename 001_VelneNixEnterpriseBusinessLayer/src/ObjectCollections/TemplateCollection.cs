/*
 * Wraps Template records in a PersistentEntityCollection and loads them all, the valid ones, by
 * container type, or as a hierarchy starting from an item or a supplier item.
 * ConvertIntoMethodParams validates the argument count for the chosen filter and turns each null
 * value into DBNull.Value before the pairs reach the base constructor. The constructor body then
 * stores the load-method name that matches the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
  public class TemplateCollection : PersistentEntityCollection<Template>
  {
    #region Constructors

    /// <summary>
    /// Both public constructors leave LoadMethod set, so a parameterless collection loads with
    /// "All".
    /// </summary>
    public TemplateCollection() : base()
    {
      LoadMethod = "All";      
    }

    /// <summary>
    /// Each filter sets a same-named load method. The default branch catches undefined cast values
    /// and maps them to "All".
    /// </summary>
    public TemplateCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
    {
      switch (filter)
      {
        case Filter.All:

          LoadMethod = "All";

          break;

        case Filter.AllValid:

          LoadMethod = "AllValid";

          break;

        case Filter.HierarchyFromSupplierItem:

          LoadMethod = "HierarchyFromSupplierItem";

          break;

        case Filter.ByContainerType:

          LoadMethod = "ByContainerType";

          break;

        case Filter.HierarchyFromItem:

          LoadMethod = "HierarchyFromItem";

          break;

        default:

          LoadMethod = "All";

          break;
      }
    }

    protected TemplateCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
    { }

    protected TemplateCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
    { }

    #endregion

    #region Private Methods

    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
    {
      // Unlike the other collections here, a null args array is checked before Count, so it yields
      // null instead of reaching Count.
      if ((args == null) || (args.Count() == 0))
        return null;

      List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

      switch (filter)
      {
        // All and AllValid take no keys. Any arguments passed with them produce an empty array.
        case Filter.All:
        {
          break;          
        }

        case Filter.AllValid:
        {
          break;
        }

        case Filter.HierarchyFromSupplierItem:
        {
          if (args.Count() != 1)
            throw new Exception("Wrong number of parameters!");

          // A null id is sent as DBNull.Value, so the pair still exists. For example, passing null
          // gives ("SupplierItemId", DBNull.Value) rather than a missing entry.
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIERITEM_ID, args[0] ?? DBNull.Value));

          break;
        }

        case Filter.HierarchyFromItem:
        {
          // Exactly two values are required: the item id, then the item-template flag. Either may
          // be null and is then sent as DBNull.Value.
          if (args.Count() != 2)
            throw new Exception("Wrong number of parameters!");

          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0] ?? DBNull.Value));
          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_ITEM_TEMPLATE, args[1] ?? DBNull.Value));

          break;
        }

        case Filter.ByContainerType:
        {
          if (args.Count() != 1)
            throw new Exception("Wrong number of parameters!");

          methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CONTAINER_TYPE, args[0] ?? DBNull.Value));

          break;
        }
      }

      return methodParams.ToArray();
    }

    #endregion

    #region Subtypes

    /// <summary>
    /// Only the three hierarchy and container-type members carry arguments. All and AllValid are
    /// handled purely by their load-method name.
    /// </summary>
    public enum Filter
    {
      All,
      AllValid,

      HierarchyFromSupplierItem,
      ByContainerType,
      HierarchyFromItem
    }

    #region Consts/Variables

    internal struct SearchArgs
    {
      public const string SUPPLIERITEM_ID = "SupplierItemId";
      public const string CONTAINER_TYPE = "ContainerType";
      public const string ITEM_ID = "ItemId";
      public const string IS_ITEM_TEMPLATE = "IsItemTemplate";
    }
    #endregion

    #endregion
  }
}
