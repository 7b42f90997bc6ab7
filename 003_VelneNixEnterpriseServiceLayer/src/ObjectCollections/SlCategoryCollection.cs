using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using BusinessLayer.Objects;

    /// <summary>
    ///     Category static collection class for the service layer
    /// </summary>
    public static class SlCategoryCollection
    {
        #region "Filter Constants"

        /// <summary>
        ///     Enum for Filter collection.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            ///     Load the Categories without applying any business rules.
            /// </summary>
            All,

            /// <summary>
            ///     Load all "valid" Categories.
            /// </summary>
            AllValid,

            /// <summary>
            ///     Load all "valid" Categories by search.
            /// </summary>
            AllValidBySearchParameters,

            /// <summary>
            ///     Load Categories by Parent Category.
            /// </summary>
            ByParent,

            /// <summary>
            ///     Apply the rules to list the Categories for permissions definition.
            /// </summary>
            ForPermissions,

            /// <summary>
            ///     Load Cateogires by search.
            /// </summary>
            BySearchParameters,

            /// <summary>
            ///     Load allowed Categories filtering by Parent Category ids.
            /// </summary>
            AllowedParentCategories,

            /// <summary>
            ///     Load Categories by a collection of ids.
            /// </summary>
            ByIdCollection,

            /// <summary>
            ///     Load all "valid" Categories allowed by the user's permissions.
            /// </summary>
            AllValidByUserPermission,

            /// <summary>
            ///     Filter used to find all name like x
            /// </summary>
            ByAutocompleteTerm,

            /// <summary>
            ///     Filter used to find all code like x
            /// </summary>
            ByCodeAutocompleteTerm
        }

        #endregion

        #region Public Constants

        /// <summary>
        /// These strings become OrderBy on the business collection, so they must match names it can
        /// sort by.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_PARENTNAME = "ParentCategoryName";
        public const string ORDER_BY_PARENTCODE = "ParentCategoryCode";
        public const string ORDER_BY_IS_ACTIVE = "isActive";
        /// <summary>
        /// This key holds two comma-separated columns, LevelOrderPath then Name, so the
        /// OrderDirection setting must fit a multi-column sort.
        /// </summary>
        public const string ORDER_BY_LEVEL_AND_CATEGORY_NAME = "LevelOrderPath, Name";

        #endregion

        #region "Public Static Methods"

        /// <summary>
        ///     Load and return a Category collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static IEnumerable<SlCategory> Load(SlObjectCollectionDescriptor descriptor)
        {
            // The unfiltered constructor is used here; use the Filter overload to apply business
            // rules such as AllValid.
            var collection = new CategoryCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            // On failure RowCount becomes 0 and the method returns null, not an empty list.
            descriptor.RowCount = success ? collection.RowCount : 0;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return a Category collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        /// <param name="filter">Enum.</param>
        public static IEnumerable<SlCategory> Load(SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            // The args must match the chosen Filter; for example ByIdCollection and
            // AllowedParentCategories take ids, and the autocomplete filters take a term.
            var collection = new CategoryCollection((CategoryCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return the next page of a Category collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static IEnumerable<SlCategory> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new CategoryCollection();
            SetLoadParameters(descriptor, collection);

            // The page moves from the descriptor's PageNumber, and the result is written back
            // because the collection may clamp or change it.
            var success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            // PageNumber is updated even when the step fails, while RowCount is zeroed in that
            // case.
            descriptor.PageNumber = collection.PageNumber;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return the previous page of a Category collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static IEnumerable<SlCategory> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new CategoryCollection();
            SetLoadParameters(descriptor, collection);

            // PreviousPage mirrors NextPage; from the first page the result depends on the
            // business collection's bounds.
            var success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return a SlCategory as a DataTable.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // The table export always loads without a filter, so filtered callers cannot get a
            // DataTable through this path.
            var collection = new CategoryCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            // The export returns null on failure, with the same reset of RowCount as Load.
            descriptor.PageNumber = collection.PageNumber;
            return success ? collection.ConvertToDataTable() : null;
        }

        #endregion

        #region "Private Static Methods"

        /// <summary>
        ///     Set all Load parameters.
        /// </summary>
        /// <param name="descriptor">SLObjectCollection descriptor.</param>
        /// <param name="collection">Collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, CategoryCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        /// <summary>
        /// Internal so other service-layer code can reuse the Category-to-SlCategory conversion;
        /// elements that are not Category throw on cast.
        /// </summary>
        internal static IEnumerable<SlCategory> FillList(CategoryCollection collection)
        {
            var categories = new List<SlCategory>();
            foreach(Category category in collection) categories.Add((SlCategory)category);
            return categories;
        }
    }
}
