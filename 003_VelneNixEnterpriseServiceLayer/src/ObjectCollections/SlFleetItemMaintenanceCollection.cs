/*
 * Serves fleet item maintenance records to the service layer through static wrappers over
 * FleetItemMaintenanceCollection. Every public method starts a new business collection and copies
 * ordering and paging from the descriptor onto it. It then loads or moves one page and passes
 * RowCount back through the descriptor, plus PageNumber for paging and DataTable calls. When
 * retrieval succeeds, FillList or ConvertToDataTable produces the result. When it fails, the
 * caller gets null and a RowCount of 0.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlFleetItemMaintenanceCollection
    {
        /// <summary>
        /// The filtered Load casts this to FleetItemMaintenanceCollection.Filter by value, so All
        /// must remain 0 and ByFleetItem 1 to select the same filters there.
        /// </summary>
        public enum Filter
        {
            All,
            ByFleetItem,
        }

        /// <summary>
        /// Unfiltered load; null comes back when the load fails, and descriptor.RowCount is then 0
        /// rather than any earlier value.
        /// </summary>
        public static IEnumerable<SlFleetItemMaintenance> Load(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemMaintenanceCollection maintenances = new FleetItemMaintenanceCollection();
            SetLoadParameters(descriptor, maintenances);
            bool retrieved = maintenances.Load();

            descriptor.RowCount = retrieved ? maintenances.RowCount : 0;

            if (retrieved)
            {
                return FillList(maintenances);
            }

            return null;
        }

        /// <summary>
        /// The filter is cast and the args handed over as they are, so what args must hold is set
        /// by the business collection's handling of that filter.
        /// </summary>
        public static IEnumerable<SlFleetItemMaintenance> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            FleetItemMaintenanceCollection maintenances = new FleetItemMaintenanceCollection((FleetItemMaintenanceCollection.Filter)filter, args);
            SetLoadParameters(descriptor, maintenances);
            bool retrieved = maintenances.Load();

            descriptor.RowCount = retrieved ? maintenances.RowCount : 0;

            if (retrieved)
            {
                return FillList(maintenances);
            }

            return null;
        }

        /// <summary>
        /// Moves forward from descriptor.PageNumber; the page the collection ends on is written
        /// back whether or not rows came back, keeping the descriptor in step for the next call.
        /// </summary>
        public static IEnumerable<SlFleetItemMaintenance> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemMaintenanceCollection maintenances = new FleetItemMaintenanceCollection();
            SetLoadParameters(descriptor, maintenances);
            bool retrieved = maintenances.NextPage(true);

            descriptor.RowCount = retrieved ? maintenances.RowCount : 0;
            descriptor.PageNumber = maintenances.PageNumber;

            if (retrieved)
            {
                return FillList(maintenances);
            }

            return null;
        }

        /// <summary>
        /// The backward counterpart of NextPage, with the same write-back of RowCount and
        /// PageNumber.
        /// </summary>
        public static IEnumerable<SlFleetItemMaintenance> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemMaintenanceCollection maintenances = new FleetItemMaintenanceCollection();
            SetLoadParameters(descriptor, maintenances);
            bool retrieved = maintenances.PreviousPage(true);

            descriptor.RowCount = retrieved ? maintenances.RowCount : 0;
            descriptor.PageNumber = maintenances.PageNumber;

            if (retrieved)
            {
                return FillList(maintenances);
            }

            return null;
        }

        /// <summary>
        /// Same query as the unfiltered Load, but the rows come back as the collection's DataTable,
        /// and the descriptor's page number is refreshed too.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemMaintenanceCollection maintenances = new FleetItemMaintenanceCollection();
            SetLoadParameters(descriptor, maintenances);
            bool retrieved = maintenances.Load();

            descriptor.RowCount = retrieved ? maintenances.RowCount : 0;
            descriptor.PageNumber = maintenances.PageNumber;

            if (retrieved)
            {
                return maintenances.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Items are appended to what the collection already holds unless clear is true, in which
        /// case its contents are removed first; a null maintenances sequence throws at the loop.
        /// </summary>
        internal static void AddItems(FleetItemMaintenanceCollection maintenanceCollection, IEnumerable<SlFleetItemMaintenance> maintenances, bool clear)
        {
            if (maintenanceCollection == null)
            {
                maintenanceCollection = new FleetItemMaintenanceCollection();
            }
            else if (clear)
            {
                maintenanceCollection.Clear();
            }

            foreach (SlFleetItemMaintenance row in maintenances)
            {
                maintenanceCollection.Add(row);
            }
        }

        /// <summary>
        /// Applies the descriptor's order column, direction, page number and page size to the
        /// collection; all public methods rely on this running before their query.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetItemMaintenanceCollection maintenances)
        {
            maintenances.OrderBy = descriptor.OrderBy;
            maintenances.OrderDirection = descriptor.OrderDirection;
            maintenances.PageNumber = descriptor.PageNumber;
            maintenances.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlFleetItemMaintenance> FillList(FleetItemMaintenanceCollection maintenances)
        {
            List<SlFleetItemMaintenance> result = new List<SlFleetItemMaintenance>();

            // A null collection produces an empty list rather than throwing; otherwise each
            // FleetItemMaintenance is added as an SlFleetItemMaintenance to a new list.
            if (maintenances != null)
            {
                foreach (FleetItemMaintenance row in maintenances)
                {
                    result.Add(row);
                }
            }

            return result;
        }

    }
}
