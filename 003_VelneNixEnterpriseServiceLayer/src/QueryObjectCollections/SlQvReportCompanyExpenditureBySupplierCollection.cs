/*
 * Exposes a business-layer company expenditure report collection to the service layer as a list of
 * service-layer rows. Each Load overload builds the business collection from the filter and its
 * arguments, copies sort and paging settings from the descriptor onto it, runs its load, and
 * writes the row count back into the descriptor. On success every row is cast into the
 * service-layer type. On failure the result is null and the descriptor's RowCount is set to zero.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportCompanyExpenditureBySupplierCollection
    {
        #region Properties

        /// <summary>
        /// Sort column names for callers to place in the descriptor's OrderBy; this class copies
        /// OrderBy through unchanged and never reads these constants itself.
        /// </summary>
        public const string ORDER_BY_ID = "Company_ID";
        public const string ORDER_BY_NAME = "Company_Name";
        public const string ORDER_BY_CODE = "Company_Code";

        #endregion

        #region Enums

        /// <summary>
        /// Load casts this enum to the business-layer Filter by numeric value, so
        /// BySearchParameters (0) becomes whichever business member has value 0; member order must
        /// match on both sides.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        #endregion

        #region Public Static Methods

        public static IEnumerable<SlQvReportCompanyExpenditureBySupplier> Load(out bool timeOutError,
            SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            timeOutError = false;

            var reportCompanies = new QvReportCompanyExpenditureBySupplierCollection((QvReportCompanyExpenditureBySupplierCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportCompanies);

            var loaded = reportCompanies.Load();

            // A failed load with rows counted is flagged as a timeout. With Load false and
            // RowCount 5 the flag becomes true; with Load false and RowCount 0 it stays false.
            // Both cases still return null.
            if(!loaded && reportCompanies.RowCount > 0) timeOutError = true;

            descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;

            return loaded ? FillList(reportCompanies) : null;
        }

        /// <summary>
        /// Same flow as the overload above, without the timeout flag, so the caller cannot tell a
        /// timeout from any other failed load.
        /// </summary>
        public static IEnumerable<SlQvReportCompanyExpenditureBySupplier> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            var reportCompanies = new QvReportCompanyExpenditureBySupplierCollection((QvReportCompanyExpenditureBySupplierCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportCompanies);

            var loaded = reportCompanies.Load();
            descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;

            return loaded ? FillList(reportCompanies) : null;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Must run before Load so that sorting and paging apply to the query; a null descriptor
        /// throws NullReferenceException here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportCompanyExpenditureBySupplierCollection reportCompanies)
        {
            reportCompanies.OrderBy = descriptor.OrderBy;
            reportCompanies.OrderDirection = descriptor.OrderDirection;
            reportCompanies.PageNumber = descriptor.PageNumber;
            reportCompanies.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Static Methods

        internal static IEnumerable<SlQvReportCompanyExpenditureBySupplier>
            FillList(QvReportCompanyExpenditureBySupplierCollection reportCompanies)
        {
            // A loaded collection with no rows gives an empty list, which callers can tell apart
            // from the null returned on a failed load.
            var slReportCompanies = new List<SlQvReportCompanyExpenditureBySupplier>();

            foreach(var reportCompany in reportCompanies)
            {
                slReportCompanies.Add((SlQvReportCompanyExpenditureBySupplier) reportCompany);
            }

            return slReportCompanies;
        }

        #endregion

    }
}
