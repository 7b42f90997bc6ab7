/*
 * Department adds enums for its kind, its lookup filters and its validation outcomes. On archive,
 * UpdateLimitHierarchyOnArchive gives this department's budget limits back to its parent, refusing
 * when the parent won't load or this department has children. Small predicates compare departments
 * by id, and the location checks test a candidate against the department's existing delivery,
 * supply and store location lists before it is added.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	using VelneNix.Enterprise.BusinessLayer.Base;
	using VelneNix.Enterprise.BusinessLayer.Interfaces;
	using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
	using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
	using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;
	using VelneNix.Shared.BusinessLayer.Interfaces;
	using static VelneNix.Shared.BusinessLayer.StaticProxy;
	using System.Collections.Generic;
	using System.Linq;

	public partial class Department : IntegrationBase, ISinglePrimaryKeyEntity, IHierarchical<Department>, IAttributeContainer, IGuidIdentifiable
	{
		#region Constants

		public enum DepartmentType
		{
			/// <summary>
			/// Values are numbered explicitly, so reordering the members keeps each one's number.
			/// </summary>
			Default = 0,
			CostCenter = 1,
			[Invisible]
			Project = 2
		}

		public enum Filter
		{
			ByName = 0,
			ByCode = 1,
			ByValidPurchaseOrder = 2,
			ByValidUser = 3,
			ByCompany = 4,
			ByCodeCompany = 5,
			ByExternalReference = 6,
			ByGuid = 7,
			ByGuidAndCompanyGuid = 8,
		}

		public enum ValidationResult
		{
			NoPermissions = 0,
			NameNotUnique = 1,
			CodeNotUnique = 2,
			Error = 3,
			Success = 4
		}

		#endregion Constants

		#region Validations

		/// <summary>
		/// A department with no parent, or with parent id 0, returns Success without any limit
		/// changes.
		/// </summary>
		private ValidationResult UpdateLimitHierarchyOnArchive(List<string> validationMessages)
		{
			if (ParentId.HasValue && ParentId != 0)
			{
				parent = new Department(parentId ?? 0);
				if (!parent.Load())
				{
					validationMessages.Add(Local.GetString("Admin", "Department_ParentDepartmentError_Message"));
					return ValidationResult.Error;
				}

				// The children check runs only after the parent has loaded, so a department
				// without a parent skips it.
				if (HasChildren)
				{
					validationMessages.Add(Local.GetString("Admin", "Department_HasChildrenError_Message"));
					return ValidationResult.Error;
				}

				// If the parent's current account doesn't load, nothing is changed or saved and
				// Success is still returned.
				if (parent.CurrentFinancialYearAccount.Load())
				{
					// Moves this department's limit from allocated back to unallocated on the
					// parent. For example, parent unallocated 100 and allocated 400, with a child
					// limit of 50, become 150 and 350.
					parent.CurrentFinancialYearAccount.UnallocatedLimit = parent.CurrentFinancialYearAccount.UnallocatedLimit + CurrentFinancialYearAccount.Limit;
					parent.CurrentFinancialYearAccount.AllocatedLimit = parent.CurrentFinancialYearAccount.AllocatedLimit - CurrentFinancialYearAccount.Limit;

					// The previous and next year accounts are adjusted the same way, but only for
					// annual periods and only when each one loads.
					if (CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
					{
						if (Parent.PreviousFinancialYearAccount.Load())
						{
							parent.PreviousFinancialYearAccount.UnallocatedLimit = parent.PreviousFinancialYearAccount.UnallocatedLimit + PreviousFinancialYearAccount.Limit;
							parent.PreviousFinancialYearAccount.AllocatedLimit = parent.PreviousFinancialYearAccount.AllocatedLimit - PreviousFinancialYearAccount.Limit;
						}

						if (Parent.NextFinancialYearAccount.Load())
						{
							parent.NextFinancialYearAccount.UnallocatedLimit = parent.NextFinancialYearAccount.UnallocatedLimit + NextFinancialYearAccount.Limit;
							parent.NextFinancialYearAccount.AllocatedLimit = parent.NextFinancialYearAccount.AllocatedLimit - NextFinancialYearAccount.Limit;
						}
					}

					// One save writes the changed parent accounts, and a failed save is reported
					// as a parent error.
					if (!parent.Save())
					{
						validationMessages.Add(Local.GetString("Admin", "Department_ParentDepartmentError_Message"));
						return ValidationResult.Error;
					}
				}
			}

			return ValidationResult.Success;
		}
		#endregion

		#region Hierarchy

		/// <summary>
		/// Departments are compared only by id.
		/// </summary>
		private bool IsOtherDepartment(Department d)
		{
			return d.Id != Id;
		}

		private bool IsNotSameDepartment(Department x)
		{
			return x.id != Id;
		}

		private bool IsDifferentDepartment(Department x)
		{
			return x.id != Id;
		}

		#endregion Hierarchy

		#region Delivery Locations

		private bool CheckIfDeleivieryLocationIsUnique(DepartmentDeliveryLocation loc1)
		{
			// Returns true when no existing entry matches under the location comparer. Matching
			// goes by that comparer, not by reference.
			return !departmentDeliveryLocations.Contains(loc1, new DepartmentDeliveryLocationDeliveryLocationEqualityComparer());
		}

		#endregion Delivery Locations

		#region Supply Locations

		private bool CheckIfSupplyLocationIsUnique(DepartmentSupplyLocation loc1)
		{
			return !departmentSupplyLocations.Contains(loc1, new DepartmentSupplyLocationSupplyLocationEqualityComparer());
		}

		#endregion Supply Locations

		#region Store Locations

		private bool CheckIfStoreLocationIsUnique(DepartmentStoreLocation loc1)
		{
			return !departmentStoreLocations.Contains(loc1, new DepartmentStoreLocationStoreLocationEqualityComparer());
		}

		#endregion Store Locations
	}
}
