/*
 * Exposes the business-layer collection of fleet acquired report rows to the service layer as
 * lists of SlQvFleetEpactAcquiredReport. Every public method creates a new business collection,
 * applies the descriptor's ordering and paging with SetLoadParameters, and runs a load or a page
 * move. It then maps the result through FillList. The descriptor carries paging state between
 * calls: RowCount is written back on every path, and PageNumber only by the two paging methods. On
 * failure the methods return null and set RowCount to 0.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvFleetEpactAcquiredReportCollection
    {

        #region Enumerators

        public enum Filter
        {
            /// <summary>
            /// The filtered Load converts this member to the business collection's Filter by
            /// numeric value, so member order here decides which business filter runs.
            /// </summary>
            BySearchParameters
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unfiltered load of the descriptor's page; PageNumber is not written back.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactAcquiredReport> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            var vehicles = new QvFleetEpactAcquiredReportCollection();
            SetLoadParameters(descriptor, vehicles);

            if (vehicles.Load())
            {
                descriptor.RowCount = vehicles.RowCount;
                return FillList(vehicles);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Follows the same steps as the unfiltered Load, except that the business collection is
        /// built with the cast filter and the raw args.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactAcquiredReport> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            // Create business collection
            var vehicles = new QvFleetEpactAcquiredReportCollection((QvFleetEpactAcquiredReportCollection.Filter)filter, args);
            SetLoadParameters(descriptor, vehicles);

            if (vehicles.Load())
            {
                descriptor.RowCount = vehicles.RowCount;
                return FillList(vehicles);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Moves forward from the descriptor's PageNumber. The page that the business collection
        /// reports is stored back even when the move fails.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactAcquiredReport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            var vehicles = new QvFleetEpactAcquiredReportCollection();
            SetLoadParameters(descriptor, vehicles);

            if (vehicles.NextPage(true))
            {
                descriptor.RowCount = vehicles.RowCount;
                descriptor.PageNumber = vehicles.PageNumber;
                return FillList(vehicles);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = vehicles.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Backward counterpart of NextPage, with the same write-back rules.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactAcquiredReport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            var vehicles = new QvFleetEpactAcquiredReportCollection();
            SetLoadParameters(descriptor, vehicles);

            if (vehicles.PreviousPage(true))
            {
                descriptor.RowCount = vehicles.RowCount;
                descriptor.PageNumber = vehicles.PageNumber;
                return FillList(vehicles);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = vehicles.PageNumber;
                return null;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Copies the order column, direction, page number and rows per page, so the new collection
        /// queries the caller's page.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvFleetEpactAcquiredReportCollection vehicles)
        {
            vehicles.OrderBy = descriptor.OrderBy;
            vehicles.OrderDirection = descriptor.OrderDirection;
            vehicles.PageNumber = descriptor.PageNumber;
            vehicles.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// An empty business collection gives an empty list; the callers return null only when the
        /// load or page move fails.
        /// </summary>
        internal static IEnumerable<SlQvFleetEpactAcquiredReport> FillList(QvFleetEpactAcquiredReportCollection vehicles)
        {
            var list = new List<SlQvFleetEpactAcquiredReport>();
            foreach (var vehicle in vehicles)
            {
                list.Add((SlQvFleetEpactAcquiredReport)vehicle);
            }
            return list;
        }

        #endregion

    }
}
