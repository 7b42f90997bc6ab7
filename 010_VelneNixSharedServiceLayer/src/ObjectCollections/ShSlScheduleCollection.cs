/*
 * Serves schedules to service-layer callers by running loads and page moves on a new
 * business-layer schedule collection each call. The caller's descriptor goes into
 * Utils.SetLoadParameters before each load, and RowCount (plus PageNumber for paging and DataTable
 * calls) is written back to it afterwards. Results come back as lists of service schedule objects
 * or as a DataTable, and null on any failed load.
 */
namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    using VelneNix.Shared.BusinessLayer.ObjectCollections;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Shared.ServiceLayer.Objects;
    using System.Collections.Generic;
    using System.Data;

    public class ShSlScheduleCollection
    {
        #region ORDER BY

        /// <summary>
        /// Sort-key strings grouped under ORDER BY; the values are plain literals, and ORDER_BY_ID
        /// is the only lowercase one.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_ENTITY_TYPE = "EntityType";
        public const string ORDER_BY_ENTITY_ID = "EntityId";
        public const string ORDER_BY_ACTION = "Action";

        #endregion ORDER BY

        #region Methods

        /// <summary>
        /// A failed load returns null with RowCount 0; PageNumber in the descriptor stays as it
        /// was.
        /// </summary>
        public static IEnumerable<ShSlSchedule> Load(SlObjectCollectionDescriptor descriptor)
        {
            var schedules = new ShScheduleCollection();
            Utils.SetLoadParameters(descriptor, schedules);

            var result = schedules.Load();
            descriptor.RowCount = (result) ? schedules.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(schedules);
        }

        public static IEnumerable<ShSlSchedule> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The cast maps by numeric value, so the single member All (0) becomes the
            // business-layer Filter member whose value is 0.
            var schedules = new ShScheduleCollection((ShScheduleCollection.Filter)filter, args);
            Utils.SetLoadParameters(descriptor, schedules);

            var result = schedules.Load();
            descriptor.RowCount = (result) ? schedules.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(schedules);
        }

        public static IEnumerable<ShSlSchedule> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var schedules = new ShScheduleCollection();
            Utils.SetLoadParameters(descriptor, schedules);

            // The page move uses only what SetLoadParameters copied from the descriptor, since the
            // collection is new on every call.
            var result = schedules.NextPage(true);
            descriptor.RowCount = (result) ? schedules.RowCount : 0;
            // Copied even on failure: a failed move leaves RowCount at 0 but PageNumber at
            // whatever the collection reports.
            descriptor.PageNumber = schedules.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(schedules);
        }

        public static IEnumerable<ShSlSchedule> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var schedules = new ShScheduleCollection();
            Utils.SetLoadParameters(descriptor, schedules);

            var result = schedules.PreviousPage(true);
            descriptor.RowCount = (result) ? schedules.RowCount : 0;
            descriptor.PageNumber = schedules.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(schedules);
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var schedules = new ShScheduleCollection();
            Utils.SetLoadParameters(descriptor, schedules);

            var result = schedules.Load();
            descriptor.RowCount = (result) ? schedules.RowCount : 0;
            descriptor.PageNumber = schedules.PageNumber;
            // Failure returns null rather than an empty table.
            return (result) ? schedules.ConvertToDataTable() : null;
        }

        #endregion Methods

        #region Behavior Methods

        /// <summary>
        /// Produces a new List in the collection's enumeration order, casting each element to
        /// ShSlSchedule. Empty input gives an empty list.
        /// </summary>
        internal static IEnumerable<ShSlSchedule> FillList(ShScheduleCollection schedules)
        {
            var list = new List<ShSlSchedule>();
            foreach (var schedule in schedules)
            {
                list.Add((ShSlSchedule)schedule);
            }
            return list;
        }

        #endregion Behavior Methods

        #region Nested Classes

        public enum Filter
        {
            All
        }

        #endregion Nested Classes
    }
}
