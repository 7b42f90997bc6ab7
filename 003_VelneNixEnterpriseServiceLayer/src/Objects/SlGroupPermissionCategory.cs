using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Group service layer <see cref="SlGroupPermissionCategory"/> object.
	/// </summary>
	public class SlGroupPermissionCategory : SlAuditBase<GroupPermissionCategory>,
		ISinglePrimaryKeyEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SlGroupPermissionCategory"/> class.
		/// </summary>
		public SlGroupPermissionCategory()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlGroupPermissionCategory"/> class.
		/// </summary>
		/// <param name="id">The custom object Id.</param>
		public SlGroupPermissionCategory(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlGroupPermissionCategory"/> class.
		/// With a custom <see cref="GroupPermissionCategory"/> object.
		/// </summary>
		/// <param name="groupPermissionCategory">A custom <see cref="GroupPermissionCategory"/> object.</param>
		protected internal SlGroupPermissionCategory(GroupPermissionCategory groupPermissionCategory)
			: base(groupPermissionCategory)
		{
		}

		public int Id => Target.Id;

		public int GroupPermissionId
		{
			get => Target.GroupPermissionId;
			set => Target.GroupPermissionId = value;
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
		/// GroupPermissionId and GroupPermission are set independently here. Setting one does not
		/// change the other in this wrapper.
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

		/// <summary>
		/// CategoryId and Category are likewise set independently.
		/// </summary>
		public SlCategory Category
		{
			get => (SlCategory)Target.Category;
			set => Target.Category = (Category)value;
		}

		public static implicit operator GroupPermissionCategory(SlGroupPermissionCategory groupPermissionCategory)
		{
			return groupPermissionCategory?.Target;
		}

		public static implicit operator SlGroupPermissionCategory(GroupPermissionCategory groupPermissionCategory)
		{
			// Null stays null, and each call builds a new wrapper, so converted results are never
			// the same reference.
			return groupPermissionCategory == null ? null : new SlGroupPermissionCategory(groupPermissionCategory);
		}
	}
}
