// <summary>Implements the SL qv report top charge to expenditure collection class</summary>

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using QueryObjects;

    /// <summary>   A sl qv report top charge to expenditure collection. </summary>
    public static class SlQvReportTopChargeToExpenditureCollection
    {
        /// <summary>   Loads the given descriptor. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopChargeToExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToExpenditureCollection topChargeToExpenditure = new QvReportTopChargeToExpenditureCollection();
            SetLoadParameters(descriptor, topChargeToExpenditure);
            // Ordering and paging must be set before Load, because the business collection reads
            // them when fetching rows.
            bool result = topChargeToExpenditure.Load();
            // A failed load sets RowCount to 0, so the descriptor does not keep a count from an
            // earlier call.
            descriptor.RowCount = result ? topChargeToExpenditure.RowCount : 0;
            // Failure returns null, not an empty list; callers must check for null.
            return result ? FillList(topChargeToExpenditure) : null;
        }

        /// <summary>   Loads the given descriptor. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <param name="filter">       Specifies the filter. </param>
        /// <param name="args">         A variable-length parameters list containing arguments. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopChargeToExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and args are passed through unchecked; the business collection reads
            // them.
            QvReportTopChargeToExpenditureCollection topChargeToExpenditure = new QvReportTopChargeToExpenditureCollection((QvReportTopChargeToExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, topChargeToExpenditure);
            bool result = topChargeToExpenditure.Load();
            descriptor.RowCount = result ? topChargeToExpenditure.RowCount : 0;
            return result ? FillList(topChargeToExpenditure) : null;
        }

        /// <summary>   Loads the asynchronous. </summary>
        /// <param name="descriptor">                   The descriptor. </param>
        /// <param name="cancellationToken">            The cancellation token. </param>
        /// <param name="filter">                       Specifies the filter. </param>
        /// <param name="args">                         A variable-length parameters list containing
        ///                                             arguments. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static async Task<IEnumerable<SlQvReportTopChargeToExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
            QvReportTopChargeToExpenditureCollection topChargeToExpenditure = new QvReportTopChargeToExpenditureCollection((QvReportTopChargeToExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, topChargeToExpenditure);
            // Cancellation applies only to the awaited load; the code after it does not check the
            // token.
            var result = await topChargeToExpenditure.LoadAsync(cancellationToken);
            descriptor.RowCount = result ? topChargeToExpenditure.RowCount : 0;
            return result ? FillList(topChargeToExpenditure) : null;
        }

        /// <summary>   Next page. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopChargeToExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToExpenditureCollection topChargeToExpenditure = new QvReportTopChargeToExpenditureCollection();
            SetLoadParameters(descriptor, topChargeToExpenditure);
            // A new instance pages from descriptor.PageNumber, so the descriptor carries the
            // paging position from one call to the next.
            bool result = topChargeToExpenditure.NextPage(true);
            descriptor.RowCount = result ? topChargeToExpenditure.RowCount : 0;
            // PageNumber is written back whether or not the move succeeded.
            descriptor.PageNumber = topChargeToExpenditure.PageNumber;
            return result ? FillList(topChargeToExpenditure) : null;
        }

        /// <summary>   Previous page. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopChargeToExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToExpenditureCollection topChargeToExpenditure = new QvReportTopChargeToExpenditureCollection();
            SetLoadParameters(descriptor, topChargeToExpenditure);
            // This steps back from the page held in the descriptor, the same way NextPage steps
            // forward.
            bool result = topChargeToExpenditure.PreviousPage(true);
            descriptor.RowCount = result ? topChargeToExpenditure.RowCount : 0;
            descriptor.PageNumber = topChargeToExpenditure.PageNumber;
            return result ? FillList(topChargeToExpenditure) : null;
        }

        /// <summary>   Gets the as data table. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   The as data table. </returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopChargeToExpenditureCollection topChargeToExpenditure = new QvReportTopChargeToExpenditureCollection();
            SetLoadParameters(descriptor, topChargeToExpenditure);
            bool result = topChargeToExpenditure.Load();
            descriptor.RowCount = result ? topChargeToExpenditure.RowCount : 0;
            // PageNumber is written back here, unlike Load, so an adjusted page reaches the
            // caller.
            descriptor.PageNumber = topChargeToExpenditure.PageNumber;
            // Gives null on failure, in the same way the list-returning methods do.
            return result ? topChargeToExpenditure.ConvertToDataTable() : null;
        }

        /// <summary>   Set load parameters. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <param name="report">       The report. </param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopChargeToExpenditureCollection report)
        {
            // These four values must be copied on every call because the collection is new each
            // time.
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>   Fill list. </summary>
        /// <param name="reports">  The reports. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Fill List in this
        ///             collection. </returns>
        internal static IEnumerable<SlQvReportTopChargeToExpenditure> FillList(QvReportTopChargeToExpenditureCollection reports)
        {
            var list = new List<SlQvReportTopChargeToExpenditure>();
            // Adding business items to a list of the service type relies on a conversion between
            // the two.
            foreach (QvReportTopChargeToExpenditure item in reports)
            {
                list.Add(item);
            }

            // The copy is eager, so the result stays valid after the business collection is
            // dropped.
            return list;
        }

        /// <summary>   Values that represent Filter. </summary>
        public enum Filter
        {
            /// <summary>
            /// The only filter value; its meaning is decided by the business collection.
            /// </summary>
            BySearchParameters
        }
    }
}
