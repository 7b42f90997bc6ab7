/*
 * Wraps the business-layer FleetImportApprovalCollection so service callers get
 * SlFleetImportApproval objects or a DataTable. Each public method creates a new collection and
 * copies the descriptor's order and paging settings onto it. It then loads or moves a page,
 * records the resulting row count (and for paging and DataTable calls the page number) on the
 * descriptor, and converts the rows. Nothing is kept in this class between calls; the descriptor
 * carries the paging position. AddItems and FillList are internal helpers that move data between
 * the service and business object types.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlFleetImportApprovalCollection
    {
        /// <summary>
        /// Converted by numeric value to FleetImportApprovalCollection.Filter: All is 0,
        /// ByFleetImport 1 and ByUser 2. Reordering these members changes which business filter
        /// runs.
        /// </summary>
        public enum Filter
        {
            All,
            ByFleetImport,
            ByUser
        }

        /// <summary>
        /// The value, not the name, is what reaches the collection. These three sort by
        /// fleetimportid, userid and date.
        /// </summary>
        public const string ORDER_BY_ASSETASSIGNMENT = "fleetimportid";
        public const string ORDER_BY_USER = "userid";
        public const string ORDER_BY_DATE = "date";

        public static IEnumerable<SlFleetImportApproval> Load(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetImportApprovalCollection approvalCollection = new FleetImportApprovalCollection();
            SetLoadParameters(descriptor, approvalCollection);

            // Load info
            var successfull = approvalCollection.Load();

            // Return list
            descriptor.RowCount = successfull ? approvalCollection.RowCount : 0;
            // On failure the caller gets null and RowCount 0. On success RowCount comes from the
            // collection after the load.
            return successfull ? FillList(approvalCollection) : null;
        }

        /// <summary>
        /// The filter is cast to the business enum and args are forwarded unchanged. Their number
        /// and types must suit that filter in the business collection.
        /// </summary>
        public static IEnumerable<SlFleetImportApproval> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            //Init parameters
            FleetImportApprovalCollection approvalCollection = new FleetImportApprovalCollection((FleetImportApprovalCollection.Filter)filter, args);
            SetLoadParameters(descriptor, approvalCollection);

            // Load info
            var successfull = approvalCollection.Load();

            // Return list
            descriptor.RowCount = successfull ? approvalCollection.RowCount : 0;
            return successfull ? FillList(approvalCollection) : null;
        }

        /// <summary>
        /// Starts from the descriptor's PageNumber and stores the collection's resulting page
        /// number back. Calling again with the same descriptor continues from there.
        /// </summary>
        public static IEnumerable<SlFleetImportApproval> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetImportApprovalCollection approvalCollection = new FleetImportApprovalCollection();
            SetLoadParameters(descriptor, approvalCollection);

            // Load info
            var successfull = approvalCollection.NextPage(true);

            // Return list
            descriptor.RowCount = successfull ? approvalCollection.RowCount : 0;
            // Set whether or not the move succeeded.
            descriptor.PageNumber = approvalCollection.PageNumber;
            return successfull ? FillList(approvalCollection) : null;
        }

        public static IEnumerable<SlFleetImportApproval> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetImportApprovalCollection approvalCollection = new FleetImportApprovalCollection();
            SetLoadParameters(descriptor, approvalCollection);

            // Load info
            var successfull = approvalCollection.PreviousPage(true);

            // Return list
            descriptor.RowCount = successfull ? approvalCollection.RowCount : 0;
            descriptor.PageNumber = approvalCollection.PageNumber;
            return successfull ? FillList(approvalCollection) : null;
        }

        /// <summary>
        /// Unlike Load, this also refreshes the descriptor's page number. It returns the business
        /// collection's DataTable rather than service objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            FleetImportApprovalCollection approvalCollection = new FleetImportApprovalCollection();
            SetLoadParameters(descriptor, approvalCollection);

            // Load info
            var successfull = approvalCollection.Load();

            // Return list
            descriptor.RowCount = successfull ? approvalCollection.RowCount : 0;
            descriptor.PageNumber = approvalCollection.PageNumber;
            return successfull ? approvalCollection.ConvertToDataTable() : null;
        }

        /// <summary>
        /// clear true empties the collection before adding. Otherwise the approvals are appended
        /// after existing entries. Duplicates are not checked for.
        /// </summary>
        internal static void AddItems(FleetImportApprovalCollection approvalCollection, IEnumerable<SlFleetImportApproval> approvals, bool clear)
        {
            if (approvalCollection == null)
            {
                approvalCollection = new FleetImportApprovalCollection();
            }

            if (clear)
            {
                approvalCollection.Clear();
            }

            foreach (SlFleetImportApproval fleetImportApproval in approvals)
            {
                approvalCollection.Add(fleetImportApproval);
            }
        }

        /// <summary>
        /// Order direction and paging come only from the descriptor. Filter and arguments are set
        /// through the constructor before this runs.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetImportApprovalCollection approvals)
        {
            approvals.OrderBy = descriptor.OrderBy;
            approvals.OrderDirection = descriptor.OrderDirection;
            approvals.PageNumber = descriptor.PageNumber;
            approvals.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each business approval is added straight to the service-typed list, relying on a
        /// conversion between the two types. An empty collection yields an empty list.
        /// </summary>
        internal static IEnumerable<SlFleetImportApproval> FillList(FleetImportApprovalCollection approvals)
        {
            List<SlFleetImportApproval> fleetImportApprovals = new List<SlFleetImportApproval>();
            foreach (BusinessLayer.Objects.FleetImportApproval approval in approvals)
            {
                fleetImportApprovals.Add(approval);
            }
            return fleetImportApprovals;
        }
    }
}
