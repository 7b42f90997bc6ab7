namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
#region Using Directives

using System.Collections.Generic;
using System.Data;

using BusinessLayerUserBccEmailHeaderCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.UserBccEmailHeaderCollection;

using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

/// <summary>
/// Service-layer facade for users' blind-copy email header rows. Loads, pages and counts exactly
/// like the detail facade.
/// </summary>
public static class SlUserBccEmailHeaderCollection
{
    #region Enums
    /// <summary>
    /// AllValid is passed through to the business-layer collection, which decides what counts as
    /// valid.
    /// </summary>
    public enum Filter
    {
        All,

        AllValid
    }
    #endregion

    #region Constants
    /// <summary>
    /// Sort keys are passed as-is to OrderBy, so renaming one means the query's column name must
    /// change too.
    /// </summary>
    public const string ORDER_BY_USER_ID            = "userId";

    public const string ORDER_BY_DATE_MODIFIED      = "modifiedon";
    #endregion

    #region Methods
    /// <summary>
    /// Loads a collection of objects from database.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The items array filled with user bcc email header objects, or null on failure.</returns>
    public static IEnumerable<SlUserBccEmailHeader> Load(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailHeaderCollection();

        SetLoadParameters(descriptor, items);

        var result = items.Load();
            
        // The row count falls back to 0 on failure. The page number is left as the caller set it.
        descriptor.RowCount = result ? items.RowCount : 0;

        // Callers must test for null, which is the only failure signal returned.
        return result ? FillList(items) : null;
    }
        
    public static IEnumerable<SlUserBccEmailHeader> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
        // The filter and its arguments go to the collection constructor before the paging values
        // are applied.
        var items = new BusinessLayerUserBccEmailHeaderCollection((BusinessLayerUserBccEmailHeaderCollection.Filter)filter, args);
            
        SetLoadParameters(descriptor, items);

        var result = items.Load();

        descriptor.RowCount = result ? items.RowCount : 0;
            
        return result ? FillList(items) : null;
    }
        
    /// <summary>
    /// Loads the next page of items. The descriptor's row count and page number are updated.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The user bcc email header objects of the page, or null on failure.</returns>
    public static IEnumerable<SlUserBccEmailHeader> NextPage(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailHeaderCollection();

        SetLoadParameters(descriptor, items);

        // Paging reads the page number copied from the descriptor, so the order of these two steps
        // matters.
        var result = items.NextPage(true);
            
        descriptor.RowCount = result ? items.RowCount : 0;
        // The page number is copied back even on failure so the descriptor matches the collection.
        descriptor.PageNumber = items.PageNumber;

        return result ? FillList(items) : null;
    }

    /// <summary>
    /// Loads the previous page of items. The descriptor's row count and page number are updated.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The user bcc email header objects of the page, or null on failure.</returns>
    public static IEnumerable<SlUserBccEmailHeader> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailHeaderCollection();
        SetLoadParameters(descriptor, items);
        // Mirrors NextPage, moving one page back from the descriptor's page number.
        var result = items.PreviousPage(true);

        descriptor.RowCount = result ? items.RowCount : 0;
        descriptor.PageNumber = items.PageNumber;

        return result ? FillList(items) : null;
    }

    /// <summary>
    /// Works the same as the Load function but returns a DataTable with the results.
    /// </summary>
    /// <param name="descriptor">Data member of the ComplexParameter descriptor to pass sorting and paging information.</param>
    /// <returns>DataTable of results.</returns>
    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailHeaderCollection();
        SetLoadParameters(descriptor, items);

        var loaded = items.Load();
        
        descriptor.RowCount = loaded ? items.RowCount : 0;
        descriptor.PageNumber = items.PageNumber;
        
        // Returns null on failure. Otherwise the loaded rows come back as a table.
        return loaded ? items.ConvertToDataTable() : null;
    }

    #region Helper Methods
    /// <summary>
    /// Sets sorting and paging before any query runs. Changing this order would make loads ignore
    /// the descriptor.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayerUserBccEmailHeaderCollection permissions)
    {
        permissions.OrderBy = descriptor.OrderBy;
        permissions.OrderDirection = descriptor.OrderDirection;
        permissions.PageNumber = descriptor.PageNumber;
        permissions.RowsPerPage = descriptor.RowsPerPage;
    }

    /// <summary>
    /// Copies the loaded items into a new list, so empty results give an empty list, not null.
    /// </summary>
    internal static IEnumerable<SlUserBccEmailHeader> FillList(BusinessLayerUserBccEmailHeaderCollection permissions)
    {
        var array = new List<SlUserBccEmailHeader>();

        foreach (var item in permissions)
        {
            array.Add(item);
        }

        return array;
    }

    #endregion
    #endregion
}
}
