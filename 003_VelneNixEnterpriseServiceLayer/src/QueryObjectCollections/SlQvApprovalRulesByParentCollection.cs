/*
 * Pages through the approval rules that belong to one parent rule, identified by parentRuleId, and
 * returns service-layer rule objects or a DataTable. It follows the same pattern as the other
 * query wrappers: a new business-layer query per call, descriptor settings copied in, one fetch,
 * RowCount and page number reported back, and null when the fetch returns false.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvApprovalRulesByParentCollection
    {
        //============================================================ MEMBERS ============================================================

        public const string ORDER_BY_NAME = "Name";

        //============================================================ LOAD/NEXT/PREVIOUS PAGE/CONVERT TO DATA TABLE METHODS ============================================================

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRule> Load(SlObjectCollectionDescriptor descriptor, int parentRuleId)
		{
			// The parent id is the only filter. Its value is not checked here, so an unknown id is
			// left to the query.
			QvApprovalRulesByParentCollection approvalRules = new QvApprovalRulesByParentCollection(parentRuleId);
            SetLoadParameters(descriptor, approvalRules);
            
            bool execute = approvalRules.Load();
            // RowCount becomes 0 when Load fails, matching the null return.
            descriptor.RowCount = (execute ? approvalRules.RowCount : 0);

            if(execute)
				return FillList(approvalRules);
            return null;
        }

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRule> NextPage(SlObjectCollectionDescriptor descriptor, int parentRuleId)
		{
			QvApprovalRulesByParentCollection approvalRules = new QvApprovalRulesByParentCollection(parentRuleId);
            SetLoadParameters(descriptor, approvalRules);
            
            bool execute = approvalRules.NextPage(true);
            descriptor.RowCount = (execute ? approvalRules.RowCount : 0);
            // This keeps the descriptor on the page the query reached, so the next call starts
            // from there.
            descriptor.PageNumber = approvalRules.PageNumber;

			if(execute)
				return FillList(approvalRules);
            return null;
        }

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRule> PreviousPage(SlObjectCollectionDescriptor descriptor, int parentRuleId)
		{
			QvApprovalRulesByParentCollection approvalRules = new QvApprovalRulesByParentCollection(parentRuleId);
            SetLoadParameters(descriptor, approvalRules);
            
            bool execute = approvalRules.PreviousPage(true);
            descriptor.RowCount = (execute ? approvalRules.RowCount : 0);
            // PreviousPage stores the page number the same way NextPage does.
            descriptor.PageNumber = approvalRules.PageNumber;

			if(execute)
				return FillList(approvalRules);
            return null;
        }

        /// <summary>
        /// Returns the same page as Load, but as a DataTable.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int parentRuleId)
		{
			QvApprovalRulesByParentCollection approvalRules = new QvApprovalRulesByParentCollection(parentRuleId);
            SetLoadParameters(descriptor, approvalRules);
            
            bool execute = approvalRules.Load();
            descriptor.RowCount = (execute ? approvalRules.RowCount : 0);
            descriptor.PageNumber = approvalRules.PageNumber;

			if(execute)
				return approvalRules.ConvertToDataTable();
            return null;
        }

		/// <summary>
		/// PageNumber and RowsPerPage set the window; for example, page 2 with 20 rows per page is
		/// passed as those two numbers. How they map to rows is decided by the business-layer
		/// collection.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvApprovalRulesByParentCollection approvalRules)
		{
            approvalRules.OrderBy = descriptor.OrderBy;
            approvalRules.OrderDirection = descriptor.OrderDirection;
            approvalRules.PageNumber = descriptor.PageNumber;
            approvalRules.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRule> FillList(QvApprovalRulesByParentCollection approvalRules)
		{
			List<ServiceLayer.QueryObjects.SlQvApprovalRule> lst = new List<ServiceLayer.QueryObjects.SlQvApprovalRule>();
			// The list is filled immediately rather than lazily, so it is complete when returned.
			foreach(VelneNix.Enterprise.BusinessLayer.QueryObjects.QvApprovalRule approvalRule in approvalRules)
				lst.Add((ServiceLayer.QueryObjects.SlQvApprovalRule)approvalRule);
			return lst;
		}
    }
}
