/*
 * Adapts the business-layer fleet report collection for the service layer, returning rows as
 * SlQvFleetEpactReport objects. Each call starts from a new business collection, so
 * SetLoadParameters must copy the descriptor's order and paging settings into it before any load
 * or page move. On success the results go through FillList; on failure the caller gets null and a
 * RowCount of 0. NextPage and PreviousPage also store the resulting page number in the descriptor,
 * which is how the paging position carries from one call to the next.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvFleetEpactReportCollection
    {

        #region Enumerators

        public enum Filter
        {
            /// <summary>
            /// The filtered Load overload casts this to the business collection's Filter by numeric
            /// value.
            /// </summary>
            BySearchParameters
        }

        #endregion

        #region Methods

        /// <summary>
        /// RowCount is taken from the business collection after a successful load; PageNumber is
        /// left as supplied.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactReport> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            var vehicles = new QvFleetEpactReportCollection();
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
        /// The args array goes unchanged to the business collection's filtered constructor, and
        /// this class does no checking of its length or types.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactReport> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            // Create business collection
            var vehicles = new QvFleetEpactReportCollection((QvFleetEpactReportCollection.Filter)filter, args);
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
        /// The page number is copied back on both branches, so a failed move still leaves the
        /// descriptor on the page the business collection reports.
        /// </summary>
        public static IEnumerable<SlQvFleetEpactReport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            var vehicles = new QvFleetEpactReportCollection();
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

        public static IEnumerable<SlQvFleetEpactReport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            var vehicles = new QvFleetEpactReportCollection();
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
        /// Settings flow one way here, from descriptor to collection; results flow back only
        /// through the calling methods.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvFleetEpactReportCollection vehicles)
        {
            vehicles.OrderBy = descriptor.OrderBy;
            vehicles.OrderDirection = descriptor.OrderDirection;
            vehicles.PageNumber = descriptor.PageNumber;
            vehicles.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each row to the service-layer type, in the order the business collection
        /// enumerates them.
        /// </summary>
        internal static IEnumerable<SlQvFleetEpactReport> FillList(QvFleetEpactReportCollection vehicles)
        {
            var list = new List<SlQvFleetEpactReport>();
            foreach (var vehicle in vehicles)
            {
                list.Add((SlQvFleetEpactReport)vehicle);
            }
            return list;
        }

        #endregion

    }
}
