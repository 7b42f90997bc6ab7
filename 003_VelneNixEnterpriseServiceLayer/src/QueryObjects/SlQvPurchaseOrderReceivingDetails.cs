/*
 * Wraps one QvPurchaseOrderReceivingDetails query row for the service layer and exposes its fields
 * as read-only properties. Every property reads from Target, the row handed to the SlObject base,
 * so nothing is cached or computed ahead of time. Typed values such as dates, decimals and enums
 * are mostly marked [Invisible] and paired with a string property that formats them: dates are
 * converted from UTC to PcStaticProxy.DefaultTimeZone, numbers go through
 * ConvertToFormatedNumberAtViewPage, and enums go through ToLocalizedString. DaysOverdue is the
 * only value derived from the data instead of formatted. Two implicit operators convert between
 * wrapper and row in both directions and pass null through unchanged.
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
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.ServiceLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Links this wrapper to the PurchaseOrderReceiving report entity type; the requisition wrapper
    /// uses the same attribute with PurchaseRequisition.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.PurchaseOrderReceiving)]
    public class SlQvPurchaseOrderReceivingDetails : SlObject<QvPurchaseOrderReceivingDetails>
    {
        /// <summary>
        /// Instance field initializer, so the configuration is read once as each wrapper is built.
        /// It takes UnitPriceDecimalFormat unless that is null or empty, and otherwise falls back
        /// to DecimalFormat. For example, an empty UnitPriceDecimalFormat means prices use the
        /// general decimal format. Only ItemPriceToString uses this field.
        /// </summary>
        private string decimalFormat =
            string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting
                .UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat :
                ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        #region Properties

        [Invisible]
        public DateTime ActionDate
        {
            get { return Target.ActionDate; }
        }
        public string ActionDateToString
        {
            get
            {
                return Target.ActionDateToString;
            }
        }
        public string ReceivingNumber
        {
            get { return Target.ReceivingNumber; }
        }

        public string ReturnNumber
        {
            get { return Target.ReturnNumber; }
        }

        [Invisible]
        public SlPurchaseOrderReceiving.ActionTypeEnum ActionType
        {
            // Casts the row's action type to SlPurchaseOrderReceiving.ActionTypeEnum, so the two
            // enums must keep matching underlying values.
            get { return (SlPurchaseOrderReceiving.ActionTypeEnum)Target.ActionType; }
        }
        public string ActionTypeToString
        {
            get
            {
                // Localizes the row's own ActionType value, not the cast result exposed by
                // ActionType.
                return Target.ActionType.ToLocalizedString();
            }
        }
        public string Comment
        {
            get { return Target.Comment; }
        }

        public string CreatedByName
        {
            get { return Target.CreatedByName; }
        }

        [Invisible]
        public decimal ReceivedQty
        {
            get { return Target.ReceivedQty; }
        }
        public string ReceivedQtyToString
        {
            get
            {
                // Uses the default number format, unlike item prices, which use decimalFormat.
                return Target.ReceivedQty.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string UOM
        {
            get { return Target.UOM; }
        }

        [Invisible]
        public int PurchaseRequestOrderId
        {
            get { return Target.PurchaseRequestOrderId; }
        }
        public string OrderNumber
        {
            get { return Target.OrderNumber; }
        }
        public string RequisitionNumber
        {
            get { return Target.RequisitionNumber; }
        }
        [Invisible]
        public SlPurchaseRequestOrder.PurchaseOrderStatus Status
        {
            // Casts to the service-layer status enum, which relies on both enums sharing
            // underlying values; StatusToString localizes the uncast row value.
            get { return (SlPurchaseRequestOrder.PurchaseOrderStatus)Target.Status; }
        }
        public string CurrencySymbol
        {
            get { return Target.CurrencySymbol; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return Target.CurrencyThreeLetterCode; }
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
        public string SupplierContactName
        {
            get { return Target.SupplierContactName; }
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

        [Invisible]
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

        public string ChargeTo
        {
            get { return Target.ChargeTo; }
        }

        public string RequestedBy
        {
            get { return Target.RequestedBy; }
        }

        [Invisible]
        public DateTime DeliveryDate
        {
            get { return Target.DeliveryDate; }
        }

        [Invisible]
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
        public string ItemDescription
        {
            get { return Target.ItemDescription; }
        }
        public string ItemCode
        {
            get { return Target.ItemCode; }
        }
        [Invisible]
        public decimal ItemQuantity
        {
            get { return Target.ItemQuantity; }
        }
        [Invisible]
        public decimal ItemPrice
        {
            get { return Target.ItemPrice; }
        }
        [Invisible]
        public decimal ItemQuantityReceived
        {
            get { return Target.ItemQuantityReceived; }
        }

        public string Recipient
        {
            get { return Target.Recipient; }
        }

        public string ItemUnitOfMeasure
        {
            get { return Target.ItemUnitOfMeasure; }
        }
        public string DeliveryLocation
        {
            get { return Target.DeliveryLocation; }
        }

        [Invisible]
        public string ChargeName
        {
            get { return Target.ChargeName; }
        }

        /// <summary>
        /// Visibility depends on a condition named by a plain string, so the compiler does not
        /// check that name.
        /// </summary>
        [Common.Infrastructure.InvisibleIf("IsAdvancedBudgetingEnabled")]
        public string BudgetMonth
        {
            get { return Target.BudgetMonth; }
        }
        public string ChargeDescription
        {
            get { return Target.ChargeDescription; }
        }

        public string DaysOverdue
        {
            // Subtracts DeliveryDate from the current UTC time, so DeliveryDate is treated as UTC,
            // as DeliveryDateToString also does. Negative spans, meaning a delivery date still in
            // the future, are clamped to 0. The int cast then drops the fraction, so a delivery
            // date 2.7 days past gives "2" and one tomorrow gives "0".
            get { return ((int)((DateTime.UtcNow.Subtract(DeliveryDate).TotalDays > 0) ? DateTime.UtcNow.Subtract(DeliveryDate).TotalDays : 0)).ToString(); }
        }
        public string StatusToString
        {
            get
            {
                return Target.Status.ToLocalizedString();
            }
        }

        [Invisible]
        public string CompanyStartsOfFinancialYearToString
        {
            get
            {
                // Shifts the stored UTC value into the default time zone before formatting with
                // the CSV table date pattern, so the displayed date can differ from the raw
                // CompanyStartsOfFinancialYear.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public string DeliveryDateToString
        {
            get
            {
                // Same UTC-to-default-zone conversion and CSV date pattern as the financial-year
                // string above.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.DeliveryDate, PcStaticProxy.DefaultTimeZone)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public string ItemQuantityToString
        {
            get
            {
                return Target.ItemQuantity.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string ItemQuantityReceivedToString
        {
            get
            {
                return Target.ItemQuantityReceived.ConvertToFormatedNumberAtViewPage();
            }
        }
        public string ItemPriceToString
        {
            get
            {
                // The only formatter given an explicit pattern; it uses the unit-price format
                // chosen when the wrapper was built, while the quantity strings use the default.
                return Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
            }
        }

        [Invisible]
        public string AuthorizedByFirstName
        {
            get { return Target.AuthorizedByFirstName; }
        }

        [Invisible]
        public string AuthorizedByLastName
        {
            get { return Target.AuthorizedByLastName; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Sets no row itself. Every property reads Target, so reading a property is only
        /// meaningful once a row has been supplied.
        /// </summary>
        public SlQvPurchaseOrderReceivingDetails()
        {

        }

        /// <summary>
        /// Hands the row to the base, which exposes it as Target.
        /// </summary>
        public SlQvPurchaseOrderReceivingDetails(QvPurchaseOrderReceivingDetails qvPurchaseOrderReceivingDetails)
            : base(qvPurchaseOrderReceivingDetails)
        {
        }

        #endregion

        #region Operators
        public static implicit operator QvPurchaseOrderReceivingDetails(SlQvPurchaseOrderReceivingDetails slQvPurchaseOrderReceivingDetails)
        {
            // Unwraps to the underlying row; a null wrapper becomes a null row instead of
            // throwing.
            return slQvPurchaseOrderReceivingDetails == null
                ? null
                : slQvPurchaseOrderReceivingDetails.Target;
        }

        public static implicit operator SlQvPurchaseOrderReceivingDetails(QvPurchaseOrderReceivingDetails qvPurchaseOrderReceivingDetails)
        {
            // A null row becomes a null wrapper. Otherwise each conversion builds a new wrapper,
            // so converting the same row twice gives two different wrapper objects.
            return qvPurchaseOrderReceivingDetails == null
                ? null
                : new SlQvPurchaseOrderReceivingDetails(qvPurchaseOrderReceivingDetails);
        }

        #endregion
    }
}
