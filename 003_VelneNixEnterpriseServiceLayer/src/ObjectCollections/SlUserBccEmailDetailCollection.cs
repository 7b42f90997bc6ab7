namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
#region Using Directives

using System.Collections.Generic;
using System.Data;

using BusinessLayerUserBccEmailDetailCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.UserBccEmailDetailCollection;

using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

/// <summary>
/// Service-layer facade for users' blind-copy email detail rows. It follows the same load, paging
/// and row-count rules as the user collection facade.
/// </summary>
public static class SlUserBccEmailDetailCollection
{
    #region Enums
    /// <summary>
    /// ByHeader takes its header value through the params array of the filtered Load.
    /// </summary>
    public enum Filter
    {
        All,

        ByHeader
    }
    #endregion

    #region Constants
    /// <summary>
    /// Sort keys are copied unchanged into OrderBy, so they must match column names returned by the
    /// query.
    /// </summary>
    public const string ORDER_BY_HEADER_ID           = "headerId";

    public const string ORDER_BY_EMAIL               = "email";
    #endregion

    #region Methods
    /// <summary>
    /// Loads a collection of objects from database.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The items array filled with user bcc email detail objects, or null on failure.</returns>
    public static IEnumerable<SlUserBccEmailDetail> Load(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailDetailCollection();

        SetLoadParameters(descriptor, items);

        var result = items.Load();
            
        // A failed load resets the row count to 0 and returns null rather than an empty list. The
        // page number is not written back.
        descriptor.RowCount = result ? items.RowCount : 0;

        return result ? FillList(items) : null;
    }

    public static IEnumerable<SlUserBccEmailDetail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
        // The args are forwarded unchecked. Their count and order must suit the chosen filter.
        var items = new BusinessLayerUserBccEmailDetailCollection((BusinessLayerUserBccEmailDetailCollection.Filter)filter, args);

        SetLoadParameters(descriptor, items);

        var result = items.Load();
            
        descriptor.RowCount = result ? items.RowCount : 0;

        return result ? FillList(items) : null;
    }

    /// <summary>
    /// Loads the next page of items. The descriptor's row count and page number are updated.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The user bcc email detail objects of the page, or null on failure.</returns>
    public static IEnumerable<SlUserBccEmailDetail> NextPage(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailDetailCollection();

        SetLoadParameters(descriptor, items);

        // Moves forward from the descriptor's page number, so SetLoadParameters must run before
        // this call.
        var result = items.NextPage(true);

        descriptor.RowCount = result ? items.RowCount : 0;
        // The page number is written back whether or not the page loaded.
        descriptor.PageNumber = items.PageNumber;

        return result ? FillList(items) : null;
    }

    /// <summary>
    /// Loads the previous page of items. The descriptor's row count and page number are updated.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The user bcc email detail objects of the page, or null on failure.</returns>
    public static IEnumerable<SlUserBccEmailDetail> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
        var items = new BusinessLayerUserBccEmailDetailCollection();
        SetLoadParameters(descriptor, items);
        // Moves back one page from the descriptor's page number. Row count and page number are
        // written back the same way as in NextPage.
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
        var items = new BusinessLayerUserBccEmailDetailCollection();
        SetLoadParameters(descriptor, items);

        var loaded = items.Load();
        
        descriptor.RowCount = loaded ? items.RowCount : 0;
        descriptor.PageNumber = items.PageNumber;
        
        // Null signals failure. A successful load with no rows gives a table rather than null.
        return loaded ? items.ConvertToDataTable() : null;
    }

    #region Helper Methods
    /// <summary>
    /// Clear removes existing entries first. Without it, items are appended and duplicates are
    /// kept.
    /// </summary>
    internal static void AddItems(BusinessLayerUserBccEmailDetailCollection itemCollection, IEnumerable<SlUserBccEmailDetail> items, bool clear)
    {
        if (itemCollection == null)
        {
            itemCollection = new BusinessLayerUserBccEmailDetailCollection();
        }

        if (clear)
        {
            itemCollection.Clear();
        }

        foreach (var item in items)
        {
            itemCollection.Add(item);
        }
    }

    /// <summary>
    /// Must run before any load or paging call, because those calls read these four values.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayerUserBccEmailDetailCollection permissions)
    {
        permissions.OrderBy = descriptor.OrderBy;
        permissions.OrderDirection = descriptor.OrderDirection;
        permissions.PageNumber = descriptor.PageNumber;
        permissions.RowsPerPage = descriptor.RowsPerPage;
    }

    /// <summary>
    /// Builds a separate list so the result does not depend on the business-layer collection after
    /// return.
    /// </summary>
    internal static IEnumerable<SlUserBccEmailDetail> FillList(BusinessLayerUserBccEmailDetailCollection permissions)
    {
        var array = new List<SlUserBccEmailDetail>();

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
