/*
 * Keeps a department's financial-year accounts in step with the department record, writes a budget
 * audit entry when budget figures change, and resolves load requests into named filter queries.
 * Each Apply*Changes override runs the base step first and then saves, updates or deletes the
 * current, previous and next accounts held in the class's account fields, using
 * CurrentFinancialPeriodType to decide. Delete keeps the row: it marks it deleted and inactive and
 * saves it through Update. Load uses the primary key when id is set and otherwise needs the filter
 * and args fields set together.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using BusinessLayer.Base;
    using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
    using VelneNix.Shared.BusinessLayer.Audit.Metadata;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using BusinessLayer.Interfaces;
    using VelneNix.Shared.StorageManagers.Interfaces;

    public partial class Department : IntegrationBase, ISinglePrimaryKeyEntity, IHierarchical<Department>, IAttributeContainer,
        IGuidIdentifiable
    {
        #region Methods

        /// <summary>
        /// Compares the period type, period start and end, total limit and all twelve monthly
        /// limits of previousData and newData, and writes one DepartmentBudgetAuditTrail built from
        /// newData when any differ. For example, a Limit of 1000 raised to 1200 with nothing else
        /// changed still produces an entry with TotalLimit 1200. The entry's DepartmentId comes
        /// from this instance's Id. newData is read in every path that compares or builds, so it
        /// must not be null.
        /// </summary>
        private ValidationResult CreateDepartmentBudgetAuditTrail(Department department, Account newData,
            Account previousData, out List<string> validationMessages)
        {
            // Set up front so the out parameter holds an empty list when no entry is written;
            // Create replaces it when one is.
            validationMessages = new List<string>();

            var hasChanges = false;

            // With no earlier figures the budget counts as new and is always audited.
            if (previousData == null)
            {
                hasChanges = true;
            }
            else if (previousData.FinancialPeriodType != newData.FinancialPeriodType ||
                     previousData.StartOfFinancialPeriod != newData.StartOfFinancialPeriod ||
                     previousData.EndOfFinancialPeriod != newData.EndOfFinancialPeriod ||
                     previousData.Limit != newData.Limit ||
                     previousData.MonthlyLimit01 != newData.MonthlyLimit01 ||
                     previousData.MonthlyLimit02 != newData.MonthlyLimit02 ||
                     previousData.MonthlyLimit03 != newData.MonthlyLimit03 ||
                     previousData.MonthlyLimit04 != newData.MonthlyLimit04 ||
                     previousData.MonthlyLimit05 != newData.MonthlyLimit05 ||
                     previousData.MonthlyLimit06 != newData.MonthlyLimit06 ||
                     previousData.MonthlyLimit07 != newData.MonthlyLimit07 ||
                     previousData.MonthlyLimit08 != newData.MonthlyLimit08 ||
                     previousData.MonthlyLimit09 != newData.MonthlyLimit09 ||
                     previousData.MonthlyLimit10 != newData.MonthlyLimit10 ||
                     previousData.MonthlyLimit11 != newData.MonthlyLimit11 ||
                     previousData.MonthlyLimit12 != newData.MonthlyLimit12)
            {
                hasChanges = true;
            }

            if (hasChanges)
            {
                var auditTrail = new DepartmentBudgetAuditTrail
                {
                    DepartmentId = Id,
                    FinancialPeriodType = newData.FinancialPeriodType,
                    FinancialPeriodStartDate = newData.StartOfFinancialPeriod,
                    FinancialPeriodEndDate = newData.EndOfFinancialPeriod,
                    TotalLimit = newData.Limit,
                    MonthlyLimit01 = newData.MonthlyLimit01,
                    MonthlyLimit02 = newData.MonthlyLimit02,
                    MonthlyLimit03 = newData.MonthlyLimit03,
                    MonthlyLimit04 = newData.MonthlyLimit04,
                    MonthlyLimit05 = newData.MonthlyLimit05,
                    MonthlyLimit06 = newData.MonthlyLimit06,
                    MonthlyLimit07 = newData.MonthlyLimit07,
                    MonthlyLimit08 = newData.MonthlyLimit08,
                    MonthlyLimit09 = newData.MonthlyLimit09,
                    MonthlyLimit10 = newData.MonthlyLimit10,
                    MonthlyLimit11 = newData.MonthlyLimit11,
                    MonthlyLimit12 = newData.MonthlyLimit12,
                };

                // The entry's own result enum is mapped one to one onto this class's
                // ValidationResult, so Error and NoPermissions reach the caller.
                switch (auditTrail.Create(out validationMessages))
                {
                    case DepartmentBudgetAuditTrail.ValidationResult.Error:
                        return ValidationResult.Error;
                    case DepartmentBudgetAuditTrail.ValidationResult.NoPermissions:
                        return ValidationResult.NoPermissions;
                    case DepartmentBudgetAuditTrail.ValidationResult.Success:
                        return ValidationResult.Success;
                }
            }

            // Reached when nothing changed, and also when Create returns a value none of the cases
            // above match.
            return ValidationResult.Success;
        }

        /// <summary>
        /// The current-year account is always saved, and a blank one is made if none was set. The
        /// previous and next accounts are saved only when they were supplied and the period type is
        /// Annual. In each case the account is tagged with the Department group and given the
        /// department's name.
        /// </summary>
        protected override void ApplyCreateChanges()
        {
            base.ApplyCreateChanges();

            // Ensures every newly created department ends up with a current-year account even if
            // the caller attached none.
            if (currentFinancialYearAccount == null) currentFinancialYearAccount = new Account();
            currentFinancialYearAccount.Group = Account.AccountGroup.Department;
            currentFinancialYearAccount.Name = Name;
            currentFinancialYearAccount.Save();


            if (previousFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
            {
                previousFinancialYearAccount.Group = Account.AccountGroup.Department;
                previousFinancialYearAccount.Name = Name;
                previousFinancialYearAccount.Save();
            }


            if (nextFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
            {
                nextFinancialYearAccount.Group = Account.AccountGroup.Department;
                nextFinancialYearAccount.Name = Name;
                nextFinancialYearAccount.Save();
            }

        }

        /// <summary>
        /// Sets the flag after the base step, so a delete through this path leaves a soft-deleted
        /// row.
        /// </summary>
        protected override void ApplyDeleteChanges()
        {
            base.ApplyDeleteChanges();

            IsDeleted = true;
        }

        /// <summary>
        /// For each of the three accounts, an existing account is renamed and updated in place, and
        /// a missing one is saved as new. The current account is updated whatever the period type,
        /// but it is only created under Annual. The previous and next accounts are only kept under
        /// Annual and are deleted otherwise. For example, switching a department from Annual to
        /// another type deletes its existing previous and next accounts and leaves the current one
        /// updated.
        /// </summary>
        protected override void ApplyUpdateChanges()
        {
            base.ApplyUpdateChanges();

            if (currentFinancialYearAccount != null && currentFinancialYearAccount.Exists)
            {
                currentFinancialYearAccount.Group = Account.AccountGroup.Department;
                currentFinancialYearAccount.Name = Name;
                currentFinancialYearAccount.Update();
            }
            else
            {
                if (currentFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    currentFinancialYearAccount.Group = Account.AccountGroup.Department;
                    currentFinancialYearAccount.Name = Name;
                    // A freshly saved account starts with nothing allocated, so its whole limit is
                    // unallocated. For example, Limit 5000 gives AllocatedLimit 0 and
                    // UnallocatedLimit 5000.
                    currentFinancialYearAccount.AllocatedLimit = 0;
                    currentFinancialYearAccount.UnallocatedLimit = currentFinancialYearAccount.Limit;
                    currentFinancialYearAccount.Save();
                }
            }


            // The else branch below also runs when the account exists but the type is not Annual;
            // its inner Annual check then skips it, leaving that case to the delete below.
            if (previousFinancialYearAccount != null && previousFinancialYearAccount.Exists && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
            {
                previousFinancialYearAccount.Group = Account.AccountGroup.Department;
                previousFinancialYearAccount.Name = Name;
                previousFinancialYearAccount.Update();
            }
            else
            {
                if (previousFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    previousFinancialYearAccount.Group = Account.AccountGroup.Department;
                    previousFinancialYearAccount.Name = Name;
                    previousFinancialYearAccount.AllocatedLimit = 0;
                    previousFinancialYearAccount.UnallocatedLimit = previousFinancialYearAccount.Limit;
                    previousFinancialYearAccount.Save();
                }
            }

            // Runs after the update or save step, so under a non-Annual type an existing
            // previous-year account is removed instead of kept.
            if (previousFinancialYearAccount != null && previousFinancialYearAccount.Exists && CurrentFinancialPeriodType != Account.FinancialPeriodTypeEnum.Annual)
            {
                previousFinancialYearAccount.Delete();
            }


            if (nextFinancialYearAccount != null && nextFinancialYearAccount.Exists && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
            {
                nextFinancialYearAccount.Group = Account.AccountGroup.Department;
                nextFinancialYearAccount.Name = Name;
                nextFinancialYearAccount.Update();
            }
            else
            {
                if (nextFinancialYearAccount != null && CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    nextFinancialYearAccount.Group = Account.AccountGroup.Department;
                    nextFinancialYearAccount.Name = Name;
                    nextFinancialYearAccount.AllocatedLimit = 0;
                    nextFinancialYearAccount.UnallocatedLimit = nextFinancialYearAccount.Limit;
                    nextFinancialYearAccount.Save();
                }
            }

            // Same rule as the previous-year account: outside Annual an existing next-year account
            // is deleted.
            if (nextFinancialYearAccount != null && nextFinancialYearAccount.Exists && CurrentFinancialPeriodType != Account.FinancialPeriodTypeEnum.Annual)
            {
                nextFinancialYearAccount.Delete();
            }
        }

        /// <summary>
        /// Soft delete: when CanDelete allows it, the record is flagged deleted and inactive, the
        /// audit action is set to Delete, and it is saved through Update. The result is whatever
        /// Update returns, or false when CanDelete refuses, in which case nothing is changed.
        /// </summary>
        public override bool Delete()
        {
            if (CanDelete())
            {
                AuditAction = AuditableAction.Delete;
                IsDeleted = true;
                IsActive = false;

                return Update();
            }

            return false;
        }

        #endregion

        #region IPersistentEntity Members

        /// <summary>
        /// A non-default id always wins and loads by primary key. Otherwise the filter field picks
        /// a named query, and args must hold exactly the number of values that query needs, or a
        /// general Exception is thrown before any query runs.
        /// </summary>
        public override bool Load()
        {
            if (id != default(int))
                return base.Load();

            switch (filter)
            {
                case Filter.ByName:
                    // ByName expects the name first and the company id second.
                    if (args.Length != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    return Load(BY_NAME_FILTER,
                        new KeyValuePair<string, object>(FILTER_NAME, args[0]),
                        new KeyValuePair<string, object>(FILTER_COMPANY_ID, args[1]));
                case Filter.ByCode:
                    if (args.Length != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    return Load(BY_CODE_FILTER,
                        new KeyValuePair<string, object>(FILTER_CODE, args[0]));
                // ByValidPurchaseOrder and ByValidUser both take one value, passed as the
                // department id parameter of their queries.
                case Filter.ByValidPurchaseOrder:
                    if (args.Length != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    return Load(BY_VALID_PURCHASE_ORDER_FILTER,
                        new KeyValuePair<string, object>(Department.FILTER_DEPARTMENT_ID, args[0]));
                case Filter.ByValidUser:
                    if (args.Length != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    return Load(BY_VALID_USER_ORDER_FILTER,
                        new KeyValuePair<string, object>(Department.FILTER_DEPARTMENT_ID, args[0]));
                // args[0] is the integration type, args[1] the external reference id and args[2]
                // the external foreign key. The entity type parameter is fixed to Department, so
                // only references recorded for departments match.
                case Filter.ByExternalReference:
                    if (args.Length != 3)
                        throw new Exception("Wrong number of parameters!");

                    return Load(BY_EXTERNAL_REFERENCE_FILTER,
                        new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]),
                        new KeyValuePair<string, object>(FILTER_ENTITY_OBJECT_TYPE,
                            BusinessLayer.Base.EntityType.Department),
                        new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]),
                        new KeyValuePair<string, object>(FILTER_BY_EXTERNAL_FOREIGN_KEY,
                            args[2]));
                case Filter.ByGuid:
                    if (args.Length != 1)
                        throw new Exception("Wrong number of parameters!");

                    return Load(BY_GUID_FILTER,
                        new KeyValuePair<string, object>(Department.FILTER_GUID, args[0]));
                // Expects the department GUID first and the company GUID second; the list is
                // turned into the same array form the other cases pass directly.
                case Filter.ByGuidAndCompanyGuid:
                    if (args.Length != 2)
                        throw new Exception("Wrong number of parameters!");

                    var filters = new List<KeyValuePair<string, object>>();
                    filters.Add(new KeyValuePair<string, object>(Department.FILTER_GUID, args[0]));
                    filters.Add(new KeyValuePair<string, object>(Department.FILTER_COMPANY_GUID, args[1]));
                    return Load(BY_GUID_AND_COMPANY_GUID, filters.ToArray());
            }

            // A filter value with no case here returns false without querying anything.
            return false;
        }

        #endregion
    }
}
