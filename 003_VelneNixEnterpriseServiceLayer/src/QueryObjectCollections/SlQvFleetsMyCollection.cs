/*
 * Bridges the service layer to the business-layer QvFleetsMyCollection for one user's fleet rows,
 * filtered by product, maker, identifier and archive flag. Each public method builds a fresh
 * collection from the filters, copies ordering and paging from the descriptor through
 * SetLoadParameters, runs one load or page move, then writes the row count back into the
 * descriptor. The paging methods and the table export also write back the page number. No state is
 * kept between calls, so the descriptor is what carries the current page from one call to the
 * next. Successful loads are converted row by row by FillList, and a failed load yields null.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System.Collections.Generic;
    using System.Data;
    using BusinessLayer.QueryObjectCollections;
    using BusinessLayer.QueryObjects;
    using Shared.ServiceLayer.Descriptors;
    using QueryObjects;

    public static class SlQvFleetsMyCollection
    {
        /// <summary>
        /// Each value is the property name itself. For example, ORDER_BY_QUANTITY is
        /// "LocationSectionQuantity" and ORDER_BY_USERNAME is "UserFullName", so renaming a
        /// QvFleetsMy property changes these strings.
        /// </summary>
        public const string ORDER_BY_ITEMNAME = nameof(QvFleetsMy.ItemName);
        public const string ORDER_BY_MAKERNAME = nameof(QvFleetsMy.MakerName);
        public const string ORDER_BY_LOCATIONNAME = nameof(QvFleetsMy.LocationName);
        public const string ORDER_BY_QUANTITY = nameof(QvFleetsMy.LocationSectionQuantity);
        public const string ORDER_BY_IDENTIFIER = nameof(QvFleetsMy.Identifier);
        public const string ORDER_BY_EXPIRATION_DATE = nameof(QvFleetsMy.ExpirationDate);
        public const string ORDER_BY_SERVICE_DATE = nameof(QvFleetsMy.ServiceDate);
        public const string ORDER_BY_USERNAME = nameof(QvFleetsMy.UserFullName);
        public const string ORDER_BY_LICENSE_NUMBER = nameof(QvFleetsMy.LicenseNumber);
        public const string ORDER_BY_BOOKED = nameof(QvFleetsMy.LocationSectionBooked);

        public static IEnumerable<SlQvFleetsMy> Load(SlObjectCollectionDescriptor descriptor, int userId, string productName, string makerName, string identifier, bool includeArchived)
        {
            var instances = new QvFleetsMyCollection(userId, productName, makerName, identifier, includeArchived);
            SetLoadParameters(descriptor, instances);

            var result = instances.Load();
            // A failed load reports zero rows. Load leaves descriptor.PageNumber as the caller set
            // it, unlike the paging methods.
            descriptor.RowCount = result ? instances.RowCount : 0;

            // Callers must handle null for failure, which is distinct from the empty list returned
            // when the load succeeds with no rows.
            return result ? FillList(instances) : null;
        }

        public static IEnumerable<SlQvFleetsMy> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string productName, string makerName, string identifier, bool includeArchived)
        {
            var instances = new QvFleetsMyCollection(userId, productName, makerName, identifier, includeArchived);
            SetLoadParameters(descriptor, instances);

            // The collection starts at descriptor.PageNumber, so the move is relative to that
            // page. The resulting page is copied back so the next call continues from it.
            var result = instances.NextPage(true);
            descriptor.RowCount = result ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return result ? FillList(instances) : null;
        }

        public static IEnumerable<SlQvFleetsMy> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string productName, string makerName, string identifier, bool includeArchived)
        {
            var instances = new QvFleetsMyCollection(userId, productName, makerName, identifier, includeArchived);
            SetLoadParameters(descriptor, instances);

            var result = instances.PreviousPage(true);
            descriptor.RowCount = result ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return result ? FillList(instances) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string productName, string makerName, string identifier, bool includeArchived)
        {
            var instances = new QvFleetsMyCollection(userId, productName, makerName, identifier, includeArchived);
            SetLoadParameters(descriptor, instances);

            var result = instances.Load();
            descriptor.RowCount = result ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return result ? instances.ConvertToDataTable() : null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvFleetsMyCollection instances)
        {
            // Copies the descriptor's sort and paging values onto the collection before the query
            // runs, passing them through without any range or null checks.
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvFleetsMy> FillList(QvFleetsMyCollection instances)
        {
            var result = new List<SlQvFleetsMy>();

            // The explicit cast converts each business-layer row into its service-layer form. The
            // result is a fully built list, not a lazy sequence.
            foreach (QvFleetsMy i in instances)
            {
                result.Add((SlQvFleetsMy)i);
            }

            return result;
        }
    }
}
