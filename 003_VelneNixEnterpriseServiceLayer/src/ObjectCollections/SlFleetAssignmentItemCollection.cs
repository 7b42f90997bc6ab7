using System.Data;
using System.Linq;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    #region SlFleetAssignmentItemCollection    

    /// <summary>
    /// Stateless wrapper over FleetAssignmentItemCollection; every call builds a fresh business
    /// collection, so paging state lives only in the descriptor passed in.
    /// </summary>
    public class SlFleetAssignmentItemCollection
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
            ByFleetAssignment = 1,
            ByFleetAssignmentItem = 2,
            BySupplierItem = 3,
        }

        #endregion

        #region Methods        

        /// <summary>
        /// Loads the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            FleetAssignmentItemCollection items = new FleetAssignmentItemCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.Load();

            // RowCount is reset to zero on failure so callers never keep a count from an earlier
            // load.
            descriptor.RowCount = success ? items.RowCount : 0;

            // A failed load yields null rather than an empty list; callers must tell the two
            // apart.
            if (!success) return null;

            return FillList(items);
        }

        /// <summary>
        /// Loads the collection with a filter using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentItem> Load(SlObjectCollectionDescriptor descriptor, SlFleetAssignmentItemCollection.Filter filter, params object[] args)
        {
            FleetAssignmentItemCollection items = new FleetAssignmentItemCollection((FleetAssignmentItemCollection.Filter)filter, args);

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;

            if (!success) return null;

            return FillList(items);
        }

        /// <summary>
        /// Loads the next page with fleetAssignmentItems in the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentItem> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetAssignmentItemCollection items = new FleetAssignmentItemCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.NextPage(true);

            descriptor.RowCount = success ? items.RowCount : 0;
            // PageNumber is copied back even on failure, so the descriptor follows whatever page
            // the business collection settled on.
            descriptor.PageNumber = items.PageNumber;

            return success ? FillList(items) : null;
        }

        /// <summary>
        /// Loads the previous page with fleetAssignmentItems in the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetAssignmentItemCollection items = new FleetAssignmentItemCollection();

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
            FleetAssignmentItemCollection items = new FleetAssignmentItemCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, items);

            // Retrieves data
            bool success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return success ? items.ConvertToDataTable() : null;
        }

        /// <summary>
        /// When itemCollection is null, a new local collection is filled and then dropped; the
        /// caller sees no items added.
        /// </summary>
        internal static void AddItems(FleetAssignmentItemCollection itemCollection, IEnumerable<SlFleetAssignmentItem> orderItems, bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new FleetAssignmentItemCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            // A null orderItems throws here; items are appended in input order, and duplicates are
            // not filtered.
            foreach (var itemDesc in orderItems)
            {
                // Each service item is added straight to the business collection, relying on the
                // conversion between the two types.
                itemCollection.Add(itemDesc);
            }
        }        

        /// <summary>
        /// All four paging and sort settings must be set before Load or a page call, since those
        /// calls read them.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetAssignmentItemCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlFleetAssignmentItem> FillList(FleetAssignmentItemCollection items)
        {
            List<SlFleetAssignmentItem> itms = new List<SlFleetAssignmentItem>();

            // A null collection gives an empty list, not null.
            if (items == null) return itms;

            foreach (FleetAssignmentItem item in items)
            {
                // Each business object is added as a service object, relying on the conversion
                // between the two types.
                itms.Add(item);
            }

            return itms;
        }        

        #endregion
    }

    #endregion    
}
