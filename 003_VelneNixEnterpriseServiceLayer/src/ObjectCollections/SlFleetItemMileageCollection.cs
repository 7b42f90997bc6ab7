using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Contains methods to load FleetItemMileages from database to a list of SlFleetItemMileage.
    /// </summary>
    public class SlFleetItemMileageCollection
    {
        /// <summary>
        /// Loads all FleetItemMileages from database to a list of SlFleetItemMileage objects.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <returns>A list of SlFleetItemMileage objects.</returns>
        public static IEnumerable<SlFleetItemMileage> Load(SlObjectCollectionDescriptor descriptor)
        {
            // The descriptor is read and written here: its paging and sort values drive the query,
            // and RowCount is written back so the caller can show totals.
            var FleetItemMileages = new FleetItemMileageCollection();

            // This must run before Load, because the load reads the sort and paging values that
            // are copied onto the collection here.
            SetLoadParameters(descriptor, FleetItemMileages);

            var wereObjectsFound = FleetItemMileages.Load();
            // RowCount is reset to 0 when nothing is found, so a stale count from an earlier call
            // on the same descriptor never survives an empty result.
            descriptor.RowCount = wereObjectsFound ? FleetItemMileages.RowCount : 0;

            // Callers must check for null. An empty result comes back as null, not as an empty
            // list.
            return wereObjectsFound ? FillList(FleetItemMileages) : null;
        }

        /// <summary>
        /// Filter FleetItemMileages from database to a list of SlFleetItemMileage objects.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <param name="filter">Filter used to load objects of collection.</param>
        /// <param name="args">Arguments to use on filter.</param>
        /// <returns>A list of SlFleetItemMileage objects.</returns>
        public static IEnumerable<SlFleetItemMileage> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and its arguments are passed straight to the database collection. The
            // number and order of args must match what that filter expects there.
            var FleetItemMileages = new FleetItemMileageCollection((FleetItemMileageCollection.Filter)filter, args);

            SetLoadParameters(descriptor, FleetItemMileages);

            var wereObjectsFound = FleetItemMileages.Load();
            // This overload, like the unfiltered Load, does not write PageNumber back, so the
            // descriptor keeps the page the caller asked for.
            descriptor.RowCount = wereObjectsFound ? FleetItemMileages.RowCount : 0;

            return wereObjectsFound ? FillList(FleetItemMileages) : null;
        }

        /// <summary>
        /// Gets the next page of SlFleetItemMileage objects.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <returns>A list of objects.</returns>
        public static IEnumerable<SlFleetItemMileage> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var FleetItemMileages = new FleetItemMileageCollection();

            SetLoadParameters(descriptor, FleetItemMileages);

            // The collection moves from the page copied in from the descriptor, so PageNumber must
            // hold the current page before this call.
            var wereObjectsFound = FleetItemMileages.NextPage(true);
            descriptor.RowCount = wereObjectsFound ? FleetItemMileages.RowCount : 0;
            // PageNumber is copied back even when nothing is found, so the descriptor follows
            // whatever page the collection settled on and the next call starts from there.
            descriptor.PageNumber = FleetItemMileages.PageNumber;

            return wereObjectsFound ? FillList(FleetItemMileages) : null;
        }

        /// <summary>
        /// Gets the previous page of SlFleetItemMileage objects.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <returns>A list of objects.</returns>
        public static IEnumerable<SlFleetItemMileage> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var FleetItemMileages = new FleetItemMileageCollection();

            SetLoadParameters(descriptor, FleetItemMileages);

            // This mirrors NextPage. Repeated calls with the same descriptor walk backwards,
            // because the page reached is stored back into it.
            var wereObjectsFound = FleetItemMileages.PreviousPage(true);
            descriptor.RowCount = wereObjectsFound ? FleetItemMileages.RowCount : 0;
            descriptor.PageNumber = FleetItemMileages.PageNumber;

            return wereObjectsFound ? FillList(FleetItemMileages) : null;
        }

        /// <summary>
        /// Loads all FleetItemMileage found on database to a Data Table.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <returns>A data table with loaded data.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var FleetItemMileages = new FleetItemMileageCollection();

            SetLoadParameters(descriptor, FleetItemMileages);

            var wereObjectsFound = FleetItemMileages.Load();
            descriptor.RowCount = wereObjectsFound ? FleetItemMileages.RowCount : 0;
            // Unlike Load, this writes PageNumber back, so a caller reusing the descriptor sees
            // the page the collection actually loaded.
            descriptor.PageNumber = FleetItemMileages.PageNumber;

            // The table comes from the database collection itself, not from service objects, so
            // its columns follow the storage layout. It is null when nothing is found.
            return wereObjectsFound ? FleetItemMileages.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Adds objects of  SlFleetItemMileage to a data base calss of type FleetItemMileageCollection.
        /// </summary>
        /// <param name="mileageCollection">An instance of database class.</param>
        /// <param name="mileages">List of objects of service class.</param>
        /// <param name="clear">Controls if list is to be cleared prior to adding new items.</param>
        internal static void AddItems(FleetItemMileageCollection mileageCollection, IEnumerable<SlFleetItemMileage> mileages, bool clear)
        {
            // A null collection is replaced only inside this method. Items added to a new instance
            // here do not reach the caller.
            if (mileageCollection == null) mileageCollection = new FleetItemMileageCollection();

            // With clear false, the items are appended, and items already present are kept,
            // including duplicates.
            if (clear) mileageCollection.Clear();

            // A null mileages argument throws here; only the target collection gets a null check.
            foreach (var m in mileages)
            {
                // Each service object is added directly, which relies on a conversion from
                // SlFleetItemMileage to the stored item type.
                mileageCollection.Add(m);
            }
        }

        /// <summary>
        /// Sets collection load parameters.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <param name="mileages">FleetItemMileageList of database collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetItemMileageCollection mileages)
        {
            // Whatever OrderBy the caller supplies is passed through unchecked.
            mileages.OrderBy = descriptor.OrderBy;
            mileages.OrderDirection = descriptor.OrderDirection;
            mileages.PageNumber = descriptor.PageNumber;
            mileages.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fill a list of SlFleetItemMileage object with data.
        /// </summary>
        /// <param name="mileages">List of loaded data.</param>
        /// <returns>A list of SlFleetItemMileage objects filled with data.</returns>
        internal static IEnumerable<SlFleetItemMileage> FillList(FleetItemMileageCollection mileages)
        {
            // A null input yields an empty list rather than null. Callers above only pass loaded
            // collections, so their null result comes from the found check, not from here.
            var mileagesList = new List<SlFleetItemMileage>();

            if (mileages != null)
            {
                foreach (var m in mileages)
                {
                    // Each loaded item goes into the service list through a conversion to
                    // SlFleetItemMileage, in the order the database returned it.
                    mileagesList.Add(m);
                }
            }

            return mileagesList;
        }
        /// <summary>
        /// Specifies filter option to use when loading mileage items from database.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// These values are handed to the database collection constructor, which decides which
            /// query and arguments each one uses.
            /// </summary>
            All,
            ByFleetItem
        }

    }
}
