/*
 * Loads supplier approval records from the business-layer collection with the caller's sort and
 * paging settings and returns them as service objects or a DataTable. Each public method creates a
 * new business collection, feeds it the descriptor's settings, fetches once, and reports the row
 * count back through the descriptor. Paging and table calls also report the page number. Null
 * signals a failed fetch. AddItems converts service objects back into a business collection.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;

using BlCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.SupplierApprovalCollection;
using BlObject = VelneNix.Enterprise.BusinessLayer.Objects.SupplierApproval;
using SlObject = VelneNix.Enterprise.ServiceLayer.Objects.SlSupplierApproval;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Declared as an ordinary class, but every member shown is static and no instance state
    /// exists.
    /// </summary>
    public class SlSupplierApprovalCollection
    {
        #region Public Constants

        /// <summary>
        /// Ordering keys exposed to callers. This class never reads them; OrderBy reaches the
        /// business collection only through the descriptor.
        /// </summary>
        public const string ORDER_BY_SUPPLIER = "SupplierId";
        public const string ORDER_BY_DATE = "date";

        #endregion

        #region Public Methods

        /// <summary>
        /// A successful fetch copies RowCount into the descriptor and returns converted objects. A
        /// failure zeroes RowCount and returns null, so callers must tell null apart from an empty
        /// list. PageNumber is left as the caller set it.
        /// </summary>
        public static IEnumerable<SlObject> Load(SlObjectCollectionDescriptor descriptor)
        {
            var approvals = new BlCollection();
            SetLoadParameters(descriptor, approvals);

            var success = approvals.Load();

            descriptor.RowCount = success ? approvals.RowCount : 0;

            if (success)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The service Filter is converted through EnumMap.ByName rather than a numeric cast,
            // so its members are not tied to the business enum by position. Args are forwarded
            // untouched.
            var approvals = new BlCollection(EnumMap.ByName<BlCollection.Filter>(filter), args);
            SetLoadParameters(descriptor, approvals);

            var success = approvals.Load();

            descriptor.RowCount = success ? approvals.RowCount : 0;

            if (success)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BlCollection approvals = new BlCollection();
            SetLoadParameters(descriptor, approvals);

            // The business collection decides where the next page lands. Its PageNumber is copied
            // to the descriptor whether or not the move succeeds.
            var success = approvals.NextPage(true);

            descriptor.RowCount = success ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;

            if (success)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BlCollection approvals = new BlCollection();
            SetLoadParameters(descriptor, approvals);

            // Same flow as NextPage, stepping back a page instead.
            var success = approvals.PreviousPage(true);

            descriptor.RowCount = success ? approvals.RowCount : 0;
            descriptor.PageNumber = approvals.PageNumber;

            if (success)
            {
                return FillList(approvals);
            }
            else
                return null;
        }

        /// <summary>
        /// Same unfiltered fetch as Load, but the result stays in the business layer's DataTable
        /// form and PageNumber is also written back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var permissions = new BlCollection();
            SetLoadParameters(descriptor, permissions);

            var success = permissions.Load();

            descriptor.RowCount = success ? permissions.RowCount : 0;
            descriptor.PageNumber = permissions.PageNumber;

            if (success)
            {
                return permissions.ConvertToDataTable();
            }
            else
                return null;
        }

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Clearing is optional: false appends to the existing contents, true empties the
        /// collection first. Approvals must be non-null, and each element needs a conversion to the
        /// business object so Add accepts it.
        /// </summary>
        internal static void AddItems(BlCollection approvalCollection, IEnumerable<SlObject> approvals, bool clear)
        {
            if (approvalCollection == null)
            {
                approvalCollection = new BlCollection();
            }

            if (clear)
            {
                approvalCollection.Clear();
            }

            foreach (var pr in approvals)
            {
                approvalCollection.Add(pr);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by all loaders before their fetch call, copying order, direction, page and page
        /// size one to one without validation.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlCollection approvals)
        {
            approvals.OrderBy = descriptor.OrderBy;
            approvals.OrderDirection = descriptor.OrderDirection;
            approvals.PageNumber = descriptor.PageNumber;
            approvals.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a fresh list, relying on BlObject converting to SlObject. It returns an empty
        /// list, not null, when nothing was loaded.
        /// </summary>
        internal static IEnumerable<SlObject> FillList(BlCollection approvals)
        {
            List<SlObject> list = new List<SlObject>();
            foreach (BlObject approval in approvals)
            {
                list.Add(approval);
            }

            return list;
        }

        #endregion

        #region Public Enums

        /// <summary>
        /// Passed to the business collection through EnumMap.ByName in the filtered Load.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByUser,
        }
        #endregion
    }
}
