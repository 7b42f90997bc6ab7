/*
 * Loads item makers through the business-layer collection and returns them as service-layer
 * SlItemMaker objects. Each Load overload builds a new business collection, with or without a
 * filter and its arguments. The descriptor overloads copy sort and paging settings into it with
 * SetLoadParameters before calling Load. FillList then converts the rows. Nothing is kept between
 * calls, and the descriptor is the only state passed in and back out, carrying the row count.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlItemMakerCollection
    {
        /// <summary>
        /// Cast to the business-layer filter by numeric value, so the members must stay in the same
        /// order as that enum: ByName (value 1) becomes whatever member has value 1 there.
        /// </summary>
        public enum Filter
        {
            All,
            ByName,
            ByAutocompleteTerm,
        }

        /// <summary>
        /// Returns null, not an empty list, when Load finds no rows, and sets the descriptor's
        /// RowCount to 0 in that case.
        /// </summary>
        public static IEnumerable<SlItemMaker> Load(SlObjectCollectionDescriptor descriptor)
        {
            var makers = new BusinessLayer.ObjectCollections.ItemMakerCollection();

            SetLoadParameters(descriptor, makers);

            bool hasRows = makers.Load();

            descriptor.RowCount = hasRows ? makers.RowCount : 0;

            return hasRows ? FillList(makers) : null;
        }

        public static IEnumerable<SlItemMaker> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var makers = new BusinessLayer.ObjectCollections.ItemMakerCollection((BusinessLayer.ObjectCollections.ItemMakerCollection.Filter)filter, args);

            SetLoadParameters(descriptor, makers);

            bool hasRows = makers.Load();

            descriptor.RowCount = hasRows ? makers.RowCount : 0;

            return hasRows ? FillList(makers) : null;
        }

        /// <summary>
        /// With no descriptor, sort and paging stay at the business collection's own settings and
        /// no row count is reported anywhere.
        /// </summary>
        public static IEnumerable<SlItemMaker> Load(Filter filter, params object[] args)
        {
            var makers = new BusinessLayer.ObjectCollections.ItemMakerCollection((BusinessLayer.ObjectCollections.ItemMakerCollection.Filter)filter, args);

            bool hasRows = makers.Load();

            return hasRows ? FillList(makers) : null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.ItemMakerCollection makers)
        {
            makers.OrderBy = descriptor.OrderBy;
            makers.OrderDirection = descriptor.OrderDirection;
            makers.PageNumber = descriptor.PageNumber;
            makers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies into a new list, relying on each ItemMaker converting to SlItemMaker, by
        /// inheritance or an implicit operator, for Add to compile.
        /// </summary>
        internal static IEnumerable<SlItemMaker> FillList(BusinessLayer.ObjectCollections.ItemMakerCollection makers)
        {
            var list = new List<SlItemMaker>();
            foreach (ItemMaker itemMaker in makers)
            {
                list.Add(itemMaker);
            }
            return list;
        }
    }
}
