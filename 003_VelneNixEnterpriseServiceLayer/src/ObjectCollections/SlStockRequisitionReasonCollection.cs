/*
 * Wraps StockRequisitionReasonCollection so the service layer gets lists of
 * SlStockRequisitionReason. Two Load overloads copy ordering and paging from a descriptor and
 * report RowCount back into it. A third loads by filter alone, using the collection's own
 * defaults. Each call uses a new business collection, and a failed load returns null.
 */
using System.Collections.Generic;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockRequisitionReasonCollection
    {
        /// <summary>
        /// Cast by integer value to StockRequisitionReasonCollection.Filter, so All is 0 and ByType
        /// is 1. The args passed with ByType are handed to the business constructor untouched.
        /// </summary>
        public enum Filter
        {
            All,
            ByType
        }

        public static IEnumerable<SlStockRequisitionReason> Load(SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionReasonCollection reasons = new StockRequisitionReasonCollection();          
            SetLoadParameters(descriptor, reasons);
            var loaded = reasons.Load();
            // RowCount is zeroed on failure. Unlike some service collections, no PageNumber is
            // written back from this wrapper.
            descriptor.RowCount = loaded ? reasons.RowCount : 0;

            if (loaded)
            {
                return FillList(reasons);
            }
            else
                return null;
        }

        public static IEnumerable<SlStockRequisitionReason> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            StockRequisitionReasonCollection reasons = new StockRequisitionReasonCollection((StockRequisitionReasonCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reasons);
            var loaded = reasons.Load();
            descriptor.RowCount = loaded ? reasons.RowCount : 0;

            if (loaded)
            {
                return FillList(reasons);
            }
            else
                return null;
        }

        /// <summary>
        /// Without a descriptor, SetLoadParameters is skipped, so ordering and paging keep the
        /// collection's defaults and no row count is reported anywhere.
        /// </summary>
        public static IEnumerable<SlStockRequisitionReason> Load(Filter filter, params object[] args)
        {
            StockRequisitionReasonCollection reasons = new StockRequisitionReasonCollection((StockRequisitionReasonCollection.Filter)filter, args);
            var loaded = reasons.Load();
            if (loaded)
            {
                return FillList(reasons);
            }
            else
                return null;
        }

        #region Private Methods

        /// <summary>
        /// Copies only the four order and paging values onto the business collection, leaving any
        /// filter from the constructor in place.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockRequisitionReasonCollection reasons)
        {
            reasons.OrderBy = descriptor.OrderBy;
            reasons.OrderDirection = descriptor.OrderDirection;
            reasons.PageNumber = descriptor.PageNumber;
            reasons.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each business-layer reason is added directly to a List of the service-level type, so it
        /// must be assignable to SlStockRequisitionReason.
        /// </summary>
        internal static IEnumerable<SlStockRequisitionReason> FillList(StockRequisitionReasonCollection reasons)
        {
            List<SlStockRequisitionReason> list = new List<SlStockRequisitionReason>();

            foreach (BusinessLayer.Objects.StockRequisitionReason reason in reasons)
            {
                list.Add(reason);
            }

            return list;
        }
        #endregion
    }

}
