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
    /// Service layer QvGoodsInwards
    /// </summary>
    [EntityRelatedTo(ReportEntityType.GoodsInwards)]
    public class SlQvGoodsInwards : SlObject<CoreEntities.QvGoodsInwards>
    {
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
        /// Company starts of financial year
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
        /// Requested First and Last name
        /// </summary>
        public string RequestedBy
        {
            get
            {
                // Reads the target's member RequestedBY, with a capital Y, and exposes it under
                // the name RequestedBy.
                return Target.RequestedBY;
            }
        }

        /// <summary>
        /// Delivery name
        /// </summary>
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
        /// Delivery date
        /// </summary>
        [Metadata.Invisible]
        public System.DateTime DeliveryDate
        {
            get
            {
                // Hidden raw value that must be in UTC. DeliveryDateToString and DaysOverdue are
                // derived from it.
                return Target.DeliveryDate;
            }
        }

        /// <summary>
        /// Confirmed delivery date date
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
        /// Line item quantity.
        /// </summary>
        [Metadata.Invisible]
        public decimal ItemQuantity
        {
            get
            {
                // The raw decimal is marked Invisible; ItemQuantityToString is the visible form.
                return Target.ItemQuantity;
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
        /// Comments
        /// </summary>
        public string Comments
        {
            get
            {
                return Target.Comments;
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
        /// Authorized by
        /// </summary>
        [Metadata.Invisible]
        public string AuthorizedBy
        {
            get
            {
                return Target.AuthorizedBy;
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
        /// Charge description
        /// </summary>
        [Metadata.Invisible]
        public string ChargeDescription
        {
            get
            {
                return Target.ChargeDescription;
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
                return Target.BudgetMonth;
            }
        }

        /// <summary>
        /// Convert status to localized string
        /// </summary>
        public string StatusToString
        {
            get
            {
                // Localized text for the hidden Status enum.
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
                // ConvertTimeFromUtc treats an Unspecified Kind as UTC and throws
                // ArgumentException for a Local Kind. Output uses CsvTableDateFormat.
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
                // Converted into PcStaticProxy.DefaultTimeZone for display. DaysOverdue works on
                // the unconverted UTC value.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.DeliveryDate, PcStaticProxy.DefaultTimeZone)
                    .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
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
                // Must come before .Value, which throws InvalidOperationException on null. A
                // missing confirmed date shows as an empty string.
                if (!ConfirmedDeliveryDate.HasValue)
                    return string.Empty;

                // Same conversion and date format as DeliveryDateToString.
                return TimeZoneInfo.ConvertTimeFromUtc(Target.ConfirmedDeliveryDate.Value, PcStaticProxy.DefaultTimeZone)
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
                // This view has no item price, so unlike SlQvGoodsInwardsWithItems it reads no
                // decimal format from configuration. Quantities use the extension's default
                // format.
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
                // Formatted the same way as ItemQuantityToString.
                return Target.ItemQuantityReceived.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// Calcuales DaysAgo from Delivery Date property
        /// </summary>
        public string DaysOverdue
        {
            get
            {
                // Elapsed time from a UTC DeliveryDate to now, clamped at 0 for future dates. The
                // cast drops the fraction: 5.9 days gives "5", and a delivery due tomorrow gives
                // "0".
                int daysAgo = (int)(System.DateTime.UtcNow.Subtract(DeliveryDate).TotalDays > 0 ?
                        System.DateTime.UtcNow.Subtract(DeliveryDate).TotalDays : 0);

                return daysAgo.ToString();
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
                // The only setter in this view; the link is stored on the target.
                Target.ViewLink = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SlQvGoodsInwards()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvGoodsInwards(CoreEntities.QvGoodsInwards qvGoodsInwards) :
                base(qvGoodsInwards)
        { }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvGoodsInwards(SlQvGoodsInwards slqvGoodsInwards)
        {
            // Null maps to null. Otherwise the wrapped target is returned, so a ViewLink set here
            // is visible on the business-layer object.
            return slqvGoodsInwards == null ? null : slqvGoodsInwards.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvGoodsInwards(CoreEntities.QvGoodsInwards qvGoodsInwards)
        {
            // A null source yields null. Otherwise a new wrapper is built on each call.
            return qvGoodsInwards == null ? null : new SlQvGoodsInwards(qvGoodsInwards);
        }
    }
}
