/*
 * Service-layer access to department budget audit-trail records, wrapping
 * DepartmentBudgetAuditTrailCollection and returning SlDepartmentBudgetAuditTrail lists or a
 * DataTable. Each call copies sort and paging settings from the caller's
 * SlObjectCollectionDescriptor into a new collection, loads or moves a page, and writes RowCount
 * back. The paging and table calls also write back PageNumber. The ORDER_BY constants give callers
 * the sort keys to place in descriptor.OrderBy. The filtered Load forwards a filter and its
 * arguments to the business layer. A load that fails returns null with RowCount 0.
 */
namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    using BusinessLayer.ObjectCollections;
    using BusinessLayer.Objects;
    using Objects;
    using Shared.ServiceLayer.Descriptors;
    using System.Collections.Generic;
    using System.Data;

    public static class SlDepartmentBudgetAuditTrailCollection
    {
        /// <summary>
        /// Cast by underlying integer value to DepartmentBudgetAuditTrailCollection.Filter, so the
        /// order of All and BySearchParameters must match the business-layer enum;
        /// BySearchParameters gets its values through the args of the filtered Load.
        /// </summary>
        public enum Filter
        {
            All,
            BySearchParameters
        }

        /// <summary>
        /// Sort keys a caller can put in descriptor.OrderBy; SetLoadParameters copies that string
        /// to the collection unchanged, and nothing here checks it against this list.
        /// </summary>
        public const string ORDER_BY_ID = "Id";
        public const string ORDER_BY_FINANCIAL_PERIOD_TYPE = "FinancialPeriodType";
        public const string ORDER_BY_FINANCIAL_PERIOD_START_DATE = "FinancialPeriodStartDate";
        public const string ORDER_BY_FINANCIAL_PERIOD_END_DATE = "FinancialPeriodEndDate";
        public const string ORDER_BY_TOTAL_LIMIT = "TotalLimit";
        public const string ORDER_BY_MONTHLY_LIMIT_01 = "MonthlyLimit01";
        public const string ORDER_BY_MONTHLY_LIMIT_02 = "MonthlyLimit02";
        public const string ORDER_BY_MONTHLY_LIMIT_03 = "MonthlyLimit03";
        public const string ORDER_BY_MONTHLY_LIMIT_04 = "MonthlyLimit04";
        public const string ORDER_BY_MONTHLY_LIMIT_05 = "MonthlyLimit05";
        public const string ORDER_BY_MONTHLY_LIMIT_06 = "MonthlyLimit06";
        public const string ORDER_BY_MONTHLY_LIMIT_07 = "MonthlyLimit07";
        public const string ORDER_BY_MONTHLY_LIMIT_08 = "MonthlyLimit08";
        public const string ORDER_BY_MONTHLY_LIMIT_09 = "MonthlyLimit09";
        public const string ORDER_BY_MONTHLY_LIMIT_10 = "MonthlyLimit10";
        public const string ORDER_BY_MONTHLY_LIMIT_11 = "MonthlyLimit11";
        public const string ORDER_BY_MONTHLY_LIMIT_12 = "MonthlyLimit12";
        public const string ORDER_BY_CREATED_ON = "CreatedOn";
        public const string ORDER_BY_MODIFIED_ON = "ModifiedOn";
        public const string ORDER_BY_MODIFIED_BY_NAME = "ModifiedByName";
        public const string ORDER_BY_CREATED_BY_NAME = "CreatedByName";
        
        /// <summary>
        /// Writes only RowCount back, leaving descriptor.PageNumber as the caller set it.
        /// </summary>
        public static IEnumerable<SlDepartmentBudgetAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new DepartmentBudgetAuditTrailCollection();

            SetLoadParameters(descriptor, collection);

            var loaded = collection.Load();
            descriptor.RowCount = loaded ? collection.RowCount : 0;

            if (loaded)
            {
                return FillList(collection);
            }

            return null;
        }

        /// <summary>
        /// args go straight to the business-layer constructor, so their count and types must suit
        /// the chosen filter there.
        /// </summary>
        public static IEnumerable<SlDepartmentBudgetAuditTrail> Load(
            SlObjectCollectionDescriptor descriptor, 
            Filter filter, 
            params object[] args)
        {
            var collection = new DepartmentBudgetAuditTrailCollection((DepartmentBudgetAuditTrailCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);

            var loaded = collection.Load();
            descriptor.RowCount = loaded ? collection.RowCount : 0;

            if (loaded)
            {
                return FillList(collection);
            }

            return null;
        }

        /// <summary>
        /// The collection's PageNumber after the move is copied back onto the descriptor, so
        /// passing the same descriptor again continues from the new page.
        /// </summary>
        public static IEnumerable<SlDepartmentBudgetAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new DepartmentBudgetAuditTrailCollection();

            SetLoadParameters(descriptor, collection);

            var loaded = collection.NextPage(true);
            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (loaded)
            {
                return FillList(collection);
            }

            return null;
        }

        /// <summary>
        /// Mirrors NextPage in the other direction, with the same RowCount and PageNumber
        /// write-back.
        /// </summary>
        public static IEnumerable<SlDepartmentBudgetAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new DepartmentBudgetAuditTrailCollection();

            SetLoadParameters(descriptor, collection);

            var loaded = collection.PreviousPage(true);
            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (loaded)
            {
                return FillList(collection);
            }

            return null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns the rows as a DataTable, and also
        /// copies PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new DepartmentBudgetAuditTrailCollection();

            SetLoadParameters(descriptor, collection);

            var loaded = collection.Load();
            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (loaded)
            {
                return collection.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Copies all four sort and paging settings before any load or page move, because each
        /// public method starts from a new collection.
        /// </summary>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor, 
            DepartmentBudgetAuditTrailCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlDepartmentBudgetAuditTrail> FillList(DepartmentBudgetAuditTrailCollection collection)
        {
            var list = new List<SlDepartmentBudgetAuditTrail>();

            foreach (var item in collection)
            {
                // Each element reaches the list through an implicit conversion to
                // SlDepartmentAccount's sibling type SlDepartmentBudgetAuditTrail, and the list is
                // complete before it is returned.
                list.Add(item);
            }

            return list;
        }
    }
}
