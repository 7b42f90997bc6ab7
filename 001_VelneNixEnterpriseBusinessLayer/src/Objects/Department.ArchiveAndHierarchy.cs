/*
 * Adds archiving, permission checks and the parent/child tree to Department, along with the
 * budget-limit rules a child must meet against its parent. Archive runs a fixed series of in-use
 * checks and deletes only when all of them pass. The Children and Parent properties load related
 * departments lazily and cache them in the children and parent fields; AddChild reuses that cache.
 * CreateLimitHierarchy checks a department's financial-year limits against its parent's. It moves
 * the child's limit into the parent's allocated and unallocated totals, saves the parent, and then
 * resets the child's own allocation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Enterprise.BusinessLayer.Base;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class Department : IntegrationBase, ISinglePrimaryKeyEntity, IHierarchical<Department>, IAttributeContainer, IGuidIdentifiable
    {
        /// <summary>
        /// Returns NoPermissions or Error with a localized reason in validationMessages, or Success
        /// once Delete succeeds. The checks run in a fixed order and the first blocking one ends
        /// the method. A missing department only adds a message and does not return, so the later
        /// checks still run. Any exception is logged and reported as Error.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            var user = (User)User.CurrentUser;

            try
            {
                if (!Exists)
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_NotExists_Message"));

                // The permission check returns its own NoPermissions result rather than Error, so
                // callers can tell a refusal apart from a validation failure.
                if (!user.HasDeletePermissionForDepartment)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_NoPermissions_Message"));

                    return ValidationResult.NoPermissions;
                }

                // A Department built with a filter and this Id reports a match through Load
                // returning true. Here a match means at least one valid purchase order still
                // refers to this department, which blocks the delete.
                var departmentCollection = new Department(Filter.ByValidPurchaseOrder, Id);
                if (departmentCollection.Load())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_DepartmentInUseByPurchaseOrder_Message"));
                    return ValidationResult.Error;
                }

                // The same filtered-load pattern is used for users. A department still assigned to
                // a valid user cannot be archived.
                departmentCollection = new Department(Filter.ByValidUser, Id);
                if (departmentCollection.Load())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_DepartmentInUseByUser_Message"));
                    return ValidationResult.Error;
                }

                // Reads the id field directly, unlike the checks above that use the Id property.
                // Load returning true means at least one approval rule refers to this department.
                var departmentInApprovalRule = new ApprovalRuleCollection(ApprovalRuleCollection.Filter.ByDepartment, id).Load();
                if (departmentInApprovalRule)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_InUsedByApprovalRule_Message"));
                    return ValidationResult.Error;
                }

                // Reached only when nothing refers to the department. A false result from Delete
                // is reported with the generic edit error message.
                if (Delete())
                    return ValidationResult.Success;

                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_EditError_Message"));

                return ValidationResult.Error;
            }
            catch (Exception error)
            {
                StaticProxy.Logger.Log(error);
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_EditError_Message"));
                return ValidationResult.Error;
            }
        }

        /// <summary>
        /// Loading is allowed for every caller. The other Can* checks below depend on the current
        /// user's department permissions.
        /// </summary>
        public override bool CanLoad()
        {
            return true;
        }

        public override bool CanUpdate()
        {
            // A system user passes every Can* check below, whatever its individual department
            // permissions are.
            var currentUser = User.CurrentUser as User;

            return currentUser.IsSystem || currentUser.HasEditPermissionForDepartment;
        }

        public override bool CanDelete()
        {
            var currentUser = User.CurrentUser as User;

            return currentUser.IsSystem || currentUser.HasDeletePermissionForDepartment;
        }

        public override bool CanInsert()
        {
            var currentUser = User.CurrentUser as User;

            return currentUser.IsSystem || currentUser.HasAddPermissionForDepartment;
        }

        /// <summary>
        /// A null child is ignored. Otherwise the child's ParentId is set to this department's id.
        /// The child is then appended to Children, whose getter first loads the existing children
        /// from storage if the cache is empty. Each call wraps the cache in one more deferred
        /// Concat, so the list is rebuilt each time it is enumerated.
        /// </summary>
        public void AddChild(Department childDepartment)
        {
            if (childDepartment == null)
                return;

            childDepartment.ParentId = id;
            children = Children.Concat(new[] { childDepartment });
        }

        /// <summary>
        /// A null sequence is ignored. ToArray reads the input once before AddChild runs, and
        /// AddChild skips any null elements.
        /// </summary>
        public void AddChildren(IEnumerable<Department> childDepartments)
        {
            if (childDepartments == null)
                return;

            Array.ForEach(childDepartments.ToArray(), child => AddChild(child));
        }

        /// <summary>
        /// On first access this loads every department whose parent is this one and keeps the
        /// collection in children. Later reads, and the appends made by AddChild, use that cached
        /// value with no new query.
        /// </summary>
        public IEnumerable<Department> Children
        {
            get
            {
                if (children == null)
                {
                    var departmentCollection = new DepartmentCollection(DepartmentCollection.Filter.ByParentDepartment, Id);
                    departmentCollection.Load();

                    children = departmentCollection;
                }

                return children;
            }
        }

        public bool HasChildren => !IsLeaf;

        /// <summary>
        /// Count() enumerates Children, so the first call can trigger the lazy load. HasChildren
        /// simply negates this.
        /// </summary>
        public bool IsLeaf => Children.Count() == 0;

        /// <summary>
        /// Only a null parentId counts as a root. A ParentId of 0 is not a root here, even though
        /// Parent and CreateLimitHierarchy treat 0 as having no parent.
        /// </summary>
        public bool IsRoot => !parentId.HasValue;

        public Department Parent
        {
            get
            {
                // Builds the parent from parentId only when the id is positive. It is cached until
                // the setter replaces it, so changing ParentId alone does not refresh an already
                // built parent.
                if (parent == null && parentId.HasValue && parentId.Value > 0)
                    parent = new Department(parentId.Value);

                return parent;
            }

            set
            {
                // The setter reads value.Id, so it needs a non-null department. It keeps ParentId
                // and the cached parent in step.
                ParentId = value.Id;
                parent = value;
            }
        }

        public int? ParentId
        {
            get => parentId;

            set => parentId = value;
        }

        /// <summary>
        /// Runs only when ParentId is set and non-zero. The checks apply in this order: the parent
        /// has a limit but the child has none, the financial period types differ, the companies
        /// differ, and the child's limit is above the parent's available amount. The first failure
        /// adds a message and returns Error.
        /// </summary>
        private ValidationResult CreateLimitHierarchy(List<string> validationMessages)
        {
            if (ParentId.HasValue && ParentId != 0)
            {
                // Replaces any cached parent with a fresh load, so the limit checks below use
                // stored values and not earlier in-memory changes.
                Parent = new Department(ParentId.Value);
                Parent.Load();
                Parent.CurrentFinancialYearAccount.Load();

                // If the parent is limited, the child must also have a limit. An Annual child's
                // message is given the current calendar year.
                if (Parent.CurrentFinancialYearAccount.Limit != null && CurrentFinancialYearAccount.Limit == null)
                {
                    if (CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                        validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_LimitIsRequiredForMultiYear_Message"), DateTime.Now.Year));
                    else
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_LimitIsRequired_Message"));

                    return ValidationResult.Error;
                }

                if (Parent.CurrentFinancialYearAccount.FinancialPeriodType != CurrentFinancialYearAccount.FinancialPeriodType)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_ParentIsYearlyLimit_Message"));

                    return ValidationResult.Error;
                }

                if (Parent.CompanyId != CompanyId)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_ParentCompany_Message"));
                    return ValidationResult.Error;
                }

                // A parent with no limit accepts any child limit. The child's limit is added to
                // the parent's AllocatedLimit, and a null child limit makes that sum null.
                if (Parent.CurrentFinancialYearAccount.Limit == null)
                {
                    CurrentFinancialYearAccount.AllocatedLimit = (decimal)0;
                    CurrentFinancialYearAccount.UnallocatedLimit = CurrentFinancialYearAccount.Limit;
                    Parent.CurrentFinancialYearAccount.AllocatedLimit = (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? (decimal)0) + CurrentFinancialYearAccount.Limit;
                }
                else
                {
                    // The available amount is the parent's UnallocatedLimit minus the parent's
                    // total expenditure. For example, with 1000 unallocated and 300 spent, a child
                    // limit of 800 fails because 800 > 700, and the message shows 700. If any
                    // operand is null, the lifted > comparison is false, so the allocation branch
                    // runs.
                    if (CurrentFinancialYearAccount.Limit > (Parent.CurrentFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpend.TotalExpenditure) && CurrentFinancialYearAccount.Limit != null)
                    {
                        validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_ParentLimitExceeded_Message"),
                            Parent.CurrentFinancialYearAccount.UnallocatedLimit != null
                                && CurrentFinancialYearAccount.Limit != null
                                ? (Parent.CurrentFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpend.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat)
                                : string.Empty));

                        return ValidationResult.Error;
                    }
                    else
                    {
                        CurrentFinancialYearAccount.AllocatedLimit = (decimal)0;
                        CurrentFinancialYearAccount.UnallocatedLimit = CurrentFinancialYearAccount.Limit;
                        Parent.CurrentFinancialYearAccount.AllocatedLimit = (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? (decimal)0) + CurrentFinancialYearAccount.Limit;
                        // Recomputes the parent's unallocated amount from its limit. For example,
                        // with a limit of 3000, 2000 already allocated and a child limit of 500,
                        // allocated becomes 2500 and unallocated becomes 500.
                        Parent.CurrentFinancialYearAccount.UnallocatedLimit = Parent.CurrentFinancialYearAccount.Limit - Parent.CurrentFinancialYearAccount.AllocatedLimit;
                    }
                }

                // Annual departments repeat the same rules for the previous and next financial
                // years. The year-specific totals are compared against the parent's matching
                // expenditure views.
                if (CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    Parent.PreviousFinancialYearAccount.Load();
                    Parent.NextFinancialYearAccount.Load();

                    // startOfYear is the current calendar year when the company's financial year
                    // began in an earlier year or on 1 January of this year. Otherwise it is next
                    // year. The messages below show startOfYear - 1 and startOfYear + 1.
                    var startOfYear = (company != null && company.StartOfCurrentFinancialYear != null && (company.StartOfCurrentFinancialYear.Value.Year < DateTime.Now.Year || (company.StartOfCurrentFinancialYear.Value.Year == DateTime.Now.Year && company.StartOfCurrentFinancialYear.Value.Month == 1 && company.StartOfCurrentFinancialYear.Value.Day == 1)))
                        ? DateTime.Now.Year
                        : DateTime.Now.AddYears(1).Year;

                    if (Parent.PreviousFinancialYearAccount.Limit != null && PreviousFinancialYearAccount.Limit == null)
                    {
                        validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_LimitIsRequiredForMultiYear_Message"), startOfYear - 1));
                        return ValidationResult.Error;
                    }

                    // The previous year's allocation is applied to the parent before the next year
                    // is checked. If the next-year check then fails, the method returns before
                    // Parent.Update, so those in-memory parent changes are never saved.
                    if (Parent.PreviousFinancialYearAccount.Limit == null)
                    {
                        PreviousFinancialYearAccount.AllocatedLimit = (decimal)0;
                        PreviousFinancialYearAccount.UnallocatedLimit = PreviousFinancialYearAccount.Limit;
                        Parent.PreviousFinancialYearAccount.AllocatedLimit = (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? (decimal)0) + PreviousFinancialYearAccount.Limit;
                    }
                    else
                    {
                        if (PreviousFinancialYearAccount.Limit > (Parent.PreviousFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendPreviousYear.TotalExpenditure) && PreviousFinancialYearAccount.Limit != null)
                        {
                            validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_ParentLimitExceededForMultiYear_Message"),
                                Parent.PreviousFinancialYearAccount.UnallocatedLimit != null
                                    && PreviousFinancialYearAccount.Limit != null
                                    ? (Parent.PreviousFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendPreviousYear.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat)
                                    : string.Empty, startOfYear - 1));

                            return ValidationResult.Error;
                        }
                        else
                        {
                            PreviousFinancialYearAccount.AllocatedLimit = (decimal)0;
                            PreviousFinancialYearAccount.UnallocatedLimit = PreviousFinancialYearAccount.Limit;
                            Parent.PreviousFinancialYearAccount.AllocatedLimit = (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? (decimal)0) + PreviousFinancialYearAccount.Limit;
                            Parent.PreviousFinancialYearAccount.UnallocatedLimit = Parent.PreviousFinancialYearAccount.Limit - Parent.PreviousFinancialYearAccount.AllocatedLimit;
                        }
                    }

                    if (Parent.NextFinancialYearAccount.Limit != null && NextFinancialYearAccount.Limit == null)
                    {
                        validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_LimitIsRequiredForMultiYear_Message"), startOfYear + 1));
                        return ValidationResult.Error;
                    }

                    if (Parent.NextFinancialYearAccount.Limit == null)
                    {
                        NextFinancialYearAccount.AllocatedLimit = (decimal)0;
                        NextFinancialYearAccount.UnallocatedLimit = NextFinancialYearAccount.Limit;
                        Parent.NextFinancialYearAccount.AllocatedLimit = (Parent.NextFinancialYearAccount.AllocatedLimit ?? (decimal)0) + NextFinancialYearAccount.Limit;
                    }
                    else
                    {
                        if (NextFinancialYearAccount.Limit > (Parent.NextFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendNextYear.TotalExpenditure) && NextFinancialYearAccount.Limit != null)
                        {
                            validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Department_ParentLimitExceededForMultiYear_Message"),
                                Parent.NextFinancialYearAccount.UnallocatedLimit != null
                                    && NextFinancialYearAccount.Limit != null
                                    ? (Parent.NextFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendNextYear.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat)
                                    : string.Empty, startOfYear + 1));

                            return ValidationResult.Error;
                        }
                        else
                        {
                            NextFinancialYearAccount.AllocatedLimit = (decimal)0;
                            NextFinancialYearAccount.UnallocatedLimit = NextFinancialYearAccount.Limit;
                            Parent.NextFinancialYearAccount.AllocatedLimit = (Parent.NextFinancialYearAccount.AllocatedLimit ?? (decimal)0) + NextFinancialYearAccount.Limit;
                            Parent.NextFinancialYearAccount.UnallocatedLimit = Parent.NextFinancialYearAccount.Limit - Parent.NextFinancialYearAccount.AllocatedLimit;
                        }
                    }
                }

                // Saves the parent's new allocated and unallocated totals for each year changed
                // above. A failed save returns Error without any message.
                if (!Parent.Update())
                    return ValidationResult.Error;
            }

            // Every successful path ends here, for root departments as well: each of the child's
            // own accounts starts with nothing allocated and its full limit unallocated. The
            // previous- and next-year accounts are reset only when they are not null.
            CurrentFinancialYearAccount.AllocatedLimit = (decimal)0;
            CurrentFinancialYearAccount.UnallocatedLimit = CurrentFinancialYearAccount.Limit;

            if (PreviousFinancialYearAccount != null)
            {
                PreviousFinancialYearAccount.UnallocatedLimit = PreviousFinancialYearAccount.Limit;
                PreviousFinancialYearAccount.AllocatedLimit = (decimal)0;
            }

            if (NextFinancialYearAccount != null)
            {
                NextFinancialYearAccount.UnallocatedLimit = NextFinancialYearAccount.Limit;
                NextFinancialYearAccount.AllocatedLimit = (decimal)0;
            }

            return ValidationResult.Success;
        }
    }
}
