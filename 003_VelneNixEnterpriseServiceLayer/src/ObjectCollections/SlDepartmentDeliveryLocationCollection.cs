using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using BusinessLayer.Objects;

    /// <summary>
    ///     DepartmentDeliveryLocation static collection class for the service layer
    /// </summary>
    public static class SlDepartmentDeliveryLocationCollection
    {
        #region "Filter Constants"

        /// <summary>
        ///     Enum for Filter collection.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            ///     Load the DepartmentDeliveryLocations without applying any business rules.
            /// </summary>
            All,
            /// <summary>
            /// These values reach the business collection's constructor through Load's filter
            /// parameter, and any args must suit the chosen value.
            /// </summary>
            ByDeliveryLocation,
            ByDepartment,
            DefaultLocationByDepartment
        }

        #endregion

        #region "Public Static Methods"

        /// <summary>
        ///     Load and return a DepartmentDeliveryLocation collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static IEnumerable<SlDepartmentDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Each call is stateless: a new collection is built and the descriptor is the only
            // state carried between calls.
            var collection = new DepartmentDeliveryLocationCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            // RowCount is the value callers use to size paging and it is set to 0 when loading
            // fails.
            descriptor.RowCount = success ? collection.RowCount : 0;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return a DepartmentDeliveryLocation collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        /// <param name="filter">Enum.</param>
        public static IEnumerable<SlDepartmentDeliveryLocation> Load(SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            // Args are forwarded unchanged; a DefaultLocationByDepartment or ByDepartment filter
            // needs its department argument here.
            var collection = new DepartmentDeliveryLocationCollection((DepartmentDeliveryLocationCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return the next page of a DepartmentDeliveryLocation collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static IEnumerable<SlDepartmentDeliveryLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new DepartmentDeliveryLocationCollection();
            SetLoadParameters(descriptor, collection);

            // The step starts from descriptor.PageNumber, and the collection's resulting page is
            // copied back afterwards.
            var success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return the previous page of a DepartmentDeliveryLocation collection.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static IEnumerable<SlDepartmentDeliveryLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new DepartmentDeliveryLocationCollection();
            SetLoadParameters(descriptor, collection);

            // The page number reported back may differ from the request when no earlier page
            // exists.
            var success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        ///     Load and return a SlDepartmentDeliveryLocation as a DataTable.
        /// </summary>
        /// <param name="descriptor">SL object collection descriptor.</param>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // The export uses no filter and returns null on failure with RowCount set to 0.
            var collection = new DepartmentDeliveryLocationCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? collection.ConvertToDataTable() : null;
        }

        #endregion
        /// <summary>
        /// Assigning a new collection when the argument is null is visible only inside this method.
        /// A null items argument throws.
        /// </summary>
        internal static void AddDeliveryLocations(DepartmentDeliveryLocationCollection deliveryLocations,
            IEnumerable<SlDepartmentDeliveryLocation> items, bool clear)
        {
            //Create a new collection of DepartmentDeliveryLocationCollection
            if(deliveryLocations == null) deliveryLocations = new DepartmentDeliveryLocationCollection();

            //Clear the DepartmentDeliveryLocationCollection
            if(clear) deliveryLocations.Clear();

            //Add each item to the DepartmentDeliveryLocationCollection
            foreach(var item in items) deliveryLocations.Add(item);
        }
        #region "Private Static Methods"

        /// <summary>
        ///     Set all Load parameters.
        /// </summary>
        /// <param name="descriptor">SLObjectCollection descriptor.</param>
        /// <param name="collection">Collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            DepartmentDeliveryLocationCollection collection)
        {
            // These settings must be set before Load, NextPage or PreviousPage runs, because they
            // drive those calls.
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion
        internal static IEnumerable<SlDepartmentDeliveryLocation> FillList(DepartmentDeliveryLocationCollection collection)
        {
            var deliveryLocations = new List<SlDepartmentDeliveryLocation>();
            // Conversion uses the explicit DepartmentDeliveryLocation operator, and a non-matching
            // element throws on cast.
            foreach(DepartmentDeliveryLocation deliveryLocation in collection) deliveryLocations.Add((SlDepartmentDeliveryLocation)deliveryLocation);
            return deliveryLocations;
        }
    }
}
