/*
 * Lets service-layer callers load and page schedule recurrences through the business-layer
 * recurrence collection. Each method creates a new collection, held in a variable named
 * applicationVersions, and applies the caller's descriptor to it through Utils.SetLoadParameters.
 * It then loads or moves a page and reports RowCount, and for paging and DataTable calls
 * PageNumber, back through the descriptor. Nothing persists in this class between calls.
 */
namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    using VelneNix.Shared.BusinessLayer.ObjectCollections;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Shared.ServiceLayer.Objects;
    using System.Collections.Generic;
    using System.Data;

    public class ShSlScheduleRecurrenceCollection
    {
        #region ORDER BY

        /// <summary>
        /// The sort-key literals are the same four strings used by the schedule collection's ORDER
        /// BY constants.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_ENTITY_TYPE = "EntityType";
        public const string ORDER_BY_ENTITY_ID = "EntityId";
        public const string ORDER_BY_ACTION = "Action";

        #endregion ORDER BY

        #region Methods

        /// <summary>
        /// On failure RowCount is forced to 0 and null is returned, so an empty result and a failed
        /// load differ only in null versus an empty list.
        /// </summary>
        public static IEnumerable<ShSlScheduleRecurrence> Load(SlObjectCollectionDescriptor descriptor)
        {
            var applicationVersions = new ShScheduleRecurrenceCollection();
            Utils.SetLoadParameters(descriptor, applicationVersions);

            var result = applicationVersions.Load();
            descriptor.RowCount = (result) ? applicationVersions.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(applicationVersions);
        }

        public static IEnumerable<ShSlScheduleRecurrence> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Enum conversion is by numeric value: All (0) selects the business-layer Filter
            // member numbered 0. args is forwarded unchanged.
            var applicationVersions = new ShScheduleRecurrenceCollection((ShScheduleRecurrenceCollection.Filter)filter, args);
            Utils.SetLoadParameters(descriptor, applicationVersions);

            var result = applicationVersions.Load();
            descriptor.RowCount = (result) ? applicationVersions.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(applicationVersions);
        }

        public static IEnumerable<ShSlScheduleRecurrence> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var applicationVersions = new ShScheduleRecurrenceCollection();
            Utils.SetLoadParameters(descriptor, applicationVersions);

            // Because the collection is new, its paging position comes only from the settings
            // SetLoadParameters applied from the descriptor.
            var result = applicationVersions.NextPage(true);
            descriptor.RowCount = (result) ? applicationVersions.RowCount : 0;
            // Set whether or not the move succeeded; callers should read RowCount or the null
            // return to detect failure, not PageNumber.
            descriptor.PageNumber = applicationVersions.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(applicationVersions);
        }

        public static IEnumerable<ShSlScheduleRecurrence> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var applicationVersions = new ShScheduleRecurrenceCollection();
            Utils.SetLoadParameters(descriptor, applicationVersions);

            var result = applicationVersions.PreviousPage(true);
            descriptor.RowCount = (result) ? applicationVersions.RowCount : 0;
            descriptor.PageNumber = applicationVersions.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(applicationVersions);
        }

        /// <summary>
        /// Unfiltered load returned as a DataTable built by the business collection; null on
        /// failure, with RowCount 0.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var applicationVersions = new ShScheduleRecurrenceCollection();
            Utils.SetLoadParameters(descriptor, applicationVersions);

            var result = applicationVersions.Load();
            descriptor.RowCount = (result) ? applicationVersions.RowCount : 0;
            descriptor.PageNumber = applicationVersions.PageNumber;
            return (result) ? applicationVersions.ConvertToDataTable() : null;
        }

        #endregion Methods

        #region Behavior Methods

        /// <summary>
        /// Casts each enumerated element to ShSlScheduleRecurrence into a new List, keeping
        /// enumeration order; no elements gives an empty list.
        /// </summary>
        internal static IEnumerable<ShSlScheduleRecurrence> FillList(ShScheduleRecurrenceCollection applicationVersions)
        {
            var list = new List<ShSlScheduleRecurrence>();
            foreach (var applicationVersion in applicationVersions)
            {
                list.Add((ShSlScheduleRecurrence)applicationVersion);
            }
            return list;
        }

        #endregion Behavior Methods

        #region Nested Classes

        /// <summary>
        /// Must match the numeric values of the business-layer Filter enum that Load casts it to.
        /// </summary>
        public enum Filter
        {
            All
        }

        #endregion Nested Classes
    }
}
