/*
 * Wraps one QvPurchaseRequestRequsition query row for the service layer, with read-only properties
 * that read directly from Target, the row passed to the SlObject base. Raw dates, amounts and
 * enums are mostly marked [Invisible] and come with string versions. Amounts and quantities are
 * formatted by ConvertToFormatedNumberAtViewPage and enums by ToLocalizedString. The nullable
 * event dates (authorized, rejected, cancelled, received) and the financial-year start are
 * converted from UTC to the default time zone. The delivery and requested dates are formatted as
 * stored. Implicit operators convert between wrapper and row in both directions and map null to
 * null.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.ServiceLayer.Base;
using System.Xml.Serialization;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.ServiceLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Links this wrapper to the PurchaseRequisition report entity type.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.PurchaseRequisition)]
    public class SlQvPurchaseRequestRequsition : SlObject<QvPurchaseRequestRequsition>
    {
        #region Properties

        [Invisible]
        public int PurchaseRequestOrderId
        {
            get { return Target.PurchaseRequestOrderId; }
        }

        [Invisible]
        public string OrderNumber
        {
            get { return Target.OrderNumber; }
        }
        public string RequisitionNumber
        {
            get { return Target.RequisitionNumber; }
        }
        [Invisible]
        public PurchaseRequestOrder.PurchaseOrderStatus Status
        {
            // Returned without a cast because the row already holds the business-layer
            // PurchaseOrderStatus type.
            get { return Target.Status; }
        }

        [Invisible]
        public decimal Total
        {
            get { return Target.Total; }
        }
        [Invisible]
        public decimal? Invoiced
        {
            // Nullable, and so is InvoicedApproved below; the string forms hand the nullable value
            // straight to the formatter.
            get { return Target.Invoiced; }
        }

        [Invisible]
        public decimal? InvoicedApproved
        {
            get { return Target.InvoicedApproved; }
        }

        public string CurrencySymbol
        {
            get { return Target.CurrencySymbol; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return Target.CurrencyThreeLetterCode; }
        }

        [Invisible]
        public decimal CurrencyConvRate
        {
            get { return Target.CurrencyConvRate; }
        }

        public string CurrencyName
        {
            get { return Target.CurrencyName; }
        }
        public string SupplierName
        {
            get { return Target.SupplierName; }
        }
        public string SupplierCode
        {
            get { return Target.SupplierCode; }
        }
        public string SupplierPhone
        {
            get { return Target.SupplierPhone; }
        }
        public string SupplierAddress
        {
            get { return Target.SupplierAddress; }
        }
        public string SupplierEmail
        {
            get { return Target.SupplierEmail; }
        }
        public string SupplierContactEmail
        {
            get { return Target.SupplierContactEmail; }
        }
        public string SupplierContactPhone
        {
            get { return Target.SupplierContactPhone; }
        }
        public string SupplierComment
        {
            get { return Target.SupplierComment; }
        }

        public string SupplierFAO
        {
            get { return Target.SupplierFAO; }
        }

        public string DepartmentName
        {
            get { return Target.DepartmentName; }
        }
        public string DepartmentLocation
        {
            get { return Target.DepartmentLocation; }
        }
        public string DepartmentCode
        {
            get { return Target.DepartmentCode; }
        }
        public string CompanyCode
        {
            get { return Target.CompanyCode; }
        }

        public string CompanyName
        {
            get { return Target.CompanyName; }
        }

        public string CompanyAddress
        {
            get { return Target.CompanyAddress; }
        }

        public string CompanyPhone
        {
            get { return Target.CompanyPhone; }
        }

        public string CompanyEmail
        {
            get { return Target.CompanyEmail; }
        }

        [Invisible]
        public DateTime CompanyStartsOfFinancialYear
        {
            get { return Target.CompanyStartsOfFinancialYear; }
        }

        public string TermName
        {
            get { return Target.TermName; }
        }
        public string DeliveryName
        {
            get { return Target.DeliveryName; }
        }
        public string DeliveryAddress
        {
            get { return Target.DeliveryAddress; }
        }

        public string DeliveryPhone
        {
            get { return Target.DeliveryPhone; }
        }

        public string DeliveryPaidBy
        {
            get { return Target.DeliveryPaidBy; }
        }

        [Invisible]
        public DateTime DeliveryDate
        {
            get { return Target.DeliveryDate; }
        }
        [Invisible]
        public DateTime DateRequested
        {
            get { return Target.DateRequested; }
        }
        public string RequestedBy
        {
            get { return Target.RequestedBy; }
        }

        [Invisible]
        public DateTime? DateAuthorized
        {
            get { return Target.DateAuthorized; }
        }
        public string AuthorizedBy
        {
            get { return Target.AuthorizedBy; }
        }
        [Invisible]
        public DateTime? DateRejected
        {
            get { return Target.DateRejected; }
        }
        public string RejectedBy
        {
            get { return Target.RejectedBy; }
        }
        [Invisible]
        public DateTime? DateCancelled
        {
            get { return Target.DateCancelled; }
        }
        public string CancelledBy
        {
            get { return Target.CancelledBy; }
        }
        public string ForwardTo
        {
            get { return Target.ForwardTo; }
        }
        public string Notes
        {
            get { return Target.Notes; }
        }
        public string SupplierNotes
        {
            get { return Target.SupplierNotes; }
        }

        [Invisible]
        public decimal TotalQuantityOrdered
        {
            get { return Target.TotalQuantityOrdered; }
        }
        [Invisible]
        public decimal TotalQuantityReceived
        {
            get { return Target.TotalQuantityReceived; }
        }
        [Invisible]
        public decimal TotalAccrued
        {
            get { return Target.TotalAccrued; }
        }
        [Invisible]
        public DateTime? DateReceived
        {
            get { return Target.DateReceived; }
        }

        [Invisible]
        public string ChargeName
        {
            get { return Target.ChargeName; }
        }

        [Invisible]
        public string ChargeDescription
        {
            get { return Target.ChargeDescription; }
        }

        [Invisible]
        public SlSupplier.FederalSunshineClasification FederalSunshineClasification
        {
            // Casts the row's classification to the SlSupplier enum, so the underlying values of
            // both enums must stay aligned; the string form localizes the uncast row value.
            get { return (SlSupplier.FederalSunshineClasification)Target.FederalSunshineClasification; }
        }

        public string Attn
        {
            get { return Target.Attn; }
        }

        public string StatusToString
        {
            get
            {
                // Localizes the row's status directly; no cast is involved here.
                return Target.Status.ToLocalizedString();
            }
        }
        public string TotalToString
        {
            get
            {
                return Target.Total.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string InvoicedToString
        {
            get
            {
                // Passes a decimal? to ConvertToFormatedNumberAtViewPage, so a nullable overload
                // is used, and that overload decides what a missing invoice amount prints as.
                return Target.Invoiced.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string InvoicedApprovedToString
        {
            get
            {
                // Same nullable formatting path as InvoicedToString.
                return Target.InvoicedApproved.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string DeliveryDateToString
        {
            get
            {
                // Formats the stored value with the CSV table date pattern and no time zone
                // conversion. This differs from the nullable dates and the financial-year start
                // below, which are converted from UTC first.
                return
                    (Target.DeliveryDate)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public string DateRequestedToString
        {
            get
            {
                // Like DeliveryDateToString, this formats the stored value as it is, without
                // converting from UTC.
                return
                    (Target.DateRequested)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public string DateAuthorizedToString
        {
            get
            {
                // A missing authorization date gives an empty string, not a formatted default
                // date. When present, the value is taken as UTC, shifted to the default time zone
                // and then formatted. For example, a row never authorized shows a blank cell.
                if (Target.DateAuthorized.HasValue)
                    return
                        TimeZoneInfo.ConvertTimeFromUtc(Target.DateAuthorized.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        public string DateRejectedToString
        {
            get
            {
                // Same pattern as DateAuthorizedToString: blank when there is no rejection date,
                // otherwise converted from UTC and formatted.
                if (Target.DateRejected.HasValue)
                    return
                        TimeZoneInfo.ConvertTimeFromUtc(Target.DateRejected.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        public string DateCancelledToString
        {
            get
            {
                // Blank when there is no cancellation date, otherwise converted from UTC to the
                // default zone and formatted.
                if (Target.DateCancelled.HasValue)
                    return
                        TimeZoneInfo.ConvertTimeFromUtc(Target.DateCancelled.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        public string TotalQuantityOrderedToString
        {
            get
            {
                // Ordered, received and accrued totals share the default number formatting; none
                // of them uses a price-specific pattern.
                return Target.TotalQuantityOrdered.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string TotalQuantityReceivedToString
        {
            get
            {
                return Target.TotalQuantityReceived.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string TotalAccruedToString
        {
            get
            {
                return Target.TotalAccrued.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string DateReceivedToString
        {
            get
            {
                // Blank until a receipt date exists; afterwards converted from UTC like the other
                // event dates.
                if (Target.DateReceived.HasValue)
                    return
                        TimeZoneInfo.ConvertTimeFromUtc(Target.DateReceived.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        public string FederalSunshineClasificationToString
        {
            get
            {
                // Localizes the raw row value, independent of the cast enum exposed by
                // FederalSunshineClasification.
                return Target.FederalSunshineClasification.ToLocalizedString();
            }
        }
        public string CurrencyConvRateToString
        {
            get
            {
                // The conversion rate is formatted with the same default number format as the
                // monetary totals.
                return Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string CompanyStartsOfFinancialYearToString
        {
            get
            {
                // Converted from UTC to the default time zone before formatting, unlike the
                // delivery and requested dates.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Supplies no row, and all properties read Target, so values are only available once a row
        /// is present.
        /// </summary>
        public SlQvPurchaseRequestRequsition()
        {

        }

        /// <summary>
        /// Passes the row to the base, which exposes it as Target.
        /// </summary>
        public SlQvPurchaseRequestRequsition(QvPurchaseRequestRequsition qvPurchaseRequestRequsition)
            : base(qvPurchaseRequestRequsition)
        {
        }

        #endregion

        #region Operators
        public static implicit operator QvPurchaseRequestRequsition(SlQvPurchaseRequestRequsition slqvPurchaseRequestRequsition)
        {
            // Returns the wrapped row, or null when the wrapper itself is null.
            return slqvPurchaseRequestRequsition == null
                ? null
                : slqvPurchaseRequestRequsition.Target;
        }

        public static implicit operator SlQvPurchaseRequestRequsition(QvPurchaseRequestRequsition qvPurchaseRequestRequsition)
        {
            // A null row gives a null wrapper. Otherwise a new wrapper is created on each
            // conversion, so repeated conversions of one row do not return the same wrapper
            // instance.
            return qvPurchaseRequestRequsition == null
                ? null
                : new SlQvPurchaseRequestRequsition(qvPurchaseRequestRequsition);
        }

        #endregion
    }
}
