/*
 * Adapts the business-layer top departments expenditure report collection to a descriptor-driven
 * service API. A call creates a new business collection, and SetLoadParameters applies the
 * descriptor's order and paging settings. The call then loads or moves a page and reports the row
 * count back into the descriptor. FillList turns the business rows into service objects. Because
 * nothing is cached here, the descriptor carries all paging state from one call to the next. Null
 * is returned only when loading fails.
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
    public static class SlQvReportTopDepartmentsExpenditureCollection
    {
        #region Public Methods

        public static IEnumerable<SlQvReportTopDepartmentsExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopDepartmentsExpenditureCollection report = new QvReportTopDepartmentsExpenditureCollection();

            // Ordering and paging reach the new collection only through this copy, which must
            // happen before the load.
            SetLoadParameters(descriptor, report);
            bool loaded = report.Load();

            // A failed load writes 0, so the descriptor never keeps a row count from a previous
            // call.
            descriptor.RowCount = loaded ? report.RowCount : 0;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// The explicit enum cast maps members by integer value, so reordering either Filter enum
        /// changes which business filter runs. The args go to the business constructor as given.
        /// </summary>
        public static IEnumerable<SlQvReportTopDepartmentsExpenditure> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            QvReportTopDepartmentsExpenditureCollection report = new QvReportTopDepartmentsExpenditureCollection((QvReportTopDepartmentsExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, report);
            bool loaded = report.Load();

            descriptor.RowCount = loaded ? report.RowCount : 0;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// The async form of the filtered Load. The token goes to the business LoadAsync, and the
        /// descriptor is updated only after the await completes normally.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportTopDepartmentsExpenditure>> LoadAsync(
            SlObjectCollectionDescriptor descriptor,
            CancellationToken cancellationToken,
            Filter filter,
            params object[] args)
        {
            QvReportTopDepartmentsExpenditureCollection report = new QvReportTopDepartmentsExpenditureCollection((QvReportTopDepartmentsExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, report);
            bool loaded = await report.LoadAsync(cancellationToken);

            descriptor.RowCount = loaded ? report.RowCount : 0;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Writes the collection's PageNumber back after the move, so a later NextPage on the same
        /// descriptor continues from the page reached here.
        /// </summary>
        public static IEnumerable<SlQvReportTopDepartmentsExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopDepartmentsExpenditureCollection report = new QvReportTopDepartmentsExpenditureCollection();

            SetLoadParameters(descriptor, report);
            bool loaded = report.NextPage(true);

            descriptor.RowCount = loaded ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Same flow as NextPage but moves backward; the resulting page number is written back to
        /// the descriptor.
        /// </summary>
        public static IEnumerable<SlQvReportTopDepartmentsExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopDepartmentsExpenditureCollection report = new QvReportTopDepartmentsExpenditureCollection();

            SetLoadParameters(descriptor, report);
            bool loaded = report.PreviousPage(true);

            descriptor.RowCount = loaded ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;
            return loaded ?
                FillList(report) : null;
        }
        /// <summary>
        /// Loads without a filter and returns the DataTable conversion. It writes both RowCount and
        /// PageNumber back into the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopDepartmentsExpenditureCollection report = new QvReportTopDepartmentsExpenditureCollection();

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
        /// Writes the descriptor's four settings onto the report; nothing flows back from here.
        /// </summary>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor,
            QvReportTopDepartmentsExpenditureCollection report)
        {
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// An explicit cast converts each business row, in enumeration order; a successful load
        /// with zero rows gives an empty list.
        /// </summary>
        internal static IEnumerable<SlQvReportTopDepartmentsExpenditure> FillList(
            QvReportTopDepartmentsExpenditureCollection reports)
        {
            List<SlQvReportTopDepartmentsExpenditure> listResult = new List<SlQvReportTopDepartmentsExpenditure>();
                        
            foreach (QvReportTopDepartmentsExpenditure report in reports)
            {
                listResult.Add((SlQvReportTopDepartmentsExpenditure)report);
            }

            return listResult;
        }

        #endregion

        #region Filter enum

        /// <summary>
        /// Members here are matched by number to the business collection's Filter when cast, so
        /// both lists must stay aligned.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        #endregion
    }
}
