using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Provides functionality to load number schemes (business layer) over service layer.
    /// </summary>
    public static class SlNumberSchemeCollection
    {
        #region Members

        /// <summary>
        /// Defines order by number scheme ID.
        /// </summary>
        public const string ORDER_BY_ID = "Number_Scheme_ID";
        /// <summary>
        /// Defines order by number scheme prefix.
        /// </summary>
        public const string ORDER_BY_PREFIX = "Number_Scheme_Prefix";
        /// <summary>
        /// Defines order by number scheme suffix.
        /// </summary>
        public const string ORDER_BY_SUFFIX = "Number_Scheme_Suffix";
        /// <summary>
        /// Defines order by number scheme padding.
        /// </summary>
        public const string ORDER_BY_PADDING = "Number_Scheme_Padding";
        /// <summary>
        /// Defines order by number scheme start value.
        /// </summary>
        public const string ORDER_BY_START_VALUE = "Number_Scheme_Start_Value";
        /// <summary>
        /// Defines order by number scheme current value.
        /// </summary>
        public const string ORDER_BY_CURRENT_VALUE = "Number_Current_Value";
        /// <summary>
        /// Defines order by number scheme table name.
        /// </summary>
        public const string ORDER_BY_TABLE_NAME = "TableName";
        /// <summary>
        /// Defines order by number scheme is active.
        /// </summary>
        public const string ORDER_BY_IS_ACTIVE = "IsActive";
        /// <summary>
        /// Defines order by number scheme created by.
        /// </summary>
        public const string ORDER_BY_CREATED_BY = "CreatedBy";
        /// <summary>
        /// Defines order by number scheme modified on.
        /// </summary>
        public const string ORDER_BY_MODIFIED_ON = "ModifiedOn";
        /// <summary>
        /// Defines order by number scheme is delete.
        /// </summary>
        public const string ORDER_BY_IS_DELETE = "IsDelete";
        /// <summary>
        /// Defines order by number scheme company ID.
        /// </summary>
        public const string ORDER_BY_COMPANY_ID = "Company_ID";

        #endregion

        #region Enums

        /// <summary>
        /// Specifies number schemes filters.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Includes all number schemes. Expectes no arguments.
            /// </summary>
            All,
            /// <summary>
            /// Includes all number scehemes valid for use. Expectes no arguments.
            /// </summary>
            AllValid,
            /// <summary>
            /// Includes number scheme by table names.
            /// </summary>
            ByTableName,
            /// <summary>
            /// Includes number schemes by search parameters (combinations of prefix, suffix and table name).
            /// </summary>
            BySearchParameters,
            /// <summary>
            /// Includes number schemes by prefix and suffix.
            /// </summary>
            ByPrefixAndSuffix,
        }

        #endregion

        #region Methods
        /// <summary>
        /// Load number schemes (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of number schemes.</returns>
        public static IEnumerable<SlNumberScheme> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Load number scheme collection.
            NumberSchemeCollection numberSchemes = new NumberSchemeCollection();
            // Sort and page settings must be in place before Load. The ORDER_BY constants above
            // hold the values expected in descriptor.OrderBy.
            SetLoadParameters(descriptor, numberSchemes);
            // A false result leads to a null return below, with RowCount set to zero.
            bool success = numberSchemes.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? numberSchemes.RowCount : 0;

            // Fill with results and return.
            if (success)
            {
                // A success with no matching rows gives an empty list, not null.
                return FillList(numberSchemes);
            }

            return null;
        }
        /// <summary>
        /// Load number schemes by the filter provided.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <param name="filter">Specifies enumeration filter.</param>
        /// <param name="args">Filter arguments specific to the filter provided. Separated by comma(,).</param>
        /// <returns>Enumerable collection of number schemes.</returns>
        public static IEnumerable<SlNumberScheme> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Load number scheme collection.
            NumberSchemeCollection numberSchemes = new NumberSchemeCollection((NumberSchemeCollection.Filter)filter, args);
            // Filters such as ByTableName and BySearchParameters take their values through args,
            // and those values are fixed at construction. All and AllValid expect no arguments.
            SetLoadParameters(descriptor, numberSchemes);
            bool success = numberSchemes.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? numberSchemes.RowCount : 0;

            // Fill with results and return.
            if (success)
            {
                // Only the current page is converted; RowCount holds the count reported by the
                // collection.
                return FillList(numberSchemes);
            }

            return null;
        }
        /// <summary>
        /// Navigate to next page and load corresponding number schemes page (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of number schemes.</returns>
        public static IEnumerable<SlNumberScheme> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Load number scheme collection.
            NumberSchemeCollection numberSchemes = new NumberSchemeCollection();
            // The descriptor's current page is the starting point for moving forward.
            SetLoadParameters(descriptor, numberSchemes);
            // The true argument is passed through; the business layer defines its meaning.
            bool success = numberSchemes.NextPage(true);

            // Set additional properties.
            descriptor.RowCount = (success) ? numberSchemes.RowCount : 0;
            // This is written back whether or not the move succeeded, so the descriptor follows
            // the collection's page.
            descriptor.PageNumber = numberSchemes.PageNumber;

            // Fill with results and return.
            if (success)
            {
                return FillList(numberSchemes);
            }

            // Null means failure. The caller should not read the page contents as valid.
            return null;
        }
        /// <summary>
        /// Navigate to previous page and load corresponding number schemes page (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of number schemes.</returns>
        public static IEnumerable<SlNumberScheme> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Load number scheme collection.
            NumberSchemeCollection numberSchemes = new NumberSchemeCollection();
            // The descriptor's current page is the starting point for moving back.
            SetLoadParameters(descriptor, numberSchemes);
            // The true argument is passed through unchanged.
            bool success = numberSchemes.PreviousPage(true);

            // Set additional properties.
            descriptor.RowCount = (success) ? numberSchemes.RowCount : 0;
            // The page the collection ends on is copied back even when the call fails.
            descriptor.PageNumber = numberSchemes.PageNumber;

            // Fill with results and return.
            if (success)
            {
                return FillList(numberSchemes);
            }

            return null;
        }
        /// <summary>
        /// Convert number schemes for specific search criteria to a data table.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Output data table.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Load number scheme collection.
            NumberSchemeCollection numberSchemes = new NumberSchemeCollection();
            // The export uses the descriptor's paging, so only one page is exported unless the
            // descriptor asks otherwise.
            SetLoadParameters(descriptor, numberSchemes);
            bool success = numberSchemes.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? numberSchemes.RowCount : 0;
            // PageNumber is written back to match the other load paths.
            descriptor.PageNumber = numberSchemes.PageNumber;

            // Return as data table.
            if (success)
            {
                // The table is built from business objects, so its columns may differ from the
                // SlNumberScheme shape.
                return numberSchemes.ConvertToDataTable();
            }
            // The export returns null on failure, not an empty table.
            return null;
        }
        /// <summary>
        /// Add new collection of number schemes to an existing collection.
        /// </summary>
        /// <param name="numberSchemeCollection">Specifies target collection where new collection will be added.
        /// If reference is null, a new collection will be created.</param>
        /// <param name="numberSchemes">Specifies new collection to be added to an existing container.</param>
        /// <param name="clear">If set to true existing collection container will be cleared before adding a new collection.</param>
        /// <returns>The target collection, the new one when the reference was null.</returns>
        internal static NumberSchemeCollection AddNumberSchemes(NumberSchemeCollection numberSchemeCollection, IEnumerable<SlNumberScheme> numberSchemes, bool clear)
        {
            // Adding scenario?
            if (numberSchemeCollection == null)
                numberSchemeCollection = new NumberSchemeCollection();

            // Clear?
            if (clear)
                numberSchemeCollection.Clear();

            // Fill number schemes.
            foreach (SlNumberScheme slNumberScheme in numberSchemes)
                numberSchemeCollection.Add((NumberScheme)slNumberScheme);

            return numberSchemeCollection;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Configure database object collection and set descriptor parameters.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <param name="numberSchemes">Load parameters will be set for this number scheme collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, NumberSchemeCollection numberSchemes)
        {
            // These four settings are all the descriptor passes to the collection; no filter comes
            // from the descriptor.
            numberSchemes.OrderBy = descriptor.OrderBy;
            numberSchemes.OrderDirection = descriptor.OrderDirection;
            numberSchemes.PageNumber = descriptor.PageNumber;
            numberSchemes.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Fill list with service layer number schemes.
        /// </summary>
        /// <param name="numberSchemes">Number scheme database object collection.</param>
        /// <returns>Enumerable collection of number schemes.</returns>
        internal static IEnumerable<SlNumberScheme> FillList(NumberSchemeCollection numberSchemes)
        {
            // A new list is built on each call, separate from the business collection.
            List<SlNumberScheme> results = new List<SlNumberScheme>();

            // Convert to service layer objects.
            foreach (NumberScheme numberScheme in numberSchemes)
            {
                // An explicit conversion operator maps each business number scheme to its
                // service-layer form.
                results.Add((SlNumberScheme)numberScheme);
            }
            return results;
        }

        #endregion
    }
}
