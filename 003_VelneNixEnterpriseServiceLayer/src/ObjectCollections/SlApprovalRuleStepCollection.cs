/*
 * Loads approval rule steps through the business-layer ApprovalRuleStepCollection and hands them
 * out as SlApprovalRuleStep objects, either as a list or as a DataTable. Each static method
 * creates a new business collection, applies the descriptor's sort and paging via
 * SetLoadParameters, loads, and then writes RowCount back to the descriptor. NextPage,
 * PreviousPage and GetAsDataTable also write back PageNumber. Because callers keep the descriptor
 * between calls, the next page request starts from the page stored by the last one.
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
  public class SlApprovalRuleStepCollection
  {
    /// <summary>
    /// Cast by integer value to ApprovalRuleStepCollection.Filter, so ByRule (2) reaches the member
    /// with value 2; reordering either enum changes which filter runs.
    /// </summary>
    public enum Filter
    {
      All,
      AllValid,
      ByRule
    }

    public static IEnumerable<SlApprovalRuleStep> Load(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleStepCollection approvalRules = new ApprovalRuleStepCollection();

      SetLoadParameters(descriptor, approvalRules);

      bool retVal = approvalRules.Load();

      descriptor.RowCount = retVal ? approvalRules.RowCount : 0;

      // A failed load returns null and sets RowCount to 0.
      return retVal ? FillList(approvalRules) : null;
    }

    public static IEnumerable<SlApprovalRuleStep> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
    {
      ApprovalRuleStepCollection approvalRules = new ApprovalRuleStepCollection((ApprovalRuleStepCollection.Filter)filter, args);

      SetLoadParameters(descriptor, approvalRules);

      bool retVal = approvalRules.Load();

      descriptor.RowCount = retVal ? approvalRules.RowCount : 0;

      return retVal ? FillList(approvalRules) : null;
    }

    /// <summary>
    /// Unlike the approval-rule version, PageNumber is written back even when the move fails,
    /// taking whatever value the business collection holds at that point.
    /// </summary>
    public static IEnumerable<SlApprovalRuleStep> NextPage(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleStepCollection approvalRules = new ApprovalRuleStepCollection();

      SetLoadParameters(descriptor, approvalRules);

      bool retVal = approvalRules.NextPage(true);

      descriptor.RowCount = retVal ? approvalRules.RowCount : 0;
      descriptor.PageNumber = approvalRules.PageNumber;

      return retVal ? FillList(approvalRules) : null;
    }

    public static IEnumerable<SlApprovalRuleStep> PreviousPage(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleStepCollection approvalRules = new ApprovalRuleStepCollection();

      SetLoadParameters(descriptor, approvalRules);

      bool retVal = approvalRules.PreviousPage(true);

      descriptor.RowCount = retVal ? approvalRules.RowCount : 0;
      descriptor.PageNumber = approvalRules.PageNumber;

      return retVal ? FillList(approvalRules) : null;
    }

    /// <summary>
    /// Loads with the descriptor's current page, then reports RowCount and PageNumber as Load
    /// leaves them.
    /// </summary>
    public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
    {
      ApprovalRuleStepCollection approvalRules = new ApprovalRuleStepCollection();

      SetLoadParameters(descriptor, approvalRules);

      bool retVal = approvalRules.Load();

      descriptor.RowCount = retVal ? approvalRules.RowCount : 0;
      descriptor.PageNumber = approvalRules.PageNumber;

      return retVal ? approvalRules.ConvertToDataTable() : null;
    }

    /// <summary>
    /// With clear, existing items are removed before the cast service steps are appended; without
    /// it they are kept.
    /// </summary>
    internal static void AddItems(ApprovalRuleStepCollection approvalRuleStepCollection, IEnumerable<SlApprovalRuleStep> approvalRuleSteps, bool clear)
    {
      if (approvalRuleStepCollection == null)
        approvalRuleStepCollection = new ApprovalRuleStepCollection();
      else
        if (clear)
          approvalRuleStepCollection.Clear();

      foreach (var approvalRuleStep in approvalRuleSteps)
        approvalRuleStepCollection.Add((ApprovalRuleStep)approvalRuleStep);
    }

    private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ApprovalRuleStepCollection approvalRuleSteps)
    {
      approvalRuleSteps.OrderBy = descriptor.OrderBy;
      approvalRuleSteps.OrderDirection = descriptor.OrderDirection;
      approvalRuleSteps.PageNumber = descriptor.PageNumber;
      approvalRuleSteps.RowsPerPage = descriptor.RowsPerPage;
    }

    /// <summary>
    /// Eager copy into a new List; each step goes through an explicit cast to the service type.
    /// </summary>
    internal static IEnumerable<SlApprovalRuleStep> FillList(ApprovalRuleStepCollection approvalRuleSteps)
    {
      List<SlApprovalRuleStep> retVal = new List<SlApprovalRuleStep>();

      foreach (ApprovalRuleStep approvalRuleStep in approvalRuleSteps)
        retVal.Add((SlApprovalRuleStep)approvalRuleStep);

      return retVal;
    }
  }
}
