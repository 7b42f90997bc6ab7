/*
 * Exposes approval rules to the service layer by loading them through the business-layer
 * ApprovalRuleCollection and converting each item to SlApprovalRule. Each loading method builds a
 * fresh business collection and copies sort and paging settings from the caller's descriptor via
 * SetLoadParameters. It then runs the load and writes RowCount (and, for paging, PageNumber) back
 * onto that same descriptor, so the descriptor carries state between calls. A failed load yields
 * null with RowCount set to 0, while AddItems moves items the other way, from service objects into
 * a business collection.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
  public class SlApprovalRuleCollection
  {
    /// <summary>
    /// Converted to ApprovalRuleCollection.Filter by integer value, so member order must line up
    /// with that enum: ByDepartment is 7 here and selects whichever member is 7 there.
    /// </summary>
    public enum Filter
    {
      All,
      AllValid,
      BySearchParameters,
      PromoteToCurrent,
      AtLeastOne,
      ByThresholdAndDepartment,
      LastRevision,
      ByDepartment
    }

    /// <summary>
    /// Candidate values for descriptor.OrderBy, which SetLoadParameters passes unchanged to the
    /// business collection's OrderBy.
    /// </summary>
    public const string ORDER_BY_THRESHOLD = "Threshold";
    public const string ORDER_BY_DEPARTMENT = "Department_Name";
    public const string ORDER_BY_NUMBEROFAPPROVERS = "NumberOfRequiredApprovers";
    public const string ORDER_BY_VERSION = "EditRevisionNumber";
    public const string ORDER_BY_NAME = "Name";
    public const string ORDER_BY_STATUS = "Status";

    public static IEnumerable<SlApprovalRule> Load(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleCollection approvals = new ApprovalRuleCollection();
      SetLoadParameters(descriptor, approvals);

      bool retVal = approvals.Load();

      descriptor.RowCount = retVal ? approvals.RowCount : 0;

      // On failure the caller gets null, not an empty sequence, so results need a null check.
      return retVal ? FillList(approvals) : null;
    }

    public static IEnumerable<SlApprovalRule> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
      // args are handed to the business collection unchanged alongside the cast filter.
      ApprovalRuleCollection approvals = new ApprovalRuleCollection((ApprovalRuleCollection.Filter)filter, args);
      SetLoadParameters(descriptor, approvals);

      bool retVal = approvals.Load();

      descriptor.RowCount = retVal ? approvals.RowCount : 0;

      return retVal ? FillList(approvals) : null;
    }

    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleCollection items = new ApprovalRuleCollection();
      SetLoadParameters(descriptor, items);

      bool retVal = items.Load();

      // This reports RowCount, the total row count, like Load.
      descriptor.RowCount = retVal ? items.RowCount : 0;

      return retVal ? items.ConvertToDataTable() : null;
    }

    /// <summary>
    /// These paging methods are instance methods, unlike the rest, and they write the page
    /// number back to the descriptor, so repeated calls continue from the last page fetched.
    /// </summary>
    public IEnumerable<SlApprovalRule> NextPage(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleCollection approvals = new ApprovalRuleCollection();
      SetLoadParameters(descriptor, approvals);

      bool retVal = approvals.NextPage(true);

      // PageNumber is copied back only on success, so a failed move leaves the descriptor on its
      // previous page while RowCount drops to 0.
      if (retVal)
        descriptor.PageNumber = approvals.PageNumber;
      // RowCount here is the total row count, not the size of the page just fetched.
      descriptor.RowCount = retVal ? approvals.RowCount : 0;

      return retVal ? FillList(approvals) : null;
    }

    public IEnumerable<SlApprovalRule> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleCollection approvals = new ApprovalRuleCollection();
      SetLoadParameters(descriptor, approvals);

      bool retVal = approvals.PreviousPage(true);

      if (retVal)
        descriptor.PageNumber = approvals.PageNumber;
      descriptor.RowCount = retVal ? approvals.RowCount : 0;

      return retVal ? FillList(approvals) : null;
    }

    /// <summary>
    /// With clear set, the given collection is emptied first; otherwise items are appended after
    /// what it already holds, each cast back to ApprovalRule.
    /// </summary>
    internal static void AddItems(ApprovalRuleCollection approvalRuleCollection, IEnumerable<SlApprovalRule> approvals, bool clear)
    {
      if (approvalRuleCollection == null)
        approvalRuleCollection = new ApprovalRuleCollection();
      else
        if (clear)
          approvalRuleCollection.Clear();

      foreach (var approval in approvals)
        approvalRuleCollection.Add((ApprovalRule)approval);
    }

    /// <summary>
    /// Every loading method calls this first, so sort order and page come from the descriptor.
    /// </summary>
    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ApprovalRuleCollection approvalRules)
    {
      approvalRules.OrderBy = descriptor.OrderBy;
      approvalRules.OrderDirection = descriptor.OrderDirection;
      approvalRules.PageNumber = descriptor.PageNumber;
      approvalRules.RowsPerPage = descriptor.RowsPerPage;
    }

    /// <summary>
    /// Builds the whole List eagerly, one explicit cast per item, in the order the collection
    /// enumerates them.
    /// </summary>
    internal static IEnumerable<SlApprovalRule> FillList(ApprovalRuleCollection approvalRules)
    {
      List<SlApprovalRule> retVal = new List<SlApprovalRule>();

      foreach (ApprovalRule approver in approvalRules)
        retVal.Add((SlApprovalRule)approver);

      return retVal;
    }
  }
}
