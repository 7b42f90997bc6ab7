/*
 * Exposes charge-to-account import rows to the service layer through a fixed sequence. It creates
 * a new ImpChargeToAccountCollection, hands it the descriptor's order, direction, page number and
 * page size, performs a load or a page step, and converts the outcome into a list of
 * SlImpChargeToAccount or a DataTable. Nothing is cached in this static class. Paging continuity
 * depends on the caller reusing the same SlObjectCollectionDescriptor, which receives RowCount
 * after every call and PageNumber after NextPage, PreviousPage and GetAsDataTable. Any
 * unsuccessful business-layer call returns null.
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
    public static class SlImpChargeToAccountCollection
    {
        #region Public CONSTS (OrderBy.)
        /// <summary>
        /// Ordering keys for this collection. The descriptor's OrderBy is forwarded verbatim, so
        /// callers should use these exact strings.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "Charge_Name";
        public const string ORDER_BY_DESCRIPTION = "Description";
        public const string ORDER_BY_DELIVERY_LOCATION_NAME = "DeliveryLocation_Name";
        public const string ORDER_BY_COMPANY_NAME = "Company_Name";
        public const string ORDER_BY_COMPANY_CODE = "Company_Code";
        public const string ORDER_BY_ISACTIVE = "IsActive";
        public const string ORDER_BY_ISARCHIVE = "IsArchive";
        public const string ORDER_BY_IMPORT_ACTION = "ImpAction";
        public const string ORDER_BY_ERROR_MESSAGE = "errormessage";
        #endregion

        #region Public enums (Filter.)
        /// <summary>
        /// Converted to ImpChargeToAccountCollection.Filter by number, not by name. Reordering or
        /// renumbering members here (All 0, ByIdCollection 1, ByError 2) would select a different
        /// business filter.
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
        /// Returns the requested page of all rows. The descriptor's RowCount reflects this load, or
        /// 0 when it fails, and its PageNumber is left as the caller set it.
        /// </summary>
        public static IEnumerable<Objects.SlImpChargeToAccount> Load(SlObjectCollectionDescriptor descriptor)
        {
            var impChargeToAccounts = new ImpChargeToAccountCollection();
            SetLoadParameters(descriptor, impChargeToAccounts);
            var result = impChargeToAccounts.Load();
            descriptor.RowCount = result ? impChargeToAccounts.RowCount : 0;
            return result ? FillList(impChargeToAccounts) : null;
        }

        /// <summary>
        /// The filter and its args are fixed in the constructor, and paging and order are layered
        /// on afterwards. The args array is not checked here, so mismatched arguments surface only
        /// in the business layer.
        /// </summary>
        public static IEnumerable<Objects.SlImpChargeToAccount> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var impChargeToAccounts = new ImpChargeToAccountCollection((ImpChargeToAccountCollection.Filter)filter, args);
            SetLoadParameters(descriptor, impChargeToAccounts);
            var result = impChargeToAccounts.Load();
            descriptor.RowCount = result ? impChargeToAccounts.RowCount : 0;
            return result ? FillList(impChargeToAccounts) : null;
        }
		
        /// <summary>
        /// Only the page number comes back from the collection. Because the collection is new on
        /// each call, the descriptor's PageNumber is the sole record of position between NextPage
        /// calls.
        /// </summary>
        public static IEnumerable<Objects.SlImpChargeToAccount> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var impChargeToAccounts = new ImpChargeToAccountCollection();
			SetLoadParameters(descriptor, impChargeToAccounts);
            var result = impChargeToAccounts.NextPage(true);
            descriptor.RowCount = result ? impChargeToAccounts.RowCount : 0;
            descriptor.PageNumber = impChargeToAccounts.PageNumber;
            return result ? FillList(impChargeToAccounts) : null;
        }

        /// <summary>
        /// Mirrors NextPage in the other direction. When the call fails, RowCount is zeroed, but
        /// PageNumber is still copied back from the collection.
        /// </summary>
        public static IEnumerable<Objects.SlImpChargeToAccount> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var impChargeToAccounts = new ImpChargeToAccountCollection();
			SetLoadParameters(descriptor, impChargeToAccounts);
            var result = impChargeToAccounts.PreviousPage(true);
            descriptor.RowCount = result ? impChargeToAccounts.RowCount : 0;
            descriptor.PageNumber = impChargeToAccounts.PageNumber;
            return result ? FillList(impChargeToAccounts) : null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns ConvertToDataTable's output, updating
        /// both RowCount and PageNumber on the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
			var impChargeToAccounts = new ImpChargeToAccountCollection();
			SetLoadParameters(descriptor, impChargeToAccounts);
            var result = impChargeToAccounts.Load();
            descriptor.RowCount = result ? impChargeToAccounts.RowCount : 0;
            descriptor.PageNumber = impChargeToAccounts.PageNumber;
            return result ? impChargeToAccounts.ConvertToDataTable() : null;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Clear empties the target first, which makes it a replacement. Without it the given items
        /// are appended after the existing entries, one Add per item in enumeration order.
        /// </summary>
        internal static void AddImpChargeToAccount(ImpChargeToAccountCollection impChargeToAccountCollection, IEnumerable<Objects.SlImpChargeToAccount> impChargeToAccounts, bool clear)
        {
            if (impChargeToAccountCollection == null)
            {
                impChargeToAccountCollection = new ImpChargeToAccountCollection();
            }

            if (clear)
            {
                impChargeToAccountCollection.Clear();
            }

            foreach (var impChargeToAccount in impChargeToAccounts)
            {
                impChargeToAccountCollection.Add(impChargeToAccount);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Copies all four paging and ordering settings; every public method calls this before
        /// touching the database, so the descriptor's values always win over collection defaults.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpChargeToAccountCollection ImpChargeToAccounts)
		{
            ImpChargeToAccounts.OrderBy = descriptor.OrderBy;
            ImpChargeToAccounts.OrderDirection = descriptor.OrderDirection;
            ImpChargeToAccounts.PageNumber = descriptor.PageNumber;
            ImpChargeToAccounts.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a separate List so callers get a materialised result. The list keeps the
        /// collection's order and may be empty after a successful load.
        /// </summary>
        internal static IEnumerable<Objects.SlImpChargeToAccount> FillList(ImpChargeToAccountCollection ImpChargeToAccounts)
        {
            var result = new List<Objects.SlImpChargeToAccount>();
            foreach (var impChargeToAccount in ImpChargeToAccounts)
            {
                result.Add(impChargeToAccount);
            }
            return result;
        }
        #endregion
    }
}
