/*
 * Exposes supplier export rows to the service layer by driving a business-layer query collection
 * and converting its rows. Each public method builds a fresh QvSupplierExportCollection and copies
 * sort and paging settings into it from the caller's descriptor through SetLoadParameters. It then
 * runs one load or page step and writes the row count back into the descriptor; the paging methods
 * and GetAsDataTable also write back the page number. Finally it converts the rows with FillList
 * or ConvertToDataTable. No collection outlives a call, so the descriptor is the only state
 * carried between calls, and a caller pages by passing the same descriptor back in.
 */
using System.Data;
using System.Collections.Generic;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;

using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

using VelneNix.Shared.ServiceLayer.Descriptors;

using CslaSyleDorBL = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvSupplierExport;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvSupplierExportCollection
    {
        /// <summary>
        /// The filtered Load casts this enum by numeric value onto the business-layer filter, so
        /// members match by position: All is 0, AllValid is 1 and BySearchParameters is 2.
        /// Reordering or inserting members changes which business-layer filter is chosen.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters
        }

        /// <summary>
        /// Values start at 1, so the enum's default value 0 names no member.
        /// </summary>
        public enum StatusOfApproval
        {
            WaitingForApproval = 1,
            ForwardForApproval = 2,
            Approved = 3,
            Rejected = 4,
            CreatedbyYouApproved = 5,
            CreatedByYouRejected = 6,
            CreatedByYouWaitingForApproval = 7,
            CreatedByYouForwardedForApproval = 8,
            ApprovedByYou = 9,
            RejectedByYou = 10,
            ForwardedToYouForApproval = 11
        }

        /// <summary>
        /// Sort keys meant for descriptor.OrderBy, which SetLoadParameters passes unchanged to the
        /// business-layer collection. ORDER_BY__ID and ORDER_BY_SUPPLIER_ID hold the same string,
        /// so either gives the same order.
        /// </summary>
        public const string ORDER_BY__ID = "id";

        public const string ORDER_BY_NAME = "name";

        public const string ORDER_BY_CODE = "code";

        public const string ORDER_BY_DATE_MODIFIED = "modifiedon";

        public const string ORDER_BY_SUPPLIER_ID = "id";

        public const string ORDER_BY_ADDRESS = "address";

        public const string ORDER_BY_EMAIL = "email";

        public const string ORDER_BY_PHONE = "phone";

        public const string ORDER_BY_CONTACTNAME = "contactName";

        public const string ORDER_BY_STATUS = "isActive";

        public const string ORDER_BY_THREE_LETTER_CODE = "currencyThreeLetterCode";

        /// <summary>
        /// Loads with no filter. On failure RowCount becomes 0 and null is returned, so callers
        /// must check for null. A successful load with no rows yields an empty list instead.
        /// PageNumber is not copied back here.
        /// </summary>
        public static IEnumerable<SlQvSupplierExport> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierExportCollection suppliers = new QvSupplierExportCollection();
            SetLoadParameters(descriptor, suppliers);

            bool result = suppliers.Load();

            descriptor.RowCount = result ? suppliers.RowCount : 0;

            if (result)
            {
                return FillList(suppliers);
            }

            return null;
        }

        /// <summary>
        /// The filter and args go unchanged to the business-layer constructor. For example,
        /// Filter.BySearchParameters (value 2) selects the business-layer filter whose value is 2.
        /// </summary>
        public static IEnumerable<SlQvSupplierExport> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvSupplierExportCollection suppliers = new QvSupplierExportCollection((QvSupplierExportCollection.Filter)filter, args);
            SetLoadParameters(descriptor, suppliers);

            bool result = suppliers.Load();

            descriptor.RowCount = result ? suppliers.RowCount : 0;

            if (result)
            {
                return FillList(suppliers);
            }

            return null;
        }

        /// <summary>
        /// Steps forward from descriptor.PageNumber. The collection's PageNumber is copied back
        /// whether or not the step succeeded, while RowCount drops to 0 on failure. The descriptor
        /// therefore always holds the page to start from on the next call.
        /// </summary>
        public static IEnumerable<SlQvSupplierExport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierExportCollection suppliers = new QvSupplierExportCollection();
            SetLoadParameters(descriptor, suppliers);

            bool result = suppliers.NextPage(true);

            descriptor.RowCount = result ? suppliers.RowCount : 0;
            descriptor.PageNumber = suppliers.PageNumber;

            if (result)
            {
                return FillList(suppliers);
            }

            return null;
        }

        /// <summary>
        /// Mirrors NextPage in the other direction, with the same null-on-failure and page
        /// write-back rules.
        /// </summary>
        public static IEnumerable<SlQvSupplierExport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierExportCollection suppliers = new QvSupplierExportCollection();
            SetLoadParameters(descriptor, suppliers);

            bool result = suppliers.PreviousPage(true);

            descriptor.RowCount = result ? suppliers.RowCount : 0;
            descriptor.PageNumber = suppliers.PageNumber;

            if (result)
            {
                return FillList(suppliers);
            }

            return null;
        }

        /// <summary>
        /// Runs the same load as the unfiltered Load but returns a DataTable, or null on failure,
        /// and also copies PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierExportCollection suppliers = new QvSupplierExportCollection();

            SetLoadParameters(descriptor, suppliers);

            bool result = suppliers.Load();

            descriptor.RowCount = result ? suppliers.RowCount : 0;
            descriptor.PageNumber = suppliers.PageNumber;

            return result ? suppliers.ConvertToDataTable() : null;
        }


        /// <summary>
        /// Has to run before Load, NextPage or PreviousPage, because a newly built collection holds
        /// none of these settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvSupplierExportCollection suppliers)
        {
            suppliers.OrderBy = descriptor.OrderBy;
            suppliers.OrderDirection = descriptor.OrderDirection;
            suppliers.PageNumber = descriptor.PageNumber;
            suppliers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Converts each business-layer row through the explicit cast and gathers the results into
        /// a List. The returned sequence is therefore fully built here and not re-evaluated against
        /// the collection, and an empty collection gives an empty list.
        /// </summary>
        internal static IEnumerable<SlQvSupplierExport> FillList(QvSupplierExportCollection suppliers)
        {
            List<SlQvSupplierExport> list = new List<SlQvSupplierExport>();

            foreach (CslaSyleDorBL supplier in suppliers)
            {
                SlQvSupplierExport item = (SlQvSupplierExport)supplier;
                list.Add(item);
            }

            return list;
        }
    }
}
