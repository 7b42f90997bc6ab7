/*
 * Loads one page of shipment item distribution rows through the business-layer collection and
 * returns them as a list. Two Load overloads share SetLoadParameters and FillList. One also
 * reports, through an out flag, when the business Load failed even though the collection shows a
 * positive row count; the other only returns rows or null. Both write the row count back into the
 * descriptor.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    #region Filters and Order by Enums

    public static partial class SlQvShipmentItemDistributionCollection
    {
        /// <summary>
        /// Load casts this value by number to the business-layer Filter, so
        /// BookedByItemLocationAndAccount, which is 0, must line up with the member there that has
        /// value 0.
        /// </summary>
        public enum Filter
        {
            BookedByItemLocationAndAccount = 0
        }

        /// <summary>
        /// This is the only ordering name defined here. It applies when a caller puts it into
        /// descriptor.OrderBy.
        /// </summary>
        public const string ORDER_BY_SHIPMENT = "ShipmentNumber";
        
    }

    #endregion

    #region Load methods

    public static partial class SlQvShipmentItemDistributionCollection
    {
        public static IEnumerable<SlQvShipmentItemDistribution>
                    Load(out bool timeOutError,
                            SlObjectCollectionDescriptor descriptor,
                            Filter filter,
                            params object[] args)
        {
            // An out parameter must be assigned on every path, so the flag starts false and only
            // the check below can raise it.
            timeOutError = false;
            
            var shipmentItemDistributions = new QvShipmentItemDistributionCollection((QvShipmentItemDistributionCollection.Filter)filter, args);

            SetLoadParameters(descriptor, shipmentItemDistributions);

            var loadSuccess = shipmentItemDistributions.Load();

            // The flag is raised only when the load fails and the collection still reports rows.
            // For example, Load false with RowCount 250 gives true, while Load false with RowCount
            // 0 leaves it false. In both cases descriptor.RowCount becomes 0 and null is returned.
            if (!loadSuccess && shipmentItemDistributions.RowCount > 0)
                timeOutError = true;

            descriptor.RowCount = loadSuccess ? shipmentItemDistributions.RowCount : 0;

            if (loadSuccess)
                return FillList(shipmentItemDistributions);

            return null;

        }

        /// <summary>
        /// Works like the overload above but reports only success or failure: rows on success, null
        /// with RowCount 0 otherwise.
        /// </summary>
        public static IEnumerable<SlQvShipmentItemDistribution>
                    Load(SlObjectCollectionDescriptor descriptor,
                            Filter filter,
                            params object[] args)
        {
            var shipmentItemDistributions = new QvShipmentItemDistributionCollection((QvShipmentItemDistributionCollection.Filter)filter, args);

            SetLoadParameters(descriptor, shipmentItemDistributions);

            var loadSuccess = shipmentItemDistributions.Load();

            descriptor.RowCount = loadSuccess ? shipmentItemDistributions.RowCount : 0;

            if (loadSuccess)
                return FillList(shipmentItemDistributions);

            return null;
        }

        /// <summary>
        /// Copies order, direction, page number and page size onto the collection, and both
        /// overloads call it before the business Load.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                    QvShipmentItemDistributionCollection shipmentItemDistributions)
        {
            shipmentItemDistributions.OrderBy = descriptor.OrderBy;
            shipmentItemDistributions.OrderDirection = descriptor.OrderDirection;
            shipmentItemDistributions.PageNumber = descriptor.PageNumber;
            shipmentItemDistributions.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Adds each distribution the business collection enumerates to a new list, in enumeration
        /// order.
        /// </summary>
        internal static IEnumerable<SlQvShipmentItemDistribution>
                    FillList(QvShipmentItemDistributionCollection shipmentItemDistributions)
        {
            var list = new List<SlQvShipmentItemDistribution>();

            foreach (var shipmentItemDistribution in shipmentItemDistributions)
            {
                list.Add(shipmentItemDistribution);
            }

            return list;

        }
    }

    #endregion
}
