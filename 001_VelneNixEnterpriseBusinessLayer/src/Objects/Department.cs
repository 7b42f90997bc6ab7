/*
 * Builds the localized audit-trail text for one department's financial-year account, as part of
 * the partial Department class. When no earlier copy of the account is given, it lists every
 * tracked value. When an earlier copy is given, it lists only the values that differ, each shown
 * as old value changed to new value. Each entry is a "label = [value];" segment appended to one
 * growing string. Numbers use the configured decimal format, and a null amount shows as empty
 * brackets. The sign-off flag is included only when the department's current period type is
 * annual.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class Department : IntegrationBase, ISinglePrimaryKeyEntity, IHierarchical<Department>, IAttributeContainer, IGuidIdentifiable
    {
        /// <summary>
        /// Choosing between the two message styles depends only on whether previousData is null.
        /// Both financialYearAccount and department are dereferenced on every path, so neither may
        /// be null. In the comparison branch the result can still be null: this happens when
        /// StartOfFinancialPeriod has no value and no tracked field differs, because nothing is
        /// ever appended to the initial null.
        /// </summary>
        private string GetFinancialYearAuditTrailMessage(Department department, Account financialYearAccount, Account previousData = null)
        {
            // Starting at null works for the appends because interpolating a null string yields an
            // empty string. If no segment is added, though, the method returns null and not an
            // empty string.
            string templateMessage = null;
            // The format is read once from the configuration singleton and reused for every
            // amount, so all values in one message are formatted the same way.
            string format = ShConfigurationManager.Instance.Formatting.DecimalFormat;

            // Only the Year component of the period start is written, not the full date. This
            // segment is added in both branches, so an update message carries the year even when
            // nothing about it changed, which tells readers which financial year was edited.
            if (financialYearAccount.StartOfFinancialPeriod.HasValue) { templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "DepartmentBudget_Year_DisplayName"), financialYearAccount.StartOfFinancialPeriod.Value.Year)}"; }

            // With no earlier state to compare against, every field is written out
            // unconditionally.
            if (previousData == null)
            {
                // Each label comes from the "Model" resource set. A null Limit is written as an
                // empty value, producing for example "Budget = [];", so the segment is still
                // present and its position stays fixed.
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "DepartmentBudget_Budget_DisplayName"), financialYearAccount.Limit == null ? string.Empty : financialYearAccount.Limit.Value.ConvertToFormatedNumberAtViewPage(format))}";
                // Months 01 through 12 follow the same pattern in fixed order, so a full listing
                // always contains all twelve monthly segments whether or not they hold values.
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit01_DisplayName"), financialYearAccount.MonthlyLimit01 == null ? string.Empty : financialYearAccount.MonthlyLimit01.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit02_DisplayName"), financialYearAccount.MonthlyLimit02 == null ? string.Empty : financialYearAccount.MonthlyLimit02.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit03_DisplayName"), financialYearAccount.MonthlyLimit03 == null ? string.Empty : financialYearAccount.MonthlyLimit03.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit04_DisplayName"), financialYearAccount.MonthlyLimit04 == null ? string.Empty : financialYearAccount.MonthlyLimit04.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit05_DisplayName"), financialYearAccount.MonthlyLimit05 == null ? string.Empty : financialYearAccount.MonthlyLimit05.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit06_DisplayName"), financialYearAccount.MonthlyLimit06 == null ? string.Empty : financialYearAccount.MonthlyLimit06.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit07_DisplayName"), financialYearAccount.MonthlyLimit07 == null ? string.Empty : financialYearAccount.MonthlyLimit07.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit08_DisplayName"), financialYearAccount.MonthlyLimit08 == null ? string.Empty : financialYearAccount.MonthlyLimit08.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit09_DisplayName"), financialYearAccount.MonthlyLimit09 == null ? string.Empty : financialYearAccount.MonthlyLimit09.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit10_DisplayName"), financialYearAccount.MonthlyLimit10 == null ? string.Empty : financialYearAccount.MonthlyLimit10.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit11_DisplayName"), financialYearAccount.MonthlyLimit11 == null ? string.Empty : financialYearAccount.MonthlyLimit11.Value.ConvertToFormatedNumberAtViewPage(format))}";
                templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_MonthlyLimit12_DisplayName"), financialYearAccount.MonthlyLimit12 == null ? string.Empty : financialYearAccount.MonthlyLimit12.Value.ConvertToFormatedNumberAtViewPage(format))}";

                // The check uses the department's current period type, not a property of the
                // account. For any non-annual type the sign-off segment is left out entirely.
                if (department.CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)                
                {
                    // The boolean is shown through the localized Yes/No texts from the "Admin"
                    // resource set, so the audit text follows the current UI language.
                    templateMessage = $"{templateMessage}{string.Format("{0} = [{1}];", Local.GetString("Model", "SlAccount_IsSignOff_DisplayName"), financialYearAccount.IsSignOff ? Local.GetString("Admin", "Yes_Text") : Local.GetString("Admin", "No_Text"))}";
                }
            }
            else
            {
                // Placeholder {0} is the label, {2} is the previous value and {1} is the new
                // value, joined by the localized "changed to" text. The call arguments are
                // therefore passed as label, new, previous. For example, a budget that goes from
                // 100 to 150 reads "Budget = [100] changed to [150];", subject to the configured
                // number format.
                var template = $"{{0}} = [{{2}}] " + Local.GetString("Admin", "AuditTrail_ChangedTo_Text") + @" [{1}];";                
                // This is a lifted comparison on nullable values. A change from null to a number,
                // or from a number to null, counts as a difference and is shown with an empty
                // side. When both values are null, nothing is written.
                if (previousData.Limit != financialYearAccount.Limit) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "DepartmentBudget_Budget_DisplayName"), financialYearAccount.Limit == null ? string.Empty : financialYearAccount.Limit.Value.ConvertToFormatedNumberAtViewPage(format), previousData.Limit == null ? string.Empty : previousData.Limit.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                // Each month is compared on its own, and only the months whose values differ
                // produce a segment. A change to one month yields a single entry, which keeps
                // update messages short.
                if (previousData.MonthlyLimit01 != financialYearAccount.MonthlyLimit01) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit01_DisplayName"), financialYearAccount.MonthlyLimit01 == null ? string.Empty : financialYearAccount.MonthlyLimit01.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit01 == null ? string.Empty : previousData.MonthlyLimit01.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit02 != financialYearAccount.MonthlyLimit02) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit02_DisplayName"), financialYearAccount.MonthlyLimit02 == null ? string.Empty : financialYearAccount.MonthlyLimit02.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit02 == null ? string.Empty : previousData.MonthlyLimit02.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit03 != financialYearAccount.MonthlyLimit03) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit03_DisplayName"), financialYearAccount.MonthlyLimit03 == null ? string.Empty : financialYearAccount.MonthlyLimit03.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit03 == null ? string.Empty : previousData.MonthlyLimit03.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit04 != financialYearAccount.MonthlyLimit04) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit04_DisplayName"), financialYearAccount.MonthlyLimit04 == null ? string.Empty : financialYearAccount.MonthlyLimit04.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit04 == null ? string.Empty : previousData.MonthlyLimit04.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit05 != financialYearAccount.MonthlyLimit05) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit05_DisplayName"), financialYearAccount.MonthlyLimit05 == null ? string.Empty : financialYearAccount.MonthlyLimit05.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit05 == null ? string.Empty : previousData.MonthlyLimit05.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit06 != financialYearAccount.MonthlyLimit06) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit06_DisplayName"), financialYearAccount.MonthlyLimit06 == null ? string.Empty : financialYearAccount.MonthlyLimit06.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit06 == null ? string.Empty : previousData.MonthlyLimit06.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit07 != financialYearAccount.MonthlyLimit07) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit07_DisplayName"), financialYearAccount.MonthlyLimit07 == null ? string.Empty : financialYearAccount.MonthlyLimit07.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit07 == null ? string.Empty : previousData.MonthlyLimit07.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit08 != financialYearAccount.MonthlyLimit08) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit08_DisplayName"), financialYearAccount.MonthlyLimit08 == null ? string.Empty : financialYearAccount.MonthlyLimit08.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit08 == null ? string.Empty : previousData.MonthlyLimit08.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit09 != financialYearAccount.MonthlyLimit09) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit09_DisplayName"), financialYearAccount.MonthlyLimit09 == null ? string.Empty : financialYearAccount.MonthlyLimit09.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit09 == null ? string.Empty : previousData.MonthlyLimit09.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit10 != financialYearAccount.MonthlyLimit10) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit10_DisplayName"), financialYearAccount.MonthlyLimit10 == null ? string.Empty : financialYearAccount.MonthlyLimit10.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit10 == null ? string.Empty : previousData.MonthlyLimit10.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                if (previousData.MonthlyLimit11 != financialYearAccount.MonthlyLimit11) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit11_DisplayName"), financialYearAccount.MonthlyLimit11 == null ? string.Empty : financialYearAccount.MonthlyLimit11.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit11 == null ? string.Empty : previousData.MonthlyLimit11.Value.ConvertToFormatedNumberAtViewPage(format))}"; }
                // The last monthly comparison mirrors the others. Adding another tracked field
                // means adding a line in both branches, so that full and diff messages stay
                // consistent.
                if (previousData.MonthlyLimit12 != financialYearAccount.MonthlyLimit12) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_MonthlyLimit12_DisplayName"), financialYearAccount.MonthlyLimit12 == null ? string.Empty : financialYearAccount.MonthlyLimit12.Value.ConvertToFormatedNumberAtViewPage(format), previousData.MonthlyLimit12 == null ? string.Empty : previousData.MonthlyLimit12.Value.ConvertToFormatedNumberAtViewPage(format))}"; }

                // The same annual-only rule applies to the comparison branch. A sign-off change is
                // therefore not logged while the department's current period type is anything
                // other than annual.
                if (department.CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual)
                {
                    // The old and new flags are rendered as localized Yes/No. Because both are
                    // plain booleans, no null handling is needed here.
                    if (previousData.IsSignOff != financialYearAccount.IsSignOff) { templateMessage = $"{templateMessage}{string.Format(template, Local.GetString("Model", "SlAccount_IsSignOff_DisplayName"), financialYearAccount.IsSignOff ? Local.GetString("Admin", "Yes_Text") : Local.GetString("Admin", "No_Text"), previousData.IsSignOff ? Local.GetString("Admin", "Yes_Text") : Local.GetString("Admin", "No_Text"))}"; }
                }
            }

            // Callers receive either the concatenated segments or null when nothing was appended,
            // so they must be prepared for a null result from the comparison branch.
            return templateMessage;
        }
    }
}
