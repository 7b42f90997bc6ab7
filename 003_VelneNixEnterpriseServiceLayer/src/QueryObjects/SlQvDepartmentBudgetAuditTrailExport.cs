/*
 * Presents one row of a department budget audit trail export. It wraps a
 * QvDepartmentBudgetAuditTrailExport and turns its period type, financial-year dates, limits and
 * creation time into display strings. The name and code properties read and write straight through
 * to the wrapped object. Dates use formats read from ShConfigurationManager, and the creation time
 * is first moved from UTC into PcStaticProxy.DefaultTimeZone. The EntityRelatedTo attribute ties
 * the class to ReportEntityType.DepartmentBudgetAuditTrailExport, and the implicit conversions to
 * and from the business object map null to null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    [EntityRelatedTo(ReportEntityType.DepartmentBudgetAuditTrailExport)]
    public class SlQvDepartmentBudgetAuditTrailExport : SlObject<QvDepartmentBudgetAuditTrailExport>
    {
        #region Presentation properties
        public string CurrentFinancialPeriodTypeToString
        {
            get
            {
                return Target.CurrentFinancialPeriodType.ToLocalizedString();
            }
        }

        public string StartOfFinancialYearToString
        {
            get
            {
                var date = Target.StartOfFinancialYear;
                // A missing start date makes the whole expression null, so this returns null where
                // the limit properties return an empty string; the date format is read from
                // configuration on every call.
                return date?.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat);
            }
        }

        public string EndOfFinancialYearToString
        {
            get
            {
                var date = Target.EndOfFinancialYear;
                // Uses the same null handling and TableDateFormat as StartOfFinancialYearToString.
                return date?.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat);
            }
        }

        /// <summary>
        /// A null TotalLimit gives an empty string, so the export cell stays blank rather than
        /// null; any other value goes through ConvertToFormatedNumberAtViewPage.
        /// </summary>
        public string AccountLimitToString
        {
            get
            {
                if (Target.TotalLimit != null)
                    return Target.TotalLimit.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Each of the twelve monthly properties is checked on its own. A year with only
        /// MonthlyLimit01 and MonthlyLimit02 set therefore yields two formatted values and ten
        /// empty strings.
        /// </summary>
        public string MonthlyLimit01ToString
        {
            get
            {
                if (Target.MonthlyLimit01 != null)
                    return Target.MonthlyLimit01.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit02ToString
        {
            get
            {
                if (Target.MonthlyLimit02 != null)
                    return Target.MonthlyLimit02.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit03ToString
        {
            get
            {
                if (Target.MonthlyLimit03 != null)
                    return Target.MonthlyLimit03.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit04ToString
        {
            get
            {
                if (Target.MonthlyLimit04 != null)
                    return Target.MonthlyLimit04.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit05ToString
        {
            get
            {
                if (Target.MonthlyLimit05 != null)
                    return Target.MonthlyLimit05.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit06ToString
        {
            get
            {
                if (Target.MonthlyLimit06 != null)
                    return Target.MonthlyLimit06.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit07ToString
        {
            get
            {
                if (Target.MonthlyLimit07 != null)
                    return Target.MonthlyLimit07.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit08ToString
        {
            get
            {
                if (Target.MonthlyLimit08 != null)
                    return Target.MonthlyLimit08.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit09ToString
        {
            get
            {
                if (Target.MonthlyLimit09 != null)
                    return Target.MonthlyLimit09.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit10ToString
        {
            get
            {
                if (Target.MonthlyLimit10 != null)
                    return Target.MonthlyLimit10.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit11ToString
        {
            get
            {
                if (Target.MonthlyLimit11 != null)
                    return Target.MonthlyLimit11.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string MonthlyLimit12ToString
        {
            get
            {
                // This is the last monthly limit and follows the same null-to-empty rule as
                // MonthlyLimit01ToString.
                if (Target.MonthlyLimit12 != null)
                    return Target.MonthlyLimit12.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string CreatedOnToString
        {
            get
            {
                // Unlike the financial-year dates, CreatedOn is treated as UTC, shifted into
                // PcStaticProxy.DefaultTimeZone and formatted with CsvTableDateFormat; a null
                // value gives an empty string. TimeZoneInfo.ConvertTimeFromUtc throws
                // ArgumentException when the value's Kind is Local.
                return Target.CreatedOn == null ? string.Empty : TimeZoneInfo.ConvertTimeFromUtc(Target.CreatedOn.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Setters write into the wrapped object itself, so a value changed here is seen through
        /// the QvDepartmentBudgetAuditTrailExport this wrapper converts back to.
        /// </summary>
        public string DepartmentCode
        {
            get => Target.DepartmentCode;
            set => Target.DepartmentCode = value;
        }

        public string DepartmentName
        {
            get => Target.DepartmentName;
            set => Target.DepartmentName = value;
        }

        public string DepartmentAddress
        {
            get => Target.DepartmentAddress;
            set => Target.DepartmentAddress = value;
        }

        public string CompanyName
        {
            get => Target.CompanyName;
            set => Target.CompanyName = value;
        }

        public string CompanyCode
        {
            get => Target.CompanyCode;
            set => Target.CompanyCode = value;
        }

        public string MasterDepartmentName
        {
            get => Target.MasterDepartmentName;
            set => Target.MasterDepartmentName = value;
        }

        public string MasterDepartmentCode
        {
            get => Target.MasterDepartmentCode;
            set => Target.MasterDepartmentCode = value;
        }

        public string CreatedByName
        {
            get => Target.CreatedByName;
            set => Target.CreatedByName = value;
        }
        #endregion

        /// <summary>
        /// This is the class's only constructor, so every wrapper is built around a business object
        /// handed to the base.
        /// </summary>
        public SlQvDepartmentBudgetAuditTrailExport(QvDepartmentBudgetAuditTrailExport blObject) : base(blObject) { }

        public static implicit operator QvDepartmentBudgetAuditTrailExport(SlQvDepartmentBudgetAuditTrailExport slObject) => slObject?.Target;

        /// <summary>
        /// A non-null business object gets a fresh wrapper each time; null converts to null.
        /// </summary>
        public static implicit operator SlQvDepartmentBudgetAuditTrailExport(QvDepartmentBudgetAuditTrailExport blObject) => blObject is null ? null : new SlQvDepartmentBudgetAuditTrailExport(blObject);
    }
}
