/*
 * Wraps a business-layer Group entity, reached through the base class's Target, and exposes it to
 * service-layer callers. Property reads and writes pass straight through to Target, and enum
 * values cross between service and business enum types by numeric cast. Each linked collection
 * (permissions, departments, companies, categories, locations, department limits) is read through
 * its collection's FillList, optionally after Load. Each is changed through add and remove methods
 * that create the collection on first single add. Create, Update and Archive delegate to the
 * entity and raise the base class's matching notification only when the result is Success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Also implements ISinglePrimaryKeyEntity through the read-only Id below.
	/// </summary>
	public class SlGroup : SlAuditBase<Group>, ISinglePrimaryKeyEntity
	{
		#region Properties

		public int Id
		{
			get { return Target.Id; }
		}

		[Required]
		[StringLength(30)]
		public string Name
		{
			get { return Target.Name; }
			set { Target.Name = value; }
		}

		[StringLength(100)]
		public string Description
		{
			get { return Target.Description; }
			set { Target.Description = value; }
		}

		public int? OrganizationUnitId
		{
			get { return Target.OrganizationUnitId; }
			set { Target.OrganizationUnitId = value; }
		}

		[Required]
		[Range(0, int.MaxValue)]
		public int SessionExpiration
		{
			get { return Target.SessionExpiration; }
			set { Target.SessionExpiration = value; }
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

		public int UserCount
		{
			get { return Target.UserCount; }
		}

		/// <summary>
		/// The casts in both directions go by underlying number, so SlUser.EnterpriseLicence and
		/// User.EnterpriseLicence must keep matching values member by member.
		/// </summary>
		public SlUser.EnterpriseLicence EnterpriseLicenceType
		{
			get { return (SlUser.EnterpriseLicence)Target.EnterpriseLicenceType; }
			set { Target.EnterpriseLicenceType = (User.EnterpriseLicence)value; }
		}

		/// <summary>
		/// Assignment and reading rely on the implicit conversions between SlAccount and the
		/// entity's account type.
		/// </summary>
		public SlAccount Account
		{
			get { return Target.Account; }
			set { Target.Account = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// An unsaved group (Id 0) gives null rather than an empty list. With reload false,
		/// whatever the entity's collection already holds is wrapped. With reload true, Load runs
		/// first, and a false return from Load also gives null, so callers must handle null in
		/// three cases.
		/// </summary>
		public IEnumerable<SlGroupPermission> GetGroupPermissions(bool reload = false)
		{
			if (Target.Id == 0)
				return null;

			if (!reload)
				return SlGroupPermissionCollection.FillList(Target.GroupPermissions);

			if (Target.GroupPermissions.Load())
				return SlGroupPermissionCollection.FillList(Target.GroupPermissions);

			return null;
		}

		/// <summary>
		/// Passes the entity's collection, the items and the clear flag to AddItems, which decides
		/// how clearing and adding are applied.
		/// </summary>
		public void AddGroupPermissions(IEnumerable<SlGroupPermission> items, bool clear = false)
		{
			SlGroupPermissionCollection.AddItems(Target.GroupPermissions, items, clear);
		}

		/// <summary>
		/// The collection is created on first add, so a new group can collect permissions before it
		/// is ever saved or loaded.
		/// </summary>
		public void AddGroupPermission(SlGroupPermission groupPermission)
		{
			if (Target.GroupPermissions == null)
				Target.GroupPermissions = new GroupPermissionCollection();

			Target.GroupPermissions.Add(groupPermission);
		}

		/// <summary>
		/// When the collection was never created there is nothing to remove, so the call does
		/// nothing.
		/// </summary>
		public void RemoveGroupPermission(SlGroupPermission item)
		{
			if (Target.GroupPermissions != null)
				Target.GroupPermissions.Remove(item);
		}

		/// <summary>
		/// Same contract as GetGroupPermissions: null for Id 0 or for a failed Load, otherwise the
		/// wrapped collection.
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

		public void AddGroupPermissionDepartments(IEnumerable<SlGroupPermissionDepartment> items, bool clear = false)
		{
			SlGroupPermissionDepartmentCollection.AddItems(Target.GroupPermissionDepartments, items, clear);
		}

		public void AddGroupPermissionDepartment(SlGroupPermissionDepartment item)
		{
			if (Target.GroupPermissionDepartments == null)
				Target.GroupPermissionDepartments = new GroupPermissionDepartmentCollection();

			Target.GroupPermissionDepartments.Add(item);
		}

		public void RemoveGroupPermissionDepartment(SlGroupPermissionDepartment item)
		{
			if (Target.GroupPermissionDepartments != null)
				Target.GroupPermissionDepartments.Remove(item);
		}

		/// <summary>
		/// Same null rules as the other getters: Id 0 or a false Load both give null.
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

		/// <summary>
		/// Department limits use the entity's LimitsByDepartments collection, handled with the same
		/// add, remove and load pattern as the permission collections.
		/// </summary>
		public void AddGroupLimitByDepartments(IEnumerable<SlGroupLimitByDepartment> items, bool clear = false)
		{
			SlGroupLimitByDepartmentCollection.AddItems(Target.LimitsByDepartments, items, clear);
		}

		public void AddGroupLimitByDepartment(SlGroupLimitByDepartment limitItem)
		{
			if (Target.LimitsByDepartments == null)
				Target.LimitsByDepartments = new GroupLimitByDepartmentCollection();

			Target.LimitsByDepartments.Add(limitItem);
		}

		public void RemoveGroupLimitByDepartment(SlGroupLimitByDepartment item)
		{
			if (Target.LimitsByDepartments != null)
				Target.LimitsByDepartments.Remove(item);
		}

		/// <summary>
		/// Null when unsaved or when Load returns false; otherwise the wrapped LimitsByDepartments.
		/// </summary>
		public IEnumerable<SlGroupLimitByDepartment> GetGroupLimitByDepartments(bool load = false)
		{
			if (Target.Id == 0)
				return null;

			if (!load)
				return SlGroupLimitByDepartmentCollection.FillList(Target.LimitsByDepartments);

			if (Target.LimitsByDepartments.Load())
				return SlGroupLimitByDepartmentCollection.FillList(Target.LimitsByDepartments);

			return null;
		}

		#endregion

		#region Constructors

		public SlGroup() { }

		/// <summary>
		/// Hands the id to the base constructor, which sets up the wrapped entity.
		/// </summary>
		public SlGroup(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Internal so that only the implicit conversion and this assembly's code wrap an existing
		/// entity.
		/// </summary>
		protected internal SlGroup(Group group)
			: base(group)
		{
		}

		/// <summary>
		/// The filter is cast by number to Group.Filter, so the Filter enum below must keep the
		/// same member order. The args are passed on unchanged for the entity to interpret.
		/// </summary>
		public SlGroup(Filter filter, params object[] args)
		{
			targetEntity = new Group((Group.Filter)filter, args);
		}

		public SlGroup(Guid guid, Guid companyGuid)
		{
			targetEntity = new Group(guid, companyGuid);
		}

		#endregion

		#region Operators

		/// <summary>
		/// Null converts to null; otherwise the wrapped entity itself is returned, not a new one.
		/// </summary>
		public static implicit operator Group(SlGroup group)
		{
			return group == null ? null : group.Target;
		}

		/// <summary>
		/// Each conversion builds a new wrapper, so converting one Group twice gives two SlGroup
		/// objects over the same entity.
		/// </summary>
		public static implicit operator SlGroup(Group group)
		{
			return group == null ? null : new SlGroup(group);
		}

		#endregion

		#region Persistence Methods

		public void LoadLinkedDataForSaveGroup()
		{
			Target.LoadLinkedDataForSaveGroup();
		}

		/// <summary>
		/// Success is cast to Group.ValidationResult for the comparison, and the result is cast
		/// back on return, both by number. On any other result no notification is raised, and
		/// validationMessages carries what the entity reported.
		/// </summary>
		public ValidationResult Create(out List<string> validationMessages)
		{
			var result = Target.Create(out validationMessages);
			if (result == (Group.ValidationResult)ValidationResult.Success)
				NotifyOnCreate();

			return (ValidationResult)result;
		}

		/// <summary>
		/// Same flow as Create, raising NotifyOnUpdate only on Success.
		/// </summary>
		public ValidationResult Update(out List<string> validationMessages)
		{
			var result = Target.Update(out validationMessages);
			if (result == (Group.ValidationResult)ValidationResult.Success)
				NotifyOnUpdate();

			return (ValidationResult)result;
		}

		/// <summary>
		/// Same flow as Create, raising NotifyOnArchive only on Success.
		/// </summary>
		public ValidationResult Archive(out List<string> validationMessages)
		{
			var result = Target.Archive(out validationMessages);
			if (result == (Group.ValidationResult)ValidationResult.Success)
				NotifyOnArchive();

			return (ValidationResult)result;
		}

		public override void LoadLinkedData()
		{
			Target.LoadLinkedData();
		}

		#endregion

		#region Helper Classes

		/// <summary>
		/// Cast by number to Group.Filter in the filter constructor, so reordering these members
		/// changes which filter the entity runs.
		/// </summary>
		public enum Filter
		{
			ZenrovexRoleByName,
			ByGuid,
			GetByLicense
		}

		/// <summary>
		/// Compared and returned by numeric cast against Group.ValidationResult, so the order here
		/// must match that enum, Success included.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions,
			NameNotUnique,
			Error,
			Success
		}

		#endregion

	}
}
