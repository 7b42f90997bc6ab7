/*
 * Turns business-layer FleetItemFuelCostCollection results into SlFleetItemFuelCost objects or a
 * DataTable for service callers. Every loader follows the same order: new collection, then
 * SetLoadParameters copying sort and paging from the descriptor, then Load, NextPage or
 * PreviousPage. After that it writes RowCount, and for paging and DataTable calls PageNumber, back
 * to the descriptor before converting. Paging state lives only in the descriptor, which the caller
 * passes back on the next call. AddItems copies service objects into a business collection, and
 * FillList converts in the other direction.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlFleetItemFuelCostCollection
    {
        /// <summary>
        /// Cast by number to FleetItemFuelCostCollection.Filter: All is 0 and ByFleetItem is 1. The
        /// two enums must keep the same order.
        /// </summary>
        public enum Filter
        {
            All,
            ByFleetItem
        }

        /// <summary>
        /// Loads without a filter. A failed load gives null and sets RowCount to 0.
        /// </summary>
        public static IEnumerable<SlFleetItemFuelCost> Load(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetItemFuelCostCollection fuelCostCollection = new FleetItemFuelCostCollection();
            SetLoadParameters(descriptor, fuelCostCollection);

            // Load info
            var successfull = fuelCostCollection.Load();

            // Return list
            descriptor.RowCount = successfull ? fuelCostCollection.RowCount : 0;
            // On success the list comes from FillList. Callers see null only when the load itself
            // fails.
            return successfull ? FillList(fuelCostCollection) : null;
        }

        /// <summary>
        /// With clear true the collection is emptied before the fuel costs are added. With clear
        /// false they are appended. An empty fuelCosts sequence adds nothing.
        /// </summary>
        internal static void AddItems(FleetItemFuelCostCollection fuelCostCollection, IEnumerable<SlFleetItemFuelCost> fuelCosts, bool clear)
        {
            if (fuelCostCollection == null)
            {
                fuelCostCollection = new FleetItemFuelCostCollection();
            }

            if (clear)
            {
                fuelCostCollection.Clear();
            }

            foreach (SlFleetItemFuelCost fuelCost in fuelCosts)
            {
                fuelCostCollection.Add(fuelCost);
            }
        }

        /// <summary>
        /// The filter chosen here and args are forwarded to the business collection's constructor.
        /// SetLoadParameters then adds sort and paging on top of them.
        /// </summary>
        public static IEnumerable<SlFleetItemFuelCost> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            //Init parameters
            FleetItemFuelCostCollection fuelCostCollection = new FleetItemFuelCostCollection((FleetItemFuelCostCollection.Filter)filter, args);
            SetLoadParameters(descriptor, fuelCostCollection);

            // Load info
            var successfull = fuelCostCollection.Load();

            // Return list
            descriptor.RowCount = successfull ? fuelCostCollection.RowCount : 0;
            return successfull ? FillList(fuelCostCollection) : null;
        }

        /// <summary>
        /// The page number in the descriptor is the start point. The collection's page number after
        /// the move is stored back, so repeated calls continue from it.
        /// </summary>
        public static IEnumerable<SlFleetItemFuelCost> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetItemFuelCostCollection fuelCostCollection = new FleetItemFuelCostCollection();
            SetLoadParameters(descriptor, fuelCostCollection);

            // Load info
            var successfull = fuelCostCollection.NextPage(true);

            // Return list
            descriptor.RowCount = successfull ? fuelCostCollection.RowCount : 0;
            descriptor.PageNumber = fuelCostCollection.PageNumber;
            return successfull ? FillList(fuelCostCollection) : null;
        }

        public static IEnumerable<SlFleetItemFuelCost> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetItemFuelCostCollection fuelCostCollection = new FleetItemFuelCostCollection();
            SetLoadParameters(descriptor, fuelCostCollection);

            // Load info
            var successfull = fuelCostCollection.PreviousPage(true);

            // Return list
            descriptor.RowCount = successfull ? fuelCostCollection.RowCount : 0;
            // Stored even when the move fails, so the descriptor reflects the collection's page
            // number either way.
            descriptor.PageNumber = fuelCostCollection.PageNumber;
            return successfull ? FillList(fuelCostCollection) : null;
        }

        /// <summary>
        /// Also updates PageNumber, which Load does not. It returns the collection's DataTable
        /// instead of converted objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetItemFuelCostCollection fuelCostCollection = new FleetItemFuelCostCollection();
            SetLoadParameters(descriptor, fuelCostCollection);

            // Load info
            var successfull = fuelCostCollection.Load();

            // Return list
            descriptor.RowCount = successfull ? fuelCostCollection.RowCount : 0;
            descriptor.PageNumber = fuelCostCollection.PageNumber;
            return successfull ? fuelCostCollection.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Only order and paging are copied. The filter stays as set by the constructor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetItemFuelCostCollection fuelCosts)
        {
            fuelCosts.OrderBy = descriptor.OrderBy;
            fuelCosts.OrderDirection = descriptor.OrderDirection;
            fuelCosts.PageNumber = descriptor.PageNumber;
            fuelCosts.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Always returns a list: a null or empty collection gives an empty list. Each business
        /// object becomes an SlFleetItemFuelCost through the assignment.
        /// </summary>
        internal static IEnumerable<SlFleetItemFuelCost> FillList(FleetItemFuelCostCollection fuelCosts)
        {
            List<SlFleetItemFuelCost> itemFuelCosts = new List<SlFleetItemFuelCost>();
            if (fuelCosts != null)
                foreach (BusinessLayer.Objects.FleetItemFuelCost fuelCost in fuelCosts)
                {
                    SlFleetItemFuelCost itemFuelCost = fuelCost;
                    itemFuelCosts.Add(itemFuelCost);
                }
            return itemFuelCosts;
        }
    }
}
