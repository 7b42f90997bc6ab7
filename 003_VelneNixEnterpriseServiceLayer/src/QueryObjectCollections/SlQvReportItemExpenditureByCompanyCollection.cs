/*
 * Exposes a business-layer report collection of item expenditure by company to the service layer.
 * Each Load overload builds the business collection from the filter and arguments, copies the
 * descriptor's sorting and paging onto it, and runs its load. It then writes the row count back to
 * the descriptor, or zero on failure. On success each row is cast into the service-layer type, and
 * on failure the method returns null.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportItemExpenditureByCompanyCollection
    {
        #region Properties

        /// <summary>
        /// Sort column names for the descriptor's OrderBy; this class passes OrderBy through
        /// without reading them.
        /// </summary>
        public const string ORDER_BY_NAME = "Item_Name";
        public const string ORDER_BY_CODE = "Code";

        #endregion

        #region Enums

        /// <summary>
        /// Converted to the business-layer Filter by numeric value in Load, so member order must
        /// match on both sides.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        #endregion

        #region Public Static Methods

        public static IEnumerable<SlQvReportItemExpenditureByCompany> Load(out bool timeOutError,
            SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            timeOutError = false;

            var reportItems = new QvReportItemExpenditureByCompanyCollection((QvReportItemExpenditureByCompanyCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportItems);

            var loaded = reportItems.Load();

            // A failed load with a nonzero row count is flagged as a timeout: Load false with
            // RowCount 3 sets it, Load false with RowCount 0 does not, and null is returned in
            // both cases.
            if(!loaded && reportItems.RowCount > 0) timeOutError = true;

            descriptor.RowCount = loaded ? reportItems.RowCount : 0;

            return loaded ? FillList(reportItems) : null;
        }

        /// <summary>
        /// Same as above but without the timeout flag.
        /// </summary>
        public static IEnumerable<SlQvReportItemExpenditureByCompany> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            var reportItems = new QvReportItemExpenditureByCompanyCollection((QvReportItemExpenditureByCompanyCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportItems);

            var loaded = reportItems.Load();
            descriptor.RowCount = loaded ? reportItems.RowCount : 0;

            return loaded ? FillList(reportItems) : null;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Needed before Load so the query is sorted and paged; a null descriptor throws
        /// NullReferenceException.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportItemExpenditureByCompanyCollection reportItems)
        {
            reportItems.OrderBy = descriptor.OrderBy;
            reportItems.OrderDirection = descriptor.OrderDirection;
            reportItems.PageNumber = descriptor.PageNumber;
            reportItems.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Static Methods

        internal static IEnumerable<SlQvReportItemExpenditureByCompany> FillList(
            QvReportItemExpenditureByCompanyCollection reportItems)
        {
            // No rows after a successful load yields an empty list, not null.
            var slReportItems = new List<SlQvReportItemExpenditureByCompany>();

            foreach(var reportItem in reportItems)
            {
                slReportItems.Add((SlQvReportItemExpenditureByCompany) reportItem);
            }

            return slReportItems;
        }

        #endregion
    }
}
