/*
 * Wraps one row of a purchase request query view, reached through the inherited Target, and
 * exposes its order, supplier, delivery, approval and line item values as read-only properties.
 * Raw numeric and date values are marked Invisible, and most of them have a companion ...ToString
 * property. Each companion formats the same Target value using settings read from
 * ShConfigurationManager. Every getter reads Target when it is called, and decimalFormat is the
 * only value held by the wrapper itself. The implicit operators let callers move between the
 * wrapper and the query view object, with null mapping to null in both directions.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using System;
    using Common.Infrastructure;
    using static BusinessLayer.Objects.Report;
    using BusinessLayer.QueryObjects;
    using Shared.BusinessLayer.Entities.Metadata;
    using Shared.ServiceLayer.Base;
    using Shared.BusinessLayer.ConfigurationManagement;
    using Shared.WebCommon.Extensions;
    using BusinessLayer.Shared;

    /// <summary>
    /// EntityRelatedTo ties this wrapper to ReportEntityType.PurchaseRequestToSupplierView, a
    /// nested type brought in through the static using of Report.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.PurchaseRequestToSupplierView)]
    public class SlQvPurchaseRequestRequsitionWithItems: SlObject<QvPurchaseRequestRequsitionWithItems>
    {
        #region Id + Identificadores

        [Invisible]
        public int PurchaseRequestOrderId { get { return Target.PurchaseRequestOrderId; } }

        public string OrderNumber { get { return Target.OrderNumber; } }

        public string RequisitionNumber { get { return Target.RequisitionNumber; } }

        #endregion

        #region Labels

        public string Status { get { return Target.Status; } }

        [Invisible]
        public decimal Total { get { return Target.Total; } }

        public string CurrencySymbol { get { return Target.CurrencySymbol; } }

        /// <summary>
        /// The public name drops the Currency prefix, but the value comes from
        /// Target.CurrencyThreeLetterCode.
        /// </summary>
        public string ThreeLetterCode { get { return Target.CurrencyThreeLetterCode; } }

        [Invisible]
        public decimal CurrencyConvRate { get { return Target.CurrencyConvRate; } }

        public string SupplierName { get { return Target.SupplierName; } }

        public string SupplierCode { get { return Target.SupplierCode; } }

        public string SupplierPhone { get { return Target.SupplierPhone; } }

        public string SupplierFAO { get { return Target.SupplierFAO; } }

        public string ChargeTo { get { return Target.ChargeTo; } }

        public string DepartmentName { get { return Target.DepartmentName; } }

        public string CompanyCode { get { return Target.CompanyCode; } }

        [Invisible]
        public int CompanyId { get { return Target.CompanyId; } }

        public string TermName { get { return Target.TermName; } }

        public string DeliveryName { get { return Target.DeliveryName; } }

        public string DeliveryAddress { get { return Target.DeliveryAddress; } }

        public string DeliveryPhone { get { return Target.DeliveryPhone; } }

        public string DeliveryPaidBy { get { return Target.DeliveryPaidBy; } }

        [Invisible]
        public DateTime DeliveryDate { get { return Target.DeliveryDate; } }

        [Invisible]
        public DateTime DateRequested { get { return Target.DateRequested; } }

        public string RequestedBy { get { return Target.RequestedBy; } }

        [Invisible]
        public DateTime? DateAuthorized { get { return Target.DateAuthorized; } }

        public string AuthorizedBy { get { return Target.AuthorizedBy; } }

        [Invisible]
        public DateTime? DateRejected { get { return Target.DateRejected; } }

        public string RejectedBy { get { return Target.RejectedBy; } }

        [Invisible]
        public DateTime? DateCancelled { get { return Target.DateCancelled; } }

        public string CancelledBy { get { return Target.CancelledBy; } }

        public string ForwardTo { get { return Target.ForwardTo; } }

        public string Notes { get { return Target.Notes; } }

        public string SupplierNotes { get { return Target.SupplierNotes; } }

        [Invisible]
        public int ItemPosition { get { return Target.ItemPosition; } }

        public string ItemDescription { get { return Target.ItemDescription; } }

        public string ItemCode { get { return Target.ItemCode; } }

        [Invisible]
        public decimal ItemPrice { get { return Target.ItemPrice; } }

        [Invisible]
        public decimal ItemDiscount { get { return Target.ItemDiscount; } }

        [Invisible]
        public decimal ItemQuantityOrdered { get { return Target.ItemQuantityOrdered; } }

        [Invisible]
        public decimal ItemQuantityReceived { get { return Target.ItemQuantityReceived; } }

        public string ItemUnitOfMeasure { get { return Target.ItemUnitOfMeasure; } }

        [Invisible]
        public decimal ItemTotal { get { return Target.ItemTotal; } }

        [Invisible]
        public decimal TotalAccrued { get { return Target.TotalAccrued; } }

        /// <summary>
        /// The stored value is cast straight to the SlSupplier enum. A C# enum cast does no range
        /// check, so a number with no matching member passes through as that bare number.
        /// </summary>
        [Invisible]
        public Objects.SlSupplier.FederalSunshineClasification FederalSunshineClasification
        {
            get
            {
                return (Objects.SlSupplier.FederalSunshineClasification)Target.FederalSunshineClasification;
            }
        }

        [Invisible]
        public string Attn { get { return Target.Attn; } }

        #endregion

        #region ToString ()

        /// <summary>
        /// Formats the stored DeliveryDate directly with CsvTableDateFormat and applies no time
        /// zone conversion, unlike the approval dates below.
        /// </summary>
        public string DeliveryDateToString
        {
            get
            {
                return Target.DeliveryDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Formatted as stored, with no time zone conversion, the same way as DeliveryDateToString.
        /// </summary>
        public string DateRequestedToString
        {
            get
            {
                return Target.DateRequested.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        public string DateAuthorizedToString
        {
            get
            {
                // A null date gives an empty string. Otherwise the value is treated as UTC, moved
                // into PcStaticProxy.DefaultTimeZone, and then formatted.
                // TimeZoneInfo.ConvertTimeFromUtc throws ArgumentException when the DateTime's
                // Kind is Local.
                return Target.DateAuthorized != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateAuthorized.Value, PcStaticProxy.DefaultTimeZone)
                            .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
            }
        }

        public string DateRejectedToString
        {
            get
            {
                // Follows the same shape as DateAuthorizedToString: null yields string.Empty, and
                // a value is converted from UTC to the default time zone before formatting.
                return Target.DateRejected != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateRejected.Value, PcStaticProxy.DefaultTimeZone)
                      .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
            }
        }

        public string DateCancelledToString
        {
            get
            {
                // Follows the same null-to-empty and UTC conversion rule as the other nullable
                // approval dates.
                return Target.DateCancelled != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateCancelled.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
            }
        }

        public string PurchaseRequestOrderIdToString
        {
            // Uses int.ToString() with the current culture rather than the view-page number
            // formatting used for the decimals.
            get { return Target.PurchaseRequestOrderId.ToString(); }
        }

        public string TotalToString
        {
            // Calls the formatter with no argument, as every decimal companion does except
            // ItemPriceToString.
            get { return Target.Total.ConvertToFormatedNumberAtViewPage(); }
        }

        public string CurrencyConvRateToString
        {
            get { return Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage(); }
        }

        /// <summary>
        /// Evaluated once per instance at construction, before either constructor body runs.
        /// UnitPriceDecimalFormat is used when it is non-empty; a null or empty value falls back to
        /// DecimalFormat. Configuration changes made after construction are not seen by that
        /// instance.
        /// </summary>
        private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat)
                ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        public string ItemPriceToString
        {
            // This is the only getter that passes decimalFormat. Unit prices therefore follow
            // UnitPriceDecimalFormat, while the other decimals use the formatter's default
            // overload.
            get { return Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat); }
        }

        public string ItemDiscountToString
        {
            get { return Target.ItemDiscount.ConvertToFormatedNumberAtViewPage(); }
        }

        public string ItemQuantityOrderedToString
        {
            get { return Target.ItemQuantityOrdered.ConvertToFormatedNumberAtViewPage(); }
        }

        public string ItemQuantityReceivedToString
        {
            get { return Target.ItemQuantityReceived.ConvertToFormatedNumberAtViewPage(); }
        }

        public string ItemTotalToString
        {
            get { return Target.ItemTotal.ConvertToFormatedNumberAtViewPage(); }
        }

        public string TotalAccruedToString
        {
            get { return Target.TotalAccrued.ConvertToFormatedNumberAtViewPage(); }
        }

        public string FederalSunshineClasificationToString
        {
            // Localizes the raw Target value, not the enum cast exposed by the
            // FederalSunshineClasification property.
            get { return Target.FederalSunshineClasification.ToLocalizedString(); }
        }

        public string CompanyStartsOfFinancialYearToString
        {
            get
            {
                // The value is not nullable, so there is no empty-string branch. It is always
                // converted from UTC to the default time zone before formatting, and it has no raw
                // counterpart property on this wrapper.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Adds nothing beyond the base parameterless constructor.
        /// </summary>
        public SlQvPurchaseRequestRequsitionWithItems()
        {

        }

        /// <summary>
        /// Hands the query view row to the base, which supplies the Target every getter reads.
        /// </summary>
        public SlQvPurchaseRequestRequsitionWithItems(QvPurchaseRequestRequsitionWithItems qvPurchaseRequestRequsitionWithItems)
            : base(qvPurchaseRequestRequsitionWithItems)
        {

        }

        #endregion

        #region Cast Operators

        /// <summary>
        ///     Cast SlQvPurchaseRequestRequsitionWithItems object to QvPurchaseRequestRequsitionWithItems
        /// </summary>
        /// <param name="slqvPurchaseRequestRequsitionWithItems">
        ///     The slqvPurchaseRequestRequsitionWithItems.
        /// </param>
        /// <returns>
        ///     The wrapped query view object.
        /// </returns>
        public static implicit operator QvPurchaseRequestRequsitionWithItems(SlQvPurchaseRequestRequsitionWithItems slqvPurchaseRequestRequsitionWithItems)
        {
            // A null wrapper converts to null through the null-conditional access instead of
            // throwing.
            return slqvPurchaseRequestRequsitionWithItems?.Target;
        }

        public static implicit operator SlQvPurchaseRequestRequsitionWithItems(QvPurchaseRequestRequsitionWithItems qvPurchaseRequestRequsitionWithItems)
        {
            // The explicit cast on null gives the conditional expression a type. Each non-null
            // conversion allocates a new wrapper, so converting the same row twice yields two
            // distinct instances.
            return qvPurchaseRequestRequsitionWithItems == null
                ? (SlQvPurchaseRequestRequsitionWithItems)null
                : new SlQvPurchaseRequestRequsitionWithItems(qvPurchaseRequestRequsitionWithItems);
        }

        #endregion

    }
}
