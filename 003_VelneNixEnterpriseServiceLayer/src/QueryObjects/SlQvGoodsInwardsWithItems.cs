using CoreEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using SlObjects = VelneNix.Enterprise.ServiceLayer.Objects;

using System;
using VelneNix.Shared.ServiceLayer.Base;
using Metadata = VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Service layer QvGoodsInwardsWithItems
    /// </summary>
    [EntityRelatedTo(ReportEntityType.GoodsInwardsWithItems)]
    public class SlQvGoodsInwardsWithItems : SlObject<CoreEntities.QvGoodsInwardsWithItems>
    {
        /// <summary>
        /// Evaluated once per instance, at construction. The unit price format is used when it is
        /// set; a null or empty value falls back to the general DecimalFormat. Configuration
        /// changes made later do not reach an existing instance. Only ItemPriceToString uses this
        /// field; quantities keep the extension's default format.
        /// </summary>
        private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ?
            ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        /// <summary>
        /// Purchase request identifier
        /// </summary>
        [Metadata.Invisible]
        public int PurchaseRequestOrderId
        {
            get
            {
                return Target.PurchaseRequestOrderId;
            }
        }

        /// <summary>
        /// Order number
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return Target.OrderNumber;
            }
        }

        /// <summary>
        /// Requisition number
        /// </summary>
        public string RequisitionNumber
        {
            get
            {
                return Target.RequisitionNumber;
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        [Metadata.Invisible]
        public SlObjects.SlPurchaseRequestOrder.PurchaseOrderStatus Status
        {
            get
            {
                return (SlObjects.SlPurchaseRequestOrder.PurchaseOrderStatus)Target.Status;
            }
        }

        /// <summary>
        /// Currency symbol
        /// </summary>
        public string CurrencySymbol
        {
            get
            {
                return Target.CurrencySymbol;
            }
        }

        /// <summary>
        /// Currency three letter code
        /// </summary>
        public string CurrencyThreeLetterCode
        {
            get
            {
                return Target.CurrencyThreeLetterCode;
            }
        }

        /// <summary>
        /// Currency name
        /// </summary>
        public string CurrencyName
        {
            get
            {
                return Target.CurrencyName;
            }
        }

        /// <summary>
        /// Supplier name
        /// </summary>
        public string SupplierName
        {
            get
            {
                return Target.SupplierName;
            }
        }

        /// <summary>
        /// Supplier code
        /// </summary>
        public string SupplierCode
        {
            get
            {
                return Target.SupplierCode;
            }
        }

        /// <summary>
        /// Supplier phone
        /// </summary>
        public string SupplierPhone
        {
            get
            {
                return Target.SupplierPhone;
            }
        }

        /// <summary>
        /// Supplier address.
        /// </summary>
        public string SupplierAddress
        {
            get
            {
                return Target.SupplierAddress;
            }
        }

        /// <summary>
        /// Supplier email.
        /// </summary>
        public string SupplierEmail
        {
            get
            {
                return Target.SupplierEmail;
            }
        }

        /// <summary>
        /// Supplier contact name
        /// </summary>
        public string SupplierContactName
        {
            get
            {
                return Target.SupplierContactName;
            }
        }

        /// <summary>
        /// Supplier contact email
        /// </summary>
        public string SupplierContactEmail
        {
            get
            {
                return Target.SupplierContactEmail;
            }
        }

        /// <summary>
        /// Supplier contact phone
        /// </summary>
        public string SupplierContactPhone
        {
            get
            {
                return Target.SupplierContactPhone;
            }
        }

        /// <summary>
        /// Supplier comment
        /// </summary>
        public string SupplierComment
        {
            get
            {
                return Target.SupplierComment;
            }
        }

        /// <summary>
        /// Supplier FAO
        /// </summary>
        [Metadata.Invisible]
        public string SupplierFAO
        {
            get
            {
                return Target.SupplierFAO;
            }
        }

        /// <summary>
        /// Department name
        /// </summary>
        public string DepartmentName
        {
            get
            {
                return Target.DepartmentName;
            }
        }

        /// <summary>
        /// Department location
        /// </summary>
        public string DepartmentLocation
        {
            get
            {
                return Target.DepartmentLocation;
            }
        }

        /// <summary>
        /// Department code
        /// </summary>
        public string DepartmentCode
        {
            get
            {
                return Target.DepartmentCode;
            }
        }

        /// <summary>
        /// Company code
        /// </summary>
        public string CompanyCode
        {
            get
            {
                return Target.CompanyCode;
            }
        }

        /// <summary>
        /// Company name
        /// </summary>
        public string CompanyName
        {
            get
            {
                return Target.CompanyName;
            }
        }

        /// <summary>
        /// Company address
        /// </summary>
        public string CompanyAddress
        {
            get
            {
                return Target.CompanyAddress;
            }
        }

        /// <summary>
        /// Company phone
        /// </summary>
        public string CompanyPhone
        {
            get
            {
                return Target.CompanyPhone;
            }
        }

        /// <summary>
        /// Company email.
        /// </summary>
        public string CompanyEmail
        {
            get
            {
                return Target.CompanyEmail;
            }
        }

        /// <summary>
        /// Company starst of financial year
        /// </summary>
        [Metadata.Invisible]
        public System.DateTime CompanyStartsOfFinancialYear
        {
            get
            {
                return Target.CompanyStartsOfFinancialYear;
            }
        }

        /// <summary>
        /// Charge to.
        /// </summary>
        public string ChargeTo
        {
            get
            {
                return Target.ChargeTo;
            }
        }

        /// <summary>
        /// Requested by
        /// </summary>
        public string RequestedBy
        {
            get
            {
                return Target.RequestedBy;
            }
        }

        /// <summary>
        /// Delivery date
        /// </summary>
        [Metadata.Invisible]
        public System.DateTime DeliveryDate
        {
            get
            {
                // Hidden raw value that must be in UTC. Both DeliveryDateToString and DaysOverdue
                // derive from it.
                return Target.DeliveryDate;
            }
        }

        /// <summary>
        /// Delivery name
        /// </summary>
        [Metadata.Invisible]
        public string DeliveryName
        {
            get
            {
                return Target.DeliveryName;
            }
        }

        /// <summary>
        /// Delivery address.
        /// </summary>
        public string DeliveryAddress
        {
            get
            {
                return Target.DeliveryAddress;
            }
        }

        /// <summary>
        /// Delivery phone
        /// </summary>
        public string DeliveryPhone
        {
            get
            {
                return Target.DeliveryPhone;
            }
        }

        /// <summary>
        /// Line item description
        /// </summary>
        public string ItemDescription
        {
            get
            {
                return Target.ItemDescription;
            }
        }

        /// <summary>
        /// Line item code.
        /// </summary>
        public string ItemCode
        {
            get
            {
                return Target.ItemCode;
            }
        }

        /// <summary>
        /// Line item quantity.
        /// </summary>
        [Metadata.Invisible]
        public decimal ItemQuantity
        {
            get
            {
                // The raw decimal is marked Invisible; ItemQuantityToString carries the formatted
                // form.
                return Target.ItemQuantity;
            }
        }

        /// <summary>
        /// Line item price.
        /// </summary>
        [Metadata.Invisible]
        public decimal ItemPrice
        {
            get
            {
                // The raw price is hidden; ItemPriceToString formats it with decimalFormat.
                return Target.ItemPrice;
            }
        }

        /// <summary>
        /// Line item quantity received.
        /// </summary>
        [Metadata.Invisible]
        public decimal ItemQuantityReceived
        {
            get
            {
                return Target.ItemQuantityReceived;
            }
        }

        /// <summary>
        /// Recipient
        /// </summary>
        public string Recipient
        {
            get
            {
                return Target.Recipient;
            }
        }

        /// <summary>
        /// Line item unit of measure
        /// </summary>
        public string ItemUnitOfMeasure
        {
            get
            {
                return Target.ItemUnitOfMeasure;
            }
        }

        /// <summary>
        /// Delivery location
        /// </summary>
        public string DeliveryLocation
        {
            get
            {
                return Target.DeliveryLocation;
            }
        }
        
        /// <summary>
        /// Charge name.
        /// </summary>
        [Metadata.Invisible]
        public string ChargeName
        {
            get
            {
                return Target.ChargeName;
            }
        }

        /// <summary>
        /// Budget month
        /// </summary>
        [InvisibleIf("IsAdvancedBudgetingEnabled")]
        public string BudgetMonth
        {
            get
            {
                // Visibility is governed by the InvisibleIf attribute keyed on
                // IsAdvancedBudgetingEnabled. The getter always returns the target's value
                // regardless.
                return Target.BudgetMonth;
            }
        }

        /// <summary>
        /// Charge description
        /// </summary>
        public string ChargeDescription
        {
            get
            {
                return Target.ChargeDescription;
            }
        }

        /// <summary>
        /// Calcuales DaysAgo from Delivery Date property
        /// </summary>
        public string DaysOverdue
        {
            get
            {
                // DeliveryDate is subtracted from UtcNow, so it must hold a UTC value. A future
                // delivery date gives a negative span, which is clamped to 0. The cast truncates
                // toward zero: 3.8 days gives "3" and 0.5 days gives "0".
                int daysAgo =(int)(System.DateTime.UtcNow.Subtract(DeliveryDate).TotalDays > 0 ?
                        System.DateTime.UtcNow.Subtract(DeliveryDate).TotalDays : 0);

                return daysAgo.ToString();
            }
        }

        /// <summary>
        /// Convert status to localized string
        /// </summary>
        public string StatusToString
        {
            get
            {
                // Localized through the ToLocalizedString extension. The raw Status property is
                // marked Invisible, so this string is the visible form.
                return Target.Status.ToLocalizedString();
            }
        }

        /// <summary>
        /// Convert CompanyStartsOfFinancialYear to string in the desired format
        /// </summary>
        [Metadata.Invisible]
        public string CompanyStartsOfFinancialYearToString
        {
            get
            {
                // ConvertTimeFromUtc treats a value of Unspecified Kind as UTC and throws
                // ArgumentException if the Kind is Local. The result is formatted with
                // CsvTableDateFormat from configuration.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Convert DeliveryDate to string in the desired format
        /// </summary>
        public string DeliveryDateToString
        {
            get
            {
                // Shown in PcStaticProxy.DefaultTimeZone. DaysOverdue instead counts whole 24-hour
                // periods from the raw UTC value, not calendar days in this zone.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.DeliveryDate, PcStaticProxy.DefaultTimeZone)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Convert ItemQuantity to string in the desired format
        /// </summary>
        public string ItemQuantityToString
        {
            get
            {
                // Uses the extension's default number format. Only the item price receives the
                // configured decimalFormat.
                return Target.ItemQuantity.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// Convert ItemQuantityReceived to string in the desired format
        /// </summary>
        public string ItemQuantityReceivedToString
        {
            get
            {
                // Same formatting as ItemQuantityToString, so ordered and received quantities
                // appear alike.
                return Target.ItemQuantityReceived.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// Convert ItemPrice to string in the desired format
        /// </summary>
        public string ItemPriceToString
        {
            get
            {
                // Uses the per-instance decimalFormat fixed at construction, not the format in
                // configuration at call time.
                return Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
            }
        }

        /// <summary>
        /// Authorized by first name
        /// </summary>
        [Metadata.Invisible]
        public string AuthorizedByFirstName
        {
            get
            {
                return Target.AuthorizedByFirstName;
            }
        }

        /// <summary>
        /// Authorized by last name
        /// </summary>
        [Metadata.Invisible]
        public string AuthorizedByLastName
        {
            get
            {
                return Target.AuthorizedByLastName;
            }
        }

        /// <summary>
        /// Link to view the order
        /// </summary>
        public string ViewLink
        {
            get
            {
                return Target.ViewLink;
            }
            set
            {
                // ViewLink is the only settable member of this view, and the value is stored on
                // the target.
                Target.ViewLink = value;
            }
        }

        /// <summary>
        /// Confirmed delivery date
        /// </summary>
        [Metadata.Invisible]
        public System.DateTime? ConfirmedDeliveryDate
        {
            get
            {
                return Target.ConfirmedDeliveryDate;
            }
        }

        /// <summary>
        /// Convert ConfirmedDeliveryDate to string in the desired format
        /// </summary>
        [InvisibleIf("SupplierAcceptance")]
        public string ConfirmedDeliveryDateToString
        {
            get
            {
                // Checked before .Value, which would throw InvalidOperationException on a null
                // date. A missing confirmation shows as an empty cell.
                if (!ConfirmedDeliveryDate.HasValue)
                    return string.Empty;

                // Same UTC-to-local conversion and date format as DeliveryDateToString.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.ConfirmedDeliveryDate.Value, PcStaticProxy.DefaultTimeZone)
                .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SlQvGoodsInwardsWithItems()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvGoodsInwardsWithItems(CoreEntities.QvGoodsInwardsWithItems qvGoodsInwardsWithItems) :
                base(qvGoodsInwardsWithItems)
        { }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvGoodsInwardsWithItems(SlQvGoodsInwardsWithItems slqvGoodsInwardsWithItems)
        {
            // Null maps to null. Otherwise the wrapped target is returned, so a ViewLink set on
            // this wrapper is visible on the business-layer object.
            return slqvGoodsInwardsWithItems == null ? null : slqvGoodsInwardsWithItems.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvGoodsInwardsWithItems(CoreEntities.QvGoodsInwardsWithItems qvGoodsInwardsWithItems)
        {
            // A null source yields null. Each new wrapper reads its own decimalFormat from
            // configuration when it is built.
            return qvGoodsInwardsWithItems == null ? null : new SlQvGoodsInwardsWithItems(qvGoodsInwardsWithItems);
        }
    }
}
