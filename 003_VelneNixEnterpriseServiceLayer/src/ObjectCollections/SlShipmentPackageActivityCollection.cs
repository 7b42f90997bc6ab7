/*
 * Serves ShipmentPackageActivityCollection to service callers through static, stateless wrappers.
 * Each call creates a collection, copies ordering and paging from the SlObjectCollectionDescriptor
 * via SetLoadParameters, runs Load, NextPage or PreviousPage, and stores the row count (and for
 * paging, the page number) back on the descriptor. Output is a list of SlShipmentPackageActivity
 * or a DataTable, with null on failure. Moving forward and back through pages depends on reusing
 * the same descriptor between calls.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
  public static class SlShipmentPackageActivityCollection
  {
    /// <summary>
    /// The filtered Load casts this enum by numeric value, so All must keep the same value as its
    /// counterpart in ShipmentPackageActivityCollection.Filter.
    /// </summary>
    public enum Filter
    {
      All
    }

    /// <summary>
    /// A sort key a caller can place in descriptor.OrderBy; SetLoadParameters passes OrderBy to the
    /// collection unchanged.
    /// </summary>
    public const string ORDER_BY_ID = "id";

    /// <summary>
    /// When the load fails, RowCount is 0 and null is returned, not an empty list. PageNumber is
    /// not updated.
    /// </summary>
    public static IEnumerable<SlShipmentPackageActivity> Load(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentPackageActivityCollection collection = new ShipmentPackageActivityCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// The args go to the business collection as given. Since the only filter is All, this behaves
    /// like the unfiltered Load apart from whatever the collection does with args.
    /// </summary>
    public static IEnumerable<SlShipmentPackageActivity> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
      ShipmentPackageActivityCollection collection = new ShipmentPackageActivityCollection((ShipmentPackageActivityCollection.Filter)filter, args);

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// The page number reached is written back, so calling again with the same descriptor advances
    /// one more page.
    /// </summary>
    public static IEnumerable<SlShipmentPackageActivity> NextPage(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentPackageActivityCollection collection = new ShipmentPackageActivityCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.NextPage(true);

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return FillList(collection);
      else return null;
    }

    /// <summary>
    /// Mirrors NextPage in the other direction. Because the collection's resulting page number is
    /// stored on the descriptor, alternating NextPage and PreviousPage calls stay in step.
    /// </summary>
    public static IEnumerable<SlShipmentPackageActivity> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentPackageActivityCollection collection = new ShipmentPackageActivityCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.PreviousPage(true);

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return FillList(collection);
      else return null;
    }


    /// <summary>
    /// Same load as Load but returns ConvertToDataTable's result, and also writes PageNumber back.
    /// </summary>
    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
      ShipmentPackageActivityCollection collection = new ShipmentPackageActivityCollection();

      SetLoadParameters(descriptor, collection);

      bool result = collection.Load();

      descriptor.RowCount = result ? collection.RowCount : 0;
      descriptor.PageNumber = collection.PageNumber;

      if (result) return collection.ConvertToDataTable();
      else return null;
    }

    /// <summary>
    /// With clear false, new items follow those already present.
    /// </summary>
    public static void AddItems(ShipmentPackageActivityCollection itemsCollection, IEnumerable<SlShipmentPackageActivity> items, bool clear)
    {
      if (itemsCollection == null)
      {
        itemsCollection = new ShipmentPackageActivityCollection();
      }

      if (clear)
      {
        itemsCollection.Clear();
      }

      foreach (SlShipmentPackageActivity item in items)
      {
        itemsCollection.Add(item);
      }
    }

    /// <summary>
    /// Copies the items into a new List in enumeration order. Each assignment relies on the
    /// business entity being assignable to SlShipmentPackageActivity.
    /// </summary>
    public static IEnumerable<SlShipmentPackageActivity> FillList(ShipmentPackageActivityCollection collection)
    {
      List<SlShipmentPackageActivity> list = new List<SlShipmentPackageActivity>();

      foreach (var item in collection)
      {
        SlShipmentPackageActivity objSl = item;
        list.Add(objSl);
      }

      return list;
    }

    /// <summary>
    /// Runs before every load or page move so the fresh collection uses the descriptor's sort and
    /// page size.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShipmentPackageActivityCollection collection)
    {
      collection.OrderBy = descriptor.OrderBy;
      collection.OrderDirection = descriptor.OrderDirection;
      collection.PageNumber = descriptor.PageNumber;
      collection.RowsPerPage = descriptor.RowsPerPage;
    }
  }
}
