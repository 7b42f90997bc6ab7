/*
 * Exposes currency records from the business layer as SlCurrency objects. Each public call builds
 * a fresh CurrencyCollection, copies ordering and paging from the descriptor with
 * SetLoadParameters, performs one load or page step, then writes results back into the same
 * descriptor. Load reports only the row count, while the paging and DataTable calls also report
 * the page number. Failure returns null and sets RowCount to 0.
 */
using System.Data;
using System.Collections.Generic;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Main service for currency collection.
    /// </summary>
    public static class SlCurrencyCollection
    {
        /// <summary>
        /// Sort keys for currencies. The descriptor's OrderBy is passed to the business collection
        /// without being checked against them.
        /// </summary>
        public const string ORDER_BY_ID = "Currency_ID";
        public const string ORDER_BY_NAME = "Currency_Name";
        public const string ORDER_BY_CODE = "Code";
        public const string ORDER_BY_SYMBOL = "Currency_Symbol";
        public const string ORDER_BY_RATE = "Rate";
        public const string ORDER_BY_IS_ACTIVE = "IsActive";
        public const string ORDER_BY_CREATED_BY = "CreatedBy";
        public const string ORDER_BY_MODIFY_ON = "ModifiedOn";
        public const string ORDER_BY_THREE_LETTER_CODE = "ThreeLetterCode";

        /// <summary>
        /// Load all currency in collection.
        /// </summary>
        /// <param name="descriptor">Descriptor of currency collection.</param>
        /// <returns>Currency collection.</returns>
        public static IEnumerable<SlCurrency> Load(SlObjectCollectionDescriptor descriptor)
        {
            CurrencyCollection currencies = new CurrencyCollection();

            SetLoadParameters(descriptor, currencies);

            bool ok = currencies.Load();

            descriptor.RowCount = ok ? currencies.RowCount : 0;

            return ok ? FillList(currencies) : null;
        }

        /// <summary>
        /// Converted to CurrencyCollection.Filter by numeric value, so the order of members must
        /// match that enum. For example, ByCode is the fourth member and must stay fourth in both
        /// enums.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByUserCreated,
            ByCode,
            ByName,
            BySearchParameters
        }

        /// <summary>
        /// Load all currency given a filter.
        /// </summary>
        /// <param name="descriptor">Descriptor of currency collection.</param>
        /// <param name="filter">Defined primary filters</param>
        /// <param name="args">Primary filter arguments.</param>
        /// <returns>Currency collection.</returns>
        public static IEnumerable<SlCurrency> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter decides how many args are expected and what they mean; the business
            // collection interprets them.
            CurrencyCollection currencies = new CurrencyCollection((CurrencyCollection.Filter)filter, args);

            SetLoadParameters(descriptor, currencies);

            bool ok = currencies.Load();

            // RowCount is set from the collection on success and forced to 0 on failure, so
            // callers can rely on it after any outcome.
            descriptor.RowCount = ok ? currencies.RowCount : 0;

            return ok ? FillList(currencies) : null;
        }

        /// <summary>
        /// Load described page.
        /// </summary>
        /// <param name="descriptor">Descriptor of currency collection.</param>
        /// <returns>Currency collection for selected page.</returns>
        public static IEnumerable<SlCurrency> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            CurrencyCollection currencies = new CurrencyCollection();

            SetLoadParameters(descriptor, currencies);

            // Steps forward from the page number that SetLoadParameters copied in from the
            // descriptor.
            bool ok = currencies.NextPage(true);

            descriptor.RowCount = ok ? currencies.RowCount : 0;
            // Written back regardless of ok, so the descriptor always holds the collection's page
            // after the attempt.
            descriptor.PageNumber = currencies.PageNumber;

            return ok ? FillList(currencies) : null;
        }

        /// <summary>
        /// Load described page.
        /// </summary>
        /// <param name="descriptor">Descriptor of currency collection.</param>
        /// <returns>Currency collection for selected page.</returns>
        public static IEnumerable<SlCurrency> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            CurrencyCollection currencies = new CurrencyCollection();

            SetLoadParameters(descriptor, currencies);

            // Steps backward from the descriptor's page. The result and page number are handled
            // exactly as in NextPage.
            bool ok = currencies.PreviousPage(true);

            descriptor.RowCount = ok ? currencies.RowCount : 0;
            descriptor.PageNumber = currencies.PageNumber;

            return ok ? FillList(currencies) : null;
        }

        /// <summary>
        /// Get collection as a Data table.
        /// </summary>
        /// <param name="descriptor">Descriptor of currency collection.</param>
        /// <returns>Currencies as Data table.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            CurrencyCollection currencies = new CurrencyCollection();

            SetLoadParameters(descriptor, currencies);

            bool ok = currencies.Load();

            descriptor.RowCount = ok ? currencies.RowCount : 0;
            // Reported even though Load, not a page step, ran, so the caller sees the page the
            // collection used.
            descriptor.PageNumber = currencies.PageNumber;

            return ok ? currencies.ConvertToDataTable() : null;
        }

        #region partial methods

        /// <summary>
        /// Copies only order and paging settings; any filter must already be set through the
        /// constructor before the load runs.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, CurrencyCollection currencies)
        {
            currencies.OrderBy = descriptor.OrderBy;
            currencies.OrderDirection = descriptor.OrderDirection;

            currencies.PageNumber = descriptor.PageNumber;
            currencies.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlCurrency> FillList(CurrencyCollection currencies)
        {
            List<SlCurrency> list = new List<SlCurrency>();
            // Each element is converted to SlCurrency and added to a new list, keeping the
            // collection's order.
            foreach (Currency item in currencies) list.Add((SlCurrency)item);
            return list;
        }

        #endregion
    }
}
