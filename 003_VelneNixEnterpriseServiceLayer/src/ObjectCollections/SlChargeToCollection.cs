/*
 * Exposes charge-to records from the business layer as service-layer objects. Every public entry
 * point follows one path: build a fresh ChargeToCollection, copy ordering and paging from the
 * caller's descriptor through SetLoadParameters, run one load or page step, then write the row
 * count back into the descriptor. The descriptor is both input and output, and it is the only
 * state carried between calls, since no collection outlives a call. A failed load returns null
 * rather than an empty list, with RowCount set to 0.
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
    /// Main service for chargeTo collection.
    /// </summary>
    public static class SlChargeToCollection
    {
        /// <summary>
        /// Sort keys. The descriptor's OrderBy string is copied to the business collection as it
        /// is, so nothing here checks it against these values.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_DESCRIPTION = "description";
        public const string ORDER_BY_TOTAL_EXPENDITURE = "TotalSpend";
        public const string ORDER_BY_MONTHLY_EXPENDITURE = "SpendThisPeriod";
        public const string ORDER_BY_LOCATION = "DeliveryLocationName";
        public const string ORDER_BY_COMPANY_NAME = "CompanyName";

        /// <summary>
        /// Load all chargeTo in collection.
        /// </summary>
        /// <param name="descriptor">Descriptor of chargeTo collection.</param>
        /// <returns>ChargeTo collection.</returns>
        public static IEnumerable<SlChargeTo> Load(SlObjectCollectionDescriptor descriptor)
        {
            ChargeToCollection chargeTos = new ChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            bool ok = chargeTos.Load();

            descriptor.RowCount = ok ? chargeTos.RowCount : 0;

            return ok ? FillList(chargeTos) : null;
        }

        /// <summary>
        /// The filtered Load casts this enum to ChargeToCollection.Filter by numeric value, so
        /// members must keep the same order as that enum. Inserting a member here shifts every
        /// later filter onto the wrong business filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByDeliveryLocation,
            ByUserCreated,
            ByAccount,
            ByOrderSearchParameters,
            BySearchParameters,
            ByAutocompleteTerm,
            IntegrationNotExisting,
            ByCompany
        }

        /// <summary>
        /// Load all chargeTo given a filter.
        /// </summary>
        /// <param name="descriptor">Descriptor of chargeTo collection.</param>
        /// <param name="filter">Defined primary filters</param>
        /// <param name="args">Primary filter arguments.</param>
        /// <returns>ChargeTo collection.</returns>
        public static IEnumerable<SlChargeTo> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // How many args are needed and what they mean depends on the chosen filter; only the
            // business collection reads them.
            ChargeToCollection chargeTos = new ChargeToCollection((ChargeToCollection.Filter)filter, args);

            SetLoadParameters(descriptor, chargeTos);

            bool ok = chargeTos.Load();

            descriptor.RowCount = ok ? chargeTos.RowCount : 0;

            return ok ? FillList(chargeTos) : null;
        }

        /// <summary>
        /// Load described page.
        /// </summary>
        /// <param name="descriptor">Descriptor of chargeTo collection.</param>
        /// <returns>ChargeTo collection for selected page.</returns>
        public static IEnumerable<SlChargeTo> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ChargeToCollection chargeTos = new ChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            // SetLoadParameters has already copied the descriptor's page number, so NextPage(true)
            // steps forward from the caller's current page.
            bool ok = chargeTos.NextPage(true);

            descriptor.RowCount = ok ? chargeTos.RowCount : 0;
            // Copied back even when the step fails, so the descriptor shows whatever page the
            // collection ended on.
            descriptor.PageNumber = chargeTos.PageNumber;

            return ok ? FillList(chargeTos) : null;
        }

        /// <summary>
        /// Load described page.
        /// </summary>
        /// <param name="descriptor">Descriptor of chargeTo collection.</param>
        /// <returns>ChargeTo collection for selected page.</returns>
        public static IEnumerable<SlChargeTo> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ChargeToCollection chargeTos = new ChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            // Mirrors NextPage but steps backward from the descriptor's page number.
            bool ok = chargeTos.PreviousPage(true);

            descriptor.RowCount = ok ? chargeTos.RowCount : 0;
            descriptor.PageNumber = chargeTos.PageNumber;

            return ok ? FillList(chargeTos) : null;
        }

        /// <summary>
        /// Get collection as a Data table.
        /// </summary>
        /// <param name="descriptor">Descriptor of chargeTo collection.</param>
        /// <returns>ChargeTos as Data table.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ChargeToCollection chargeTos = new ChargeToCollection();

            SetLoadParameters(descriptor, chargeTos);

            bool ok = chargeTos.Load();

            descriptor.RowCount = ok ? chargeTos.RowCount : 0;
            descriptor.PageNumber = chargeTos.PageNumber;

            // Returns the loaded rows as a DataTable instead of SlChargeTo objects, after the same
            // ordering and paging setup.
            return ok ? chargeTos.ConvertToDataTable() : null;
        }

        #region partial methods

        /// <summary>
        /// Copies service objects into a business collection, emptying it first when clear is true,
        /// and converts each SlChargeTo to ChargeTo.
        /// </summary>
        internal static void AddItems(ChargeToCollection chargeToCollection, IEnumerable<SlChargeTo> chargeToes, bool clear)
        {
            if (chargeToCollection == null)
            {
                chargeToCollection = new ChargeToCollection();
            }

            if (clear)
            {
                chargeToCollection.Clear();
            }

            // A null chargeToes throws NullReferenceException here, because foreach cannot
            // enumerate null.
            foreach (SlChargeTo item in chargeToes)
            {
                chargeToCollection.Add((ChargeTo)item);
            }
        }

        /// <summary>
        /// Only ordering and paging are copied; filter and args come from the constructor. The
        /// collection must therefore be constructed first, then passed here, and only then loaded
        /// or paged.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ChargeToCollection chargeToes)
        {
            chargeToes.OrderBy = descriptor.OrderBy;
            chargeToes.OrderDirection = descriptor.OrderDirection;

            chargeToes.PageNumber = descriptor.PageNumber;
            chargeToes.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new List, so its membership stays fixed even if the business collection changes
        /// later.
        /// </summary>
        internal static IEnumerable<SlChargeTo> FillList(ChargeToCollection chargeToes)
        {
            List<SlChargeTo> chargeToList = new List<SlChargeTo>();

            foreach (ChargeTo item in chargeToes)
            {
                chargeToList.Add((SlChargeTo)item);
            }

            return chargeToList;
        }

        #endregion
    }
}
