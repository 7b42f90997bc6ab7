using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// User Service Layer <see cref="SlUserLimitByDepartment"/> object.
	/// </summary>
	public class SlUserLimitByDepartment : SlObject<UserLimitByDepartment>
	{
		public enum Filter
		{
			All,
			AllValid,
			ValidByUser,
			ByDepartment,
			ByUserAndDepartment
		}

		/// <summary>
		/// NoPermissions is plural here, unlike the other ValidationResult enums, so compare
		/// against this type's own members.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions,
			Error,
			Success
		}

		/// <summary>
		/// Unlike the other wrappers, Id is settable here, so it can be changed before Update or
		/// Archive is called.
		/// </summary>
		public int Id
		{
			get => Target.Id;
			set => Target.Id = value;
		}

		public int UserId
		{
			get => Target.UserId;
			set => Target.UserId = value;
		}

		public int DepartmentId
		{
			get => Target.DepartmentId;
			set => Target.DepartmentId = value;
		}

		/// <summary>
		/// The bounds run from 0 to 999999999.99: at most nine integer digits and two decimals,
		/// never negative.
		/// </summary>
		[Range(0d, 999999999.99)]
		[DisplayName("Transaction limit")]
		public decimal TransactionLimit
		{
			get => Target.TransactionLimit;
			set => Target.TransactionLimit = value;
		}

		[Range(0d, 999999999.99)]
		[DisplayName("Periodic limit")]
		public decimal PeriodicLimit
		{
			get => Target.PeriodicLimit;
			set => Target.PeriodicLimit = value;
		}

		/// <summary>
		/// Only the lower limit may be negative, down to -999999999.99. A null value passes the
		/// Range check.
		/// </summary>
		[Range(-999999999.99, 999999999.99)]
		[DisplayName("Lower limit")]
		public decimal? LowerLimit
		{
			get => Target.LowerLimit;
			set => Target.LowerLimit = value;
		}

		public bool IsActive
		{
			get => Target.IsActive;
			set => Target.IsActive = value;
		}

		public bool IsDeleted
		{
			get => Target.IsDeleted;
			set => Target.IsDeleted = value;
		}

		public int CreatedBy
		{
			// CreatedBy maps to CreatedById on the business object.
			get => Target.CreatedById;
			set => Target.CreatedById = value;
		}

		public System.DateTime CreatedOn
		{
			get => Target.CreatedOn;
			set => Target.CreatedOn = value;
		}

		/// <summary>
		/// DepartmentId and Department are set independently here, and so are UserId and User.
		/// </summary>
		public SlDepartment Department
		{
			get => (SlDepartment)Target.Department;
			set => Target.Department = (Department)value;
		}

		public SlUser User
		{
			get => (SlUser)Target.User;
			set => Target.User = (User)value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserLimitByDepartment"/> class.
		/// </summary>
		public SlUserLimitByDepartment()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserLimitByDepartment"/> class.
		/// </summary>
		/// <param name="id">The custom object Id.</param>
		public SlUserLimitByDepartment(int id) : base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserLimitByDepartment"/> class.
		/// With custom <see cref="BusinessLayer.Objects.UserLimitByDepartment"/> object.
		/// </summary>
		/// <param name="limit">A custom <see cref="BusinessLayer.Objects.UserLimitByDepartment"/> object.</param>
		protected internal SlUserLimitByDepartment(UserLimitByDepartment limit)
			: base(limit)
		{
		}

		/// <summary>
		/// The args are passed unchanged to the business object, so their number and order must
		/// suit the chosen filter.
		/// </summary>
		public SlUserLimitByDepartment(Filter filter, params object[] args)
		{
			targetEntity = new UserLimitByDepartment((UserLimitByDepartment.Filter)filter, args);
		}

		/// <summary>
		/// Creates this UserLimitByDepartment on the database.
		/// </summary>
		/// <param name="validationMessages">A list of error or warning messages.</param>
		/// <returns>The result of the validation.</returns>
		public ValidationResult Create(out List<string> validationMessages)
		{
			var validationResult = Target.Create(out validationMessages);
			// NotifyOnCreate runs only on Success; NoPermissions and Error return without any
			// notification.
			if (validationResult == (UserLimitByDepartment.ValidationResult)ValidationResult.Success)
				NotifyOnCreate();
			return (ValidationResult)validationResult;
		}

		/// <summary>
		/// Updates this UserLimitByDepartment on the database.
		/// </summary>
		/// <param name="validationMessages">A list of error or warning messages.</param>
		/// <returns>The result of the validation.</returns>
		public ValidationResult Update(out List<string> validationMessages)
		{
			var validationResult = Target.Update(out validationMessages);
			// NotifyOnUpdate runs only on Success.
			if (validationResult == (UserLimitByDepartment.ValidationResult)ValidationResult.Success)
				NotifyOnUpdate();
			return (ValidationResult)validationResult;
		}

		/// <summary>
		/// Archives this UserLimitByDepartment on the database.
		/// </summary>
		/// <param name="validationMessages">A list of error or warning messages.</param>
		/// <returns>The result of the validation.</returns>
		public ValidationResult Archive(out List<string> validationMessages)
		{
			var validationResult = Target.Archive(out validationMessages);
			// NotifyOnArchive runs only on Success.
			if (validationResult == (UserLimitByDepartment.ValidationResult)ValidationResult.Success)
				NotifyOnArchive();
			return (ValidationResult)validationResult;
		}

		/// <summary>
		/// Cast operator <see cref="SlUserLimitByDepartment"/> -> <see cref="BusinessLayer.Objects.UserLimitByDepartment"/>.
		/// </summary>
		/// <param name="slLimit"><see cref="SlUserLimitByDepartment"/> to be converted.</param>
		public static implicit operator UserLimitByDepartment(SlUserLimitByDepartment slLimit)
		{
			return slLimit?.Target;
		}

		/// <summary>
		/// Cast operator <see cref="BusinessLayer.Objects.UserLimitByDepartment"/> -> <see cref="SlUserLimitByDepartment"/>.
		/// </summary>
		/// <param name="limit"><see cref="BusinessLayer.Objects.UserLimitByDepartment"/> to be converted.</param>
		public static implicit operator SlUserLimitByDepartment(UserLimitByDepartment limit)
		{
			// Null stays null, and each call builds a new wrapper around the business object.
			return limit == null ? null : new SlUserLimitByDepartment(limit);
		}
	}
}
