/*
 * Exposes the business-layer ShipmentItemDistributionDetailCollection to service callers through
 * stateless static calls. Every entry point creates a new collection, applies the descriptor's
 * ordering and paging in SetLoadParameters, then loads and reports the row count back on the
 * descriptor. Successful loads return a list of SlShipmentItemDistributionDetail or a DataTable,
 * and a failed load returns null. Paging depends on the caller reusing the same descriptor, since
 * only it records the current page.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
  public static class SlShipmentItemDistributionDetailCollection
  {
    /// <summary>
    /// This enum is cast by underlying value to ShipmentItemDistributionDetailCollection.Filter, so
    /// members must stay in the same order as that enum. For example, ByShipment is 3 here and must
    /// be 3 there too.
    /// </summary>
    public enum Filter
    {
      All,
      ByShipmentItemDistribution,
      ByStockItemInstanceInfo,
      ByShipment,
      ByStockRequisition,
      AllByStockRequisition
    }

    /// <summary>
    /// Unfiltered load. When it fails, RowCount is 0 and the result is null instead of an empty
    /// list. The descriptor's PageNumber is left untouched.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistributionDetail> Load(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentItemDistributionDetailCollection collection = new ShipmentItemDistributionDetailCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// The meaning and count of args belong to the business collection and are forwarded as given.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistributionDetail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
      ShipmentItemDistributionDetailCollection collection = new ShipmentItemDistributionDetailCollection((ShipmentItemDistributionDetailCollection.Filter)filter, args);

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// Because no filter is passed, paging always runs over the unfiltered set. Copying PageNumber
    /// back lets a repeated call with the same descriptor step forward again.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistributionDetail> NextPage(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentItemDistributionDetailCollection collection = new ShipmentItemDistributionDetailCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.NextPage(true);

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// Passing clear as true empties the collection first, so it ends up holding exactly the given
    /// items.
    /// </summary>
    public static void AddItems(ShipmentItemDistributionDetailCollection itemsCollection, IEnumerable<SlShipmentItemDistributionDetail> items, bool clear)
    {
      if (itemsCollection == null)
      {
        itemsCollection = new ShipmentItemDistributionDetailCollection();
      }

      if (clear)
      {
        itemsCollection.Clear();
      }

      foreach (SlShipmentItemDistributionDetail item in items)
      {
        itemsCollection.Add(item);
      }
    }

    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentItemDistributionDetailCollection collection = new ShipmentItemDistributionDetailCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return collection.ConvertToDataTable();
      else return null;
    }

    /// <summary>
    /// Returns a new List in enumeration order. Each assignment needs the business entity to be
    /// assignable to SlShipmentItemDistributionDetail.
    /// </summary>
    public static IEnumerable<SlShipmentItemDistributionDetail> FillList(ShipmentItemDistributionDetailCollection collection)
    {
      List<SlShipmentItemDistributionDetail> list = new List<SlShipmentItemDistributionDetail>();

      foreach (var item in collection)
      {
        SlShipmentItemDistributionDetail objSl = item;
        list.Add(objSl);
      }

      return list;
    }

    /// <summary>
    /// Copies sort field, direction, page number and page size onto the collection before it loads,
    /// with no validation.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShipmentItemDistributionDetailCollection collection)
    {
      collection.OrderBy = descriptor.OrderBy;
      collection.OrderDirection = descriptor.OrderDirection;
      collection.PageNumber = descriptor.PageNumber;
      collection.RowsPerPage = descriptor.RowsPerPage;
    }
  }
}
