/*
 * Exposes a fleet query, filtered by product, maker, user, department, delivery location,
 * identifier, licence number and archive flag, through a descriptor-driven interface. Every public
 * method follows the same sequence: construct a new QvFleetsByDepartmentCollection from the
 * filters, apply the descriptor's OrderBy, OrderDirection, PageNumber and RowsPerPage, call one
 * load or paging operation, then report RowCount back on the descriptor. Failures surface as null
 * with RowCount 0. Because the collection is rebuilt on each call, the descriptor is the only
 * thing linking one page request to the next.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvFleetsByDepartmentCollection
    {
        #region Constants
        /// <summary>
        /// This class never reads these values itself; they are sort keys a caller may place in
        /// descriptor.OrderBy, which is forwarded unchanged. Several values differ from the
        /// constant names, such as ORDER_BY_QUANTITY holding LocationSectionQuantity and
        /// ORDER_BY_BOOKED holding LocationSectionBooked.
        /// </summary>
        public const string ORDER_BY_ITEMNAME = "ItemName";
        public const string ORDER_BY_MAKERNAME = "MakerName";
        public const string ORDER_BY_DEPARTMENTNAME = "DepartmentName";
        public const string ORDER_BY_LOCATIONNAME = "LocationName";
        public const string ORDER_BY_QUANTITY = "LocationSectionQuantity";
        public const string ORDER_BY_IDENTIFIER = "Identifier";
        public const string ORDER_BY_EXPIRATION_DATE = "ExpirationDate";
        public const string ORDER_BY_SERVICE_DATE = "ServiceDate";
        public const string ORDER_BY_LICENSE_NUMBER = "LicenseNumber";
        public const string ORDER_BY_BOOKED = "LocationSectionBooked";
        #endregion

        /// <summary>
        /// The nine filter arguments reach the collection constructor in the same order in all four
        /// public methods. Changing the parameter list here means changing all four methods and
        /// every constructor call.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvFleetsByDepartment> Load(SlObjectCollectionDescriptor descriptor, int userId, 
                                                                                    string productName, string makerName, string userName, 
                                                                                    string departmentName, string deliveryLocationName,
                                                                                    string identifier, string licenseNumber, bool includeArchived)
        {
            var instances = new QvFleetsByDepartmentCollection(userId, productName, makerName, userName, departmentName,
                                                                    deliveryLocationName, identifier, licenseNumber, includeArchived);
      
            // Sort and page settings have to be on the collection before Load is called; moving
            // this call after Load would run the query without them.
            SetLoadParameters(descriptor, instances);

            var loaded = instances.Load();

            // RowCount comes from the collection only when the load succeeded; otherwise it is
            // forced to 0 so the descriptor does not keep a stale count from an earlier call.
            // PageNumber is not written back here.
            descriptor.RowCount = loaded ? instances.RowCount : 0;

            // Returning null on failure lets callers tell a failed load apart from a successful
            // one with zero rows, which yields an empty list.
            if (loaded == false)
                return null;

            return FillList(instances);
        }


        public static IEnumerable<QueryObjects.SlQvFleetsByDepartment> NextPage(SlObjectCollectionDescriptor descriptor, int userId,
                                                                            string productName, string makerName, string userName,
                                                                            string departmentName, string deliveryLocationName,
                                                                            string identifier, string licenseNumber, bool includeArchived)
        {
            var instances = new QvFleetsByDepartmentCollection(userId, productName, makerName, userName, departmentName,
                                                                    deliveryLocationName, identifier, licenseNumber, includeArchived);

            SetLoadParameters(descriptor, instances);

            // The collection starts from descriptor.PageNumber, copied in by SetLoadParameters,
            // and the step is taken from there.
            var loaded = instances.NextPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            // Writing the resulting page number back is what lets the next NextPage or
            // PreviousPage call start where this one ended. This happens even on failure, so the
            // descriptor reflects the collection's PageNumber afterwards either way.
            descriptor.PageNumber = instances.PageNumber;

            if (loaded == false)
                return null;

            return FillList(instances);
        }

        public static IEnumerable<QueryObjects.SlQvFleetsByDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId,
                                                                                string productName, string makerName, string userName,
                                                                                string departmentName, string deliveryLocationName,
                                                                                string identifier, string licenseNumber, bool includeArchived)
        {
            var instances = new QvFleetsByDepartmentCollection(userId, productName, makerName, userName, departmentName,
                                                                    deliveryLocationName, identifier, licenseNumber, includeArchived);

            SetLoadParameters(descriptor, instances);

            var loaded = instances.PreviousPage(true);

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded == false)
                return null;

            return FillList(instances);
        }

        /// <summary>
        /// Produces the same rows as Load, in tabular form via ConvertToDataTable. It also updates
        /// descriptor.PageNumber, which Load leaves alone.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId,
                                                        string productName, string makerName, string userName,
                                                        string departmentName, string deliveryLocationName,
                                                        string identifier, string licenseNumber, bool includeArchived)
        {
            var instances = new QvFleetsByDepartmentCollection(userId, productName, makerName, userName, departmentName,
                                                                    deliveryLocationName, identifier, licenseNumber, includeArchived);

            SetLoadParameters(descriptor, instances);

            var loaded = instances.Load();

            descriptor.RowCount = loaded ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            if (loaded == false)
                return null;

            return instances.ConvertToDataTable();
        }

        #region Private Methods
        /// <summary>
        /// Shared by all four public methods, so any new descriptor setting that should affect the
        /// query must be copied here.
        /// </summary>
        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvFleetsByDepartmentCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<QueryObjects.SlQvFleetsByDepartment> FillList(QvFleetsByDepartmentCollection instances)
        {
            var result = new List<QueryObjects.SlQvFleetsByDepartment>();

            // Builds a new list by casting each element to the service-layer fleet type. A failing
            // cast throws before anything is returned.
            foreach (var instance in instances)
            {
                result.Add((QueryObjects.SlQvFleetsByDepartment)instance);
            }

            return result;
        }
        #endregion
    }
}
