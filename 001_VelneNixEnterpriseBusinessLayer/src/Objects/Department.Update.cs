/*
 * Saves changes to an existing department inside one database transaction, after a chain of checks
 * that each return early with a result code and a localized message. The checks run on the
 * in-memory object: permission, repeated delivery, supply and store location ids, code and name
 * uniqueness, the period type of a child, and the company of the assigned delivery location.
 * Inside the transaction, budget limits are either reset here or handed to the hierarchy routine.
 * The base record and its external reference are written, and the three location lists are
 * reconciled against stored rows. Attribute values and missing account links are then saved, and
 * budget audit entries are built by comparing the object with its memento. Failing steps roll the
 * transaction back, a failed audit trail save only adds a message, and only the path that reaches
 * the end commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Objects;

public partial class Department
{
	#region Public Methods
	/// <summary>
	/// Update an object.
	/// </summary>
	/// <param name="validationMessages">Messages describing why the update failed.</param>
	public ValidationResult Update(out List<string> validationMessages)
	{
		// A new list is handed back on every path; callers read it next to the returned result,
		// which is Success only when the transaction commits at the end.
		validationMessages = new List<string>();

		// The cast expects the current user to be this layer's User type, because the edit
		// permission flag below is read from it.
		var user = (User)User.CurrentUser;

		// This check adds its message and lets the remaining checks run; the permission check
		// below is the first one that returns.
		if (!Exists)
			validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_NotExists_Message"));

		// Permission is checked before any data is queried, so a user without edit rights gets
		// NoPermissions with at most the existence message ahead of it.
		if (!user.HasEditPermissionForDepartment)
		{
			validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_NoPermissions_Message"));
			return ValidationResult.NoPermissions;
		}

		if (DepartmentDeliveryLocations != null)
		{
			// Grouping by DeliveryLocationId and keeping groups larger than one yields the
			// repeated ids; for ids 5, 7, 5 the group for 5 has two members, so 5 is selected and
			// the update stops with Error.
			var groupedLocations = from loc in DepartmentDeliveryLocations
								   group loc by loc.DeliveryLocationId into locations
								   where locations.Count() > 1
								   select locations.Key;

			if (groupedLocations.Count() > 0)
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_SameDeliveryLocation_Message"));
				return ValidationResult.Error;
			}
		}

		if (DepartmentSupplyLocations != null)
		{
			// Same repeated-id test for supply locations, keyed on LocationId instead.
			var groupedLocations = from loc in DepartmentSupplyLocations
								   group loc by loc.LocationId into locations
								   where locations.Count() > 1
								   select locations.Key;

			if (groupedLocations.Count() > 0)
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_SameSupplyLocation_Message"));
				return ValidationResult.Error;
			}
		}

		if (DepartmentStoreLocations != null)
		{
			// Store locations are keyed on DeliveryLocationId, the same key the later join for
			// store rows uses.
			var groupedLocations = from loc in DepartmentStoreLocations
								   group loc by loc.DeliveryLocationId into locations
								   where locations.Count() > 1
								   select locations.Key;

			if (groupedLocations.Count() > 0)
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_SameStoreLocation_Message"));
				return ValidationResult.Error;
			}
		}

		// Loads departments that match this department's code, company and name through the
		// collection's filter, before anything is written.
		var allDepartments = new DepartmentCollection(DepartmentCollection.Filter.ByCodeNameCompany, Code, CompanyId, Name, false);

		allDepartments.Load();

		// Excluding this department's own Id keeps the record from clashing with itself; any other
		// match stops the update with CodeNotUnique.
		if (allDepartments != null && allDepartments.Where(d => d.Id != Id).Count() > 0)
		{
			validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_CodeNameNotUnique_Message"));
			return ValidationResult.CodeNotUnique;
		}

		if (HasChildren)
		{
			foreach (var child in Children)
			{
				// Each child's current account is loaded first because the comparison below reads
				// its FinancialPeriodType.
				child.CurrentFinancialYearAccount.Load();
			}

			// Only the first child whose id differs from this department's Id is compared; if its
			// period type differs from this department's current one, the update fails with the
			// master-and-child message.
			if ((Children.Where(x => x.id != this.Id).FirstOrDefault() != null) && (Children.Where(x => x.id != this.Id).FirstOrDefault().CurrentFinancialYearAccount.FinancialPeriodType != this.CurrentFinancialYearAccount.FinancialPeriodType))
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_MasterAndChildType_Message"));
				return ValidationResult.Error;
			}
		}

		if (this.LocationId != null)
		{
			var location = new DeliveryLocation(this.LocationId.Value);
			location.Load();

			// A delivery location with no CompanyId passes; one bound to a different company
			// fails, and its name is formatted into the message.
			if (location.CompanyId.HasValue && this.CompanyId != location.CompanyId.Value)
			{
				validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_LocationCompanyNotValid_Message"), location.Name)); ;
				return ValidationResult.Error;
			}
		}

		// The memento holds the state from before editing and is the baseline for the audit
		// comparisons after the save, so its accounts are loaded now, before any write changes
		// what is stored.
		var memento = (Department)Memento;

		if (memento != null)
		{
			memento.CurrentFinancialYearAccount.Load();
			// Reload accounts only if the period type is the same
			// Only for annual type, since for Project, Previous/Next account should not be reloaded.
			if (memento.CurrentFinancialPeriodType == CurrentFinancialPeriodType && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
			{
				memento.PreviousFinancialYearAccount.Load();
				memento.NextFinancialYearAccount.Load();
			}
		}

		// All writes below share this transaction context; each early return rolls back first, and
		// the catch block rolls back on any exception, including those raised while deferred
		// queries are enumerated.
		using (var ctx = DatabaseAccessContext.CreateTransactionContext())
			try
			{
				if (ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.IsDepartmentHierarchyEnabled)
				{
					// With the hierarchy setting on, limits are handled by UpdateLimitHierarchy,
					// which gets the same message list; any result other than Success rolls back
					// and returns Error.
					if (UpdateLimitHierarchy(validationMessages) != ValidationResult.Success)
					{
						ctx.Transaction.Rollback();
						return ValidationResult.Error;
					}
				}
				else
				{

					// Without the hierarchy nothing is allocated downward, so the whole limit
					// counts as unallocated; for example, Limit 1000 with AllocatedLimit null
					// becomes UnallocatedLimit 1000 and AllocatedLimit 0.
					CurrentFinancialYearAccount.UnallocatedLimit = CurrentFinancialYearAccount.Limit;
					CurrentFinancialYearAccount.AllocatedLimit = CurrentFinancialYearAccount.AllocatedLimit ?? 0;

					// The previous and next year accounts may be absent, so each is reset only
					// when present.
					if (PreviousFinancialYearAccount != null)
					{
						PreviousFinancialYearAccount.UnallocatedLimit = PreviousFinancialYearAccount.Limit;
						PreviousFinancialYearAccount.AllocatedLimit = PreviousFinancialYearAccount.AllocatedLimit ?? 0;
					}

					if (NextFinancialYearAccount != null)
					{
						NextFinancialYearAccount.UnallocatedLimit = NextFinancialYearAccount.Limit;
						NextFinancialYearAccount.AllocatedLimit = NextFinancialYearAccount.AllocatedLimit ?? 0;
					}
				}

				// These flags are read from each account's Exists state before base.Update runs,
				// and only for the Annual period type. They decide which DepartmentAccount link
				// rows are created after the save: isUpdate belongs to the current year, isAdd to
				// the previous year and isAll to the next year.
				bool isUpdate = false;
				bool isAdd = false;
				bool isAll = false;

				if (CurrentFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual && !CurrentFinancialYearAccount.Exists)
					isUpdate = true;

				if (PreviousFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual && !PreviousFinancialYearAccount.Exists)
					isAdd = true;

				if (NextFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual && !NextFinancialYearAccount.Exists)
					isAll = true;

				// Writes the department itself; a false return rolls back before any related row
				// is touched.
				if (!base.Update())
				{
					ctx.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_EditError_Message"));
					return ValidationResult.Error;
				}

				// An existing reference already bound to this department's Id is updated, while a
				// reference with no id yet is pointed at this Id and created in the else branch.
				if (this.ExternalReference != null && this.ExternalReferenceId != null && this.externalReferenceId > 0 && this.ExternalReference.ObjectId == this.Id)
				{
					// Because validationMessages is passed as out, the reference's own list
					// replaces this method's list, and the edit-error message is appended to the
					// list it returned.
					if (this.ExternalReference.Update(out validationMessages) == Objects.ExternalReference.ValidationResult.Error)
					{
						ctx.Transaction.Rollback();
						validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_EditError_Message"));
						return ValidationResult.Error;
					}
				}
				else if (this.ExternalReference != null && (this.ExternalReferenceId == null || this.ExternalReferenceId == 0))
				{
					// The department Id is assigned before Create so that the new reference row
					// points at this record.
					this.ExternalReference.ObjectId = this.Id;

					if (this.ExternalReference.Create(out validationMessages) == Objects.ExternalReference.ValidationResult.Error)
					{
						ctx.Transaction.Rollback();
						validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_EditError_Message"));
						return ValidationResult.Error;
					}
				}

				// Stored rows are read inside the transaction and reconciled with the edited list
				// in three passes. Matched ids are updated, stored rows absent from the list are
				// deleted, and list entries absent from storage are saved. For example, with
				// stored ids 1 and 2 and edited ids 2 and 3, row 2 is updated, row 1 is deleted
				// and row 3 is added.
				var oldDepartmentDeliveryLocations = new DepartmentDeliveryLocationCollection(DepartmentDeliveryLocationCollection.Filter.ByDepartment, this.Id);
				oldDepartmentDeliveryLocations.Load();

				// These queries are deferred and run when each foreach below enumerates them; the
				// join pairs every edited entry with the stored row of the same location id.
				var locationToUpdateDepartmentDelivery = from loc1 in this.DepartmentDeliveryLocations
														 join loc2 in oldDepartmentDeliveryLocations
														 on loc1.DeliveryLocationId equals loc2.DeliveryLocationId
														 select new { NewDepartmentDeliveryLocation = loc1, OldDepartmentDeliveryLocation = loc2 };

				var locationToDeleteDepartmentDelivery = from loc1 in oldDepartmentDeliveryLocations
														 where !this.departmentDeliveryLocations.Contains(loc1, new DepartmentDeliveryLocationDeliveryLocationEqualityComparer())
														 select loc1;

				var locationToAddDepartmentDelivery = from loc1 in this.DepartmentDeliveryLocations
													  where !oldDepartmentDeliveryLocations.Contains(loc1, new DepartmentDeliveryLocationDeliveryLocationEqualityComparer())
													  select loc1;

				foreach (var locationToUpdate in locationToUpdateDepartmentDelivery)
				{
					// The stored row keeps its identity and takes the edited values, so an
					// existing link is changed in place rather than recreated.
					locationToUpdate.OldDepartmentDeliveryLocation.DeliveryLocationId = locationToUpdate.NewDepartmentDeliveryLocation.DeliveryLocationId;
					locationToUpdate.OldDepartmentDeliveryLocation.DefaultLocation = locationToUpdate.NewDepartmentDeliveryLocation.DefaultLocation;

					locationToUpdate.OldDepartmentDeliveryLocation.Update();
				}

				foreach (var locationToDelete in locationToDeleteDepartmentDelivery)
					locationToDelete.Delete();

				foreach (var locationToAdd in locationToAddDepartmentDelivery)
				{
					// New entries get this department's Id before Save so that the rows attach to
					// it.
					locationToAdd.DepartmentId = Id;
					locationToAdd.DefaultLocation = locationToAdd.DefaultLocation;

					locationToAdd.Save();
				}

				// Supply locations go through the same update, delete and add passes, matched on
				// LocationId.
				var oldDepartmentSupplyLocations = new DepartmentSupplyLocationCollection(DepartmentSupplyLocationCollection.Filter.ByDepartment, this.Id);
				oldDepartmentSupplyLocations.Load();

				var locationToUpdateDepartmentSupply = from loc1 in this.DepartmentSupplyLocations
													   join loc2 in oldDepartmentSupplyLocations
													   on loc1.LocationId equals loc2.LocationId
													   select new { NewDepartmentSupplyLocation = loc1, OldDepartmentSupplyLocation = loc2 };

				var locationToDeleteDepartmentSupply = from loc1 in oldDepartmentSupplyLocations
													   where !this.departmentSupplyLocations.Contains(loc1, new DepartmentSupplyLocationSupplyLocationEqualityComparer())
													   select loc1;

				var locationToAddDepartmentSupply = from loc1 in this.DepartmentSupplyLocations
													where !oldDepartmentSupplyLocations.Contains(loc1, new DepartmentSupplyLocationSupplyLocationEqualityComparer())
													select loc1;

				foreach (var locationToUpdate in locationToUpdateDepartmentSupply)
				{
					locationToUpdate.OldDepartmentSupplyLocation.LocationId = locationToUpdate.NewDepartmentSupplyLocation.LocationId;
					locationToUpdate.OldDepartmentSupplyLocation.DefaultLocation = locationToUpdate.NewDepartmentSupplyLocation.DefaultLocation;

					locationToUpdate.OldDepartmentSupplyLocation.Update();
				}

				foreach (var locationToDelete in locationToDeleteDepartmentSupply)
					locationToDelete.Delete();

				foreach (var locationToAdd in locationToAddDepartmentSupply)
				{
					locationToAdd.DepartmentId = Id;
					locationToAdd.DefaultLocation = locationToAdd.DefaultLocation;

					locationToAdd.Save();
				}

				// Store locations are reconciled the same way, matched on DeliveryLocationId.
				var oldDepartmentStoreLocations = new DepartmentStoreLocationCollection(DepartmentStoreLocationCollection.Filter.ByDepartment, this.Id);
				oldDepartmentStoreLocations.Load();

				var locationToUpdateDepartmentStore = from loc1 in this.DepartmentStoreLocations
													  join loc2 in oldDepartmentStoreLocations
													  on loc1.DeliveryLocationId equals loc2.DeliveryLocationId
													  select new { NewDepartmentStoreLocation = loc1, OldDepartmentStoreLocation = loc2 };

				var locationToDeleteDepartmentStore = from loc1 in oldDepartmentStoreLocations
													  where !this.departmentStoreLocations.Contains(loc1, new DepartmentStoreLocationStoreLocationEqualityComparer())
													  select loc1;

				var locationToAddDepartmentStore = from loc1 in this.DepartmentStoreLocations
												   where !oldDepartmentStoreLocations.Contains(loc1, new DepartmentStoreLocationStoreLocationEqualityComparer())
												   select loc1;

				foreach (var locationToUpdate in locationToUpdateDepartmentStore)
				{
					locationToUpdate.OldDepartmentStoreLocation.DeliveryLocationId = locationToUpdate.NewDepartmentStoreLocation.DeliveryLocationId;
					locationToUpdate.OldDepartmentStoreLocation.DefaultLocation = locationToUpdate.NewDepartmentStoreLocation.DefaultLocation;

					locationToUpdate.OldDepartmentStoreLocation.Update();
				}

				foreach (var locationToDelete in locationToDeleteDepartmentStore)
					locationToDelete.Delete();

				foreach (var locationToAdd in locationToAddDepartmentStore)
				{
					locationToAdd.DepartmentId = Id;
					locationToAdd.DefaultLocation = locationToAdd.DefaultLocation;

					locationToAdd.Save();
				}

				// Add Attribute values.
				foreach (ShAttribute attribute in this.Attributes)
				{
					// Every attribute is cast to the Sl type to reach GetValues; the cast throws
					// for any other type, and the catch block then rolls everything back.
					var slAttribute = (ShSlAttribute)attribute;

					foreach (ShSlAttributeValue attributeValue in slAttribute.GetValues())
					{
						var sh = (ShAttributeValue)attributeValue;
						// An Id of 0 marks a value that is not yet stored, so it is inserted; any
						// other Id is updated in place.
						if (sh.Id == 0)
							sh.Save();
						else
							sh.Update();
					}
				}

				// Link rows are added only for accounts that did not exist before the save, using
				// the Id each holds after base.Update; accounts that already existed get no new
				// link here.
				if (isAdd)
				{
					var departmentAccount = new DepartmentAccount();
					departmentAccount.DepartmentId = Id;
					departmentAccount.AccountId = PreviousFinancialYearAccount.Id;

					departmentAccount.Save();
				}

				if (isAll)
				{
					var departmentAccount = new DepartmentAccount();
					departmentAccount.DepartmentId = Id;
					departmentAccount.AccountId = NextFinancialYearAccount.Id;

					departmentAccount.Save();
				}

				if (isUpdate)
				{
					var departmentAccount = new DepartmentAccount();

					departmentAccount.DepartmentId = Id;
					departmentAccount.AccountId = CurrentFinancialYearAccount.Id;
					departmentAccount.Save();
				}

				// Audit entries need the memento as a baseline, so a department without one
				// commits with no budget audit written.
				if (memento != null)
				{
					// A changed period type is logged as the creation of budget entries for the
					// new type, not as an update of the old ones.
					if (memento.CurrentFinancialPeriodType != CurrentFinancialPeriodType)
					{
						switch (CurrentFinancialPeriodType)
						{
							case Account.FinancialPeriodTypeEnum.Annual:
								// For Annual, three Create entries are written in order: previous,
								// current, next year. Each builds its message from the localized
								// header plus that account's financial year details, writes the
								// budget trail, appends to LastAuditTrailMessage and saves a
								// general audit trail.
								AuditAction = AuditableAction.Create;
								AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message")};";
								AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.PreviousFinancialYearAccount)}";
								// A failed budget trail rolls back and returns Error; a failed
								// ShAuditTrail save below only adds a message and the transaction
								// still commits.
								if (CreateDepartmentBudgetAuditTrail(this, PreviousFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
								{
									ctx.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
									return ValidationResult.Error;
								}

								// LastAuditTrailMessage collects every message of this update
								// joined by semicolons: empty plus A gives A, and adding B then
								// gives A;B.
								if (!string.IsNullOrWhiteSpace(AuditMessage))
								{
									if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
									{
										LastAuditTrailMessage = AuditMessage;
									}
									else
									{
										LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
									}
								}

								var otherAuditTrail = new ShAuditTrail(this, AuditMessage, AuditAction);
								// IsAuditTrailEnabled guards only the save; the message has
								// already been appended to LastAuditTrailMessage either way.
								if (IsAuditTrailEnabled && !otherAuditTrail.Save())
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));

								// AuditMessage is rebuilt from the header for each account, so
								// every trail entry carries only its own year.
								AuditAction = AuditableAction.Create;
								AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message")};";
								AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.CurrentFinancialYearAccount)}";
								if (CreateDepartmentBudgetAuditTrail(this, CurrentFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
								{
									ctx.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
									return ValidationResult.Error;
								}

								if (!string.IsNullOrWhiteSpace(AuditMessage))
								{
									if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
									{
										LastAuditTrailMessage = AuditMessage;
									}
									else
									{
										LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
									}
								}

								var runningAudit = new ShAuditTrail(this, AuditMessage, AuditAction);
								if (IsAuditTrailEnabled && !runningAudit.Save())
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));

								AuditAction = AuditableAction.Create;
								AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message")};";
								AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.NextFinancialYearAccount)}";
								if (CreateDepartmentBudgetAuditTrail(this, NextFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
								{
									ctx.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
									return ValidationResult.Error;
								}

								if (!string.IsNullOrWhiteSpace(AuditMessage))
								{
									if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
									{
										LastAuditTrailMessage = AuditMessage;
									}
									else
									{
										LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
									}
								}

								var runningAudit2 = new ShAuditTrail(this, AuditMessage, AuditAction);
								if (IsAuditTrailEnabled && !runningAudit2.Save())
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));

								break;
							default:

								// Types other than Annual get a single Create entry, for the
								// current account only.
								AuditAction = AuditableAction.Create;
								AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message")};";
								AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.CurrentFinancialYearAccount)}";
								if (CreateDepartmentBudgetAuditTrail(this, CurrentFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
								{
									ctx.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
									return ValidationResult.Error;
								}

								// Project periods also record their start and end dates; a null
								// date is written as an empty string, giving "[label] = ;".
								if (CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Project)
								{
									AuditMessage = $"{AuditMessage}{string.Format("[{0}] = {1};", StaticProxy.Local.GetString("Admin", "StartFinancialPeriod_Audit"), this.CurrentFinancialYearAccount.StartOfFinancialPeriod == null ? "" : this.CurrentFinancialYearAccount.StartOfFinancialPeriod.Value.ToShortDateString())}";
									AuditMessage = $"{AuditMessage}{string.Format("[{0}] = {1};", StaticProxy.Local.GetString("Admin", "EndFinancialPeriod_Audit"), this.CurrentFinancialYearAccount.EndOfFinancialPeriod == null ? "" : this.CurrentFinancialYearAccount.EndOfFinancialPeriod.Value.ToShortDateString())}";
								}

								if (!string.IsNullOrWhiteSpace(AuditMessage))
								{
									if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
									{
										LastAuditTrailMessage = AuditMessage;
									}
									else
									{
										LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
									}
								}
								var mainAudit = new ShAuditTrail(this, AuditMessage, AuditAction);
								if (IsAuditTrailEnabled && !mainAudit.Save())
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
								break;
						}
					}
					else
					{

						// With the period type unchanged, entries are written only where something
						// differs from the memento, and they use the Update action.
						switch (CurrentFinancialPeriodType)
						{
							case Account.FinancialPeriodTypeEnum.Annual:

								// IsFinancialDataChanged compares the edited account with its
								// memento counterpart; an unchanged year produces no entry, so an
								// edit that touches only the next year yields one entry.
								if (IsFinancialDataChanged(this, memento, PreviousFinancialYearAccount, memento.PreviousFinancialYearAccount))
								{
									AuditAction = AuditableAction.Update;

									AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Update_Message")};";
									AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.PreviousFinancialYearAccount, memento.PreviousFinancialYearAccount)}";
									if (CreateDepartmentBudgetAuditTrail(this, PreviousFinancialYearAccount, memento.PreviousFinancialYearAccount, out validationMessages) != ValidationResult.Success)
									{
										ctx.Transaction.Rollback();
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
										return ValidationResult.Error;
									}

									if (!string.IsNullOrWhiteSpace(AuditMessage))
									{
										if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
										{
											LastAuditTrailMessage = AuditMessage;
										}
										else
										{
											LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
										}
									}

									var runningAudit = new ShAuditTrail(this, AuditMessage, AuditAction);
									if (IsAuditTrailEnabled && !runningAudit.Save())
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
								}

								if (IsFinancialDataChanged(this, memento, CurrentFinancialYearAccount, memento.CurrentFinancialYearAccount))
								{
									AuditAction = AuditableAction.Update;

									AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Update_Message")};";
									AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.CurrentFinancialYearAccount, memento.CurrentFinancialYearAccount)}";
									if (CreateDepartmentBudgetAuditTrail(this, CurrentFinancialYearAccount, memento.CurrentFinancialYearAccount, out validationMessages) != ValidationResult.Success)
									{
										ctx.Transaction.Rollback();
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
										return ValidationResult.Error;
									}

									if (!string.IsNullOrWhiteSpace(AuditMessage))
									{
										if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
										{
											LastAuditTrailMessage = AuditMessage;
										}
										else
										{
											LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
										}
									}

									var runningAudit2 = new ShAuditTrail(this, AuditMessage, AuditAction);
									if (IsAuditTrailEnabled && !runningAudit2.Save())
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Update_Message"));
								}

								if (IsFinancialDataChanged(this, memento, NextFinancialYearAccount, memento.NextFinancialYearAccount))
								{
									AuditAction = AuditableAction.Update;

									AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Update_Message")};";
									AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.NextFinancialYearAccount, memento.NextFinancialYearAccount)}";
									if (CreateDepartmentBudgetAuditTrail(this, NextFinancialYearAccount, memento.NextFinancialYearAccount, out validationMessages) != ValidationResult.Success)
									{
										ctx.Transaction.Rollback();
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
										return ValidationResult.Error;
									}

									if (!string.IsNullOrWhiteSpace(AuditMessage))
									{
										if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
										{
											LastAuditTrailMessage = AuditMessage;
										}
										else
										{
											LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
										}
									}

									var runningAudit3 = new ShAuditTrail(this, AuditMessage, AuditAction);
									if (IsAuditTrailEnabled && !runningAudit3.Save())
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
								}

								break;

							default:
								// This block runs only when the type equals the enum's default
								// value and a start or end date has moved; each moved date adds
								// one part to AuditMessage.
								if (this.CurrentFinancialPeriodType == default(Account.FinancialPeriodTypeEnum) && (this.CurrentFinancialYearAccount.StartOfFinancialPeriod != memento.CurrentFinancialYearAccount.StartOfFinancialPeriod || this.CurrentFinancialYearAccount.EndOfFinancialPeriod != memento.CurrentFinancialYearAccount.EndOfFinancialPeriod))
								{
									AuditAction = AuditableAction.Update;
									// The doubled braces survive interpolation as format
									// placeholders, so {2} receives the old memento date and {1}
									// the new one; a moved start date reads as the label, then the
									// bracketed old date, the changed-to text and the bracketed
									// new date.
									var templateMessage = $"{{0}} = [{{2}}] {StaticProxy.Local.GetString("Admin", "AuditTrail_ChangedTo_Text")} [{{1}}];";
									if (this.CurrentFinancialYearAccount.StartOfFinancialPeriod != memento.CurrentFinancialYearAccount.StartOfFinancialPeriod)
									{
										AuditMessage = $"{AuditMessage}{string.Format(templateMessage, StaticProxy.Local.GetString("Admin", "StartFinancialPeriod_Audit"), this.CurrentFinancialYearAccount.StartOfFinancialPeriod == null ? "" : this.CurrentFinancialYearAccount.StartOfFinancialPeriod.Value.ToShortDateString(), memento.CurrentFinancialYearAccount.StartOfFinancialPeriod == null ? "" : memento.CurrentFinancialYearAccount.StartOfFinancialPeriod.Value.ToShortDateString())}";

									}

									if (this.CurrentFinancialYearAccount.EndOfFinancialPeriod != memento.CurrentFinancialYearAccount.EndOfFinancialPeriod)
									{
										AuditMessage = $"{AuditMessage}{string.Format(templateMessage, StaticProxy.Local.GetString("Admin", "EndFinancialPeriod_Audit"), this.CurrentFinancialYearAccount.EndOfFinancialPeriod == null ? "" : this.CurrentFinancialYearAccount.EndOfFinancialPeriod.Value.ToShortDateString(), memento.CurrentFinancialYearAccount.EndOfFinancialPeriod == null ? "" : memento.CurrentFinancialYearAccount.EndOfFinancialPeriod.Value.ToShortDateString())}";

									}

									if (!string.IsNullOrWhiteSpace(AuditMessage))
									{
										if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
										{
											LastAuditTrailMessage = AuditMessage;
										}
										else
										{
											LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
										}
									}

									// The date-change entry is saved with the Update action set
									// above, and it is saved only when audit trails are enabled.
									var auditTrail = new ShAuditTrail(this, AuditMessage, AuditAction);
									if (IsAuditTrailEnabled && !auditTrail.Save())
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
								}

								// The budget audit entry is recorded also when no budget changes were made.
								if (CreateDepartmentBudgetAuditTrail(this, CurrentFinancialYearAccount, memento.CurrentFinancialYearAccount, out validationMessages) != ValidationResult.Success)
								{
									ctx.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
									return ValidationResult.Error;
								}

								// A general Update entry follows only when the financial data
								// differs, on top of the budget entry written just above it.
								if (IsFinancialDataChanged(this, memento, CurrentFinancialYearAccount, memento.CurrentFinancialYearAccount))
								{
									AuditAction = AuditableAction.Update;

									AuditMessage = $"{StaticProxy.Local.GetString("Admin", "DepartmentBudgetAuditTrail_Update_Message")};";
									AuditMessage = $"{this.AuditMessage}{GetFinancialYearAuditTrailMessage(this, this.CurrentFinancialYearAccount, memento.CurrentFinancialYearAccount)}";

									if (!string.IsNullOrWhiteSpace(AuditMessage))
									{
										if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
										{
											LastAuditTrailMessage = AuditMessage;
										}
										else
										{
											LastAuditTrailMessage = $"{LastAuditTrailMessage};{AuditMessage}";
										}
									}

									var runningAudit = new ShAuditTrail(this, AuditMessage, AuditAction);
									if (IsAuditTrailEnabled && !runningAudit.Save())
										validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
								}

								break;
						}
					}
				}

				// Commit is reached only after every write and audit step, and this Success is the
				// one result that persists the changes.
				ctx.Transaction.Commit();
				return ValidationResult.Success;
			}
			catch (Exception ex)
			{
				// Any exception rolls back all writes done so far and is logged; the caller sees
				// only Error with the edit-error message.
				ctx.Transaction.Rollback();

				StaticProxy.Logger.Log(ex);

				validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_EditError_Message"));
				return ValidationResult.Error;
			}
	}
	#endregion
}
