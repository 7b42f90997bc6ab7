/*
 * Validates and saves Department objects, both when one is created and when one gets a simple
 * edit. Create first checks the current user's add permission. It then rejects repeated location
 * ids in each of the three location lists, requires a code and name that are unique within the
 * company, and requires that a linked delivery location belong to the same company. It then saves
 * the department in one database transaction, together with its account links, external reference,
 * location rows and attribute values, and writes audit records that depend on the financial period
 * type. SimpleUpdate checks edit permission and uniqueness against the other departments, then
 * writes attribute values, updates the department and updates or creates its external reference.
 * Both return a ValidationResult and fill the out list with localised messages.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    #region Using

    using VelneNix.Enterprise.BusinessLayer.Base;
    using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.Interfaces;
    using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
    using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
    using VelneNix.Shared.BusinessLayer.Audit.Metadata;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.Attributes.Objects;
    using VelneNix.Shared.BusinessLayer.DAL;
    using VelneNix.Shared.BusinessLayer.DAL.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using VelneNix.Shared.BusinessLayer.Objects;
    using static VelneNix.Shared.BusinessLayer.StaticProxy;
    using VelneNix.Shared.ServiceLayer.Attributes.Objects;
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    /// <summary>
    /// Department business object class
    /// </summary>
    public partial class Department : IntegrationBase, ISinglePrimaryKeyEntity, IHierarchical<Department>, IAttributeContainer, IGuidIdentifiable
    {
        #region Public Methods
        /// <summary>
        /// Validates and creates a new Department entity
        /// </summary>
        /// <param name="validationMessages">A message containing information about any validation errors</param>
        /// <returns>Validation result</returns>
        public ValidationResult Create(out List<string> validationMessages)
        {
            // The list is created first so that every return path hands back a non-null list,
            // including the early validation failures and the outer catch.
            validationMessages = new List<string>();

            // The current user is cast to the business-layer User so its department permission
            // flags can be read. Permission is checked before any data is loaded.
            User loggedInUser = (User)User.CurrentUser;
            ValidationResult validationResult = ValidationResult.Success;

            try
            {
                // Without add permission the method stops at once with NoPermissions and a single
                // message.
                if (!loggedInUser.HasAddPermissionForDepartment)
                {
                    validationMessages.Add(Local.GetString("Admin", "Department_NoPermissions_Message"));
                    return ValidationResult.NoPermissions;
                }

                if (this.DepartmentDeliveryLocations != null)
                {
                    // Rows are grouped by DeliveryLocationId and any key seen more than once is
                    // kept. For ids 5, 7, 5, the group for 5 has two rows, so 5 is selected, the
                    // count is above zero and the method returns Error.
                    IEnumerable<int> duplicatededDeliveryLocations = this.DepartmentDeliveryLocations.GroupBy(loc => loc.DeliveryLocationId).Where(locations => locations.Count() > 1).Select(locations => locations.Key);

                    if (duplicatededDeliveryLocations.Count() > 0)
                    {
                        validationMessages.Add(Local.GetString("Admin", "Department_SameDeliveryLocation_Message"));
                        return ValidationResult.Error;
                    }
                }

                // Supply locations are compared by LocationId, while the other two lists use
                // DeliveryLocationId.
                if (this.DepartmentSupplyLocations != null)
                {
                    IEnumerable<int> duplicatededSupplyLocations = this.DepartmentSupplyLocations.GroupBy(loc => loc.LocationId).Where(locations => locations.Count() > 1).Select(locations => locations.Key);

                    if (duplicatededSupplyLocations.Count() > 0)
                    {
                        validationMessages.Add(Local.GetString("Admin", "Department_SameSupplyLocation_Message"));
                        return ValidationResult.Error;
                    }
                }

                // Store locations are grouped by their DeliveryLocationId, and any repeated value
                // fails with the store-location message.
                if (this.DepartmentStoreLocations != null)
                {
                    IEnumerable<int> duplicatededStoreLocations = this.DepartmentStoreLocations.GroupBy(loc => loc.DeliveryLocationId).Where(locations => locations.Count() > 1).Select(locations => locations.Key);

                    if (duplicatededStoreLocations.Count() > 0)
                    {
                        validationMessages.Add(Local.GetString("Admin", "Department_SameStoreLocation_Message"));
                        return ValidationResult.Error;
                    }
                }

                // Looks up departments that match this Code, CompanyId and Name through the
                // ByCodeNameCompany filter. Any match at all blocks creation, since a new
                // department has no stored row of its own to exclude.
                DepartmentCollection departments = new DepartmentCollection(DepartmentCollection.Filter.ByCodeNameCompany, Code, this.CompanyId, this.Name, false);

                departments.Load();

                if (departments != null && departments.Count() > 0)
                {
                    validationMessages.Add(Local.GetString("Admin", "Department_CodeNameNotUnique_Message"));
                    return ValidationResult.CodeNotUnique;
                }

                // A company id of 0 means no company was chosen, and the department is refused.
                if (this.companyId == 0)
                {
                    validationMessages.Add(Local.GetString("Admin", "Department_CompanyIsNotDefined_Message"));
                    return ValidationResult.Error;
                }

                // A location is loaded only when one is set, so its company can be compared. A
                // location whose CompanyId is null passes. A department in company 3 with a
                // location in company 4 fails, and the location's name is formatted into the
                // message.
                if (LocationId.HasValue)
                {
                    DeliveryLocation dl = new DeliveryLocation(LocationId.Value);
                    dl.Load();

                    if (dl.CompanyId != null && this.CompanyId != dl.CompanyId)
                    {
                        validationMessages.Add(string.Format(Local.GetString("Admin", "Department_LocationCompanyNotValid_Message"), dl.Name));
                        return ValidationResult.Error;
                    }
                }

                // All writes from here share one transaction context. Each failure path rolls it
                // back before returning, and only the end of the block commits.
                using (DatabaseAccessContext dac = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        // A fresh Guid is assigned before Save, so the inserted row carries it.
                        this.Guid = Guid.NewGuid();

                        // With the department hierarchy enabled, CreateLimitHierarchy prepares the
                        // limits and adds its own messages to the list. Any result other than
                        // Success rolls back and returns Error.
                        if (PcApplicationSettings.Instance.ApplicationSettings.IsDepartmentHierarchyEnabled)
                        {
                            if (CreateLimitHierarchy(validationMessages) != ValidationResult.Success)
                            {
                                dac.Transaction.Rollback();
                                return ValidationResult.Error;
                            }
                        }
                        else
                        {
                            // Without a hierarchy nothing is allocated onward, so the whole limit
                            // stays unallocated. A Limit of 1000 gives AllocatedLimit 0 and
                            // UnallocatedLimit 1000. The previous and next year accounts get the
                            // same treatment only when they are present.
                            this.CurrentFinancialYearAccount.AllocatedLimit = 0;
                            this.CurrentFinancialYearAccount.UnallocatedLimit = this.CurrentFinancialYearAccount.Limit;

                            if (this.PreviousFinancialYearAccount != null)
                            {
                                this.PreviousFinancialYearAccount.AllocatedLimit = 0;
                                this.PreviousFinancialYearAccount.UnallocatedLimit = this.PreviousFinancialYearAccount.Limit;
                            }

                            if (this.NextFinancialYearAccount != null)
                            {
                                this.NextFinancialYearAccount.AllocatedLimit = 0;
                                this.NextFinancialYearAccount.UnallocatedLimit = this.NextFinancialYearAccount.Limit;
                            }
                        }

                        // Save writes the department itself. Every step below uses its Id, so it
                        // must succeed first, or the transaction is rolled back.
                        if (!Save())
                        {
                            validationMessages.Add(Local.GetString("Admin", "Department_AddError_Message"));
                            dac.Transaction.Rollback();
                            return ValidationResult.Error;
                        }

                        // Each financial year account is linked to the department through a
                        // DepartmentAccount row. The current account is linked whenever it is set,
                        // and the previous and next accounts only when they already exist.
                        if (this.CurrentFinancialYearAccount != null)
                        {
                            DepartmentAccount department = new DepartmentAccount();
                            department.DepartmentId = Id;
                            department.AccountId = this.CurrentFinancialYearAccount.Id;
                            department.Save();
                        }

                        if (this.PreviousFinancialYearAccount != null && this.PreviousFinancialYearAccount.Exists)
                        {
                            DepartmentAccount department = new DepartmentAccount();
                            department.DepartmentId = Id;
                            department.AccountId = this.PreviousFinancialYearAccount.Id;
                            department.Save();
                        }

                        if (this.NextFinancialYearAccount != null && this.NextFinancialYearAccount.Exists)
                        {
                            DepartmentAccount department = new DepartmentAccount();
                            department.DepartmentId = Id;
                            department.AccountId = this.NextFinancialYearAccount.Id;
                            department.Save();
                        }

                        // An attached external reference is pointed at the new department Id
                        // before it is created.
                        if (this.ExternalReference != null)
                        {
                            this.ExternalReference.ObjectId = Id;
                            // The out argument reassigns validationMessages to the list that
                            // ExternalReference.Create produces. On Error, the add-error text is
                            // appended to that list after the rollback.
                            if (ExternalReference.Create(out validationMessages) == ExternalReference.ValidationResult.Error)
                            {
                                dac.Transaction.Rollback();
                                validationMessages.Add(Local.GetString("Admin", "Department_AddError_Message"));
                                return ValidationResult.Error;
                            }
                        }

                        // Each location row takes the new department Id before it is saved. The
                        // supply and store lists below are saved the same way.
                        foreach (DepartmentDeliveryLocation departmentDeliveryLocation in this.DepartmentDeliveryLocations)
                        {
                            departmentDeliveryLocation.DepartmentId = Id;
                            departmentDeliveryLocation.DefaultLocation = departmentDeliveryLocation.DefaultLocation;
                            departmentDeliveryLocation.Save();
                        }

                        foreach (DepartmentSupplyLocation departmentDeliveryLocation in this.DepartmentSupplyLocations)
                        {
                            departmentDeliveryLocation.DepartmentId = Id;
                            departmentDeliveryLocation.DefaultLocation = departmentDeliveryLocation.DefaultLocation;
                            departmentDeliveryLocation.Save();
                        }

                        foreach (DepartmentStoreLocation departmentDeliveryLocation in this.DepartmentStoreLocations)
                        {
                            departmentDeliveryLocation.DepartmentId = Id;
                            departmentDeliveryLocation.DefaultLocation = departmentDeliveryLocation.DefaultLocation;
                            departmentDeliveryLocation.Save();
                        }

                        // Attribute values are tied to the department through ContainerId.
                        foreach (ShAttribute attribute in this.Attributes)
                        {
                            ShSlAttribute slAttribute = (ShSlAttribute)attribute;

                            foreach (ShSlAttributeValue attributeValue in slAttribute.GetValues())
                            {
                                ShAttributeValue value = (ShAttributeValue)attributeValue;
                                value.ContainerId = Id;

                                // An Id of 0 means the value has not been stored yet, so it is
                                // inserted; any other value is updated.
                                if (value.Id == 0)
                                    value.Save();
                                else
                                    value.Update();
                            }
                        }

                        // The audit records written depend on the current financial period type.
                        // Annual writes one record each for the previous, current and next year
                        // accounts, in that order. Every other type writes one for the current
                        // account.
                        switch (this.CurrentFinancialPeriodType)
                        {
                            case Account.FinancialPeriodTypeEnum.Annual:
                                this.AuditAction = AuditableAction.Create;
                                // The message starts with the localised create text and a ';',
                                // followed by the financial year details of the previous account.
                                this.AuditMessage = string.Format("{0};", Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message"));
                                this.AuditMessage = string.Format("{0}{1}", this.AuditMessage, GetFinancialYearAuditTrailMessage(this, this.PreviousFinancialYearAccount));

                                // A budget audit trail is created for the account. Its out
                                // argument replaces validationMessages, and any result other than
                                // Success rolls back the whole creation.
                                if (CreateDepartmentBudgetAuditTrail(this, this.PreviousFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
                                {
                                    dac.Transaction.Rollback();
                                    validationMessages.Add(Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
                                    return ValidationResult.Error;
                                }

                                // LastAuditTrailMessage gathers every message, joined by ';'. With
                                // 'A' already stored and 'B' new, it becomes 'A;B'. An empty
                                // stored value is simply replaced.
                                if (!string.IsNullOrWhiteSpace(this.AuditMessage))
                                {
                                    if (string.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                                    {
                                        this.LastAuditTrailMessage = this.AuditMessage;
                                    }
                                    else
                                    {
                                        this.LastAuditTrailMessage = string.Format("{0};{1}", this.LastAuditTrailMessage, this.AuditMessage);
                                    }
                                }
                                ShAuditTrail auditTrail = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);

                                // When auditing is enabled, a failed audit save only adds a
                                // message. It causes no rollback, so the method can still return
                                // Success with that message in the list.
                                if (this.IsAuditTrailEnabled && !auditTrail.Save())
                                    validationMessages.Add(Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));

                                // AuditAction and AuditMessage are rebuilt for each account, so
                                // each record carries only that year's details.
                                this.AuditAction = AuditableAction.Create;
                                this.AuditMessage = string.Format("{0};", Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message"));
                                this.AuditMessage = string.Format("{0}{1}", this.AuditMessage, GetFinancialYearAuditTrailMessage(this, this.CurrentFinancialYearAccount));

                                if (CreateDepartmentBudgetAuditTrail(this, this.CurrentFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
                                {
                                    dac.Transaction.Rollback();
                                    validationMessages.Add(Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
                                    return ValidationResult.Error;
                                }

                                if (!string.IsNullOrWhiteSpace(this.AuditMessage))
                                {
                                    if (string.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                                    {
                                        this.LastAuditTrailMessage = this.AuditMessage;
                                    }
                                    else
                                    {
                                        this.LastAuditTrailMessage = string.Format("{0};{1}", this.LastAuditTrailMessage, this.AuditMessage);
                                    }
                                }

                                ShAuditTrail auditTrail2 = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);

                                if (this.IsAuditTrailEnabled && !auditTrail2.Save())
                                    validationMessages.Add(Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));

                                // The same steps repeat for the next year account.
                                this.AuditAction = AuditableAction.Create;
                                this.AuditMessage = string.Format("{0};", Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message"));
                                this.AuditMessage = string.Format("{0}{1}", this.AuditMessage, GetFinancialYearAuditTrailMessage(this, this.NextFinancialYearAccount));

                                if (CreateDepartmentBudgetAuditTrail(this, this.NextFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
                                {
                                    dac.Transaction.Rollback();
                                    validationMessages.Add(Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
                                    return ValidationResult.Error;
                                }

                                if (!string.IsNullOrWhiteSpace(this.AuditMessage))
                                {
                                    if (string.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                                    {
                                        this.LastAuditTrailMessage = this.AuditMessage;
                                    }
                                    else
                                    {
                                        this.LastAuditTrailMessage = string.Format("{0};{1}", this.LastAuditTrailMessage, this.AuditMessage);
                                    }
                                }

                                ShAuditTrail auditTrail3 = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);

                                if (this.IsAuditTrailEnabled && !auditTrail3.Save())
                                    validationMessages.Add(Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
                                break;
                            // Non-annual period types describe only the current account.
                            default:
                                this.AuditAction = AuditableAction.Create;
                                this.AuditMessage = string.Format("{0};", Local.GetString("Admin", "DepartmentBudgetAuditTrail_Create_Message"));
                                this.AuditMessage = string.Format("{0}{1}", this.AuditMessage, GetFinancialYearAuditTrailMessage(this, this.CurrentFinancialYearAccount));

                                if (CreateDepartmentBudgetAuditTrail(this, this.CurrentFinancialYearAccount, null, out validationMessages) != ValidationResult.Success)
                                {
                                    dac.Transaction.Rollback();
                                    validationMessages.Add(Local.GetString("Admin", "DepartmentBudgetAuditTrail_AddError_Message"));
                                    return ValidationResult.Error;
                                }

                                // For Project periods the start and end dates are appended after
                                // the budget audit trail has been created. They therefore appear
                                // in the department's own audit record and in
                                // LastAuditTrailMessage. A missing date gives an empty value, as
                                // in '[label] = ;'.
                                if (this.CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Project)
                                {
                                    this.AuditMessage = string.Format("{0}{1}", this.AuditMessage, string.Format("[{0}] = {1};", Local.GetString("Admin", "StartFinancialPeriod_Audit"), this.CurrentFinancialYearAccount.StartOfFinancialPeriod.HasValue ? this.CurrentFinancialYearAccount.StartOfFinancialPeriod.Value.ToShortDateString() : ""));
                                    this.AuditMessage = string.Format("{0}{1}", this.AuditMessage, string.Format("[{0}] = {1};", Local.GetString("Admin", "EndFinancialPeriod_Audit"), this.CurrentFinancialYearAccount.EndOfFinancialPeriod.HasValue ? this.CurrentFinancialYearAccount.EndOfFinancialPeriod.Value.ToShortDateString() : ""));
                                }

                                if (!string.IsNullOrWhiteSpace(this.AuditMessage))
                                {
                                    if (string.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                                    {
                                        this.LastAuditTrailMessage = this.AuditMessage;
                                    }
                                    else
                                    {
                                        this.LastAuditTrailMessage = string.Format("{0};{1}", this.LastAuditTrailMessage, this.AuditMessage);
                                    }
                                }
                                ShAuditTrail newAuditTrail = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);

                                if (this.IsAuditTrailEnabled && !newAuditTrail.Save())
                                    validationMessages.Add(Local.GetString("Admin", "SupplierItemAuditTrail_Error_Message"));
                                break;
                        }

                        // The commit is reached only after every write and budget audit step above
                        // has succeeded.
                        dac.Transaction.Commit();

                        return ValidationResult.Success;
                    }
                    catch (Exception ex)
                    {
                        // Any exception inside the transaction rolls it back, is logged and is
                        // reported with the add-error message.
                        dac.Transaction.Rollback();
                        validationMessages.Add(Local.GetString("Admin", "Department_AddError_Message"));
                        Logger.Log(ex);

                        return ValidationResult.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch handles exceptions from the validation steps that run before
                // the transaction, such as the department and location lookups.
                Logger.Log(ex);
                validationMessages.Add(Local.GetString("Admin", "Department_AddError_Message"));
                validationResult = ValidationResult.Error;
            }

            // Every path through the try block returns earlier, so control reaches here only after
            // the outer catch has set Error.
            return validationResult;
        }

        /// <summary>
        /// Edits a Department entity
        /// </summary>
        /// <param name="validationMessages">A message containing information about any validation errors</param>
        /// <returns>Validation result</returns>
        public ValidationResult SimpleUpdate(out List<string> validationMessages)
        {
            // Each call starts with a new message list.
            validationMessages = new List<string>();

            User loggedInUser = (User)User.CurrentUser;

            // A department that does not exist only records a message here, and the checks below
            // still run.
            if (!Exists)
                validationMessages.Add(Local.GetString("Admin", "Department_NotExists_Message"));

            // Edit permission is required. Without it, NoPermissions is returned before any
            // lookup.
            if (!loggedInUser.HasEditPermissionForDepartment)
            {
                validationMessages.Add(Local.GetString("Admin", "Department_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // This is the same code, name and company lookup as in Create. It runs outside any try
            // block, so an exception here reaches the caller.
            DepartmentCollection departments = new DepartmentCollection(DepartmentCollection.Filter.ByCodeNameCompany, this.Code, this.CompanyId, this.Name, false);
            departments.Load();

            // Matches are filtered to other Ids so the department's own row does not count. If
            // only this department (Id 12) matches, the count is 0 and the update goes ahead; a
            // match with Id 15 returns CodeNotUnique.
            if (departments != null && departments.Where(d => d.Id != Id).Count() > 0)
            {
                validationMessages.Add(Local.GetString("Admin", "Department_CodeNameNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }

            using (DatabaseAccessContext dac = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Attribute values are written inside the transaction context before the
                    // department row is updated.
                    foreach (ShAttribute attribute in this.Attributes)
                    {
                        ShSlAttribute slAttribute = (ShSlAttribute)attribute;

                        foreach (ShSlAttributeValue attributeValue in slAttribute.GetValues())
                        {
                            ShAttributeValue value = (ShAttributeValue)attributeValue;

                            // An Id of 0 means the value is new and is inserted; any other value
                            // is updated in place.
                            if (value.Id == 0)
                                value.Save();
                            else
                                value.Update();
                        }
                    }
                    // Update writes the department's fields. A false result rolls back and returns
                    // Error.
                    if (!Update())
                    {
                        dac.Transaction.Rollback();
                        validationMessages.Add(Local.GetString("Admin", "Department_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // The external reference is updated only when it is already stored
                    // (ExternalReferenceId above 0) and points at this department. The out
                    // argument replaces validationMessages with the list the reference returns.
                    if (this.ExternalReference != null && this.ExternalReferenceId > 0 && this.ExternalReference.ObjectId == this.Id)
                    {
                        if (this.ExternalReference.Update(out validationMessages) == ExternalReference.ValidationResult.Error)
                        {
                            dac.Transaction.Rollback();
                            validationMessages.Add(Local.GetString("Admin", "Department_EditError_Message"));
                            return ValidationResult.Error;
                        }
                    }
                    else
                    {
                        // A reference with no stored id (null or 0) is new, so it is tied to this
                        // department's Id and created. A stored reference whose ObjectId points
                        // elsewhere matches neither branch and is left as it is.
                        if (this.ExternalReference != null && (this.ExternalReferenceId == null || this.ExternalReferenceId == 0))
                        {
                            this.ExternalReference.ObjectId = Id;

                            if (ExternalReference.Create(out validationMessages) == ExternalReference.ValidationResult.Error)
                            {
                                dac.Transaction.Rollback();
                                validationMessages.Add(Local.GetString("Admin", "Department_EditError_Message"));
                                return ValidationResult.Error;
                            }
                        }
                    }

                    // The commit is reached only when the department update and any reference work
                    // have succeeded.
                    dac.Transaction.Commit();

                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions inside the transaction roll it back, are logged and return Error
                    // with the edit-error message.
                    dac.Transaction.Rollback();
                    Logger.Log(ex);
                    validationMessages.Add(Local.GetString("Admin", "Department_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion
    }
}
