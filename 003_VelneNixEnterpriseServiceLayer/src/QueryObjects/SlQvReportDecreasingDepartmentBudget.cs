/*
 * Wraps one row of the decreasing-department-budget report query. It exposes department, company,
 * budget, purchase order, currency, supplier and delivery fields as read-only properties that read
 * Target on every access. Every typed value (numbers, dates, enums) is marked Invisible, and all
 * of them except Id have string companions: dates use the configured CsvTableDateFormat, enums
 * their localized text, and amounts the view-page number format. Several companions blank out null
 * dates and zero amounts, and the budgeting period is also blanked for rows without an account or
 * on the closing-balance row. UninvoicedTotal is derived as Total minus InvoicedTotal.
 */
using  VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Report entity tag for this wrapper, set to DecreasingDepartmentBudget.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.DecreasingDepartmentBudget)]
    public class SlQvReportDecreasingDepartmentBudget : SlObject<QvReportDecreasingDepartmentBudget>
    {
        #region Properties

        [Invisible]
        public int Id
        {
            get
            {
                return Target.Id;
            }
        }

        public string DepartmentName
        {
            get
            {
                return Target.DepartmentName;
            }
        }

        public string Location
        {
            get
            {
                return Target.Location;
            }
        }

        public string DepartmentCode
        {
            get
            {
                return Target.DepartmentCode;
            }
        }

        public string CompanyName
        {
            get
            {
                return Target.CompanyName;
            }
        }

        public string CompanyCode
        {
            get
            {
                return Target.CompanyCode;
            }
        }

        /// <summary>
        /// Company phone and email are marked Invisible even though they are plain strings, while
        /// the company name and code stay visible.
        /// </summary>
        [Invisible]
        public string CompanyPhone
        {
            get
            {
                return Target.CompanyPhone;
            }
        }

        [Invisible]
        public string CompanyEmail
        {
            get
            {
                return Target.CompanyEmail;
            }
        }

        [Invisible]
        public decimal? RemainingBudget
        {
            get
            {
                return Target.RemainingBudget;
            }
        }

        public string RemainingBudgetToString
        {
            get
            {
                // Both conditions test the same thing on a nullable decimal. A missing remaining
                // budget gives an empty string, and a present value, zero included, is formatted.
                if (Target.RemainingBudget != null && Target.RemainingBudget.HasValue)
                    return Target.RemainingBudget.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        [Invisible]
        public decimal NegativeOrderTotalBaseCurrency
        {
            get
            {
                return Target.NegativeOrderTotalBaseCurrency;
            }
        }

        /// <summary>
        /// There is no zero check here, unlike TotalToString and InvoicedTotalToString below, so a
        /// zero amount still goes through the number formatter.
        /// </summary>
        public string NegativeOrderTotalBaseCurrencyToString
        {
            get
            {
                return Target.NegativeOrderTotalBaseCurrency.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get
            {
                return Target.CurrentFinancialPeriodType;
            }
        }

        /// <summary>
        /// The enum is shown through ToLocalizedString rather than its raw member name.
        /// </summary>
        public string CurrentFinancialPeriodTypeToString
        {
            get
            {
                return Target.CurrentFinancialPeriodType.ToLocalizedString();
            }
        }

        [Invisible]
        public decimal? Limit
        {
            get
            {
                return Target.Limit;
            }
        }

        /// <summary>
        /// Limit, AllocatedLimit and UnallocatedLimit pass the nullable value straight to the
        /// formatter with no null check in this class, unlike RemainingBudgetToString, so what a
        /// missing limit prints is decided by that extension.
        /// </summary>
        public string LimitToString
        {
            get
            {
                return Target.Limit.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public decimal? AllocatedLimit
        {
            get
            {
                return Target.AllocatedLimit;
            }
        }

        public string AllocatedLimitToString
        {
            get
            {
                return Target.AllocatedLimit.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public decimal? UnallocatedLimit
        {
            get
            {
                return Target.UnallocatedLimit;
            }
        }

        public string UnallocatedLimitToString
        {
            get
            {
                return Target.UnallocatedLimit.ConvertToFormatedNumberAtViewPage();
            }
        }

        public string OrderNumber
        {
            get
            {
                return Target.OrderNumber;
            }
        }

        public string RequisitionNumber
        {
            get
            {
                return Target.RequisitionNumber;
            }
        }

        [Invisible]
        public PurchaseOrderStatus Status
        {
            get
            {
                return Target.Status;
            }
        }

        public string StatusToString
        {
            get
            {
                // Order status is shown through its localized text, the same way as the financial
                // period type above.
                return Target.Status.ToLocalizedString();
            }
        }

        [Invisible]
        public DateTime? DateAuthorized
        {
            get
            {
                return Target.DateAuthorized;
            }
        }

        public string DateAuthorizedToString
        {
            get
            {
                // A null authorization date gives an empty string; otherwise the
                // CsvTableDateFormat pattern from configuration is applied.
                if (Target.DateAuthorized != null && Target.DateAuthorized.HasValue)
                    return Target.DateAuthorized.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        public string AuthorizedByEmail
        {
            get
            {
                return Target.AuthorizedByEmail;
            }
        }

        [Invisible]
        public DateTime? BudgetingDate
        {
            get
            {
                return Target.BudgetingDate;
            }
        }

        /// <summary>
        /// Shows month and year only, as a two-digit month, a slash and the year; for example, a
        /// March date gives "03/" followed by its year.
        /// </summary>
        public string BudgetingDateToString
        {
            get
            {
                // The budgeting period is blank unless all three conditions hold: a budgeting date
                // exists, the row has an AccountId, and OrderNumber is not exactly "Closing
                // Balance". A row with that order number shows no period even when a date is set,
                // and the comparison is exact and case-sensitive.
                if (Target.BudgetingDate != null && Target.BudgetingDate.HasValue
                    && Target.AccountId != null
                    && Target.OrderNumber != "Closing Balance")
                    return Target.BudgetingDate.Value.ToString("MM") + "/" + Target.BudgetingDate.Value.Year;
                else
                    return string.Empty;
            }
        }

        public string AuthorizedBy
        {
            get
            {
                return Target.AuthorizedBy;
            }
        }

        [Invisible]
        public decimal Total
        {
            get
            {
                return Target.Total;
            }
        }

        public string TotalToString
        {
            get
            {
                // A zero total prints as an empty string rather than a formatted zero, so that
                // cell stays blank.
                if (Target.Total == 0)
                    return string.Empty;
                else
                    return Target.Total.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public decimal InvoicedTotal
        {
            get
            {
                return Target.InvoicedTotal;
            }
        }

        /// <summary>
        /// Derived rather than read from the query: Total minus InvoicedTotal. For example, 1500
        /// ordered and 400 invoiced gives 1100. The result is not clamped, so an invoiced amount
        /// above the total gives a negative value.
        /// </summary>
        [Invisible]
        public decimal UninvoicedTotal
        {
            get
            {
                return Target.Total - Target.InvoicedTotal;
            }
        }

        public string InvoicedTotalToString
        {
            get
            {
                // A zero invoiced amount shows as blank, following the same rule as TotalToString.
                if (Target.InvoicedTotal == 0)
                    return string.Empty;
                else
                    return Target.InvoicedTotal.ConvertToFormatedNumberAtViewPage();
            }
        }

        public string UninvoicedTotalToString
        {
            get
            {
                // Recomputes the same difference as UninvoicedTotal. A line whose difference is
                // zero shows as blank, and a negative difference is still formatted.
                if (Target.Total - Target.InvoicedTotal == 0)
                    return string.Empty;
                else
                    return (Target.Total - Target.InvoicedTotal).ConvertToFormatedNumberAtViewPage();
            }
        }

        public string ThreeLetterCode
        {
            get
            {
                return Target.ThreeLetterCode;
            }
        }

        public string CurrencySymbol
        {
            get
            {
                return Target.CurrencySymbol;
            }
        }

        public string CurrencyName
        {
            get
            {
                return Target.CurrencyName;
            }
        }

        [Invisible]
        public decimal CurrencyConvRate
        {
            get
            {
                return Target.CurrencyConvRate;
            }
        }

        public string CurrencyConvRateToString
        {
            get
            {
                // The conversion rate goes through the same view-page number formatter as the
                // money amounts, with no zero check.
                return Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();
            }
        }

        public string SupplierName
        {
            get
            {
                return Target.SupplierName;
            }
        }

        public string SupplierCode
        {
            get
            {
                return Target.SupplierCode;
            }
        }

        public string TermName
        {
            get
            {
                return Target.TermName;
            }
        }

        public string DeliveryName
        {
            get
            {
                return Target.DeliveryName;
            }
        }

        public string DeliveryAddress
        {
            get
            {
                return Target.DeliveryAddress;
            }
        }

        public string DeliveryPhone
        {
            get
            {
                return Target.DeliveryPhone;
            }
        }

        public string DeliveryPaidBy
        {
            get
            {
                return Target.DeliveryPaidBy;
            }
        }

        [Invisible]
        public DateTime? DeliveryDate
        {
            get
            {
                return Target.DeliveryDate;
            }
        }

        public string DeliveryDateToString
        {
            get
            {
                // Follows the same null-to-empty rule and configured date pattern as the other
                // date companions.
                if (Target.DeliveryDate != null && Target.DeliveryDate.HasValue)
                    return Target.DeliveryDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        [Invisible]
        public DateTime? DateRequested
        {
            get
            {
                return Target.DateRequested;
            }
        }

        public string DateRequestedToString
        {
            get
            {
                // The requested date follows the same rule: null gives an empty string, and any
                // other value uses CsvTableDateFormat.
                if (Target.DateRequested != null && Target.DateRequested.HasValue)
                    return Target.DateRequested.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        public string RequestedBy
        {
            get
            {
                return Target.RequestedBy;
            }
        }

        public string Notes
        {
            get
            {
                return Target.Notes;
            }
        }

        public string SupplierNotes
        {
            get
            {
                return Target.SupplierNotes;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a wrapper without a query object; every getter reads Target, so each one depends
        /// on what the base class leaves there.
        /// </summary>
        public SlQvReportDecreasingDepartmentBudget()
        {
        }

        /// <summary>
        /// Passes the query object to the SlObject base, which provides the Target read by every
        /// property above.
        /// </summary>
        public SlQvReportDecreasingDepartmentBudget(QvReportDecreasingDepartmentBudget qvReportDecreasingDepartmentBudget)
            : base(qvReportDecreasingDepartmentBudget)
        {
        }

        #endregion

        #region Castings

        /// <summary>
        /// Unwraps to the query object; a null wrapper gives null instead of failing on the Target
        /// access.
        /// </summary>
        public static implicit operator QvReportDecreasingDepartmentBudget(SlQvReportDecreasingDepartmentBudget slQvReportDecreasingDepartmentBudget)
        {
            return slQvReportDecreasingDepartmentBudget == null ? null : slQvReportDecreasingDepartmentBudget.Target;
        }

        /// <summary>
        /// Null stays null; any other query object gets a new wrapper on each conversion, so
        /// repeated conversions give distinct wrapper instances.
        /// </summary>
        public static implicit operator SlQvReportDecreasingDepartmentBudget(QvReportDecreasingDepartmentBudget qvReportDecreasingDepartmentBudget)
        {
            return qvReportDecreasingDepartmentBudget == null ? null : new SlQvReportDecreasingDepartmentBudget(qvReportDecreasingDepartmentBudget);
        }

        #endregion
    }
}
