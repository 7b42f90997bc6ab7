/*
 * Exposes the business-layer purchase order approval collection to service callers and converts
 * items in both directions. Load, NextPage, PreviousPage and GetAsDataTable each create a new
 * PurchaseOrderApprovalCollection, apply ordering and paging from the descriptor via
 * SetLoadParameters, and run one query step. Each then reports the row count back into the
 * descriptor, and the paging methods and GetAsDataTable also write back the page number. FillList
 * turns loaded items into SlPurchaseOrderApproval objects, while AddItems goes the other way,
 * casting service objects into a business collection.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{

    /// <summary>
    /// Manages the collection of PurchaseOrder Approval.
    /// </summary>
    public class SlPurchaseOrderApprovalCollection
    {
        #region Public Constants

        /// <summary>
        /// These are candidate descriptor.OrderBy values, passed unchanged to the business
        /// collection by SetLoadParameters.
        /// </summary>
        public const string ORDER_BY_PurchaseOrderApproval_NUMBER = "number";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_DATE = "date";
        public const string ORDER_BY_TOTAL = "total";
        /// <summary>
        /// This value is an arithmetic expression over two names rather than a single name.
        /// </summary>
        public const string ORDER_BY_GROSSTOTAL = "PurchaseOrderApprovalTotal + PurchaseOrderApprovalTax";

        #endregion Public Constants

        #region Public Methods

        public static IEnumerable<SlPurchaseOrderApproval> Load(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseOrderApprovalCollection approvals = new PurchaseOrderApprovalCollection();
            SetLoadParameters(descriptor, approvals);

            bool result = approvals.Load();
            // A failed load zeroes RowCount, and the method returns null instead of an empty
            // sequence.
            descriptor.RowCount = result ? approvals.RowCount : 0;

            if (result)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static IEnumerable<SlPurchaseOrderApproval> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The service Filter is cast by numeric value, so the enum orders must stay aligned.
            // For example, ByUser is 2 here and becomes whichever business Filter member has value
            // 2.
            PurchaseOrderApprovalCollection approvals = new PurchaseOrderApprovalCollection((PurchaseOrderApprovalCollection.Filter)filter, args);
            SetLoadParameters(descriptor, approvals);

            bool result = approvals.Load();
            descriptor.RowCount = result ? approvals.RowCount : 0;

            if (result)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static IEnumerable<SlPurchaseOrderApproval> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseOrderApprovalCollection approvals = new PurchaseOrderApprovalCollection();
            SetLoadParameters(descriptor, approvals);

            bool result = approvals.NextPage(true);
            descriptor.RowCount = result ? approvals.RowCount : 0;
            // Writing the page number back lets the caller keep paging with the same descriptor.
            // This is needed because each call starts from a new collection with no memory of
            // earlier pages.
            descriptor.PageNumber = approvals.PageNumber;

            if (result)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static IEnumerable<SlPurchaseOrderApproval> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseOrderApprovalCollection approvals = new PurchaseOrderApprovalCollection();
            SetLoadParameters(descriptor, approvals);

            bool result = approvals.PreviousPage(true);
            descriptor.RowCount = result ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;

            if (result)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseOrderApprovalCollection approvals = new PurchaseOrderApprovalCollection();
            SetLoadParameters(descriptor, approvals);

            // This loads exactly like Load but returns the business layer's table form instead of
            // converting to service objects.
            bool result = approvals.Load();
            descriptor.RowCount = result ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;

            if (result)
            {
                return approvals.ConvertToDataTable();
            }
            else
                return null;
        }

        #endregion Public Methods

        #region Privated / Internal Methods

        internal static void AddItems(PurchaseOrderApprovalCollection approvalCollection, IEnumerable<SlPurchaseOrderApproval> approvals, bool clear)
        {
            if (approvalCollection == null)
            {
                approvalCollection = new PurchaseOrderApprovalCollection();
            }

            // With clear set, existing entries are removed first, so the collection ends up
            // holding only the given approvals. Otherwise the approvals are appended after what is
            // already there.
            if (clear)
            {
                approvalCollection.Clear();
            }

            // Each service approval is cast to PurchaseOrderApproval before being added. A null
            // approvals sequence throws here when the foreach starts enumerating.
            foreach (SlPurchaseOrderApproval approval in approvals)
            {
                approvalCollection.Add((PurchaseOrderApproval)approval);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PurchaseOrderApprovalCollection approvals)
        {
            approvals.OrderBy = descriptor.OrderBy;
            approvals.OrderDirection = descriptor.OrderDirection;
            approvals.PageNumber = descriptor.PageNumber;
            approvals.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Produces a fully built list rather than a lazy sequence, so an empty business collection
        /// gives an empty list.
        /// </summary>
        internal static IEnumerable<SlPurchaseOrderApproval> FillList(PurchaseOrderApprovalCollection approvals)
        {
            List<SlPurchaseOrderApproval> result = new List<SlPurchaseOrderApproval>();

            foreach (PurchaseOrderApproval item in approvals)
            {
                result.Add((SlPurchaseOrderApproval)item);
            }

            return result;
        }

        #endregion Privated / Internal Methods

        #region Enums

        /// <summary>
        /// Member order matters because values are cast to PurchaseOrderApprovalCollection.Filter
        /// by number.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByUser
        }

        #endregion Enums
    }
}
