/*
 * Loads user titles from the business-layer UserTitleCollection and returns them as SlUserTitle
 * items. Two Load overloads take an SlObjectCollectionDescriptor, copy its sort and paging
 * settings onto a new collection and report RowCount back; a third takes only a filter and reports
 * nothing. The filter is mapped onto the business-layer enum by number. On failure null is
 * returned.
 */
using System.Collections.Generic;


using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlUserTitleCollection
    {
        /// <summary>
        /// Cast numerically to UserTitleCollection.Filter, so All = 0 and ByName = 1 must match
        /// that enum's numbers.
        /// </summary>
        public enum Filter
        {
            All = 0,
            ByName = 1
        }

        #region Load

        /// <summary>
        /// Success sets RowCount and returns a new list; failure sets RowCount to 0 and returns
        /// null.
        /// </summary>
        public static IEnumerable<SlUserTitle> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reasons = new UserTitleCollection();
            SetLoadParameters(descriptor, reasons);
            if (reasons.Load())
            {
                descriptor.RowCount = reasons.RowCount;
                return FillList(reasons);
            }

            descriptor.RowCount = 0;

            return null;
        }

        public static IEnumerable<SlUserTitle> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reasons = new UserTitleCollection((UserTitleCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reasons);
            if (reasons.Load())
            {
                descriptor.RowCount = reasons.RowCount;
                return FillList(reasons);
            }

            descriptor.RowCount = 0;

            return null;
        }

        /// <summary>
        /// No descriptor is involved, so ordering and paging stay at whatever the new collection
        /// defaults to and no row count is reported.
        /// </summary>
        public static IEnumerable<SlUserTitle> Load(Filter filter, params object[] args)
        {
            var reasons = new UserTitleCollection((UserTitleCollection.Filter)filter, args);
            if (reasons.Load())
            {
                return FillList(reasons);
            }

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called before Load so the new collection uses the caller's order and page rather than
        /// its defaults.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, UserTitleCollection reasons)
        {
            reasons.OrderBy = descriptor.OrderBy;
            reasons.OrderDirection = descriptor.OrderDirection;
            reasons.PageNumber = descriptor.PageNumber;
            reasons.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Builds a new list with one SlUserTitle per loaded UserTitle, converted without a cast;
        /// an empty collection gives an empty list.
        /// </summary>
        internal static IEnumerable<SlUserTitle> FillList(UserTitleCollection reasons)
        {
            List<SlUserTitle> externalReasons = new List<SlUserTitle>();
            foreach (UserTitle r in reasons)
            {
                externalReasons.Add(r);
            }
            return externalReasons;
        }

        #endregion
    }
}
