using VelneNix.Shared.ServiceLayer;
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BlUserLimitByDepartmentCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.UserLimitByDepartmentCollection;
using BlUserLimitByDepartment = VelneNix.Enterprise.BusinessLayer.Objects.UserLimitByDepartment;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Methods to help on user limit collection.
    /// </summary>
    public class SlUserLimitByDepartmentCollection
    {
        #region Constant

        /// <summary>
        /// Public const to order by department name.
        /// </summary>
        public const string ORDER_BY_DEPARTMENTNAME = "department_Name";

        /// <summary>
        /// Public const to order by department code.
        /// </summary>
        public const string ORDER_BY_DEPARTMENTCODE = "department_Code";

        /// <summary>
        /// Public const to order by company code.
        /// </summary>
        public const string ORDER_BY_COMPANYCODE = "company_Code";

        /// <summary>
        /// Public const to order by location.
        /// </summary>
        public const string ORDER_BY_LOCATION = "location";

        /// <summary>
        /// Public const to order by transaction limit.
        /// </summary>
        public const string ORDER_BY_TRANSACTIONLIMIT = "transaction Limit";

        /// <summary>
        /// Public const to order by periodic limit.
        /// </summary>
        public const string ORDER_BY_PERIODICLIMIT = "periodic Limit";

        /// <summary>
        /// Public const to order by lower limit.
        /// </summary>
        public const string ORDER_BY_LOWERLIMIT = "lower limit";

        #endregion Constant

        #region Methods

        /// <summary>
        /// Add a list of user limits to UserLimitByDepartmentCollection object.
        /// </summary>
        /// <param name="itemCollection">
        /// UserLimitByDepartmentCollection will add the userlimits.
        /// </param>
        /// <param name="items">
        /// IEnumerable with userlimits to be added.
        /// </param>
        /// <param name="clear">
        /// Indicates that collection must be cleared before insert values.
        /// </param>
        internal static void AddItems(
            BlUserLimitByDepartmentCollection itemCollection,
            IEnumerable<SlUserLimitByDepartment> items,
            bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new BlUserLimitByDepartmentCollection();
            }

            // When clear is false, the new items are appended to what the collection already
            // holds. Duplicates are not checked.
            if (clear)
            {
                itemCollection.Clear();
            }

            // items must not be null, because the foreach would throw a NullReferenceException on
            // it.
            foreach (SlUserLimitByDepartment m in items)
            {
                // Each service object is added through a conversion to the business type, so the
                // collection receives business objects.
                itemCollection.Add(m);
            }
        }

        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="descriptor">
        /// Object UserLimitDescriptor with properties to get the item collections of UserLimit.
        /// </param>
        /// <returns>A IEnumerable with the all user limits.</returns>
        public static IEnumerable<SlUserLimitByDepartment> Load(SlObjectCollectionDescriptor descriptor)
        {
            var limitsByDepartments = new BlUserLimitByDepartmentCollection();

            // Sorting and paging come only from the descriptor. The ORDER_BY constants in this
            // class are meant as values for its OrderBy.
            SetLoadParameters(descriptor, limitsByDepartments);

            bool resultado = limitsByDepartments.Load();

            // A failed load leaves RowCount at zero and returns null, so callers must check for
            // null before enumerating.
            descriptor.RowCount = resultado ? limitsByDepartments.RowCount : 0;

            return resultado ? FillList(limitsByDepartments) : null;
        }

        /// <summary>
        /// Returns filtered items.
        /// </summary>
        /// <param name="descriptor">
        /// UserLimitDescriptor with properties to get the item collections of UserLimit.
        /// </param>
        /// <param name="filter">Filter that should be applied on load.</param>
        /// <param name="args">Arguments used on filters.</param>
        /// <returns>A IEnumerable with the user limits filtered.</returns>
        public static IEnumerable<SlUserLimitByDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and its args are passed through unchanged. For ByDepartment or
            // ValidByUser, args must carry what the business collection expects for that filter.
            var limitsByDepartments = new BlUserLimitByDepartmentCollection(EnumMap.ByName<BlUserLimitByDepartmentCollection.Filter>(filter), args);

            SetLoadParameters(descriptor, limitsByDepartments);

            bool resultado = limitsByDepartments.Load();

            descriptor.RowCount = resultado ? limitsByDepartments.RowCount : 0;

            return resultado ? FillList(limitsByDepartments) : null;
        }

        /// <summary>
        /// Returns the next item page.
        /// </summary>
        /// <param name="descriptor">
        /// UserLimitDescriptor with properties to get the item collections of UserLimit.
        /// </param>
        /// <returns>A IEnumerable with the next user limits page.</returns>
        public static IEnumerable<SlUserLimitByDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var limitsByDepartments = new BlUserLimitByDepartmentCollection();

            SetLoadParameters(descriptor, limitsByDepartments);

            // The next page is computed from the page number set in the descriptor, not from any
            // earlier call.
            var resultado = limitsByDepartments.NextPage(true);

            descriptor.RowCount = resultado ? limitsByDepartments.RowCount : 0;
            // The page number is copied back even when resultado is false, so the descriptor
            // reflects the collection's final page.
            descriptor.PageNumber = limitsByDepartments.PageNumber;

            if (resultado)
            {
                return FillList(limitsByDepartments);
            }

            return null;
        }

        /// <summary>
        /// Returns the previous user limit page.
        /// </summary>
        /// <param name="descriptor">
        /// UserLimitDescriptor with properties to get the item collections of UserLimit.
        /// </param>
        /// <returns>IEnumerable with the previous user limits page.</returns>
        public static IEnumerable<SlUserLimitByDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var limitsByDepartments = new BlUserLimitByDepartmentCollection();

            SetLoadParameters(descriptor, limitsByDepartments);

            // PreviousPage follows the same rules as NextPage, including the write-back of the
            // page number on failure.
            var resultado = limitsByDepartments.PreviousPage(true);

            descriptor.RowCount = resultado ? limitsByDepartments.RowCount : 0;
            descriptor.PageNumber = limitsByDepartments.PageNumber;

            if (resultado)
            {
                return FillList(limitsByDepartments);
            }

            return null;
        }

        /// <summary>
        /// Gets the limit page as a datatable.
        /// This is used on reports.
        /// </summary>
        /// <param name="descriptor">
        /// UserLimitDescriptor with properties to get the item collections of UserLimit.
        /// </param>
        /// <returns>Data table with limits readed from database.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var limitsByDepartments = new BlUserLimitByDepartmentCollection();

            SetLoadParameters(descriptor, limitsByDepartments);

            var resultado = limitsByDepartments.Load();

            // The row count and page number are written back before the conversion, so the
            // descriptor is updated even when null is returned.
            descriptor.RowCount = resultado ? limitsByDepartments.RowCount : 0;
            descriptor.PageNumber = limitsByDepartments.PageNumber;

            if (resultado)
            {
                // The table is built from the page that was just loaded, using the same order and
                // paging as Load.
                return limitsByDepartments.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Hepler method, it sets parametters to load user limits.
        /// </summary>
        /// <param name="descriptor">
        /// UserLimitDescriptor to set load parameters.
        /// </param>
        /// <param name="limitsByDepartments">
        /// User limit collection to be set load parameters.
        /// </param>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor,
            BlUserLimitByDepartmentCollection limitsByDepartments)
        {
            limitsByDepartments.OrderBy = descriptor.OrderBy;
            limitsByDepartments.OrderDirection = descriptor.OrderDirection;
            // The page number and rows per page are copied as they are. Any range checks are left
            // to the business collection.
            limitsByDepartments.PageNumber = descriptor.PageNumber;
            limitsByDepartments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Helper method, fills a IEnumerable with user limits.
        /// </summary>
        /// <param name="limits">
        /// UserLimit collection to convert to IEnumerable.
        /// </param>
        /// <returns>Returns a list of user limit filled with information.</returns>
        internal static IEnumerable<SlUserLimitByDepartment> FillList(
            BlUserLimitByDepartmentCollection limits)
        {
            var list = new List<SlUserLimitByDepartment>();

            foreach (BlUserLimitByDepartment user in limits)
            {
                // Each business object becomes an SlUserLimitByDepartment through a conversion
                // when it is added. The order is kept.
                list.Add(user);
            }

            return list;
        }
        #endregion Methods

        #region Filter and Enums

        /// <summary>
        /// Filter used to describe UserLimit filters
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// No filter, is retrieved all userlimits.
            /// </summary>
            All,

            /// <summary>
            /// Retrieve all valid user limits.
            /// </summary>
            AllValid,

            /// <summary>
            /// Retrieve all valid limits by user.
            /// </summary>
            ValidByUser,

            /// <summary>
            /// Retrieves all userlimits by department
            /// </summary>
            ByDepartment
        }

        /// <summary>
        /// Results of validation user limit.
        /// </summary>
        public enum ValidationResult
        {
            /// <summary>
            /// User does not have permissions.
            /// </summary>
            NoPermissions,

            /// <summary>
            /// Some error has occurred.
            /// </summary>
            Error,

            /// <summary>
            /// Success on verification.
            /// </summary>
            Success
        }
        #endregion Filter and Enums
    }
}
