using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Provides functionality to load master currency (business layer) over service layer.
    /// </summary>
    public class SlMasterMasterCurrencyCollection
    {
        #region Fields

        /// <summary>
        /// Specifies order by id.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        /// <summary>
        /// Specifies order by name.
        /// </summary>
        public const string ORDER_BY_NAME = "name";
        /// <summary>
        /// Specifies order by symbol.
        /// </summary>
        public const string ORDER_BY_SYMBOL = "Symbol";
        /// <summary>
        /// Specifies order by iso code.
        /// </summary>
        public const string ORDER_BY_ISO_CODE = "ISOCode";

        #endregion

        #region Enums

        /// <summary>
        /// Specifies master currencies filters.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Specifies all master currencies. Expects no arguments.
            /// </summary>
            All
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load master currencies (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of master currencies.</returns>
        public static IEnumerable<SlMasterCurrency> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Load master currency collection.
            MasterCurrencyCollection masterCurrencies = new MasterCurrencyCollection();
            // Paging and sort settings must be copied onto the collection before Load runs,
            // because Load reads them from the collection and not from the descriptor.
            SetLoadParameters(descriptor, masterCurrencies);
            // A false result is treated as failure. The caller then gets a null list rather than
            // an empty one, so callers must check for null.
            bool success = masterCurrencies.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? masterCurrencies.RowCount : 0;

            // Only a failed load returns null. A successful load that finds no rows returns an
            // empty list.
            return (success) ? FillList(masterCurrencies) : null;
        }
        /// <summary>
        /// Load master currencies by the filter provided.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <param name="filter">Specifies enumeration filter.</param>
        /// <param name="args">Filter arguments specific to the filter provided. Separated by comma(,).</param>
        /// <returns>Enumerable collection of master currencies.</returns>
        public static IEnumerable<SlMasterCurrency> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Load master currency collection.
            MasterCurrencyCollection masterCurrencies = new MasterCurrencyCollection((MasterCurrencyCollection.Filter)filter, args);
            // The filter and its arguments are fixed when the collection is built, while paging
            // and sorting come from the descriptor. Both together shape the query.
            SetLoadParameters(descriptor, masterCurrencies);
            // If the number or type of args does not match what the filter expects, the business
            // layer decides the outcome; this method only sees the boolean result.
            bool success = masterCurrencies.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? masterCurrencies.RowCount : 0;

            // On failure RowCount is set to zero and null is returned, so a caller cannot tell a
            // failed query from one with no matches by RowCount alone.
            return (success) ? FillList(masterCurrencies) : null;
        }
        /// <summary>
        /// Navigate to next page and load corresponding master currencies page (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of master currencies.</returns>
        public static IEnumerable<SlMasterCurrency> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Load master currency collection.
            MasterCurrencyCollection masterCurrencies = new MasterCurrencyCollection();
            // PageNumber is passed in from the descriptor so that NextPage moves on from the page
            // the caller last saw.
            SetLoadParameters(descriptor, masterCurrencies);
            // The true argument is passed straight to the business layer, which defines what it
            // means.
            bool success = masterCurrencies.NextPage(true);

            // Set additional properties.
            descriptor.RowCount = (success) ? masterCurrencies.RowCount : 0;
            // PageNumber is written back even on failure, so the descriptor always holds the page
            // the collection ended on. For example, from page 2 a successful next page stores 3.
            descriptor.PageNumber = masterCurrencies.PageNumber;

            // A null return here, with RowCount at zero, means the page move or the load failed.
            return (success) ? FillList(masterCurrencies) : null;
        }
        /// <summary>
        /// Navigate to previous page and load corresponding master currencies page (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of master currencies.</returns>
        public static IEnumerable<SlMasterCurrency> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Load master currency collection.
            MasterCurrencyCollection masterCurrencies = new MasterCurrencyCollection();
            // The caller's current page must be set before PreviousPage so the step is counted
            // back from it.
            SetLoadParameters(descriptor, masterCurrencies);
            // The true argument is passed as-is; its meaning is defined by the business layer.
            bool success = masterCurrencies.PreviousPage(true);

            // Set additional properties.
            descriptor.RowCount = (success) ? masterCurrencies.RowCount : 0;
            // The descriptor takes whatever page the collection ends on. For example, from page 3
            // a successful previous page stores 2.
            descriptor.PageNumber = masterCurrencies.PageNumber;

            return (success) ? FillList(masterCurrencies) : null;
        }
        /// <summary>
        /// Convert master currencies for specific search criteria to a data table.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Output data table.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Load master currency collection.
            MasterCurrencyCollection masterCurrencies = new MasterCurrencyCollection();
            // The same paging settings apply here, so the data table holds only the requested page
            // and not every row.
            SetLoadParameters(descriptor, masterCurrencies);
            bool success = masterCurrencies.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? masterCurrencies.RowCount : 0;
            // PageNumber is copied back here as well, even though Load is not meant to change the
            // page.
            descriptor.PageNumber = masterCurrencies.PageNumber;

            // The data table comes straight from the business collection, so its columns follow
            // the business object and not SlMasterCurrency.
            return (success) ? masterCurrencies.ConvertToDataTable() : null;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Configure database object collection and set descriptor parameters.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <param name="masterCurrencies">Load parameters will be set for this master currency collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, MasterCurrencyCollection masterCurrencies)
        {
            // These four settings are the only state carried from the descriptor. Any other
            // descriptor field is ignored by every load in this class.
            masterCurrencies.OrderBy = descriptor.OrderBy;
            masterCurrencies.OrderDirection = descriptor.OrderDirection;
            masterCurrencies.PageNumber = descriptor.PageNumber;
            masterCurrencies.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Fill list with service layer master currencies.
        /// </summary>
        /// <param name="masterCurrencies">Master currency database object collection.</param>
        /// <returns>Enumerable collection of master currencies.</returns>
        internal static IEnumerable<SlMasterCurrency> FillList(MasterCurrencyCollection masterCurrencies)
        {
            // A new list is built on each call, so changes to the result do not affect the
            // business collection.
            List<SlMasterCurrency> results = new List<SlMasterCurrency>();

            // Each item goes through an explicit conversion operator. If a row cannot be
            // converted, the whole fill fails.
            foreach (MasterCurrency masterCurrency in masterCurrencies)
                results.Add((SlMasterCurrency)masterCurrency);

            // A list is returned as IEnumerable, so callers should not rely on it being a List.
            return results;
        }

        #endregion
    }
}
