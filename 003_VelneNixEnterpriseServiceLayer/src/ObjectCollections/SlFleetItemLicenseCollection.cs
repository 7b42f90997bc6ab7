/*
 * Exposes fleet item licenses to the service layer through static methods around
 * FleetItemLicenseCollection. Each call creates its own business collection and applies the
 * descriptor's order and paging settings before querying. It reports the row count back through
 * the same descriptor, and the paging and DataTable calls also report the page number. A
 * successful query yields a new SlFleetItemLicense list or a DataTable, while a failed one yields
 * null with RowCount 0.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlFleetItemLicenseCollection
    {
        /// <summary>
        /// Converted to FleetItemLicenseCollection.Filter by numeric value, so All (0) and
        /// ByFleetItem (1) must line up with that enum's members.
        /// </summary>
        public enum Filter
        {
            All,
            ByFleetItem,
        }

        /// <summary>
        /// A failed load sets descriptor.RowCount to 0 and returns null, so null, not an empty
        /// list, is the signal that nothing was retrieved.
        /// </summary>
        public static IEnumerable<SlFleetItemLicense> Load(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemLicenseCollection licenses = new FleetItemLicenseCollection();
            SetLoadParameters(descriptor, licenses);
            bool retrieved = licenses.Load();

            descriptor.RowCount = retrieved ? licenses.RowCount : 0;

            if (retrieved)
            {
                return FillList(licenses);
            }

            return null;
        }

        /// <summary>
        /// The args are passed untouched to the business collection beside the chosen filter; their
        /// meaning depends on that filter.
        /// </summary>
        public static IEnumerable<SlFleetItemLicense> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            FleetItemLicenseCollection licenses = new FleetItemLicenseCollection((FleetItemLicenseCollection.Filter)filter, args);
            SetLoadParameters(descriptor, licenses);
            bool retrieved = licenses.Load();

            descriptor.RowCount = retrieved ? licenses.RowCount : 0;

            if (retrieved)
            {
                return FillList(licenses);
            }

            return null;
        }

        /// <summary>
        /// Advances from descriptor.PageNumber and stores the page the collection reports back in
        /// the descriptor, even on failure, so repeated calls walk forward.
        /// </summary>
        public static IEnumerable<SlFleetItemLicense> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemLicenseCollection licenses = new FleetItemLicenseCollection();
            SetLoadParameters(descriptor, licenses);
            bool retrieved = licenses.NextPage(true);

            descriptor.RowCount = retrieved ? licenses.RowCount : 0;
            descriptor.PageNumber = licenses.PageNumber;

            if (retrieved)
            {
                return FillList(licenses);
            }

            return null;
        }

        /// <summary>
        /// Steps back one page the same way NextPage steps forward, updating descriptor.PageNumber
        /// with whatever page results.
        /// </summary>
        public static IEnumerable<SlFleetItemLicense> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemLicenseCollection licenses = new FleetItemLicenseCollection();
            SetLoadParameters(descriptor, licenses);
            bool retrieved = licenses.PreviousPage(true);

            descriptor.RowCount = retrieved ? licenses.RowCount : 0;
            descriptor.PageNumber = licenses.PageNumber;

            if (retrieved)
            {
                return FillList(licenses);
            }

            return null;
        }

        /// <summary>
        /// Uses the unfiltered load but hands back the collection's DataTable conversion; unlike
        /// Load, it also updates descriptor.PageNumber.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            FleetItemLicenseCollection licenses = new FleetItemLicenseCollection();
            SetLoadParameters(descriptor, licenses);
            bool retrieved = licenses.Load();

            descriptor.RowCount = retrieved ? licenses.RowCount : 0;
            descriptor.PageNumber = licenses.PageNumber;

            if (retrieved)
            {
                return licenses.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Setting clear to true empties the collection before adding; with false the new items
        /// follow the existing ones. Passing a null item sequence throws when the loop starts.
        /// </summary>
        internal static void AddItems(FleetItemLicenseCollection licenseCollection, IEnumerable<SlFleetItemLicense> licenses, bool clear)
        {
            if (licenseCollection == null)
            {
                licenseCollection = new FleetItemLicenseCollection();
            }
            else if (clear)
            {
                licenseCollection.Clear();
            }

            foreach (SlFleetItemLicense row in licenses)
            {
                licenseCollection.Add(row);
            }
        }

        /// <summary>
        /// Called before each query so the ordering, page number and rows per page from descriptor
        /// shape that query.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetItemLicenseCollection licenses)
        {
            licenses.OrderBy = descriptor.OrderBy;
            licenses.OrderDirection = descriptor.OrderDirection;
            licenses.PageNumber = descriptor.PageNumber;
            licenses.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlFleetItemLicense> FillList(FleetItemLicenseCollection licenses)
        {
            List<SlFleetItemLicense> result = new List<SlFleetItemLicense>();

            // A null collection gives an empty list instead of an exception; otherwise each
            // FleetItemLicense is added as an SlFleetItemLicense to a list separate from the
            // collection.
            if (licenses != null)
            {
                foreach (FleetItemLicense row in licenses)
                {
                    result.Add(row);
                }
            }

            return result;
        }
    }
}
