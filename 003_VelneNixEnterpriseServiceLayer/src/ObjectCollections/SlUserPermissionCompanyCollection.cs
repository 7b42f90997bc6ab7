/*
 * Connects the service layer to the business-layer UserPermissionCompanyCollection. Each public
 * method builds a fresh business collection, copies ordering and paging from the
 * SlObjectCollectionDescriptor through SetLoadParameters, runs a load or page move, and converts
 * the result with FillList or into a DataTable. The descriptor is the only state that carries over
 * between calls, and each method writes the row count back into it. Every read method returns null
 * rather than an empty sequence when the business collection reports no items.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlUserPermissionCompanyCollection
    {
        /// <summary>
        /// Ordering key; SetLoadParameters passes whatever OrderBy the descriptor holds straight
        /// through, without checking it against this constant.
        /// </summary>
        public const string ORDER_BY_ID = "id";

        /// <summary>
        /// Cast to the business-layer Filter by numeric value, not by name, so each member's
        /// position decides which business filter it selects.
        /// </summary>
        public enum Filter
        {
            All,
            ByUserPermission,
            ByUser
        }

        /// <summary>
        /// Loads unfiltered rows for the descriptor's order and page; unlike the paging methods, it
        /// leaves descriptor.PageNumber as the caller set it.
        /// </summary>
        public static IEnumerable<SlUserPermissionCompany> Load(SlObjectCollectionDescriptor descriptor)
        {
            UserPermissionCompanyCollection userPermissionCompany = new UserPermissionCompanyCollection();

            SetLoadParameters(descriptor, userPermissionCompany);

            bool hasItems = userPermissionCompany.Load();

            // RowCount is read only when Load reports items, so a failed or empty load leaves the
            // descriptor at 0.
            descriptor.RowCount = hasItems ? userPermissionCompany.RowCount : 0;

            if (hasItems)
            {
                return FillList(userPermissionCompany);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// args are handed unchanged to the business collection's constructor together with the
        /// filter, with no check here on their count or types.
        /// </summary>
        public static IEnumerable<SlUserPermissionCompany> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            UserPermissionCompanyCollection userPermissionCompany = new UserPermissionCompanyCollection((UserPermissionCompanyCollection.Filter)filter, args);

            SetLoadParameters(descriptor, userPermissionCompany);

            bool hasItems = userPermissionCompany.Load();

            descriptor.RowCount = hasItems ? userPermissionCompany.RowCount : 0;

            if (hasItems)
            {
                return FillList(userPermissionCompany);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlUserPermissionCompany> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            UserPermissionCompanyCollection userPermissionCompany = new UserPermissionCompanyCollection();

            SetLoadParameters(descriptor, userPermissionCompany);

            // Page parameters are set first so the move starts from the descriptor's page; the
            // resulting page is copied back below so the next call continues from there.
            bool hasItems = userPermissionCompany.NextPage(true);

            descriptor.RowCount = hasItems ? userPermissionCompany.RowCount : 0;
            descriptor.PageNumber = userPermissionCompany.PageNumber;

            if (hasItems)
            {
                return FillList(userPermissionCompany);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlUserPermissionCompany> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            UserPermissionCompanyCollection userPermissionCompany = new UserPermissionCompanyCollection();

            SetLoadParameters(descriptor, userPermissionCompany);

            bool hasItems = userPermissionCompany.PreviousPage(true);

            descriptor.RowCount = hasItems ? userPermissionCompany.RowCount : 0;
            descriptor.PageNumber = userPermissionCompany.PageNumber;

            if (hasItems)
            {
                return FillList(userPermissionCompany);
            }
            else
            {
                return null;
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            UserPermissionCompanyCollection userPermissionCompany = new UserPermissionCompanyCollection();

            SetLoadParameters(descriptor, userPermissionCompany);

            bool hasItems = userPermissionCompany.Load();

            descriptor.RowCount = hasItems ? userPermissionCompany.RowCount : 0;
            descriptor.PageNumber = userPermissionCompany.PageNumber;

            if (hasItems)
            {
                return userPermissionCompany.ConvertToDataTable();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Appends each service object to the given business collection after an explicit cast,
        /// optionally clearing it first; with clear false, existing entries stay and duplicates are
        /// not filtered out.
        /// </summary>
        internal static void AddItems(UserPermissionCompanyCollection itemCollection, IEnumerable<SlUserPermissionCompany> items, bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new UserPermissionCompanyCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            foreach (SlUserPermissionCompany userPermissionCompany in items)
            {
                itemCollection.Add((UserPermissionCompany)userPermissionCompany);
            }
        }

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage, because each method starts from a new
        /// collection that otherwise carries none of the caller's order and page settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, UserPermissionCompanyCollection userPermissionCompany)
        {
            userPermissionCompany.OrderBy = descriptor.OrderBy;
            userPermissionCompany.OrderDirection = descriptor.OrderDirection;
            userPermissionCompany.PageNumber = descriptor.PageNumber;
            userPermissionCompany.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a fully materialised List by casting each business item to its service type, so
        /// the result is a snapshot rather than a live view of the collection.
        /// </summary>
        internal static IEnumerable<SlUserPermissionCompany> FillList(UserPermissionCompanyCollection userPermissionCompanies)
        {
            List<SlUserPermissionCompany> list = new List<SlUserPermissionCompany>();

            foreach (UserPermissionCompany item in userPermissionCompanies)
            {
                SlUserPermissionCompany slUserPermissionCompany = (SlUserPermissionCompany)item;

                list.Add(slUserPermissionCompany);
            }

            return list;
        }
    }
}
