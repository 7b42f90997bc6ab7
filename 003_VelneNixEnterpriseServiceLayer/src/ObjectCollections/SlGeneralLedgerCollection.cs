/*
 * Exposes the business-layer GeneralLedgerCollection to service callers as lists of
 * SlGeneralLedger. It follows the same load, paging and DataTable export flow as the other service
 * collections. Each public method creates a new collection, applies the descriptor's sort and
 * paging settings and makes one load or page call. It then writes the row count back, plus the
 * page number for paging and export. Failure returns null and sets RowCount to 0.
 */
#region

using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlGeneralLedgerCollection
    {
        /// <summary>
        /// Sort-key strings. descriptor.OrderBy reaches the collection unchanged, so the casing
        /// here is exactly what gets passed on.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_DESCRIPTION = "Description";
        public const string ORDER_BY_DATE_ADDED = "DateAdded";
        public const string ORDER_BY_COMPANY_NAME = "CompanyName";
        public const string ORDER_BY_IS_DELETE = "IsDelete";
        public const string ORDER_BY_IS_ACTIVE = "IsActive";
        public const string ORDER_BY_CREATED_BY = "CreatedBy";
        public const string ORDER_BY_MODIFIED_BY = "ModifiedBy";
        public const string ORDER_BY_CREATED_ON = "CreatedOn";
        public const string ORDER_BY_MODIFIED_ON = "ModifiedOn";

        public static IEnumerable<SlGeneralLedger> Load(SlObjectCollectionDescriptor descriptor)
        {
            var generalLedgers = new GeneralLedgerCollection();
            SetLoadParameters(descriptor, generalLedgers);

            var loaded = generalLedgers.Load();
            descriptor.RowCount = loaded ? generalLedgers.RowCount : 0;

            return !loaded ? null : FillList(generalLedgers);
        }

        /// <summary>
        /// Filter is cast by integer value to GeneralLedgerCollection.Filter. For example,
        /// ByCompany (value 1) maps to that enum's member with value 1. The args go straight to the
        /// collection constructor.
        /// </summary>
        public static IEnumerable<SlGeneralLedger> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var generalLedgers = new GeneralLedgerCollection((GeneralLedgerCollection.Filter)filter, args);
            SetLoadParameters(descriptor, generalLedgers);

            var loaded = generalLedgers.Load();
            descriptor.RowCount = loaded ? generalLedgers.RowCount : 0;

            return !loaded ? null : FillList(generalLedgers);
        }

        public static IEnumerable<SlGeneralLedger> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var generalLedgers = new GeneralLedgerCollection();
            SetLoadParameters(descriptor, generalLedgers);

            // The new page number is read back into the descriptor, so a following NextPage or
            // PreviousPage call starts from it.
            var loaded = generalLedgers.NextPage(true);
            descriptor.RowCount = loaded ? generalLedgers.RowCount : 0;
            descriptor.PageNumber = generalLedgers.PageNumber;

            return !loaded ? null : FillList(generalLedgers);
        }

        public static IEnumerable<SlGeneralLedger> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var generalLedgers = new GeneralLedgerCollection();
            SetLoadParameters(descriptor, generalLedgers);

            // This mirrors NextPage in the other direction. RowCount and PageNumber both come from
            // the collection after the call.
            var loaded = generalLedgers.PreviousPage(true);
            descriptor.RowCount = loaded ? generalLedgers.RowCount : 0;
            descriptor.PageNumber = generalLedgers.PageNumber;

            return !loaded ? null : FillList(generalLedgers);
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var generalLedgers = new GeneralLedgerCollection();
            SetLoadParameters(descriptor, generalLedgers);

            // Copies PageNumber back as well, and converts the loaded rows to a DataTable instead
            // of service objects.
            var loaded = generalLedgers.Load();
            descriptor.RowCount = loaded ? generalLedgers.RowCount : 0;
            descriptor.PageNumber = generalLedgers.PageNumber;

            return !loaded ? null : generalLedgers.ConvertToDataTable();
        }

        /// <summary>
        /// Copies only these four settings. Filter and args are set solely through the constructor
        /// in the filtered Load.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, GeneralLedgerCollection currencies)
        {
            currencies.OrderBy = descriptor.OrderBy;
            currencies.OrderDirection = descriptor.OrderDirection;
            currencies.PageNumber = descriptor.PageNumber;
            currencies.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlGeneralLedger> FillList(GeneralLedgerCollection currencies)
        {
            // The query casts each element to GeneralLedger and then to SlGeneralLedger. ToList
            // builds the result at once, so the collection is not enumerated again later.
            return (from GeneralLedger currency in currencies select (SlGeneralLedger) currency).ToList();
        }

        /// <summary>
        /// Values must line up with GeneralLedgerCollection.Filter because of the by-value cast in
        /// Load.
        /// </summary>
        public enum Filter
        {
            All,
            ByCompany,
            ByPurchaseOrder,
            BySearchParameters,
            ByAutocompleteTerm,
            AllValid,
            IntegrationNotExisting,
            BySearchParametersIncludingInactive,
            BySearchParametersAndCompanyIdList
        }
    }
}
