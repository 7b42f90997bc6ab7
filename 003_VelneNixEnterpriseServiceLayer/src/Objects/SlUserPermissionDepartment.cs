using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// User service layer <see cref="SlUserPermissionDepartment"/> object.
	/// </summary>
	public class SlUserPermissionDepartment : SlAuditBase<UserPermissionDepartment>,
		ISinglePrimaryKeyEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserPermissionDepartment"/> class.
		/// </summary>
		public SlUserPermissionDepartment()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserPermissionDepartment"/> class.
		/// </summary>
		/// <param name="id">The custom object Id.</param>
		public SlUserPermissionDepartment(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserPermissionDepartment"/> class.
		/// With a custom <see cref="UserPermissionDepartment"/> object.
		/// </summary>
		/// <param name="userPermissionDepartment">A custom <see cref="UserPermissionDepartment"/> object.</param>
		protected internal SlUserPermissionDepartment(UserPermissionDepartment userPermissionDepartment)
			: base(userPermissionDepartment)
		{
		}

		public int Id => Target.Id;

		public int UserPermissionId
		{
			get => Target.UserPermissionId;
			set => Target.UserPermissionId = value;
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
		/// UserPermissionId and UserPermission are set independently here, and so are DepartmentId
		/// and Department.
		/// </summary>
		public SlUserPermission UserPermission
		{
			get => (SlUserPermission)Target.UserPermission;
			set => Target.UserPermission = (UserPermission)value;
		}

		public SlDepartment Department
		{
			get => (SlDepartment)Target.Department;
			set => Target.Department = (Department)value;
		}

		public static implicit operator UserPermissionDepartment(SlUserPermissionDepartment userPermissionDepartment)
		{
			return userPermissionDepartment?.Target;
		}

		public static implicit operator SlUserPermissionDepartment(UserPermissionDepartment userPermissionDepartment)
		{
			// Null stays null, and each call builds a new wrapper, so converted results are never
			// the same reference.
			return userPermissionDepartment == null ? null : new SlUserPermissionDepartment(userPermissionDepartment);
		}
	}
}
