/*
 * Checks a department's spending limits against its parent department and keeps the parent's
 * allocated and unallocated totals in step with them before the department is saved.
 * UpdateLimitHierarchy loads the new parent, rejects mismatches, and checks that the parent has
 * room for the new or changed limit after the parent's recorded expenditure. It then adds the
 * amount to the parent's allocation and saves the parent. If the parent changed, it hands the old
 * limits back to the former parent and saves that too. Last, it recomputes this department's own
 * unallocated headroom. Annual-period departments repeat the parent checks for the previous and
 * next financial-year accounts as well as the current one.
 */
using VelneNix.Shared.BusinessLayer.Interfaces;
using System;
using System.Collections.Generic;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Cache;
using NodaTime;
using Newtonsoft.Json;
using VelneNix.Shared.BusinessLayer.Audit;
using NodaTime.TimeZones;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class Department
    {

        /// <summary>
        /// Returns Error on the first failed rule, with one localized message added to
        /// validationMessages, or Success once every parent update is saved. The Old* properties
        /// are treated as what the parent hierarchy already counts for this department: OldParentId
        /// says whose allocation holds it, and OldCurrentLimit, OldPreviousLimit and OldNextLimit
        /// say how much.
        /// </summary>
        private ValidationResult UpdateLimitHierarchy(List<string> validationMessages)
        {
            // A null or zero ParentId both mean no parent, so the parent checks and allocation are
            // skipped and only the old-parent release and own-headroom steps below run.
            if (ParentId is not null and not 0)
            {
                // A fresh parent instance is loaded from its id and assigned to Parent, so any
                // Parent object set earlier is replaced by the stored state.
                Parent = new Department((int)ParentId);
                Parent.Load();

                Parent.CurrentFinancialYearAccount.Load();

                // A department under a limited parent must carry a limit itself, or the parent's
                // allocation could not account for it.
                if (Parent.CurrentFinancialYearAccount.Limit is not null && CurrentFinancialYearAccount.Limit is null)
                {
                    // The annual message is formatted with the calendar year, not the financial
                    // year worked out further down.
                    if (CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                        validationMessages.Add(string.Format(Local.GetString("Admin", "Department_LimitIsRequiredForMultiYear_Message"), DateTime.Now.Year));
                    else
                        validationMessages.Add(Local.GetString("Admin", "Department_LimitIsRequired_Message"));
                    return ValidationResult.Error;
                }
                else if (Parent.CurrentFinancialYearAccount.FinancialPeriodType != CurrentFinancialYearAccount.FinancialPeriodType)
                {
                    // Parent and child must share a period type, because the annual branch below
                    // walks the parent's previous and next accounts in step with the child's.
                    validationMessages.Add(Local.GetString("Admin", "Department_ParentIsYearlyLimit_Message"));
                    return ValidationResult.Error;
                }
                else if (Parent.CompanyId != CompanyId)
                {
                    validationMessages.Add(Local.GetString("Admin", "Department_ParentCompany_Message"));
                    return ValidationResult.Error;
                }

                // This is the change in this department's limit. For example, an old limit of 200
                // and a new limit of 450 give 250, and a cleared limit with an old value of 200
                // gives -200.
                decimal difference = (CurrentFinancialYearAccount.Limit ?? 0) - (OldCurrentLimit ?? 0);

                // An unlimited parent only keeps a running total of what its children hold. There
                // is no cap to check and its UnallocatedLimit is left as it was.
                if (Parent.CurrentFinancialYearAccount.Limit is null)
                {
                    // A newly attached child adds its whole limit, because the parent holds none
                    // of it yet. A child staying with the same parent adds only the change.
                    if (OldParentId != ParentId)
                        Parent.CurrentFinancialYearAccount.AllocatedLimit = (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? 0) + (CurrentFinancialYearAccount.Limit ?? 0);
                    else
                        Parent.CurrentFinancialYearAccount.AllocatedLimit = (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? 0) + difference;
                }
                else
                {
                    if (OldParentId != ParentId)
                    {
                        // The room available is the parent's unallocated limit minus its total
                        // expenditure. For example, unallocated 400 and expenditure 100 leave 300,
                        // so a moved child asking for 350 fails. If UnallocatedLimit is null the
                        // bound is null, the lifted comparison is false, and the check passes.
                        if (CurrentFinancialYearAccount.Limit > (Parent.CurrentFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpend.TotalExpenditure))
                        {
                            // The message shows the room left, 300 in the example. The null test
                            // only stops .Value from being read on a null amount.
                            validationMessages.Add(string.Format(Local.GetString("Admin", "Department_ParentLimitExceeded_Message"),
                                (Parent.CurrentFinancialYearAccount.UnallocatedLimit is null || !CurrentFinancialYearAccount.Limit.HasValue) ? string.Empty :
                            (Parent.CurrentFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpend.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat)));
                            return ValidationResult.Error;
                        }

                        // After allocating, unallocated is recomputed from the parent's limit
                        // rather than decremented, so it always equals limit minus allocated. For
                        // example, limit 1000 and allocated 600 become 950 allocated and 50
                        // unallocated after a 350 child is added.
                        Parent.CurrentFinancialYearAccount.AllocatedLimit = (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? 0) + (CurrentFinancialYearAccount.Limit ?? 0);
                        Parent.CurrentFinancialYearAccount.UnallocatedLimit = (Parent.CurrentFinancialYearAccount.Limit ?? 0) - (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? 0);
                    }
                    else
                    {
                        // For the same parent only the increase has to fit. For example, room 300
                        // with a change from 200 to 450 gives 250, which passes and leaves
                        // allocated 850 and unallocated 150 on a limit of 1000. A negative
                        // difference always fits when the bound is not null.
                        if (difference > (Parent.CurrentFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpend.TotalExpenditure))
                        {
                            // The message adds back the old limit to show the largest total limit
                            // this child could take. With unallocated 400, old limit 200 and
                            // expenditure 100, that is 500.
                            validationMessages.Add(string.Format(Local.GetString("Admin", "Department_ParentLimitExceeded_Message"),
                                (Parent.CurrentFinancialYearAccount.UnallocatedLimit is null || !CurrentFinancialYearAccount.Limit.HasValue) ? string.Empty :
                            (Parent.CurrentFinancialYearAccount.UnallocatedLimit + (OldCurrentLimit ?? 0) - Parent.QvDepartmentTotalExpend.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat)));
                            return ValidationResult.Error;
                        }

                        Parent.CurrentFinancialYearAccount.AllocatedLimit = (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? 0) + difference;
                        Parent.CurrentFinancialYearAccount.UnallocatedLimit = (Parent.CurrentFinancialYearAccount.Limit ?? 0) - (Parent.CurrentFinancialYearAccount.AllocatedLimit ?? 0);
                    }
                }

                // Only annual accounts have neighbouring years that must match the parent. Other
                // period types go straight to saving the parent.
                if (CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    Parent.PreviousFinancialYearAccount.Load();

                    Parent.NextFinancialYearAccount.Load();

                    Company.Load();

                    // This picks the financial year for the messages only. It is this calendar
                    // year when the company's current financial year began in an earlier calendar
                    // year or on 1 January this year. A start later this year, or a missing
                    // company or start date, gives next year. For example, a start of 1 April this
                    // year yields next year, so the previous-year message names this year.
                    int currentFinancialYear = Company != null && Company.StartOfCurrentFinancialYear.HasValue &&
                            (Company.StartOfCurrentFinancialYear.Value.Year < DateTime.Now.Year ||
                            (Company.StartOfCurrentFinancialYear.Value.Year == DateTime.Now.Year &&
                            Company.StartOfCurrentFinancialYear.Value.Month == 1 && Company.StartOfCurrentFinancialYear.Value.Day == 1)) ? DateTime.Now.Year : DateTime.Now.AddYears(1).Year;

                    // The same required-limit rule is applied to the previous year's account.
                    // Returning Error here, or at any later check, skips Parent.Update, so the
                    // current-year changes made above stay only on the in-memory Parent.
                    if (Parent.PreviousFinancialYearAccount.Limit is not null && PreviousFinancialYearAccount.Limit is null)
                    {
                        validationMessages.Add(string.Format(Local.GetString("Admin", "Department_LimitIsRequiredForMultiYear_Message"), currentFinancialYear - 1));
                        return ValidationResult.Error;
                    }

                    // The previous-year block mirrors the current-year logic. It uses
                    // OldPreviousLimit and checks against the parent's previous-year expenditure.
                    decimal previousDifference = (PreviousFinancialYearAccount.Limit ?? 0) - (OldPreviousLimit ?? 0);

                    if (Parent.PreviousFinancialYearAccount.Limit is null)
                    {
                        if (OldParentId != ParentId)
                            Parent.PreviousFinancialYearAccount.AllocatedLimit = (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? 0) + (PreviousFinancialYearAccount.Limit ?? 0);
                        else
                            Parent.PreviousFinancialYearAccount.AllocatedLimit = (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? 0) + previousDifference;
                    }
                    else
                    {
                        if (OldParentId != ParentId)
                        {
                            // For a moved child, the whole previous-year limit must fit in the
                            // parent's previous-year unallocated limit minus that year's
                            // expenditure. The message names the year before the computed
                            // financial year.
                            if (PreviousFinancialYearAccount.Limit > (Parent.PreviousFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendPreviousYear.TotalExpenditure))
                            {
                                validationMessages.Add(string.Format(Local.GetString("Admin", "Department_ParentLimitExceededForMultiYear_Message"),
                     (Parent.PreviousFinancialYearAccount.UnallocatedLimit is null || !PreviousFinancialYearAccount.Limit.HasValue) ? string.Empty :
                     (Parent.PreviousFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendPreviousYear.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat), currentFinancialYear - 1));
                                return ValidationResult.Error;
                            }

                            Parent.PreviousFinancialYearAccount.AllocatedLimit = (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? 0) + (PreviousFinancialYearAccount.Limit ?? 0);
                            Parent.PreviousFinancialYearAccount.UnallocatedLimit = (Parent.PreviousFinancialYearAccount.Limit ?? 0) - (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? 0);
                        }
                        else
                        {
                            // For the same parent, only the change to the previous-year limit must
                            // fit. The message again adds the old limit back to show the largest
                            // limit this child could take.
                            if (previousDifference > (Parent.PreviousFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendPreviousYear.TotalExpenditure))
                            {
                                validationMessages.Add(string.Format(Local.GetString("Admin", "Department_ParentLimitExceededForMultiYear_Message"),
                     (Parent.PreviousFinancialYearAccount.UnallocatedLimit is null || !PreviousFinancialYearAccount.Limit.HasValue) ? string.Empty :
                     (Parent.PreviousFinancialYearAccount.UnallocatedLimit + (OldPreviousLimit ?? 0) - Parent.QvDepartmentTotalExpendPreviousYear.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat), currentFinancialYear - 1));
                                return ValidationResult.Error;
                            }

                            Parent.PreviousFinancialYearAccount.AllocatedLimit = (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? 0) + previousDifference;
                            Parent.PreviousFinancialYearAccount.UnallocatedLimit = (Parent.PreviousFinancialYearAccount.Limit ?? 0) - (Parent.PreviousFinancialYearAccount.AllocatedLimit ?? 0);
                        }
                    }

                    // The next-year account repeats the same rules, with OldNextLimit, next-year
                    // expenditure and the year after the computed financial year in its messages.
                    if (Parent.NextFinancialYearAccount.Limit is not null && NextFinancialYearAccount.Limit is null)
                    {
                        validationMessages.Add(string.Format(Local.GetString("Admin", "Department_LimitIsRequiredForMultiYear_Message"), currentFinancialYear + 1));
                        return ValidationResult.Error;
                    }

                    // For example, an old next-year limit of 0 and a new one of 100 gives a
                    // next-year change of 100, which is checked and allocated just like the
                    // current-year change above.
                    decimal nextDifference = (NextFinancialYearAccount.Limit ?? 0) - (OldNextLimit ?? 0);

                    if (Parent.NextFinancialYearAccount.Limit is null)
                    {
                        if (OldParentId != ParentId)
                            Parent.NextFinancialYearAccount.AllocatedLimit = (Parent.NextFinancialYearAccount.AllocatedLimit ?? 0) + (NextFinancialYearAccount.Limit ?? 0);
                        else
                            Parent.NextFinancialYearAccount.AllocatedLimit = (Parent.NextFinancialYearAccount.AllocatedLimit ?? 0) + nextDifference;
                    }
                    else
                    {
                        if (OldParentId != ParentId)
                        {
                            if (NextFinancialYearAccount.Limit > (Parent.NextFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendNextYear.TotalExpenditure))
                            {
                                validationMessages.Add(string.Format(Local.GetString("Admin", "Department_ParentLimitExceededForMultiYear_Message"),
                     (Parent.NextFinancialYearAccount.UnallocatedLimit is null || !NextFinancialYearAccount.Limit.HasValue) ? string.Empty :
                     (Parent.NextFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendNextYear.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat), currentFinancialYear + 1));
                                return ValidationResult.Error;
                            }

                            Parent.NextFinancialYearAccount.AllocatedLimit = (Parent.NextFinancialYearAccount.AllocatedLimit ?? 0) + (NextFinancialYearAccount.Limit ?? 0);
                            Parent.NextFinancialYearAccount.UnallocatedLimit = (Parent.NextFinancialYearAccount.Limit ?? 0) - (Parent.NextFinancialYearAccount.AllocatedLimit ?? 0);
                        }
                        else
                        {
                            if (nextDifference > (Parent.NextFinancialYearAccount.UnallocatedLimit - Parent.QvDepartmentTotalExpendNextYear.TotalExpenditure))
                            {
                                validationMessages.Add(string.Format(Local.GetString("Admin", "Department_ParentLimitExceededForMultiYear_Message"),
                     (Parent.NextFinancialYearAccount.UnallocatedLimit is null || !NextFinancialYearAccount.Limit.HasValue) ? string.Empty : (Parent.NextFinancialYearAccount.UnallocatedLimit + (OldNextLimit ?? 0) - Parent.QvDepartmentTotalExpendNextYear.TotalExpenditure).Value.ConvertToFormatedNumberAtViewPage(ShConfigurationManager.Instance.Formatting.DecimalFormat), currentFinancialYear + 1));
                                return ValidationResult.Error;
                            }

                            Parent.NextFinancialYearAccount.AllocatedLimit = (Parent.NextFinancialYearAccount.AllocatedLimit ?? 0) + nextDifference;
                            Parent.NextFinancialYearAccount.UnallocatedLimit = (Parent.NextFinancialYearAccount.Limit ?? 0) - (Parent.NextFinancialYearAccount.AllocatedLimit ?? 0);
                        }
                    }
                }

                // The new parent is saved before the former parent is touched. A failed save
                // returns Error with no message added.
                if (!Parent.Update())
                    return ValidationResult.Error;
            }
            // This runs only when the department had a real former parent and it has changed,
            // including when the new ParentId is null or 0.
            if (OldParentId is not null and not 0 && OldParentId != ParentId)
            {
                Department oldDepartment = new Department((int)OldParentId);
                oldDepartment.Load();
                oldDepartment.CurrentFinancialYearAccount.Load();
                // The former parent gets back exactly the old limit, without any expenditure
                // check. An unlimited former parent keeps a null UnallocatedLimit. For example,
                // unallocated 50 and an old limit of 350 give 400, and allocated drops by 350.
                oldDepartment.CurrentFinancialYearAccount.UnallocatedLimit = oldDepartment.CurrentFinancialYearAccount.UnallocatedLimit is null ? null : oldDepartment.CurrentFinancialYearAccount.UnallocatedLimit + (OldCurrentLimit ?? 0);
                oldDepartment.CurrentFinancialYearAccount.AllocatedLimit = (oldDepartment.CurrentFinancialYearAccount.AllocatedLimit ?? 0) - (OldCurrentLimit ?? 0);
                // The former parent's own period type decides whether its neighbouring years are
                // released too.
                if (oldDepartment.CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    oldDepartment.PreviousFinancialYearAccount.Load();

                    oldDepartment.NextFinancialYearAccount.Load();

                    oldDepartment.PreviousFinancialYearAccount.UnallocatedLimit = oldDepartment.PreviousFinancialYearAccount.UnallocatedLimit is null ? null : oldDepartment.PreviousFinancialYearAccount.UnallocatedLimit + (OldPreviousLimit ?? 0);
                    oldDepartment.PreviousFinancialYearAccount.AllocatedLimit = (oldDepartment.PreviousFinancialYearAccount.AllocatedLimit ?? 0) - (OldPreviousLimit ?? 0);
                    oldDepartment.NextFinancialYearAccount.UnallocatedLimit = oldDepartment.NextFinancialYearAccount.UnallocatedLimit is null ? null : oldDepartment.NextFinancialYearAccount.UnallocatedLimit + (OldNextLimit ?? 0);
                    oldDepartment.NextFinancialYearAccount.AllocatedLimit = (oldDepartment.NextFinancialYearAccount.AllocatedLimit ?? 0) - (OldNextLimit ?? 0);
                }
                // A failed save of the former parent returns Error after the new parent has
                // already been saved.
                if (!oldDepartment.Update())
                    return ValidationResult.Error;
            }

            // The department's own headroom is derived from the limit its children have taken. A
            // null limit keeps unallocated null, and a null AllocatedLimit counts as 0, so a
            // first-time limit gets the whole limit as unallocated.
            CurrentFinancialYearAccount.UnallocatedLimit = CurrentFinancialYearAccount.Limit is null ? null : (CurrentFinancialYearAccount.Limit - (CurrentFinancialYearAccount.AllocatedLimit ?? 0));
            // The null is normalized to 0 only after UnallocatedLimit has been computed, so later
            // reads of AllocatedLimit get a number.
            CurrentFinancialYearAccount.AllocatedLimit = CurrentFinancialYearAccount.AllocatedLimit ?? 0;

            if (CurrentFinancialYearAccount.FinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
            {
                // The neighbouring accounts are null-checked here but not in the parent block
                // above, which reads PreviousFinancialYearAccount.Limit and
                // NextFinancialYearAccount.Limit directly.
                if (PreviousFinancialYearAccount != null)
                {
                    PreviousFinancialYearAccount.UnallocatedLimit = PreviousFinancialYearAccount.Limit is null ? null : (PreviousFinancialYearAccount.Limit - (PreviousFinancialYearAccount.AllocatedLimit ?? 0));
                    PreviousFinancialYearAccount.AllocatedLimit = PreviousFinancialYearAccount.AllocatedLimit ?? 0;
                }
                if (NextFinancialYearAccount != null)
                {
                    NextFinancialYearAccount.UnallocatedLimit = NextFinancialYearAccount.Limit is null ? null : (NextFinancialYearAccount.Limit - (NextFinancialYearAccount.AllocatedLimit ?? 0));
                    NextFinancialYearAccount.AllocatedLimit = NextFinancialYearAccount.AllocatedLimit ?? 0;
                }
            }
            // Success means every applicable parent was saved. This department's own accounts are
            // updated only in memory and are left for the caller to save.
            return ValidationResult.Success;
        }
    }
}
