/*
 * Gives the load method names that collections use to pick their stored procedure. Only the string
 * value counts at run time, so a constant's name can change freely, but changing its value changes
 * which procedure is called.
 */
namespace VelneNix.Shared.BusinessLayer.Constants
{
    /// <summary>
    /// Constant values shared by the collections.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Load method names: a collection loads through the stored procedure
        /// "{table}_{LoadMethod}", so each value must match its procedure's name.
        /// </summary>
        public static class LoadMethod
        {
            /// <summary>
            /// For a table named Item, this value makes the collection call "Item_All".
            /// </summary>
            public const string ALL = "All";
            public const string ALL_ACTIVE = "AllActive";
            public const string ALL_VALID = "AllValid";
            public const string ALL_VALID_BY_SEARCH_PARAMETERS = "AllValidBySearchParameters";
            public const string ALL_VALID_BY_USER_PERMISSION = "AllValidByUserPermission";
            public const string ALLOWED_PARENT_CATEGORIES = "AllowedParentCategories";
            public const string BY_AUTOCOMPLETE_TERM = "ByAutocompleteTerm";
            public const string BY_CODE_AUTOCOMPLETE_TERM = "ByCodeAutocompleteTerm";
            public const string BY_DEPARTMENT_STOCK_SEARCH_PARAMETERS = "ByDepartmentStockSearchParameters";
            public const string BY_ID_COLLECTION = "ByIdCollection";
            public const string BY_ITEM = "ByItem";
            public const string BY_LOCATION_STOCK_SEARCH_PARAMETERS = "ByLocationStockSearchParameters";
            public const string BY_MY_STOCK_SEARCH_PARAMETERS = "ByMyStockSearchParameters";
            /// <summary>
            /// For a table named Item, this value makes the collection call "Item_ByParent"; the
            /// suffix must match the procedure's name exactly.
            /// </summary>
            public const string BY_PARENT = "ByParent";
            public const string BY_SEARCH_PARAMETERS = "BySearchParameters";
            public const string BY_STOCK = "ByStock";
            public const string BY_STOCK_NOTIFICATIONS_SEARCH_PARAMETERS = "ByStockNotificationsSearchParameters";
            public const string BY_USER = "ByUser";
            public const string BY_USER_STOCK_SEARCH_PARAMETERS = "ByUserStockSearchParameters";
            public const string FOR_PERMISSIONS = "ForPermissions";
        }
    }
}
