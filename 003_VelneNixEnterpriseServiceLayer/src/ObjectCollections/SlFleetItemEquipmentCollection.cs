using System.Data;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    #region SlFleetItemEquipmentCollection

    /// <summary>
    /// Stateless wrapper over FleetItemEquipmentCollection; each call creates a new business
    /// collection and carries paging only through the descriptor.
    /// </summary>
    public class SlFleetItemEquipmentCollection
    {
        #region Enums

        /// <summary>
        /// Possibles filters in the collection
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Loads all entities from database
            /// </summary>
            All = 0,
            ByFleetItem = 1,
            BySupplierItem = 2,
        }

        #endregion

        #region Methods        

        /// <summary>
        /// Loads the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetItemEquipment> Load(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemEquipmentCollection items = new FleetItemEquipmentCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.Load();

            // RowCount becomes zero on failure so a stale count from an earlier call is not kept.
            descriptor.RowCount = success ? items.RowCount : 0;

            // Null signals failure; an empty list means a successful load with no rows.
            if (!success) return null;

            return FillList(items);
        }

        /// <summary>
        /// Loads the collection with a filter using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetItemEquipment> Load(SlObjectCollectionDescriptor descriptor, SlFleetItemEquipmentCollection.Filter filter, params object[] args)
        {
            FleetItemEquipmentCollection items = new FleetItemEquipmentCollection((FleetItemEquipmentCollection.Filter)filter, args);

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;

            if (!success) return null;

            return FillList(items);
        }

        /// <summary>
        /// Loads the next page with fleet item equipment in the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetItemEquipment> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemEquipmentCollection items = new FleetItemEquipmentCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.NextPage(true);

            descriptor.RowCount = success ? items.RowCount : 0;
            // PageNumber is written back even when the page move fails, keeping the descriptor in
            // step with the business collection.
            descriptor.PageNumber = items.PageNumber;

            return success ? FillList(items) : null;
        }

        /// <summary>
        /// Loads the previous page with fleet item equipment in the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetItemEquipment> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemEquipmentCollection items = new FleetItemEquipmentCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.PreviousPage(true);

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return success ? FillList(items) : null;
        }

        /// <summary>
        /// Returns the contents of the collection in a DataTable
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemEquipmentCollection items = new FleetItemEquipmentCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return success ? items.ConvertToDataTable() : null;
        }

        /// <summary>
        /// If itemCollection is null, the new collection made here is local and lost on return, so
        /// nothing reaches the caller.
        /// </summary>
        internal static void AddItems(FleetItemEquipmentCollection itemCollection, IEnumerable<SlFleetItemEquipment> orderItems, bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new FleetItemEquipmentCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            // orderItems must not be null; items are appended in order with no duplicate check.
            foreach (var itemDesc in orderItems)
            {
                itemCollection.Add(itemDesc);
            }
        }        

        /// <summary>
        /// Sort and paging settings are copied before any load, as Load and the page calls read
        /// them.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetItemEquipmentCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlFleetItemEquipment> FillList(FleetItemEquipmentCollection items)
        {
            List<SlFleetItemEquipment> itms = new List<SlFleetItemEquipment>();

            // A null collection yields an empty list.
            if (items == null) return itms;

            foreach (FleetItemEquipment item in items)
            {
                itms.Add(item);
            }

            return itms;
        }        

        #endregion
    }

    #endregion    
}
