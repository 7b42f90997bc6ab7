/*
 * Wraps the business-layer report collection for top charge-to not-invoiced expenditure so that
 * service callers can work through an SlObjectCollectionDescriptor. Each public method builds a
 * fresh business collection, copies ordering and paging from the descriptor through
 * SetLoadParameters, and then runs a load or a page move. It then writes RowCount back into the
 * descriptor and converts the rows through FillList. No state is kept between calls, so paging
 * continues only if the caller passes the same descriptor back each time. A failed load returns
 * null, which differs from the empty list returned when a load succeeds but finds no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportTopChargeToNotInvoicedExpenditureCollection
    {
        #region Public Methods

        public static IEnumerable<SlQvReportTopChargeToNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToNotInvoicedExpenditureCollection report = new QvReportTopChargeToNotInvoicedExpenditureCollection();

            // The descriptor's ordering and paging settings are copied onto the new collection
            // before the load call runs.
            SetLoadParameters(descriptor, report);
            bool loaded = report.Load();

            // RowCount is set to 0 on failure, so a count left over from an earlier call on the
            // same descriptor does not survive.
            descriptor.RowCount = loaded ? report.RowCount : 0;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// The service Filter is cast to the business Filter by its underlying integer value, so
        /// both enums must keep their members in the same order. The args are passed through
        /// unchanged.
        /// </summary>
        public static IEnumerable<SlQvReportTopChargeToNotInvoicedExpenditure> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            QvReportTopChargeToNotInvoicedExpenditureCollection report = new QvReportTopChargeToNotInvoicedExpenditureCollection((QvReportTopChargeToNotInvoicedExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, report);
            bool loaded = report.Load();

            descriptor.RowCount = loaded ? report.RowCount : 0;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Works like the filtered Load but awaits the business load with the token. If that await
        /// throws, the descriptor's RowCount is left as it was.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportTopChargeToNotInvoicedExpenditure>> LoadAsync(
            SlObjectCollectionDescriptor descriptor,
            CancellationToken cancellationToken,
            Filter filter,
            params object[] args)
        {
            QvReportTopChargeToNotInvoicedExpenditureCollection report = new QvReportTopChargeToNotInvoicedExpenditureCollection((QvReportTopChargeToNotInvoicedExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, report);
            bool loaded = await report.LoadAsync(cancellationToken);

            descriptor.RowCount = loaded ? report.RowCount : 0;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Unlike Load, this also copies report.PageNumber back into the descriptor. The descriptor
        /// then holds whatever page the business collection ended on, and the next call starts from
        /// there.
        /// </summary>
        public static IEnumerable<SlQvReportTopChargeToNotInvoicedExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToNotInvoicedExpenditureCollection report = new QvReportTopChargeToNotInvoicedExpenditureCollection();

            SetLoadParameters(descriptor, report);
            bool loaded = report.NextPage(true);

            descriptor.RowCount = loaded ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Mirrors NextPage in the other direction, and likewise writes the resulting page number
        /// back into the descriptor.
        /// </summary>
        public static IEnumerable<SlQvReportTopChargeToNotInvoicedExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToNotInvoicedExpenditureCollection report = new QvReportTopChargeToNotInvoicedExpenditureCollection();

            SetLoadParameters(descriptor, report);
            bool loaded = report.PreviousPage(true);

            descriptor.RowCount = loaded ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Runs the same unfiltered load but returns the collection's DataTable form instead of
        /// converted objects. It also writes PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToNotInvoicedExpenditureCollection report = new QvReportTopChargeToNotInvoicedExpenditureCollection();

            SetLoadParameters(descriptor, report);
            bool loaded = report.Load();
            
            descriptor.RowCount = loaded ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;
            return loaded ?
                report.ConvertToDataTable() : null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies four settings one way, from descriptor to report. RowCount is not copied because
        /// it flows the other way, after loading.
        /// </summary>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor,
            QvReportTopChargeToNotInvoicedExpenditureCollection report)
        {
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Converts each business row with an explicit cast and keeps enumeration order.
        /// </summary>
        internal static IEnumerable<SlQvReportTopChargeToNotInvoicedExpenditure> FillList(
            QvReportTopChargeToNotInvoicedExpenditureCollection reports)
        {
            List<SlQvReportTopChargeToNotInvoicedExpenditure> listResult = new List<SlQvReportTopChargeToNotInvoicedExpenditure>();
                        
            foreach (QvReportTopChargeToNotInvoicedExpenditure report in reports)
            {
                listResult.Add((SlQvReportTopChargeToNotInvoicedExpenditure)report);
            }

            return listResult;
        }

        #endregion

        #region Filter enum

        /// <summary>
        /// Callers' values are cast straight across to the business collection's Filter, so each
        /// member here must match that enum's member by number.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        #endregion
    }
}
