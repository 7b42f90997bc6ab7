/*
 * Serves approval-rule import rows to callers of the service layer. Each public call builds a
 * fresh ImpApprovalRuleCollection, copies ordering and paging from the caller's
 * SlObjectCollectionDescriptor into it with SetLoadParameters, runs one load or page move, and
 * returns the rows as a new list or a DataTable. The descriptor is the only state carried between
 * calls: RowCount is written on every call, and PageNumber is written after paging and after the
 * DataTable export. A failed load yields null rather than an empty list.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.Common;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlImpApprovalRuleCollection
    {
        #region Public CONSTS (OrderBy.)
        /// <summary>
        /// Sort keys a caller can place in the descriptor's OrderBy; SetLoadParameters passes that
        /// string through unchanged, so the spelling and casing here are exactly what the business
        /// collection receives.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_CODE = "Code";
        public const string ORDER_BY_DESCRIPTION = "Description";
        public const string ORDER_BY_COMPANY_CODE = "Company_Code";
        public const string ORDER_BY_ISACTIVE = "IsActive";
        public const string ORDER_BY_ISARCHIVE = "IsArchive";
        public const string ORDER_BY_IMPORT_ACTION = "ImpAction";
        public const string ORDER_BY_ERROR_MESSAGE = "errormessage";
        #endregion

        #region Public enums (Filter.)
        /// <summary>
        /// Cast by numeric value to ImpApprovalRuleCollection.Filter, so each member must keep the
        /// same number as its business-layer counterpart: All is 0, ByIdCollection is 1 and ByError
        /// is 2 by implicit increment.
        /// </summary>
        public enum Filter
        {
            All = 0,
            ByIdCollection = 1,
            ByError
        }
        #endregion

        #region	Public methods
        /// <summary>
        /// Loads the page described by the descriptor. RowCount is set to 0 on failure, so a
        /// descriptor reused after an earlier success never keeps a stale count.
        /// </summary>
        public static IEnumerable<Objects.SlImpApprovalRule> Load(SlObjectCollectionDescriptor descriptor)
        {
            var impARs = new ImpApprovalRuleCollection();
            SetLoadParameters(descriptor, impARs);
            var result = impARs.Load();
            descriptor.RowCount = result ? impARs.RowCount : 0;
            return result ? FillList(impARs) : null;
        }

        /// <summary>
        /// The filter is passed to the constructor before paging is applied. Its args are forwarded
        /// untouched, so their number and types must match what the chosen business filter expects.
        /// </summary>
        public static IEnumerable<Objects.SlImpApprovalRule> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var impARs = new ImpApprovalRuleCollection((ImpApprovalRuleCollection.Filter)filter, args);
            SetLoadParameters(descriptor, impARs);
            var result = impARs.Load();
            descriptor.RowCount = result ? impARs.RowCount : 0;
            return result ? FillList(impARs) : null;
        }
		
        /// <summary>
        /// PageNumber is copied back from the collection, so a following call with the same
        /// descriptor starts from the page actually reached. For example, a move from page 3 to
        /// page 4 leaves 4 in the descriptor.
        /// </summary>
        public static IEnumerable<Objects.SlImpApprovalRule> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var impARs = new ImpApprovalRuleCollection();
			SetLoadParameters(descriptor, impARs);
            var result = impARs.NextPage(true);
            descriptor.RowCount = result ? impARs.RowCount : 0;
            descriptor.PageNumber = impARs.PageNumber;
            return result ? FillList(impARs) : null;
        }

        public static IEnumerable<Objects.SlImpApprovalRule> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var impARs = new ImpApprovalRuleCollection();
			SetLoadParameters(descriptor, impARs);
            var result = impARs.PreviousPage(true);
            descriptor.RowCount = result ? impARs.RowCount : 0;
            descriptor.PageNumber = impARs.PageNumber;
            return result ? FillList(impARs) : null;
        }

        /// <summary>
        /// Same load as the unfiltered Load, but it returns the rows as a DataTable and also copies
        /// PageNumber back into the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
			var impARs = new ImpApprovalRuleCollection();
			SetLoadParameters(descriptor, impARs);
            var result = impARs.Load();
            descriptor.RowCount = result ? impARs.RowCount : 0;
            descriptor.PageNumber = impARs.PageNumber;
            return result ? impARs.ConvertToDataTable() : null;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// With clear set, existing entries are removed before the new ones are appended in
        /// enumeration order. Otherwise the new entries follow the ones already there.
        /// </summary>
        internal static void AddImpApprovalRules(ImpApprovalRuleCollection impARCollection, IEnumerable<Objects.SlImpApprovalRule> impARs, bool clear)
        {
            if (impARCollection == null)
            {
                impARCollection = new ImpApprovalRuleCollection();
            }

            if (clear)
            {
                impARCollection.Clear();
            }

            foreach (var impAR in impARs)
            {
                impARCollection.Add(impAR);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Must run before Load, NextPage or PreviousPage so that the order and page settings apply
        /// to that single operation.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpApprovalRuleCollection ImpARs)
		{
            ImpARs.OrderBy = descriptor.OrderBy;
            ImpARs.OrderDirection = descriptor.OrderDirection;
            ImpARs.PageNumber = descriptor.PageNumber;
            ImpARs.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies items in enumeration order into a new list. An empty but successful load
        /// therefore gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<Objects.SlImpApprovalRule> FillList(ImpApprovalRuleCollection ImpARs)
        {
            var result = new List<Objects.SlImpApprovalRule>();
            foreach (var impAR in ImpARs)
            {
                result.Add(impAR);
            }
            return result;
        }
        #endregion
    }
}
