/*
 * Service-layer entry points that load department accounts through the business-layer
 * DepartmentAccountCollection and return them as SlDepartmentAccount lists or as a DataTable. Each
 * public method builds a fresh collection and copies the caller's sort and paging settings into it
 * with SetLoadParameters. It then runs a load or a page move and writes RowCount back onto the
 * same descriptor. The paging and table calls also write back PageNumber. The descriptor is
 * therefore both input and output, and callers reuse it from call to call to move through pages. A
 * failed load sets RowCount to 0 and returns null, not an empty list.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using BusinessLayer.ObjectCollections;
    using BusinessLayer.Objects;
    using Objects;
    using Shared.ServiceLayer.Descriptors;
    using System.Collections.Generic;
    using System.Data;

    public static class SlDepartmentAccountCollection
    {
        /// <summary>
        /// The filtered Load casts this enum to DepartmentAccountCollection.Filter by its
        /// underlying integer value, so each member's position must match the business-layer enum.
        /// </summary>
        public enum Filter
        {
            All
        }

        public static IEnumerable<SlDepartmentAccount> Load(SlObjectCollectionDescriptor descriptor)
        {
            var departmentAccounts = new DepartmentAccountCollection();

            SetLoadParameters(descriptor, departmentAccounts);

            var loaded = departmentAccounts.Load();
            // Set to 0 on failure so the descriptor does not keep a count from an earlier call.
            descriptor.RowCount = loaded ? departmentAccounts.RowCount : 0;

            if (loaded)
            {
                return FillList(departmentAccounts);
            }

            return null;
        }

        /// <summary>
        /// args is passed unchanged to the business-layer constructor; what it must hold depends on
        /// how that collection handles the chosen filter.
        /// </summary>
        public static IEnumerable<SlDepartmentAccount> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var departmentAccounts = new DepartmentAccountCollection((DepartmentAccountCollection.Filter)filter, args);

            SetLoadParameters(descriptor, departmentAccounts);

            var loaded = departmentAccounts.Load();
            descriptor.RowCount = loaded ? departmentAccounts.RowCount : 0;

            if (loaded)
            {
                return FillList(departmentAccounts);
            }

            return null;
        }

        public static IEnumerable<SlDepartmentAccount> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var departmentAccounts = new DepartmentAccountCollection();

            SetLoadParameters(descriptor, departmentAccounts);

            // The collection starts from the descriptor's page, and its PageNumber after the move
            // is copied back, so a later call with the same descriptor starts where this one
            // ended.
            var loaded = departmentAccounts.NextPage(true);
            descriptor.RowCount = loaded ? departmentAccounts.RowCount : 0;
            descriptor.PageNumber = departmentAccounts.PageNumber;

            if (loaded)
            {
                return FillList(departmentAccounts);
            }

            return null;
        }

        public static IEnumerable<SlDepartmentAccount> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var departmentAccounts = new DepartmentAccountCollection();

            SetLoadParameters(descriptor, departmentAccounts);

            var loaded = departmentAccounts.PreviousPage(true);
            descriptor.RowCount = loaded ? departmentAccounts.RowCount : 0;
            descriptor.PageNumber = departmentAccounts.PageNumber;

            if (loaded)
            {
                return FillList(departmentAccounts);
            }

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var departmentAccounts = new DepartmentAccountCollection();

            SetLoadParameters(descriptor, departmentAccounts);

            var loaded = departmentAccounts.Load();
            descriptor.RowCount = loaded ? departmentAccounts.RowCount : 0;
            descriptor.PageNumber = departmentAccounts.PageNumber;

            if (loaded)
            {
                return departmentAccounts.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Runs before every load or page move so the new collection uses the caller's order
        /// column, direction, page and page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, DepartmentAccountCollection departmentAccounts)
        {
            departmentAccounts.OrderBy = descriptor.OrderBy;
            departmentAccounts.OrderDirection = descriptor.OrderDirection;
            departmentAccounts.PageNumber = descriptor.PageNumber;
            departmentAccounts.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds the whole list eagerly, so the collection is fully enumerated before the method
        /// returns.
        /// </summary>
        internal static IEnumerable<SlDepartmentAccount> FillList(DepartmentAccountCollection departmentAccounts)
        {
            var list = new List<SlDepartmentAccount>();

            foreach (var departmentAccount in departmentAccounts)
            {
                // Relies on an implicit conversion from the collection's element type to
                // SlDepartmentAccount.
                SlDepartmentAccount item = departmentAccount;

                list.Add(item);
            }

            return list;
        }
    }
}
