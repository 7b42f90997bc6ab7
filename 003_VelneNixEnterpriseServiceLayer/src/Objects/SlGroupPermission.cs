/*
 * Wraps a business-layer GroupPermission, which ties a group to a permission, and exposes it to
 * service-layer callers through the base class's Target. Besides the two links, the entity carries
 * copies of the permission's operation, object type and access type. These are written only when
 * Permission is assigned and read back through read-only properties. Scoped department, company,
 * category and location collections follow the same null-on-unsaved, optional-Load,
 * create-on-first-add pattern as SlGroup. Implicit operators convert to and from GroupPermission.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlGroupPermission : SlAuditBase<GroupPermission>, ISinglePrimaryKeyEntity
	{
		#region Constructors

		public SlGroupPermission() { }

		public SlGroupPermission(int id)
			: base(id)
		{
		}

		protected internal SlGroupPermission(GroupPermission groupPermission)
			: base(groupPermission)
		{
		}

		#endregion

		#region Properties

		public int Id
		{
			get { return Target.Id; }
		}

		public int GroupId
		{
			get { return Target.GroupId; }
			set { Target.GroupId = value; }
		}

		public int PermissionId
		{
			get { return Target.PermissionId; }
			set { Target.PermissionId = value; }
		}

		public bool IsActive
		{
			get { return Target.IsActive; }
			set { Target.IsActive = value; }
		}

		public bool IsDeleted
		{
			get { return Target.IsDeleted; }
			set { Target.IsDeleted = value; }
		}

		/// <summary>
		/// No setter here; the value changes only through the Permission setter. The cast to the
		/// service enum is by number.
		/// </summary>
		public SlPermission.PermissionOperation Operation
		{
			get { return (SlPermission.PermissionOperation)Target.Operation; }
		}

		public SlPermission.PermissionObjectType ObjectType
		{
			// Converted through EnumMap.ByName rather than the numeric cast used for Operation and
			// AccessType.
			get { return EnumMap.ByName<SlPermission.PermissionObjectType>(Target.ObjectType); }
		}

		public SlPermission.PermissionAccessType AccessType
		{
			get { return (SlPermission.PermissionAccessType)Target.AccessType; }
		}

		/// <summary>
		/// Reading and writing go through the implicit operators defined on SlGroup.
		/// </summary>
		public SlGroup Group
		{
			get { return Target.Group; }
			set { Target.Group = value; }
		}

		public SlPermission Permission
		{
			get { return Target.Permission; }
			// Target.Permission is assigned first because the next three lines read it back
			// through the Permission getter. They then copy the new permission's operation, object
			// type and access type onto the entity, so the read-only properties above reflect it.
			set
			{
				Target.Permission = value;
				// Each copy casts from the SlPermission enum to the business Permission enum by
				// number, so the paired enums must keep matching values.
				Target.Operation = (BusinessLayer.Objects.Permission.PermissionOperation)Permission.Operation;
				Target.ObjectType = (BusinessLayer.Objects.Permission.PermissionObjectType)Permission.ObjectType;
				Target.AccessType = (BusinessLayer.Objects.Permission.PermissionAccessType)Permission.AccessType;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Null when the entry is unsaved (Id 0) or when a requested Load returns false; otherwise
		/// the entity's current collection is wrapped.
		/// </summary>
		public IEnumerable<SlGroupPermissionDepartment> GetGroupPermissionDepartments(bool load = false)
		{
			if (Target.Id == 0)
				return null;

			if (!load)
				return SlGroupPermissionDepartmentCollection.FillList(Target.GroupPermissionDepartments);

			if (Target.GroupPermissionDepartments.Load())
				return SlGroupPermissionDepartmentCollection.FillList(Target.GroupPermissionDepartments);

			return null;
		}

		/// <summary>
		/// Passes the entity's collection, the items and the clear flag to AddItems.
		/// </summary>
		public void AddGroupPermissionDepartments(IEnumerable<SlGroupPermissionDepartment> items, bool clear = false)
		{
			SlGroupPermissionDepartmentCollection.AddItems(Target.GroupPermissionDepartments, items, clear);
		}

		/// <summary>
		/// The collection is created on first add, so an unsaved entry can gather departments.
		/// </summary>
		public void AddGroupPermissionDepartment(SlGroupPermissionDepartment item)
		{
			if (Target.GroupPermissionDepartments == null)
				Target.GroupPermissionDepartments = new GroupPermissionDepartmentCollection();

			Target.GroupPermissionDepartments.Add(item);
		}

		/// <summary>
		/// Does nothing if the collection was never created.
		/// </summary>
		public void RemoveGroupPermissionDepartment(SlGroupPermissionDepartment item)
		{
			if (Target.GroupPermissionDepartments != null)
				Target.GroupPermissionDepartments.Remove(item);
		}

		/// <summary>
		/// Same null rules as GetGroupPermissionDepartments.
		/// </summary>
		public IEnumerable<SlGroupPermissionCompany> GetGroupPermissionCompanies(bool load = false)
		{
			if (Target.Id == 0)
				return null;

			if (!load)
				return SlGroupPermissionCompanyCollection.FillList(Target.GroupPermissionCompanies);

			if (Target.GroupPermissionCompanies.Load())
				return SlGroupPermissionCompanyCollection.FillList(Target.GroupPermissionCompanies);

			return null;
		}

		public void AddGroupPermissionCompanies(IEnumerable<SlGroupPermissionCompany> items, bool clear = false)
		{
			SlGroupPermissionCompanyCollection.AddItems(Target.GroupPermissionCompanies, items, clear);
		}

		public void AddGroupPermissionCompany(SlGroupPermissionCompany item)
		{
			if (Target.GroupPermissionCompanies == null)
				Target.GroupPermissionCompanies = new GroupPermissionCompanyCollection();

			Target.GroupPermissionCompanies.Add(item);
		}

		public void RemoveGroupPermissionCompany(SlGroupPermissionCompany item)
		{
			if (Target.GroupPermissionCompanies != null)
				Target.GroupPermissionCompanies.Remove(item);
		}

		/// <summary>
		/// Null for Id 0 or a false Load; otherwise the wrapped categories.
		/// </summary>
		public IEnumerable<SlGroupPermissionCategory> GetGroupPermissionCategories(bool load = false)
		{
			if (Target.Id == 0)
				return null;

			if (!load)
				return SlGroupPermissionCategoryCollection.FillList(Target.GroupPermissionCategories);

			if (Target.GroupPermissionCategories.Load())
				return SlGroupPermissionCategoryCollection.FillList(Target.GroupPermissionCategories);

			return null;
		}

		public void AddGroupPermissionCategories(IEnumerable<SlGroupPermissionCategory> items, bool clear = false)
		{
			SlGroupPermissionCategoryCollection.AddItems(Target.GroupPermissionCategories, items, clear);
		}

		public void AddGroupPermissionCategory(SlGroupPermissionCategory item)
		{
			if (Target.GroupPermissionCategories == null)
				Target.GroupPermissionCategories = new GroupPermissionCategoryCollection();

			Target.GroupPermissionCategories.Add(item);
		}

		public void RemoveGroupPermissionCategory(SlGroupPermissionCategory item)
		{
			if (Target.GroupPermissionCategories != null)
				Target.GroupPermissionCategories.Remove(item);
		}

		/// <summary>
		/// Null for Id 0 or a false Load; otherwise the wrapped locations.
		/// </summary>
		public IEnumerable<SlGroupPermissionLocation> GetGroupPermissionLocations(bool load = false)
		{
			if (Target.Id == 0)
				return null;

			if (!load)
				return SlGroupPermissionLocationCollection.FillList(Target.GroupPermissionLocations);

			if (Target.GroupPermissionLocations.Load())
				return SlGroupPermissionLocationCollection.FillList(Target.GroupPermissionLocations);

			return null;
		}

		public void AddGroupPermissionLocations(IEnumerable<SlGroupPermissionLocation> items, bool clear = false)
		{
			SlGroupPermissionLocationCollection.AddItems(Target.GroupPermissionLocations, items, clear);
		}

		public void AddGroupPermissionLocation(SlGroupPermissionLocation item)
		{
			if (Target.GroupPermissionLocations == null)
				Target.GroupPermissionLocations = new GroupPermissionLocationCollection();

			Target.GroupPermissionLocations.Add(item);
		}

		public void RemoveGroupPermissionLocation(SlGroupPermissionLocation item)
		{
			if (Target.GroupPermissionLocations != null)
				Target.GroupPermissionLocations.Remove(item);
		}

		#endregion

		#region Operators

		/// <summary>
		/// Null stays null; otherwise the wrapped entity itself is returned.
		/// </summary>
		public static implicit operator GroupPermission(SlGroupPermission groupPermission)
		{
			return groupPermission == null ? null : groupPermission.Target;
		}

		/// <summary>
		/// Builds a new wrapper on each conversion, through the internal constructor.
		/// </summary>
		public static implicit operator SlGroupPermission(GroupPermission groupPermission)
		{
			return groupPermission == null ? null : new SlGroupPermission(groupPermission);
		}

		#endregion
	}
}
