/*
 * Loads approval-rule export rows one page at a time and returns them as service-layer objects or
 * a DataTable. Rows are selected by application and rule object, plus optional threshold,
 * department, progress status, name and approver filters. Every public method follows the same
 * order: build a new business-layer query from the filters, copy ordering and paging from the
 * descriptor, run the fetch, report RowCount and (except in Load) PageNumber back, then convert. A
 * false fetch result gives null and sets RowCount to 0.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// The class can be instantiated but holds no state, since every member is static.
    /// </summary>
    public class SlQvApprovalRuleExportByApplicationAndObjectCollection
    {
        //============================================================ MEMBERS ============================================================

        public const string ORDER_BY_NAME = "Rule Name";

        //============================================================ PUBLIC FILTERS ENUMERATOR  ============================================================

        public enum Filter
        {
            ByApplicationAndObject,
        }

        //============================================================ LOAD/NEXT/PREVIOUS PAGE/CONVERT TO DATA TABLE METHODS ============================================================

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject> Load(SlObjectCollectionDescriptor descriptor, ServiceLayer.Objects.SlApprovalRule.Application applicationId, ServiceLayer.Objects.SlApprovalRule.ApprovalRuleObject ruleObjectId, decimal? threshold, int? departmentId, string progressStatus, string name, int? approverId)
		{
			// Application and rule object are non-nullable and are cast to their business-layer
			// types. Threshold, department, progress status, name and approver pass through as
			// given, nulls included.
			QvApprovalRuleExportByApplicationAndObjectCollection departments = new QvApprovalRuleExportByApplicationAndObjectCollection((BusinessLayer.Objects.ApprovalRule.Application)applicationId, (BusinessLayer.Objects.ApprovalRule.ApprovalRuleObject)ruleObjectId, threshold, departmentId, progressStatus, name, approverId);
            SetLoadParameters(descriptor, departments);
            
            // This fetches the page named by descriptor.PageNumber with the copied ordering.
            bool execute = departments.Load();
            descriptor.RowCount = (execute ? departments.RowCount : 0);

            // An empty page still returns an empty list; null means Load itself returned false.
            if(execute)
				return FillList(departments);
            return null;
        }

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject> NextPage(SlObjectCollectionDescriptor descriptor, ServiceLayer.Objects.SlApprovalRule.Application applicationId, ServiceLayer.Objects.SlApprovalRule.ApprovalRuleObject ruleObjectId, decimal? threshold, int? departmentId, string progressStatus, string name, int? approverId)
		{
			QvApprovalRuleExportByApplicationAndObjectCollection departments = new QvApprovalRuleExportByApplicationAndObjectCollection((BusinessLayer.Objects.ApprovalRule.Application)applicationId, (BusinessLayer.Objects.ApprovalRule.ApprovalRuleObject)ruleObjectId, threshold, departmentId, progressStatus, name, approverId);
            SetLoadParameters(descriptor, departments);
            
            // The move starts from the page number copied in by SetLoadParameters.
            bool execute = departments.NextPage(true);
            descriptor.RowCount = (execute ? departments.RowCount : 0);
            // The descriptor takes the page number the query reports after moving. For example,
            // page 2 sent in is replaced by whatever page the query reached, and the next call
            // continues from there.
            descriptor.PageNumber = departments.PageNumber;

			if(execute)
				return FillList(departments);
            return null;
        }

        public static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject> PreviousPage(SlObjectCollectionDescriptor descriptor, ServiceLayer.Objects.SlApprovalRule.Application applicationId, ServiceLayer.Objects.SlApprovalRule.ApprovalRuleObject ruleObjectId, decimal? threshold, int? departmentId, string progressStatus, string name, int? approverId)
		{
			QvApprovalRuleExportByApplicationAndObjectCollection departments = new QvApprovalRuleExportByApplicationAndObjectCollection((BusinessLayer.Objects.ApprovalRule.Application)applicationId, (BusinessLayer.Objects.ApprovalRule.ApprovalRuleObject)ruleObjectId, threshold, departmentId, progressStatus, name, approverId);
            SetLoadParameters(descriptor, departments);
            
            // The handling matches NextPage, moving the other way.
            bool execute = departments.PreviousPage(true);
            descriptor.RowCount = (execute ? departments.RowCount : 0);
            descriptor.PageNumber = departments.PageNumber;

			if(execute)
				return FillList(departments);
            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, ServiceLayer.Objects.SlApprovalRule.Application applicationId, ServiceLayer.Objects.SlApprovalRule.ApprovalRuleObject ruleObjectId, decimal? threshold, int? departmentId, string progressStatus, string name, int? approverId)
		{
			// This performs the same single-page load as Load. The table comes from the
			// business-layer collection's own conversion rather than from FillList.
			QvApprovalRuleExportByApplicationAndObjectCollection departments = new QvApprovalRuleExportByApplicationAndObjectCollection((BusinessLayer.Objects.ApprovalRule.Application)applicationId, (BusinessLayer.Objects.ApprovalRule.ApprovalRuleObject)ruleObjectId, threshold, departmentId, progressStatus, name, approverId);
            SetLoadParameters(descriptor, departments);
            
            bool execute = departments.Load();
            descriptor.RowCount = (execute ? departments.RowCount : 0);
            descriptor.PageNumber = departments.PageNumber;

			if(execute)
				return departments.ConvertToDataTable();
            return null;
        }

		/// <summary>
		/// Only these four settings are copied in; the descriptor's RowCount is an output and is
		/// never read here.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvApprovalRuleExportByApplicationAndObjectCollection approvalRules)
		{
            approvalRules.OrderBy = descriptor.OrderBy;
            approvalRules.OrderDirection = descriptor.OrderDirection;
            approvalRules.PageNumber = descriptor.PageNumber;
            approvalRules.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Converts each loaded row with an explicit cast into a new list, keeping the enumeration
		/// order.
		/// </summary>
		internal static IEnumerable<ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject> FillList(QvApprovalRuleExportByApplicationAndObjectCollection approvalRules)
		{
			List<ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject> lst = new List<ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject>();
			foreach(VelneNix.Enterprise.BusinessLayer.QueryObjects.QvApprovalRuleExportByApplicationAndObject approvalRule in approvalRules)
				lst.Add((ServiceLayer.QueryObjects.SlQvApprovalRuleExportByApplicationAndObject)approvalRule);
			return lst;
		}
    }
}
