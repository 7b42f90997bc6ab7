/*
 * Presents one purchase order receiving or return action as a report row for advanced reporting,
 * combining the action with its order, supplier, company, delivery, item and charge details read
 * from Target. Raw values such as dates, quantities, the price and the enum fields are marked
 * [Invisible] and paired with string properties that format them. Numbers go through
 * ConvertToFormatedNumberAtViewPage, dates are converted from UTC to the default time zone and
 * written in the CSV table date format, and enums go through ToLocalizedString. The unit price
 * alone uses a price-specific decimal format chosen when the row is created, and DaysOverdue is
 * computed from the current UTC time on each read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    [EntityRelatedTo(ReportEntityType.PurchaseOrderReceivingDetailsAdvancedReporting)]
    public class SlQvPurchaseOrderReceivingDetailsAdvancedReporting : SlObject<QvPurchaseOrderReceivingDetailsAdvancedReporting>
    {
        /// <summary>
        /// Read from configuration once per instance, when the field initializer runs before the
        /// constructor body. It takes UnitPriceDecimalFormat if that is set and non-empty,
        /// otherwise the general DecimalFormat. Only ItemPriceToString uses it, so later
        /// configuration changes do not affect rows already built.
        /// </summary>
        private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        #region Public Members
        [Invisible]
        public DateTime ActionDate
        {
            get
            {
                return Target.ActionDate;
            }
        }

        /// <summary>
        /// Unlike the delivery and financial-year dates, this text comes already formatted from
        /// Target, and no time zone conversion is applied here.
        /// </summary>
        public string ActionDateToString
        {
            get
            {
                return Target.ActionDateToString;
            }
        }

        public string ReceivingNumber
        {
            get
            {
                return Target.ReceivingNumber;
            }
        }

        public string ReturnNumber
        {
            get
            {
                return Target.ReturnNumber;
            }
        }

        /// <summary>
        /// The business value is cast to the service-layer enum by number, so both enums must keep
        /// matching values. ActionTypeToString localizes the raw business value, not this cast.
        /// </summary>
        [Invisible]
        public SlPurchaseOrderReceiving.ActionTypeEnum ActionType
        {
            get
            {
                return (SlPurchaseOrderReceiving.ActionTypeEnum)Target.ActionType;
            }
        }

        public string ActionTypeToString
        {
            get
            {
                return Target.ActionType.ToLocalizedString();
            }
        }

        public string Comment
        {
            get
            {
                return Target.Comment;
            }
        }

        public string CreatedByName
        {
            get
            {
                return Target.CreatedByName;
            }
        }

        /// <summary>
        /// ReceivedQty is read separately from ItemQuantityReceived below, and nothing here relates
        /// the two values.
        /// </summary>
        [Invisible]
        public decimal ReceivedQty
        {
            get
            {
                return Target.ReceivedQty;
            }
        }

        /// <summary>
        /// Quantities use the formatter's default format; only the item price passes decimalFormat.
        /// </summary>
        public string ReceivedQtyToString
        {
            get
            {
                return Target.ReceivedQty.ConvertToFormatedNumberAtViewPage();
            }
        }

        public string UOM
        {
            get
            {
                return Target.UOM;
            }
        }
        [Invisible]
        public int PurchaseRequestOrderId
        {
            get
            {
                return Target.PurchaseRequestOrderId;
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

        /// <summary>
        /// Cast by numeric value like ActionType, so PurchaseOrderStatus must mirror the business
        /// status values. StatusToString localizes the uncast value.
        /// </summary>
        [Invisible]
        public SlPurchaseRequestOrder.PurchaseOrderStatus Status
        {
            get
            {
                return (SlPurchaseRequestOrder.PurchaseOrderStatus)Target.Status;
            }
        }

        public string CurrencySymbol
        {
            get
            {
                return Target.CurrencySymbol;
            }
        }

        public string CurrencyThreeLetterCode
        {
            get
            {
                return Target.CurrencyThreeLetterCode;
            }
        }

        public string CurrencyName
        {
            get
            {
                return Target.CurrencyName;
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

        public string SupplierPhone
        {
            get
            {
                return Target.SupplierPhone;
            }
        }

        public string SupplierAddress
        {
            get
            {
                return Target.SupplierAddress;
            }
        }

        public string SupplierEmail
        {
            get
            {
                return Target.SupplierEmail;
            }
        }

        public string SupplierContactName
        {
            get
            {
                return Target.SupplierContactName;
            }
        }

        public string SupplierContactEmail
        {
            get
            {
                return Target.SupplierContactEmail;
            }
        }

        public string SupplierContactPhone
        {
            get
            {
                return Target.SupplierContactPhone;
            }
        }

        public string SupplierComment
        {
            get
            {
                return Target.SupplierComment;
            }
        }

        [Invisible]
        public string SupplierFAO
        {
            get
            {
                return Target.SupplierFAO;
            }
        }

        public string DepartmentName
        {
            get
            {
                return Target.DepartmentName;
            }
        }

        public string DepartmentLocation
        {
            get
            {
                return Target.DepartmentLocation;
            }
        }

        public string DepartmentCode
        {
            get
            {
                return Target.DepartmentCode;
            }
        }

        public string CompanyCode
        {
            get
            {
                return Target.CompanyCode;
            }
        }

        public string CompanyName
        {
            get
            {
                return Target.CompanyName;
            }
        }

        public string CompanyAddress
        {
            get
            {
                return Target.CompanyAddress;
            }
        }

        public string CompanyPhone
        {
            get
            {
                return Target.CompanyPhone;
            }
        }

        public string CompanyEmail
        {
            get
            {
                return Target.CompanyEmail;
            }
        }

        /// <summary>
        /// Raw financial-year start, paired with CompanyStartsOfFinancialYearToString below, which
        /// is also [Invisible].
        /// </summary>
        [Invisible]
        public DateTime CompanyStartsOfFinancialYear
        {
            get
            {
                return Target.CompanyStartsOfFinancialYear;
            }
        }

        public string ChargeTo
        {
            get
            {
                return Target.ChargeTo;
            }
        }

        public string RequestedBy
        {
            get
            {
                return Target.RequestedBy;
            }
        }

        /// <summary>
        /// DaysOverdue and DeliveryDateToString both read this value as UTC.
        /// </summary>
        [Invisible]
        public DateTime DeliveryDate
        {
            get
            {
                return Target.DeliveryDate;
            }
        }

        [Invisible]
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

        public string ItemDescription
        {
            get
            {
                return Target.ItemDescription;
            }
        }

        public string ItemCode
        {
            get
            {
                return Target.ItemCode;
            }
        }

        [Invisible]
        public decimal ItemQuantity
        {
            get
            {
                return Target.ItemQuantity;
            }
        }
        [Invisible]
        public decimal ItemPrice
        {
            get
            {
                return Target.ItemPrice;
            }
        }

        [Invisible]
        public decimal ItemQuantityReceived
        {
            get
            {
                return Target.ItemQuantityReceived;
            }
        }

        public string Recipient
        {
            get
            {
                return Target.Recipient;
            }
        }

        public string ItemUnitOfMeasure
        {
            get
            {
                return Target.ItemUnitOfMeasure;
            }
        }

        public string DeliveryLocation
        {
            get
            {
                return Target.DeliveryLocation;
            }
        }
        [Invisible]
        public string ChargeName
        {
            get
            {
                return Target.ChargeName;
            }
        }

        /// <summary>
        /// Unlike the [Invisible] members, this one is hidden by a condition named only by the
        /// string IsAdvancedBudgetingEnabled, which the compiler does not check.
        /// </summary>
        [InvisibleIf("IsAdvancedBudgetingEnabled")]
        public string BudgetMonth
        {
            get
            {
                return Target.BudgetMonth;
            }
        }

        public string ChargeDescription
        {
            get
            {
                return Target.ChargeDescription;
            }
        }

        /// <summary>
        /// Counts whole days since DeliveryDate against DateTime.UtcNow, so DeliveryDate is treated
        /// as UTC. A delivery date in the future gives 0, and the int cast truncates, so 2.9 days
        /// late gives "2". The difference is computed twice: once for the test and once for the
        /// value.
        /// </summary>
        public string DaysOverdue
        {
            get
            {
                return ((int)(DateTime.UtcNow.Subtract(this.DeliveryDate).TotalDays > 0 ? DateTime.UtcNow.Subtract(this.DeliveryDate).TotalDays : 0)).ToString();
            }
        }

        public string StatusToString
        {
            get
            {
                return Target.Status.ToLocalizedString();
            }
        }

        /// <summary>
        /// TimeZoneInfo.ConvertTimeFromUtc throws if the stored DateTime has Kind Local, so the
        /// value must be UTC or unspecified. It is then shifted to PcStaticProxy.DefaultTimeZone
        /// and written with the CSV table date format, not the view-page format.
        /// </summary>
        [Invisible]
        public string CompanyStartsOfFinancialYearToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Same conversion and format as the financial-year text. For example, a UTC time of 23:30
        /// in a zone one hour ahead becomes 00:30 on the next calendar day.
        /// </summary>
        public string DeliveryDateToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(Target.DeliveryDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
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

        /// <summary>
        /// This is the only value formatted with decimalFormat, so a unit price can show more
        /// decimal places than the quantities when UnitPriceDecimalFormat is configured that way.
        /// </summary>
        public string ItemPriceToString
        {
            get
            {
                return Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves Target to the base class's parameterless construction; decimalFormat is still set
        /// by its initializer.
        /// </summary>
        public SlQvPurchaseOrderReceivingDetailsAdvancedReporting()
        {

        }

        /// <summary>
        /// Wraps an existing report row; the implicit operator below takes this path.
        /// </summary>
        public SlQvPurchaseOrderReceivingDetailsAdvancedReporting(QvPurchaseOrderReceivingDetailsAdvancedReporting qvPurchaseOrderReceivingDetails)
            : base(qvPurchaseOrderReceivingDetails)
        {
        }
        #endregion

        #region Operators
        /// <summary>
        /// A null wrapper converts to null instead of reaching Target.
        /// </summary>
        public static implicit operator QvPurchaseOrderReceivingDetailsAdvancedReporting(SlQvPurchaseOrderReceivingDetailsAdvancedReporting slQvPurchaseOrderReceivingDetails)
        {
            return slQvPurchaseOrderReceivingDetails == null ? null : slQvPurchaseOrderReceivingDetails.Target;
        }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is created, and it reads decimalFormat from
        /// configuration again.
        /// </summary>
        public static implicit operator SlQvPurchaseOrderReceivingDetailsAdvancedReporting(QvPurchaseOrderReceivingDetailsAdvancedReporting qvPurchaseOrderReceivingDetails)
        {
            return qvPurchaseOrderReceivingDetails == null ? null : new SlQvPurchaseOrderReceivingDetailsAdvancedReporting(qvPurchaseOrderReceivingDetails);
        }
        #endregion

        /// <summary>
        /// The authorizer's first and last names are exposed separately and both are marked
        /// [Invisible]; there is no combined name property here.
        /// </summary>
        [Invisible]
        public string AuthorizedByFirstName
        {
            get
            {
                return Target.AuthorizedByFirstName;
            }
        }

        [Invisible]
        public string AuthorizedByLastName
        {
            get
            {
                return Target.AuthorizedByLastName;
            }
        }

    }
}
