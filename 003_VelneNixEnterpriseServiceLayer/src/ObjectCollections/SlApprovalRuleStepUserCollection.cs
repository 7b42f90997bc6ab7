/*
 * Wraps the business-layer ApprovalRuleStepUserCollection behind static methods that return
 * service-layer SlApprovalRuleStepUser lists or a DataTable. Each public method builds a fresh
 * business collection and copies ordering and paging from the caller's descriptor through
 * SetLoadParameters. It then runs one query and writes RowCount back, along with PageNumber for
 * the paging and DataTable calls. On a failed query they return null and set RowCount to 0.
 * FillList copies the loaded rows into a new list.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlApprovalRuleStepUserCollection
    {
        /// <summary>
        /// The filtered Load casts this enum by its underlying value, so All (0) and AllValid (1)
        /// must stay in the same order as ApprovalRuleStepUserCollection.Filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
        }

        /// <summary>
        /// Loads without a filter; a failed load returns null rather than an empty sequence, so
        /// callers must test for null as well as for an empty result.
        /// </summary>
        public static IEnumerable<SlApprovalRuleStepUser> Load(SlObjectCollectionDescriptor descriptor)
        {
            ApprovalRuleStepUserCollection approvalRuleStepUsers = new ApprovalRuleStepUserCollection();
            SetLoadParameters(descriptor, approvalRuleStepUsers);
            bool retrieved = approvalRuleStepUsers.Load();

            descriptor.RowCount = retrieved ? approvalRuleStepUsers.RowCount : 0;

            if (retrieved)
                return FillList(approvalRuleStepUsers);

            return null;
        }

        /// <summary>
        /// The args go unchanged to the business collection together with the cast filter, so their
        /// count and types must match what that filter expects there.
        /// </summary>
        public static IEnumerable<SlApprovalRuleStepUser> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ApprovalRuleStepUserCollection approvalRuleStepUsers = new ApprovalRuleStepUserCollection((ApprovalRuleStepUserCollection.Filter)filter, args);
            SetLoadParameters(descriptor, approvalRuleStepUsers);
            bool retrieved = approvalRuleStepUsers.Load();

            descriptor.RowCount = retrieved ? approvalRuleStepUsers.RowCount : 0;

            if (retrieved)
                return FillList(approvalRuleStepUsers);

            return null;
        }

        /// <summary>
        /// Asks the business collection for the page after descriptor.PageNumber; the page it lands
        /// on is copied back so the next call continues from there.
        /// </summary>
        public static IEnumerable<SlApprovalRuleStepUser> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ApprovalRuleStepUserCollection approvalRuleStepUsers = new ApprovalRuleStepUserCollection();
            SetLoadParameters(descriptor, approvalRuleStepUsers);
            bool retrieved = approvalRuleStepUsers.NextPage(true);

            descriptor.RowCount = retrieved ? approvalRuleStepUsers.RowCount : 0;
            // Copied back even when nothing was retrieved, so the descriptor always shows the page
            // the collection settled on.
            descriptor.PageNumber = approvalRuleStepUsers.PageNumber;

            if (retrieved)
                return FillList(approvalRuleStepUsers);

            return null;
        }

        /// <summary>
        /// Mirrors NextPage in the other direction and likewise writes the resulting page number
        /// back into the descriptor.
        /// </summary>
        public static IEnumerable<SlApprovalRuleStepUser> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ApprovalRuleStepUserCollection approvalRuleStepUsers = new ApprovalRuleStepUserCollection();
            SetLoadParameters(descriptor, approvalRuleStepUsers);
            bool retrieved = approvalRuleStepUsers.PreviousPage(true);

            descriptor.RowCount = retrieved ? approvalRuleStepUsers.RowCount : 0;
            descriptor.PageNumber = approvalRuleStepUsers.PageNumber;

            if (retrieved)
                return FillList(approvalRuleStepUsers);

            return null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns the collection's own DataTable
        /// conversion, and also copies PageNumber back, which Load does not.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ApprovalRuleStepUserCollection approvalRuleStepUsers = new ApprovalRuleStepUserCollection();
            SetLoadParameters(descriptor, approvalRuleStepUsers);
            bool retrieved = approvalRuleStepUsers.Load();

            descriptor.RowCount = retrieved ? approvalRuleStepUsers.RowCount : 0;
            descriptor.PageNumber = approvalRuleStepUsers.PageNumber;

            if (retrieved)
                return approvalRuleStepUsers.ConvertToDataTable();

            return null;
        }

        /// <summary>
        /// With clear false the items are appended after the collection's current contents; with
        /// clear true it is emptied first. A null item sequence throws at the foreach.
        /// </summary>
        internal static void AddItems(ApprovalRuleStepUserCollection ApprovalRuleStepUserCollection, IEnumerable<SlApprovalRuleStepUser> ApprovalRuleStepUsers, bool clear)
        {
            if (ApprovalRuleStepUserCollection == null)
                ApprovalRuleStepUserCollection = new ApprovalRuleStepUserCollection();
            else if (clear)
                ApprovalRuleStepUserCollection.Clear();

            foreach (SlApprovalRuleStepUser row in ApprovalRuleStepUsers)
                ApprovalRuleStepUserCollection.Add(row);
        }

        /// <summary>
        /// Every public method calls this before querying, so the descriptor's ordering, page
        /// number and page size apply to that one query.
        /// </summary>
        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ApprovalRuleStepUserCollection ApprovalRuleStepUsers)
        {
            ApprovalRuleStepUsers.OrderBy = descriptor.OrderBy;
            ApprovalRuleStepUsers.OrderDirection = descriptor.OrderDirection;
            ApprovalRuleStepUsers.PageNumber = descriptor.PageNumber;
            ApprovalRuleStepUsers.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// The returned list is new and separate from the business collection. A null argument
        /// throws at the foreach, but the public methods only call this after a successful load.
        /// </summary>
        internal static IEnumerable<SlApprovalRuleStepUser> FillList(ApprovalRuleStepUserCollection ApprovalRuleStepUsers)
        {
            List<SlApprovalRuleStepUser> result = new List<SlApprovalRuleStepUser>();

            foreach (ApprovalRuleStepUser row in ApprovalRuleStepUsers)
                result.Add(row);

            return result;

        }

    }
}
