/*
 * Adapts the business-layer ShipmentItemDistributionCollection for service callers. Each public
 * entry point builds a fresh collection, copies sort and paging settings from an
 * SlObjectCollectionDescriptor through SetLoadParameters, runs a load, and writes the row count
 * back into the descriptor. Results come back as a list of SlShipmentItemDistribution objects or
 * as a DataTable, and null marks a failed load. No state is kept between calls, so the descriptor
 * alone carries the page position from one call to the next.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
  public static class SlShipmentItemDistributionCollection
  {
    /// <summary>
    /// The filtered Load casts these members by numeric value to
    /// ShipmentItemDistributionCollection.Filter, so their order must match that enum exactly.
    /// Inserting or reordering a member here would silently shift every later filter.
    /// </summary>
    public enum Filter
    {
      All,
      ByItem,
      ByStock,
      ByStockItem,
      ByStockItemAndLocationSection,
      ByStockRequisition,
      ByStockRequisitionItem,
      ByTransfer,             
      ByShipment,
      ByShipmentAndStockRequisitionItem,
      ByStockRequisitionAndShipmentStatus,      
    }

    /// <summary>
    /// A failed load sets RowCount to 0 and returns null rather than an empty list, so callers must
    /// check for null to tell failure from an empty result. PageNumber is not written back here.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistribution> Load(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentItemDistributionCollection collection = new ShipmentItemDistributionCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// The args are passed unchanged to the business collection, which decides how many values each
    /// filter takes.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistribution> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
      ShipmentItemDistributionCollection collection = new ShipmentItemDistributionCollection((ShipmentItemDistributionCollection.Filter)filter, args);

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// No filter reaches the constructor, so this always pages the unfiltered set. The collection's
    /// page number is copied back afterwards, so passing the same descriptor again moves one page
    /// further.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentItemDistributionCollection collection = new ShipmentItemDistributionCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.NextPage(true);

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// When clear is false, the items are appended after whatever the collection already holds.
    /// </summary>
    public static void AddItems(ShipmentItemDistributionCollection itemsCollection, IEnumerable<SlShipmentItemDistribution> items, bool clear)
    {
      if (itemsCollection == null)
      {
        itemsCollection = new ShipmentItemDistributionCollection();
      }

      if (clear)
      {
        itemsCollection.Clear();
      }

      foreach (SlShipmentItemDistribution item in items)
      {
        itemsCollection.Add(item);
      }
    }

    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentItemDistributionCollection collection = new ShipmentItemDistributionCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return collection.ConvertToDataTable();
      else return null;
    }

    /// <summary>
    /// Builds a new List in the collection's enumeration order. Each assignment relies on the
    /// business entity being assignable to SlShipmentItemDistribution.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistribution> FillList(ShipmentItemDistributionCollection collection)
    {
      List<SlShipmentItemDistribution> list = new List<SlShipmentItemDistribution>();

      foreach (var item in collection)
      {
        SlShipmentItemDistribution objSl = item;
        list.Add(objSl);
      }

      return list;
    }

    /// <summary>
    /// Called before every load so the new collection carries the descriptor's sort and page
    /// settings. OrderBy and OrderDirection pass through unchecked.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShipmentItemDistributionCollection collection)
    {
      collection.OrderBy = descriptor.OrderBy;
      collection.OrderDirection = descriptor.OrderDirection;
      collection.PageNumber = descriptor.PageNumber;
      collection.RowsPerPage = descriptor.RowsPerPage;
    }
  }
}
