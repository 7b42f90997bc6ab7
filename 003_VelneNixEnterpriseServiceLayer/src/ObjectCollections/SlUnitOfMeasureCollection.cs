/*
 * Gives the service layer read access to units of measure, delegating each query to the
 * business-layer UnitOfMeasureCollection and converting results to SlUnitOfMeasure. The class is
 * static and holds no state of its own. All paging state lives in the descriptor, which
 * SetLoadParameters reads before each load and which the methods update afterwards with RowCount
 * and, except for Load, PageNumber. Unlike the approval collections it has no AddItems, so it only
 * moves data out of the business layer.
 */
using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
  public static class SlUnitOfMeasureCollection
  {
    /// <summary>
    /// Mapped by integer value onto UnitOfMeasureCollection.Filter: ByType is 10, so the business
    /// enum's member 10 is used, and adding or reordering members here shifts that mapping.
    /// </summary>
    public enum Filter
    {
      All,
      AllValid,
      BySupplierItem,
      BySymbol,
      ByName,
      BySearchParameters,
      ByOrderSearchParameters,
      AllByTypeAndIsBaseUnitOfMeasure,
      ByIdCollection,
      BySymbolCollection,
      ByType
    }

    /// <summary>
    /// Possible descriptor.OrderBy values; they reach the business collection unchanged through
    /// SetLoadParameters.
    /// </summary>
    public const string ORDER_BY_ID = "Id";
    public const string ORDER_BY_NAME = "Name";
    public const string ORDER_BY_SYMBOL = "Symbol";
    public const string ORDER_BY_TYPE = "Type";
    public const string ORDER_BY_IS_ACTIVE = "IsActive";
    public const string ORDER_BY_CREATED_BY = "CreatedBy";
    public const string ORDER_BY_MODIFY_ON = "ModifiedOn";
    public const string ORDER_BY_IS_BASE_UNIT_OF_MEASURE = "IsBaseUnitOfMeasure";
    public const string ORDER_BY_RATE_OF_CONVERSION = "RateOfConversion";

    public static IEnumerable<SlUnitOfMeasure> Load(SlObjectCollectionDescriptor descriptor)
    {
      UnitOfMeasureCollection uoms = new UnitOfMeasureCollection();

      SetLoadParameters(descriptor, uoms);

      bool retVal = uoms.Load();

      descriptor.RowCount = retVal ? uoms.RowCount : 0;

      return retVal ? FillList(uoms) : null;
    }

    /// <summary>
    /// Filter arguments in args go to the business collection untouched, while the descriptor still
    /// controls sort and page.
    /// </summary>
    public static IEnumerable<SlUnitOfMeasure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
      UnitOfMeasureCollection uoms = new UnitOfMeasureCollection((UnitOfMeasureCollection.Filter)filter, args);

      SetLoadParameters(descriptor, uoms);

      bool retVal = uoms.Load();

      descriptor.RowCount = retVal ? uoms.RowCount : 0;

      return retVal ? FillList(uoms) : null;
    }

    public static IEnumerable<SlUnitOfMeasure> NextPage(SlObjectCollectionDescriptor descriptor)
    {
      UnitOfMeasureCollection uoms = new UnitOfMeasureCollection();

      SetLoadParameters(descriptor, uoms);

      // Both paging methods store the collection's PageNumber whether or not the move succeeded,
      // and return null with RowCount 0 on failure.
      bool retVal = uoms.NextPage(true);

      descriptor.RowCount = retVal ? uoms.RowCount : 0;
      descriptor.PageNumber = uoms.PageNumber;

      return retVal ? FillList(uoms) : null;
    }

    public static IEnumerable<SlUnitOfMeasure> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
      UnitOfMeasureCollection uoms = new UnitOfMeasureCollection();

      SetLoadParameters(descriptor, uoms);

      bool retVal = uoms.PreviousPage(true);

      descriptor.RowCount = retVal ? uoms.RowCount : 0;
      descriptor.PageNumber = uoms.PageNumber;

      return retVal ? FillList(uoms) : null;
    }

    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
      UnitOfMeasureCollection uoms = new UnitOfMeasureCollection();

      SetLoadParameters(descriptor, uoms);

      bool retVal = uoms.Load();

      descriptor.RowCount = retVal ? uoms.RowCount : 0;
      descriptor.PageNumber = uoms.PageNumber;

      // Returns the loaded rows as a DataTable rather than service objects, or null if Load fails.
      return retVal ? uoms.ConvertToDataTable() : null;
    }

    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, UnitOfMeasureCollection uoms)
    {
      uoms.OrderBy = descriptor.OrderBy;
      uoms.OrderDirection = descriptor.OrderDirection;
      uoms.PageNumber = descriptor.PageNumber;
      uoms.RowsPerPage = descriptor.RowsPerPage;
    }

    internal static IEnumerable<SlUnitOfMeasure> FillList(UnitOfMeasureCollection uoms)
    {
      List<SlUnitOfMeasure> retVal = new List<SlUnitOfMeasure>();

      // Each UnitOfMeasure is cast to SlUnitOfMeasure while the new List is filled.
      foreach (UnitOfMeasure i in uoms)
        retVal.Add((SlUnitOfMeasure)i);

      return retVal;
    }
  }
}
