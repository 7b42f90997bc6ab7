/*
 * Wraps a business-layer record linking an approval rule step to a user. It exposes the step Id
 * and an optional UserId for writing, and the user's email and full name read-only. Create, Update
 * and Delete forward to the entity and cast its result by integer into this class's
 * ValidationResult.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Defines the ApprovalRuleStepUser object.
	/// </summary>
	public class SlApprovalRuleStepUser : SlAuditBase<ApprovalRuleStepUser>, ISinglePrimaryKeyEntity
	{
		#region Properties

		public int Id { get { return Target.Id; } }
		[Required]
		[Range(0, int.MaxValue)]
		public int ApprovalRuleStepId { get { return Target.ApprovalRuleStepId; } set { Target.ApprovalRuleStepId = value; } }
		/// <summary>
		/// Nullable: when set, Range rejects negative values, and a null UserId passes the
		/// attribute.
		/// </summary>
		[Range(0, int.MaxValue)]
		public int? UserId { get { return Target.UserId; } set { Target.UserId = value; } }
		public string UserEmail { get { return Target.UserEmail; } }
		public string FullName { get { return Target.FullName; } }

		#endregion

		#region Enumerators

		/// <summary>
		/// The member order must match the entity's result enum, since results are converted by
		/// integer cast.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions,
			AlreadyExist,
			Error,
			Success
		}

		#endregion

		#region Constructors

		public SlApprovalRuleStepUser() { }
		public SlApprovalRuleStepUser(int id) : base(id) { }
		/// <summary>
		/// Protected internal, so outside callers convert an entity through the implicit operator
		/// instead.
		/// </summary>
		protected internal SlApprovalRuleStepUser(ApprovalRuleStepUser approvalRuleStepUser) : base(approvalRuleStepUser) { }
		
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

		/// <summary>
		/// This type is deleted rather than archived, unlike rules and steps.
		/// </summary>
		public ValidationResult Delete(out List<string> validationMessages)
		{
			return (ValidationResult)Target.Delete(out validationMessages);
		}

		#endregion

		#region Operators

		public static implicit operator ApprovalRuleStepUser(SlApprovalRuleStepUser slApprovalRuleStepUser)
		{
			return slApprovalRuleStepUser == null ? null : slApprovalRuleStepUser.Target;
		}

		/// <summary>
		/// Null stays null; otherwise a new wrapper is made for each conversion.
		/// </summary>
		public static implicit operator SlApprovalRuleStepUser(ApprovalRuleStepUser approvalRuleStepUser)
		{
			return approvalRuleStepUser == null ? null : new SlApprovalRuleStepUser(approvalRuleStepUser);
		}

		#endregion
	}
}
