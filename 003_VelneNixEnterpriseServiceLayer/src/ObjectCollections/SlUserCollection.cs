/*
 * Wraps the business-layer user collection for service callers, carrying sorting and paging back
 * and forth through an SlObjectCollectionDescriptor. Each public method builds a fresh business
 * collection, copies the descriptor's order and page settings into it with SetLoadParameters, runs
 * one load or page step, writes the outcome back to the descriptor and converts the rows with
 * FillList or ConvertToDataTable. No state survives between calls, so the descriptor is the only
 * place paging position is kept. A failed load yields null and a RowCount of 0.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
#region Using Directives

using System.Collections.Generic;
using System.Data;

using BusinessLayerUserCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.UserCollection;

using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

public static class SlUserCollection
{
    #region Enums
    /// <summary>
    /// The filter is cast to the business-layer Filter by its numeric value, not by name, so
    /// members must stay in the same order as that enum; for example ByGroup is 10 here and selects
    /// whatever member has value 10 there.
    /// </summary>
    public enum Filter
    {
        All,

        AllValid,

        AllValidProxyUser,

        InvoiceApprovers,

        PurchaseOrderApprovers,

        PurchaseOrderSpecificApprovers,

        PurchaseOrderAllApprovers,

        PurchaseOrderAllSpecificApprovers,

        ByOrderSearchParameters,

        BySearchParameters,

        ByGroup,

        ByIdCollection,

        ByDepartmentSearchParameters,

        StockRequisitionApprovers,

        StockRequisitionSpecificApprovers,

        StockRequisitionAllApprovers,

        StockRequisitionAllSpecificApprovers,

        AssetAssignmentApprovers,

        AssetAssignmentSpecificApprovers,

        AssetAssignmentAllApprovers,

        AssetAssignmentAllSpecificApprovers,

        FleetAssignmentApprovers,

        FleetAssignmentSpecificApprovers,

        FleetAssignmentAllApprovers,

        FleetAssignmentAllSpecificApprovers,

        ByAutocompleteTerm,

        Supervisors,

        SupplierApprovers,

        SupplierAllApprovers,

        ByValidSearchParameters,

        ByAssignmentSearchParameters,

        FleetImportApprovers,

        AssetImportApprovers,

        ByEmailAutocompleteTerm,

        PersonalStockRequisitionRequestedByUsers,

        PersonalReturnRequestedByUsers,

        AllValidPotentialAccountOwners,

        AssetLookupUsers,

        WorksOrderApprovers,

        WorksOrderAllApprovers,

        AllNonSystemUsers,

        ByApplicationId
    }
    #endregion

    #region Constants
    public const string ORDER_BY_ID                 = "id";

    /// <summary>
    /// This expression and the two approver constants below hold the same string, so ordering by
    /// any of the three gives the same order.
    /// </summary>
    public const string ORDER_BY_FULLNAME           = "UM.user_firstname+UM.user_lastname";

    public const string ORDER_BY_APPROVER_FULLNAME  = "UM.user_firstname+UM.user_lastname";

    /// <summary>
    /// Uses the U prefix instead of UM, so it only suits a query that names the user table that
    /// way.
    /// </summary>
    public const string ORDER_BY_SUPPLIER_APPROVER_FULLNAME = "U.user_firstname+U.user_lastname";

    public const string ORDER_BY_APPROVER           = "UM.user_firstname+UM.user_lastname";

    public const string ORDER_BY_FIRSTNAME          = "user_firstname";

    public const string ORDER_BY_LASTNAME           = "user_lastname";

    public const string ORDER_BY_GROUP              = "name";

    public const string ORDER_BY_DEPARTMENT         = "department_name";

    public const string ORDER_BY_SUPERVISOR         = "SupervisorFullName";

    public const string ORDER_BY_OFFPHONE           = "user_off_phone";

    public const string ORDER_BY_EMAIL              = "UM.user_emailid";

    public const string ORDER_BY_STATUS             = "UM.isactive";

    public const string ORDER_BY_CREATEDBY          = "createdby";

    public const string ORDER_BY_CREATEDON          = "createdon";

    public const string ORDER_BY_MODIFIEDBY         = "modifiedby";

    public const string ORDER_BY_MODIFIEDON         = "modifiedon";

    public const string ORDER_BY_TRANSACTION_LIMIT  = "TransactionLimit";

    public const string ORDER_BY_PERIODIC_LIMIT     = "PeriodicLimit";
    #endregion

    #region Methods
    /// <summary>
    /// Loads a collection of objects from database.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The users array filled with user objects, or null on failure.</returns>
    public static IEnumerable<SlUser> Load(SlObjectCollectionDescriptor descriptor)
    {
        // A new collection per call means nothing from an earlier call leaks in; only the
        // descriptor carries state.
        var users = new BusinessLayerUserCollection();

        SetLoadParameters(descriptor, users);

        var result = users.Load();
            
        // RowCount is reset to 0 on failure so a caller never sees the count from a previous
        // successful call. This overload leaves descriptor.PageNumber as it was.
        descriptor.RowCount = result ? users.RowCount : 0;

        return result ? FillList(users) : null;
    }
        
    public static IEnumerable<SlUser> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
        // Any args are handed through unchanged; what they must contain depends on the chosen
        // filter.
        var users = new BusinessLayerUserCollection((BusinessLayerUserCollection.Filter)filter, args);
            
        SetLoadParameters(descriptor, users);

        var result = users.Load();

        descriptor.RowCount = result ? users.RowCount : 0;
            
        return result ? FillList(users) : null;
    }
        
    /// <summary>
    /// Loads the next page of users. The descriptor's row count and page number are updated.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The users of the page, or null on failure.</returns>
    public static IEnumerable<SlUser> NextPage(SlObjectCollectionDescriptor descriptor)
    {
        var users = new BusinessLayerUserCollection();

        SetLoadParameters(descriptor, users);

        // Starts from descriptor.PageNumber as set by SetLoadParameters, so the descriptor must
        // hold the current page before this call.
        var result = users.NextPage(true);
            
        descriptor.RowCount = result ? users.RowCount : 0;
        // PageNumber is copied back even when the step fails, so the descriptor always reflects
        // the collection's page after the attempt.
        descriptor.PageNumber = users.PageNumber;

        return result ? FillList(users) : null;
    }

    /// <summary>
    /// Loads the previous page of users. The descriptor's row count and page number are updated.
    /// </summary>
    /// <param name="descriptor">Complex parameter descriptor to read sorting and paging information.</param>
    /// <returns>The users of the page, or null on failure.</returns>
    public static IEnumerable<SlUser> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
        var users = new BusinessLayerUserCollection();
        SetLoadParameters(descriptor, users);
        // Mirrors NextPage: the page moves from descriptor.PageNumber and the new number is
        // written back whether or not the load succeeds.
        var result = users.PreviousPage(true);

        descriptor.RowCount = result ? users.RowCount : 0;
        descriptor.PageNumber = users.PageNumber;

        return result ? FillList(users) : null;
    }

    /// <summary>
    /// Works the same as the Load function but returns a DataTable with the results.
    /// </summary>
    /// <param name="descriptor">Data member of the ComplexParameter descriptor to pass sorting and paging information.</param>
    /// <returns>DataTable of results.</returns>
    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
        var users = new BusinessLayerUserCollection();
        SetLoadParameters(descriptor, users);

        var loaded = users.Load();
        
        descriptor.RowCount = loaded ? users.RowCount : 0;
        descriptor.PageNumber = users.PageNumber;
        
        // Unlike Load, this also copies PageNumber back, and on failure it returns null rather
        // than an empty table.
        return loaded ? users.ConvertToDataTable() : null;
    }

    #region Helper Methods
    /// <summary>
    /// Copies all four sort and paging values; any left unset on the descriptor reach the
    /// collection as whatever the descriptor holds.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayerUserCollection users)
    {
        users.OrderBy = descriptor.OrderBy;
        users.OrderDirection = descriptor.OrderDirection;
        users.PageNumber = descriptor.PageNumber;
        users.RowsPerPage = descriptor.RowsPerPage;
    }

    internal static IEnumerable<SlUser> FillList(BusinessLayerUserCollection users)
    {
        // The rows go into a new list, so the returned sequence is a separate list from the
        // business collection and adding to or removing from it leaves that collection unchanged.
        var array = new List<SlUser>();

        foreach (var user in users)
        {
            array.Add(user);
        }

        return array;
    }

    /// <summary>
    /// Copies service users into a business collection, optionally emptying it first.
    /// </summary>
    internal static void AddUsers(BusinessLayerUserCollection userCollection, IEnumerable<SlUser> users, bool clear)
    {
        if (userCollection == null)
        {
            userCollection = new BusinessLayerUserCollection();
        }

        // With clear false the new users are appended after the existing entries, so duplicates
        // are kept.
        if (clear)
        {
            userCollection.Clear();
        }

        // Enumerating a null users sequence throws, so callers must pass a sequence, even an empty
        // one.
        foreach (var user in users)
        {
            userCollection.Add(user);
        }
    }

    #endregion
    #endregion
}
}
