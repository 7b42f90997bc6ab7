/*
 * Gives service-layer callers access to suppliers by driving the business-layer SupplierCollection
 * through an SlObjectCollectionDescriptor. Every public method creates a new SupplierCollection,
 * copies OrderBy, OrderDirection, PageNumber and RowsPerPage onto it, runs a load or page step and
 * writes RowCount back; the paging methods and GetAsDataTable also write PageNumber back. Because
 * no collection outlives a call, paging depends entirely on the caller reusing the descriptor. The
 * filtered Load maps this class's Filter onto the business-layer filter by number and forwards its
 * arguments. Results become SlSupplier items through FillList, and a failed load returns null with
 * RowCount 0.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlSupplierCollection
    {
        /// <summary>
        /// Each member is cast by its number to SupplierCollection.Filter, so the values 0 to 20
        /// here must line up one for one with that enum; reordering or renumbering a member selects
        /// a different business-layer query.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            ByUserCreated = 2,
            ByOrderSearchParameters = 3,
            BySearchParameters = 4,
            ByIdCollection = 5,
            ByAutocompleteTerm = 6,

            IntegrationNotExisting = 7,
            ByQuickSearchParameters = 8,
            ByCodeCompany = 9,
            ExportBySearchParameters = 10,
            ByNameCodeCompany = 11,
            BySearchParametersAndCompanyIdList = 12,
            ForItemBySearchParametersAndCompanyIdList = 13,
            ForPOByWorksOrderSearchParameters = 14,
            ForEmailParse = 15,
            ByNameAndCode = 16,
            ByIntegration = 17,
            ByPunchOutEnabled = 18,
            ByOnlineCatalogUrl = 19,
            ByOnlineCatalogAndPunchOut = 20
        }

        #region Sort Options

        /// <summary>
        /// ORDER_BY__ID and ORDER_BY_SUPPLIER_ID share the value "id", so either one yields the
        /// same ordering. The strings are passed on with their casing as written.
        /// </summary>
        public const string ORDER_BY__ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_DATE_MODIFIED = "modifiedon";
        public const string ORDER_BY_SUPPLIER_ID = "id";
        public const string ORDER_BY_ADDRESS = "address";
        public const string ORDER_BY_EMAIL = "email";
        public const string ORDER_BY_PHONE = "phone";
        public const string ORDER_BY_CONTACTNAME = "contactName";
        public const string ORDER_BY_STATUS = "isActive";
        public const string ORDER_BY_THREE_LETTER_CODE = "currencyThreeLetterCode";
        public const string ORDER_BY_TERM_NAME = "TermName";

        #endregion

        /// <summary>
        /// Numbering starts at 1, so the default value 0 of this enum matches none of its named
        /// members.
        /// </summary>
        public enum StatusOfApproval
        {
            WaitingForApproval = 1,
            ForwardForApproval = 2,
            Approved = 3,
            Rejected = 4,
            CreatedbyYouApproved = 5,
            CreatedByYouRejected = 6,
            CreatedByYouWaitingForApproval = 7,
            CreatedByYouForwardedForApproval = 8,
            ApprovedByYou = 9,
            RejectedByYou = 10,
            ForwardedToYouForApproval = 11,
        }

        #region Load

        /// <summary>
        /// Unfiltered load; success sets RowCount from the collection and returns a fresh list,
        /// failure sets RowCount to 0 and returns null. PageNumber stays as the caller set it.
        /// </summary>
        public static IEnumerable<SlSupplier> Load(SlObjectCollectionDescriptor descriptor)
        {
            SupplierCollection suppliers = new SupplierCollection();
            SetLoadParameters(descriptor, suppliers);
            if (suppliers.Load())
            {
                descriptor.RowCount = suppliers.RowCount;
                return FillList(suppliers);
            }

            descriptor.RowCount = 0;

            return null;
        }

        public static IEnumerable<SlSupplier> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The number of filter selects the business-layer filter; args go through untouched,
            // so their types and order must suit the chosen filter.
            SupplierCollection suppliers = new SupplierCollection((SupplierCollection.Filter)filter, args);
            SetLoadParameters(descriptor, suppliers);
            if (suppliers.Load())
            {
                descriptor.RowCount = suppliers.RowCount;
                return FillList(suppliers);
            }

            descriptor.RowCount = 0;

            return null;
        }

        /// <summary>
        /// Moves forward using the descriptor's PageNumber as the starting point; the collection's
        /// resulting PageNumber is written back whether or not rows are returned.
        /// </summary>
        public static IEnumerable<SlSupplier> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            SupplierCollection suppliers = new SupplierCollection();
            SetLoadParameters(descriptor, suppliers);
            if (suppliers.NextPage(true))
            {
                descriptor.RowCount = suppliers.RowCount;
                descriptor.PageNumber = suppliers.PageNumber;
                return FillList(suppliers);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = suppliers.PageNumber;

            return null;
        }

        /// <summary>
        /// Same pattern as NextPage in the other direction; on failure RowCount is 0 but PageNumber
        /// still reflects the collection.
        /// </summary>
        public static IEnumerable<SlSupplier> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            SupplierCollection suppliers = new SupplierCollection();
            SetLoadParameters(descriptor, suppliers);
            if (suppliers.PreviousPage(true))
            {
                descriptor.RowCount = suppliers.RowCount;
                descriptor.PageNumber = suppliers.PageNumber;
                return FillList(suppliers);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = suppliers.PageNumber;

            return null;
        }

        /// <summary>
        /// Loads with the descriptor's settings and returns a DataTable from ConvertToDataTable
        /// instead of SlSupplier objects, reporting both RowCount and PageNumber.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            SupplierCollection suppliers = new SupplierCollection();
            SetLoadParameters(descriptor, suppliers);
            if (suppliers.Load())
            {
                descriptor.RowCount = suppliers.RowCount;
                descriptor.PageNumber = suppliers.PageNumber;
                return suppliers.ConvertToDataTable();
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = suppliers.PageNumber;

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Without this step the fresh collection would load with its own defaults rather than the
        /// caller's sort and page.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, SupplierCollection suppliers)
        {
            suppliers.OrderBy = descriptor.OrderBy;
            suppliers.OrderDirection = descriptor.OrderDirection;
            suppliers.PageNumber = descriptor.PageNumber;
            suppliers.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Each Supplier is added to a List of SlSupplier without a cast, relying on a conversion
        /// between the two types; an empty collection yields an empty list.
        /// </summary>
        internal static IEnumerable<SlSupplier> FillList(SupplierCollection suppliers)
        {
            List<SlSupplier> supElements = new List<SlSupplier>();
            foreach (Supplier su in suppliers)
            {
                supElements.Add(su);
            }
            return supElements;
        }

        #endregion
    }
}
