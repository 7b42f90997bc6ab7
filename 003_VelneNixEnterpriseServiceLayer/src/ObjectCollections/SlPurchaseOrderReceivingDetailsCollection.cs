/*
 * Wraps the business-layer purchase order receiving details collection for service-layer callers.
 * Each public method builds a fresh business collection and copies sort and paging settings from
 * the descriptor through SetLoadParameters. It then runs a load or page move and writes RowCount
 * back onto the same descriptor, plus PageNumber for page moves and the DataTable call, so the
 * descriptor carries settings in and results out. Results come back as service-layer objects
 * through FillList or as a DataTable. A failed load yields null rather than an empty sequence.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.ServiceLayer.Objects;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
    public class SlPurchaseOrderReceivingDetailsCollection {
        /// <summary>
        /// The filtered Load casts this enum by numeric value, so All (0) and
        /// ByPurchaseOrderReceiving (1) must keep the same order as the business-layer Filter they
        /// become.
        /// </summary>
        public enum Filter { All, ByPurchaseOrderReceiving };

        public static IEnumerable<SlPurchaseOrderReceivingDetails> Load(SlObjectCollectionDescriptor descriptor) {
            PurchaseOrderReceivingDetailsCollection busPurchaseOrderReceivingDetailss = new PurchaseOrderReceivingDetailsCollection();

            SetLoadParameters(descriptor, busPurchaseOrderReceivingDetailss);

            bool loaded = busPurchaseOrderReceivingDetailss.Load();

            // RowCount drops to 0 when Load reports failure, so a reused descriptor does not keep
            // the count from an earlier call.
            descriptor.RowCount = loaded ? busPurchaseOrderReceivingDetailss.RowCount : 0;

            return loaded ? FillList(busPurchaseOrderReceivingDetailss) : null;
        }

        /// <summary>
        /// args go to the business collection unchanged, together with the converted filter; this
        /// method does not inspect them.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderReceivingDetails> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args) {
            PurchaseOrderReceivingDetailsCollection busPurchaseOrderReceivingDetailss =
                new PurchaseOrderReceivingDetailsCollection((PurchaseOrderReceivingDetailsCollection.Filter)filter, args);

            SetLoadParameters(descriptor, busPurchaseOrderReceivingDetailss);

            bool loaded = busPurchaseOrderReceivingDetailss.Load();

            descriptor.RowCount = loaded ? busPurchaseOrderReceivingDetailss.RowCount : 0;

            return loaded ? FillList(busPurchaseOrderReceivingDetailss) : null;
        }

        public static IEnumerable<SlPurchaseOrderReceivingDetails> NextPage(SlObjectCollectionDescriptor descriptor) {
            PurchaseOrderReceivingDetailsCollection busPurchaseOrderReceivingDetailss = new PurchaseOrderReceivingDetailsCollection();

            SetLoadParameters(descriptor, busPurchaseOrderReceivingDetailss);

            // The page move starts from the PageNumber that SetLoadParameters copied in, and the
            // collection's resulting page is copied back below.
            bool loaded = busPurchaseOrderReceivingDetailss.NextPage(true);

            descriptor.RowCount = loaded ? busPurchaseOrderReceivingDetailss.RowCount : 0;
            // PageNumber is written back even when the move fails, while RowCount falls to 0 in
            // that case.
            descriptor.PageNumber = busPurchaseOrderReceivingDetailss.PageNumber;

            return loaded ? FillList(busPurchaseOrderReceivingDetailss) : null;
        }

        public static IEnumerable<SlPurchaseOrderReceivingDetails> PreviousPage(SlObjectCollectionDescriptor descriptor) {
            PurchaseOrderReceivingDetailsCollection busPurchaseOrderReceivingDetailss = new PurchaseOrderReceivingDetailsCollection();

            SetLoadParameters(descriptor, busPurchaseOrderReceivingDetailss);

            bool loaded = busPurchaseOrderReceivingDetailss.PreviousPage(true);

            descriptor.RowCount = loaded ? busPurchaseOrderReceivingDetailss.RowCount : 0;
            descriptor.PageNumber = busPurchaseOrderReceivingDetailss.PageNumber;

            return loaded ? FillList(busPurchaseOrderReceivingDetailss) : null;
        }

        /// <summary>
        /// Follows the same path as the unfiltered Load, but hands the rows back as a DataTable
        /// built by the business collection and also returns PageNumber to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
            PurchaseOrderReceivingDetailsCollection busPurchaseOrderReceivingDetailss = new PurchaseOrderReceivingDetailsCollection();

            SetLoadParameters(descriptor, busPurchaseOrderReceivingDetailss);

            bool loaded = busPurchaseOrderReceivingDetailss.Load();

            descriptor.RowCount = loaded ? busPurchaseOrderReceivingDetailss.RowCount : 0;
            descriptor.PageNumber = busPurchaseOrderReceivingDetailss.PageNumber;

            return loaded ? busPurchaseOrderReceivingDetailss.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Puts service-layer items into a business collection, emptying it first only when clear
        /// is true; with clear false the items are appended after the existing ones, in the order
        /// orderItems yields them.
        /// </summary>
        internal static void AddItems(PurchaseOrderReceivingDetailsCollection itemCollection,
            IEnumerable<SlPurchaseOrderReceivingDetails> orderItems, bool clear) {
            if (itemCollection == null) {
                itemCollection = new PurchaseOrderReceivingDetailsCollection();
            }

            if (clear) {
                itemCollection.Clear();
            }

            foreach (SlPurchaseOrderReceivingDetails item in orderItems) {
                itemCollection.Add(item);
            }
        }

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage so the business collection works with the
        /// caller's sort column, direction, page number and page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PurchaseOrderReceivingDetailsCollection items) {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list in the collection's enumeration order, and a null collection gives an
        /// empty list rather than null. Each business object is put into the list through an
        /// implicit conversion to the service-layer type.
        /// </summary>
        internal static IEnumerable<SlPurchaseOrderReceivingDetails> FillList(PurchaseOrderReceivingDetailsCollection items) {
            var list = new List<SlPurchaseOrderReceivingDetails>();

            if (items != null) {
                foreach (PurchaseOrderReceivingDetails busPurchaseOrderReceivingDetails in items) {
                    list.Add(busPurchaseOrderReceivingDetails);
                }
            }

            return list;
        }
    }
}
