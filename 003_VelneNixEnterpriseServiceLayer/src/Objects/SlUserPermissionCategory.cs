using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// User service layer <see cref="SlUserPermissionCategory"/> object.
	/// </summary>
	public class SlUserPermissionCategory : SlAuditBase<UserPermissionCategory>,
		ISinglePrimaryKeyEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserPermissionCategory"/> class.
		/// </summary>
		public SlUserPermissionCategory()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserPermissionCategory"/> class.
		/// </summary>
		/// <param name="id">The custom object Id.</param>
		public SlUserPermissionCategory(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlUserPermissionCategory"/> class.
		/// With a custom <see cref="UserPermissionCategory"/> object.
		/// </summary>
		/// <param name="userPermissionCategory">A custom <see cref="UserPermissionCategory"/> object.</param>
		protected internal SlUserPermissionCategory(UserPermissionCategory userPermissionCategory)
			: base(userPermissionCategory)
		{
		}

		public int Id => Target.Id;

		public int UserPermissionId
		{
			get => Target.UserPermissionId;
			set => Target.UserPermissionId = value;
		}

		/// <summary>
		/// Nullable, unlike DepartmentId on the department links, so a category link may name no
		/// department.
		/// </summary>
		public int? DepartmentId
		{
			get => Target.DepartmentId;
			set => Target.DepartmentId = value;
		}

		public int CategoryId
		{
			get => Target.CategoryId;
			set => Target.CategoryId = value;
		}

		/// <summary>
		/// CategoryCode and CategoryName are read-only values from Target and cannot be set through
		/// this wrapper.
		/// </summary>
		public string CategoryCode => Target.CategoryCode;

		public string CategoryName => Target.CategoryName;

		/// <summary>
		/// UserPermissionId and UserPermission are set independently here. Setting one does not
		/// change the other in this wrapper.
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

		/// <summary>
		/// CategoryId and Category are likewise set independently.
		/// </summary>
		public SlCategory Category
		{
			get => (SlCategory)Target.Category;
			set => Target.Category = (Category)value;
		}

		public static implicit operator UserPermissionCategory(SlUserPermissionCategory userPermissionCategory)
		{
			return userPermissionCategory?.Target;
		}

		public static implicit operator SlUserPermissionCategory(UserPermissionCategory userPermissionCategory)
		{
			// Null stays null, and each call builds a new wrapper, so converted results are never
			// the same reference.
			return userPermissionCategory == null ? null : new SlUserPermissionCategory(userPermissionCategory);
		}
	}
}
