/*
 * Wraps a business-layer approval rule step and forwards its properties to the Target entity,
 * casting enums between the layers by integer. A step carries a RuleId and a StepNumber and holds
 * its own list of approver users. That list can be read (optionally reloaded), added to or removed
 * from, the same way SlApprovalRule handles its steps. Threshold, DepartmentName,
 * ApprovalRuleName, EditRevisionNumber and ProcessType are read-only here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Defines the ApprovalRuleStep object.
	/// </summary>
	public class SlApprovalRuleStep : SlAuditBase<ApprovalRuleStep>, ISinglePrimaryKeyEntity
	{
		#region Properties

		public int Id { get { return Target.Id; } }
		/// <summary>
		/// Range accepts 0 up to int.MaxValue, so only negative values fail validation; the same
		/// holds for StepNumber and NumberOfRequiredApprovers.
		/// </summary>
		[Required]
		[Range(0, int.MaxValue)]
		public int RuleId { get { return Target.RuleId; } set { Target.RuleId = value; } }
		[Required]
		[Range(0, int.MaxValue)]
		public int StepNumber { get { return Target.StepNumber; } set { Target.StepNumber = value; } }
		/// <summary>
		/// Cast by integer into ApprovalRule.ApprovalRuleType, whose members must keep the order of
		/// SlApprovalRule.ApprovalRuleType (Financial = 0).
		/// </summary>
		[Required]
		public SlApprovalRule.ApprovalRuleType StepType { get { return (SlApprovalRule.ApprovalRuleType)Target.StepType; } set { Target.StepType = (BusinessLayer.Objects.ApprovalRule.ApprovalRuleType)value; } }
		/// <summary>
		/// The remaining-approver count in SlApprovalRule subtracts the approved approvals from
		/// this value.
		/// </summary>
		[Required]
		[Range(0, int.MaxValue)]
		public int NumberOfRequiredApprovers { get { return Target.NumberOfRequiredApprovers; } set { Target.NumberOfRequiredApprovers = value; } }
		[StringLength(500)]
		public string Description { get { return Target.Description; } set { Target.Description = value; } }
		public bool? IsActive { get { return Target.IsActive; } set { Target.IsActive = value; } }
		public bool? IsDeleted { get { return Target.IsDeleted; } set { Target.IsDeleted = value; } }
		public decimal Threshold { get { return Target.Threshold; } }
		public string DepartmentName { get { return Target.DepartmentName; } }
		public string ApprovalRuleName { get { return Target.ApprovalRuleName; } }
		public int EditRevisionNumber { get { return Target.EditRevisionNumber; } }

		#endregion

		#region ExtendedProperties
		public SlApprovalRule ApprovalRule
		{
			get { return Target.ApprovalRule; }
			set { Target.ApprovalRule = value; }
		}

		/// <summary>
		/// Read-only, converted by integer cast into SlApprovalRule.ApprovalProcessType, where
		/// Manual = 1 and Automatic = 2.
		/// </summary>
		public SlApprovalRule.ApprovalProcessType ProcessType { get { return (SlApprovalRule.ApprovalProcessType)Target.ProcessType; } }

		#endregion

		#region Enumerations

		/// <summary>
		/// Results are cast from the entity's results by integer, so the member order must match,
		/// with NoPermissions as 0.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions,
			AlreadyExist,
			Error,
			Success
		}

		public enum Filter
		{
			ByNext
		}

		#endregion

		#region Constructors

		public SlApprovalRuleStep() { }
		public SlApprovalRuleStep(int id) : base(id) { }
		/// <summary>
		/// The filter maps to ApprovalRuleStep.Filter by integer value (ByNext is 0); args are
		/// passed through unchanged.
		/// </summary>
		public SlApprovalRuleStep(Filter filter, params object[] args)
		{
			targetEntity = new ApprovalRuleStep((ApprovalRuleStep.Filter)filter, args);
		}

		/// <summary>
		/// Protected internal, so code outside this assembly gets a wrapper from an entity through
		/// the implicit operator below.
		/// </summary>
		protected internal SlApprovalRuleStep(ApprovalRuleStep approvalRule) : base(approvalRule) { }

		#endregion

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

		#endregion

		#region Operators

		public static implicit operator ApprovalRuleStep(SlApprovalRuleStep slApprovalRuleStep)
		{
			return slApprovalRuleStep == null ? null : slApprovalRuleStep.Target;
		}

		/// <summary>
		/// Null stays null; otherwise each conversion creates a new wrapper.
		/// </summary>
		public static implicit operator SlApprovalRuleStep(ApprovalRuleStep approvalRuleStep)
		{
			return approvalRuleStep == null ? null : new SlApprovalRuleStep(approvalRuleStep);
		}

		#endregion

		#region ChildrenLists

		/// <summary>
		/// Never returns null itself: an unsaved step, no reload and a failed Load all wrap the
		/// current user collection.
		/// </summary>
		public IEnumerable<SlApprovalRuleStepUser> GetApprovalRuleStepUsers(bool reload = false)
		{
			if (Target.Id == 0)
				return SlApprovalRuleStepUserCollection.FillList(Target.ApprovalRuleStepUsers);

			if (!reload)
				return SlApprovalRuleStepUserCollection.FillList(Target.ApprovalRuleStepUsers);

			if (Target.ApprovalRuleStepUsers.Load())
				return SlApprovalRuleStepUserCollection.FillList(Target.ApprovalRuleStepUsers);

			return SlApprovalRuleStepUserCollection.FillList(Target.ApprovalRuleStepUsers);
		}

		/// <summary>
		/// Creates the user collection when it is null, then adds the user.
		/// </summary>
		public void AddApprovalRuleStepUser(SlApprovalRuleStepUser slApprovalRuleStepUser)
		{
			if (Target.ApprovalRuleStepUsers == null)
				Target.ApprovalRuleStepUsers = new ApprovalRuleStepUserCollection();

			Target.ApprovalRuleStepUsers.Add(slApprovalRuleStepUser);
		}

		/// <summary>
		/// No-op when there is no user collection.
		/// </summary>
		public void RemoveApprovalRuleStepUser(SlApprovalRuleStepUser item)
		{
			if (Target.ApprovalRuleStepUsers != null)
				Target.ApprovalRuleStepUsers.Remove(item);
		}

		#endregion
	}
}
