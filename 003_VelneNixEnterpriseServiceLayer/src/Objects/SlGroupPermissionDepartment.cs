using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Group service layer <see cref="SlGroupPermissionDepartment"/> object.
	/// </summary>
	public class SlGroupPermissionDepartment : SlAuditBase<GroupPermissionDepartment>,
		ISinglePrimaryKeyEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SlGroupPermissionDepartment"/> class.
		/// </summary>
		public SlGroupPermissionDepartment()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlGroupPermissionDepartment"/> class.
		/// </summary>
		/// <param name="id">The custom object Id.</param>
		public SlGroupPermissionDepartment(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlGroupPermissionDepartment"/> class.
		/// With a custom <see cref="GroupPermissionDepartment"/> object.
		/// </summary>
		/// <param name="groupPermissionDepartment">A custom <see cref="GroupPermissionDepartment"/> object.</param>
		protected internal SlGroupPermissionDepartment(GroupPermissionDepartment groupPermissionDepartment)
			: base(groupPermissionDepartment)
		{
		}

		public int Id => Target.Id;

		public int GroupPermissionId
		{
			get => Target.GroupPermissionId;
			set => Target.GroupPermissionId = value;
		}

		/// <summary>
		/// Non-nullable here, unlike the category links, so every department link names a
		/// department.
		/// </summary>
		public int DepartmentId
		{
			get => Target.DepartmentId;
			set => Target.DepartmentId = value;
		}

		/// <summary>
		/// These values are read-only and come from Target. Change the link through DepartmentId,
		/// not through them.
		/// </summary>
		public string DepartmentName => Target.DepartmentName;

		public string DepartmentCode => Target.DepartmentCode;

		public string CompanyCode => Target.CompanyCode;

		public string CompanyName => Target.CompanyName;

		public string DepartmentLocation => Target.DepartmentLocation;

		public string MasterDepartment => Target.MasterDepartment;

		/// <summary>
		/// GroupPermissionId and GroupPermission are set independently here, and so are
		/// DepartmentId and Department.
		/// </summary>
		public SlGroupPermission GroupPermission
		{
			get => (SlGroupPermission)Target.GroupPermission;
			set => Target.GroupPermission = (GroupPermission)value;
		}

		public SlDepartment Department
		{
			get => (SlDepartment)Target.Department;
			set => Target.Department = (Department)value;
		}

		public static implicit operator GroupPermissionDepartment(SlGroupPermissionDepartment groupPermissionDepartment)
		{
			return groupPermissionDepartment?.Target;
		}

		public static implicit operator SlGroupPermissionDepartment(GroupPermissionDepartment groupPermissionDepartment)
		{
			// Null stays null, and each call builds a new wrapper, so converted results are never
			// the same reference.
			return groupPermissionDepartment == null ? null : new SlGroupPermissionDepartment(groupPermissionDepartment);
		}
	}
}
