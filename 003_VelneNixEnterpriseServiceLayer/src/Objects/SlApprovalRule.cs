/*
 * Wraps a business-layer approval rule for the service layer. Nearly every property read and write
 * goes straight to the wrapped Target entity, so a setter changes that entity at once. Enum values
 * cross between the layers by integer casts, so the enums here must keep the numbering of their
 * business-layer counterparts. Step lists come back as service-layer wrappers and can optionally
 * be reloaded first. Steps can also be added to or removed from the entity's collection. Two
 * static helpers load a purchase order or a works order and count how many approvers and steps
 * remain for its current rule step.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Defines the ApprovalRule object.
	/// </summary>
	public class SlApprovalRule : SlAuditBase<ApprovalRule>, ISinglePrimaryKeyEntity
	{
		#region Properties

		public int Id { get { return Target.Id; } set { Target.Id = value; } }
		public ApprovalRule.Application ApplicationId { get { return Target.ApplicationId; } set { Target.ApplicationId = value; } }
		[StringLength(100)]
		public string Name { get { return Target.Name == null || Target.Name == string.Empty ? IsLatestDefaultDepartment ? Target.DeafultName : Target.Name : Target.Name; } set { Target.Name = value; } }
		public int? DepartmentId { get { return Target.DepartmentId; } set { Target.DepartmentId = value; } }
		public decimal Threshold { get { return Target.Threshold; } set { Target.Threshold = value; } }
		public bool IsActive { get { return Target.IsActive; } set { Target.IsActive = value; } }
		public bool IsDelete { get { return Target.IsDelete; } set { Target.IsDelete = value; } }
		public int? EditParentRuleId { get { return Target.EditParentRuleId; } set { Target.EditParentRuleId = value; } }
		public int? EditByUserId { get { return Target.EditByUserId; } set { Target.EditByUserId = value; } }
		public int EditRevisionNumber { get { return Target.EditRevisionNumber; } set { Target.EditRevisionNumber = value; } }
		/// <summary>
		/// The conversion goes by underlying integer in both directions, so StatusOfRule and
		/// ApprovalRule.StatusOfRule must keep matching values; ProcessType, ApprovalRuleObjectId
		/// and NewVersionStatus below depend on the same rule.
		/// </summary>
		public StatusOfRule Status { get { return (StatusOfRule)Target.Status; } set { Target.Status = (ApprovalRule.StatusOfRule)value; } }
		public string DepartmentName { get { return Target.DepartmentName; } set { Target.DepartmentName = value; } }
		public int NumberOfRequiredApprovers { get { return Target.NumberOfRequiredApprovers; } }
		public int NumberOfSteps { get { return Target.NumberOfSteps; } }
		public int? EditChildRuleId { get { return Target.EditChildRuleId; } set { Target.EditChildRuleId = value; } }
		public ApprovalProcessType ProcessType { get { return (ApprovalProcessType)Target.ProcessType; } set { Target.ProcessType = (ApprovalRule.ApprovalProcessType)value; } }
		public int LastEditRevisionNumber { get { return Target.LastEditRevisionNumber; } set { Target.LastEditRevisionNumber = value; } }
		public bool NewVersionDialogPopup { get { return Target.NewVersionDialogPopup; } set { Target.NewVersionDialogPopup = value; } }
		public bool NewVersionConfirmed { get { return Target.NewVersionConfirmed; } set { Target.NewVersionConfirmed = value; } }
		public ApprovalRuleObject ApprovalRuleObjectId { get { return (ApprovalRuleObject)Target.ApprovalRuleObjectId; } set { Target.ApprovalRuleObjectId = (ApprovalRule.ApprovalRuleObject)value; } }
		public string DepartmentCode { get { return Target.DepartmentCode; } }
		public string CompanyCode { get { return Target.CompanyCode; } }
		public StatusOfRule NewVersionStatus { get { return (StatusOfRule)Target.NewVersionStatus; } set { Target.NewVersionStatus = (ApprovalRule.StatusOfRule)value; } }

		/// <summary>
		/// True only for a saved rule (Id not 0) with a zero threshold, no department (null or 0)
		/// and an application other than AccountsPayable, and only when the AtLeastOne load for
		/// this Id, application and object type returns null. Any other rule gives false without a
		/// query. The enums are passed as plain integers, so renumbering Application or
		/// ApprovalRuleObject changes the query.
		/// </summary>
		public bool IsLatestDefaultDepartment
		{
			get
			{
				return
					 Id != 0 && Threshold == 0 && (DepartmentId == null || DepartmentId == 0) && ApplicationId != ApprovalRule.Application.AccountsPayable ?
					 SlApprovalRuleCollection.Load(new SlObjectCollectionDescriptor() { PageNumber = 1, RowsPerPage = 10 }, SlApprovalRuleCollection.Filter.AtLeastOne, Id, (int)ApplicationId, (int)ApprovalRuleObjectId) == null : false;
			}
		}

		public bool IsNewVersion { get { return Target.IsNewVersion; } set { Target.IsNewVersion = value; } }
		public Guid Guid { get { return Target.Guid; } }

		#endregion Properties

		#region ExtendedProperties

		public SlDepartment Department
		{
			get { return Target.Department; }
			set { Target.Department = value; }
		}

		public SlApprovalRuleStep ApprovalRuleStep
		{
			get { return Target.ApprovalRuleStep; }
			set { Target.ApprovalRuleStep = value; }
		}

		public SlUser EditByUser
		{
			get { return Target.EditByUser; }
			set { Target.EditByUser = value; }
		}

		public SlUser CreatedByUser
		{
			get { return Target.CreatedByUser; }
			set { Target.CreatedByUser = value; }
		}

		#endregion

		#region ChildrenLists

		/// <summary>
		/// Returns null for an unsaved rule (Id 0) and when a requested Load fails. Otherwise it
		/// wraps the entity's current step collection, which is reloaded first when load is true.
		/// </summary>
		public IEnumerable<SlApprovalRuleStep> GetApprovalSteps(bool load = false)
		{
			if (Target.Id == 0)
				return null;

			if (!load)
				return SlApprovalRuleStepCollection.FillList(Target.ApprovalRuleSteps);

			if (Target.ApprovalRuleSteps.Load())
				return SlApprovalRuleStepCollection.FillList(Target.ApprovalRuleSteps);

			return null;
		}

		#endregion

		#region Filter

		public enum Filter
		{
			ByLimit,
			ByThreshold,
			ByGuid
		}

		#endregion

		#region Enums

		/// <summary>
		/// Numbering starts at 1, so a default-initialised value of 0 matches no member.
		/// </summary>
		public enum StatusOfRule
		{
			NotFinished = 1,
			Current = 2,
			Archived = 3,
			All = 4

		}

		#endregion Enumerators

		#region ValidationResult

		/// <summary>
		/// Create, Update and Archive cast the entity's result into this enum by integer, so the
		/// member order must follow that result, with NoPermissions as 0.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions,
			Error,
			Success,
			ZeroThresholdExist,
			NewVersion
		}

		#endregion

		#region Enums

		/// <summary>
		/// AccountsPayable (7, counting on from VelneNix = 1) is excluded from the
		/// default-department fallback in IsLatestDefaultDepartment.
		/// </summary>
		public enum Application
		{
			VelneNix = 1,
			StockRoom,
			AssetManager,
			FleetManager,
			Shared,
			WorksOrder,
			AccountsPayable
		}

		public enum ApprovalRuleObject
		{
			PurchaseOrder = 1,
			Supplier,
			Department,
			StockRequisition,
			AssetAssignment,
			FleetAssignment,
			WorksOrder,
			Invoice,
		}

		public enum ApprovalRuleType
		{
			Financial,
			Material,
			Capital,
			Generic
		}


		public enum ApprovalProcessType
		{
			Manual = 1,
			Automatic
		}

		#endregion

		#region Constructors

		public SlApprovalRule() { }
		public SlApprovalRule(int Id) : base(Id) { }
		/// <summary>
		/// The parameterless base constructor runs first, then targetEntity is replaced by the
		/// entity built from the guid.
		/// </summary>
		public SlApprovalRule(System.Guid guid)
		{
			targetEntity = new ApprovalRule(guid);
		}

		/// <summary>
		/// The filter is mapped to ApprovalRule.Filter by integer value, so ByLimit, ByThreshold
		/// and ByGuid must line up with that enum; args are passed through unchanged.
		/// </summary>
		public SlApprovalRule(Filter filter, params object[] args)
		{
			targetEntity = new ApprovalRule((ApprovalRule.Filter)filter, args);
		}

		public SlApprovalRule(ApprovalRule approvalRule) : base(approvalRule) { }

		#endregion

		#region RuleStepVersions

		/// <summary>
		/// Unlike GetApprovalSteps, this never returns null itself. An unsaved rule, no reload and
		/// a failed Load all fall back to wrapping whatever the entity's step collection holds.
		/// </summary>
		public IEnumerable<SlApprovalRuleStep> GetApprovalRuleSteps(bool reload = false)
		{
			if (Target.Id == 0)
				return SlApprovalRuleStepCollection.FillList(Target.ApprovalRuleSteps);

			if (!reload)
				return SlApprovalRuleStepCollection.FillList(Target.ApprovalRuleSteps);

			if (Target.ApprovalRuleSteps.Load())
				return SlApprovalRuleStepCollection.FillList(Target.ApprovalRuleSteps);

			return SlApprovalRuleStepCollection.FillList(Target.ApprovalRuleSteps);
		}

		/// <summary>
		/// Creates the entity's step collection when it is null, so the first step added still has
		/// a collection to go into.
		/// </summary>
		public void AddApprovalRuleStep(SlApprovalRuleStep slApprovalRuleStep)
		{
			if (Target.ApprovalRuleSteps == null)
				Target.ApprovalRuleSteps = new ApprovalRuleStepCollection();

			Target.ApprovalRuleSteps.Add(slApprovalRuleStep);
		}

		/// <summary>
		/// Does nothing when the collection was never created.
		/// </summary>
		public void RemoveApprovalRuleStep(SlApprovalRuleStep item)
		{
			if (Target.ApprovalRuleSteps != null)
				Target.ApprovalRuleSteps.Remove(item);
		}

		#endregion RuleStepVersions

		#region Methods

		public ValidationResult Create(out List<string> validationMessages)
		{
			return (ValidationResult)Target.Create(out validationMessages);
		}

		public ValidationResult Update(out List<string> validationMessages)
		{
			return (ValidationResult)Target.Update(out validationMessages);
		}

		public ValidationResult Archive(out List<string> validationMessages)
		{
			return (ValidationResult)Target.Archive(out validationMessages);
		}

		/// <summary>
		/// Loads the purchase order by id; if that fails, the order comes back unloaded with both
		/// counts 0. Otherwise it loads the current step and that step's rule, then reloads the
		/// order's approvals.
		/// </summary>
		public static SlPurchaseRequestOrder GetRemainingApprovalStepsAndUsers(int id, out int numberOfApproversLeft, out int numberOfStepsLeft)
		{
			numberOfApproversLeft = 0;
			numberOfStepsLeft = 0;
			SlPurchaseRequestOrder order = new SlPurchaseRequestOrder(id);

			if (order.Load())
			{
				order.CurrentApprovalRuleStep.Load();
				SlApprovalRule approvalRule = order.CurrentApprovalRuleStep.ApprovalRule;
				approvalRule.Load();
				IEnumerable<SlPurchaseOrderApproval> approvals = order.GetApprovals(true);
				// Takes the current step's required approvers and subtracts the approvals marked
				// Approved for that same step; for example, 3 required and 1 approved gives 2.
				numberOfApproversLeft = order.CurrentApprovalRuleStep.NumberOfRequiredApprovers - approvals.Where(a => a.ApprovalRuleStepId == order.CurrentApprovalRuleStep.Id && a.Status == SlPurchaseOrderApproval.ApprovalStatus.Approved).Count();
				// The cast needs GetApprovalRuleSteps to return an actual List; reload true asks
				// the collection to Load before it is wrapped.
				List<SlApprovalRuleStep> steps = (List<SlApprovalRuleStep>)approvalRule.GetApprovalRuleSteps(true);
				int stepIndex = steps.FindIndex(m => m.Id == order.CurrentApprovalRuleStep.Id);
				// stepIndex is zero-based, so the current step counts as remaining: 4 steps with
				// the current one at index 1 gives 3. If the current step is not in the list,
				// FindIndex gives -1 and the result is the count plus one.
				numberOfStepsLeft = steps.Count() - stepIndex;
			}

			return order;
		}

		/// <summary>
		/// Uses the same sequence and arithmetic as GetRemainingApprovalStepsAndUsers, applied to a
		/// works order and its works-order approvals.
		/// </summary>
		public static SlWorksOrder GetRemainingApprovalStepsAndUsersForWorksOrder(int id, out int numberOfApproversLeft, out int numberOfStepsLeft)
		{
			numberOfApproversLeft = 0;
			numberOfStepsLeft = 0;
			SlWorksOrder order = new SlWorksOrder(id);

			if (order.Load())
			{
				order.CurrentApprovalRuleStep.Load();
				SlApprovalRule approvalRule = order.CurrentApprovalRuleStep.ApprovalRule;
				approvalRule.Load();
				IEnumerable<SlWorksOrderApproval> approvals = order.GetApprovals(true);
				numberOfApproversLeft = order.CurrentApprovalRuleStep.NumberOfRequiredApprovers - approvals.Where(a => a.ApprovalRuleStepId == order.CurrentApprovalRuleStep.Id && a.Status == SlWorksOrderApproval.ApprovalStatus.Approved).Count();
				List<SlApprovalRuleStep> steps = (List<SlApprovalRuleStep>)approvalRule.GetApprovalRuleSteps(true);
				int stepIndex = steps.FindIndex(m => m.Id == order.CurrentApprovalRuleStep.Id);
				numberOfStepsLeft = steps.Count() - stepIndex;
			}

			return order;
		}

		#endregion

		#region Operators

		/// <summary>
		/// A null wrapper converts to null; otherwise the wrapped Target is returned.
		/// </summary>
		public static implicit operator ApprovalRule(SlApprovalRule slApprovalRule)
		{
			return slApprovalRule == null ? null : slApprovalRule.Target;
		}

		/// <summary>
		/// Null stays null. Each non-null conversion builds a new wrapper, so converting the same
		/// entity twice gives two distinct SlApprovalRule objects.
		/// </summary>
		public static implicit operator SlApprovalRule(ApprovalRule approvalRule)
		{
			return approvalRule == null ? null : new SlApprovalRule(approvalRule);
		}

		#endregion Operators
	}
}
