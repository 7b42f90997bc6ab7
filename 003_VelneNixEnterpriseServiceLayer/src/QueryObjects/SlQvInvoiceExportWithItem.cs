/*
 * Wraps one invoice-export row (a QvInvoiceExportWithItem, one invoice line with its invoice,
 * supplier, company, order and approval data) as read-only properties. Nothing here writes to the
 * row: every getter reads base.Target when called. Raw values come out as stored, and the ToString
 * variants turn them into display strings. Numbers go through ConvertToFormatedNumberAtViewPage,
 * and dates are converted from UTC into PcStaticProxy.DefaultTimeZone, then formatted with
 * CsvTableDateFormat. Configuration is read again on each call, except the unit-price format,
 * which is fixed per instance. Implicit conversions let callers pass wrapper and row for each
 * other, and two methods supply the exportable attribute lists.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System.Collections.Generic;
using System;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Tagged to the invoice report entity type. Each property dereferences base.Target, so values
    /// only make sense on a wrapper built over a row; the parameterless constructor supplies no row
    /// of its own.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ReportInvoice)]
    public class SlQvInvoiceExportWithItem : SlObject<QvInvoiceExportWithItem>
    {
        /// <summary>
        /// The field initializer runs in both constructors, so the choice is made once per
        /// instance. If UnitPriceDecimalFormat is null or empty, the general DecimalFormat is used.
        /// Otherwise UnitPriceDecimalFormat wins. A configuration change after construction does
        /// not affect an existing wrapper.
        /// </summary>
        private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat)
                                             ? ShConfigurationManager.Instance.Formatting.DecimalFormat
                                             : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        [Invisible]
        public Int32 Id
        {
            get { return base.Target.Id; }
        }
        public String InvoiceNumber
        {
            get { return base.Target.InvoiceNumber; }
        }
        [Invisible]
        public DateTime Date
        {
            get { return base.Target.Date; }
        }
        public String ThreeLetterCode
        {
            get { return base.Target.ThreeLetterCode; }
        }
        public String CurrencyName
        {
            get { return base.Target.CurrencyName; }
        }
        public String CurrencySymbol
        {
            get { return base.Target.CurrencySymbol; }
        }
        public Decimal CurrencyConvRate
        {
            get { return base.Target.CurrencyConvRate; }
        }
        [Invisible]
        public Decimal NettTotal
        {
            get { return base.Target.NettTotal; }
        }
        [Invisible]
        public Decimal Tax
        {
            get { return base.Target.Tax; }
        }
        public String TaxDescription
        {
            get { return base.Target.TaxDescription; }
        }
        /// <summary>
        /// Computed here rather than read from the row: NettTotal 100 and Tax 20 give 120.
        /// TotalToString adds the same two values straight from Target, so both agree.
        /// </summary>
        [Invisible]
        public Decimal Total
        {
            get { return NettTotal + Tax; }
        }
        public String Terms
        {
            get { return base.Target.Terms; }
        }
        public String SupplierName
        {
            get { return base.Target.SupplierName; }
        }
        public String SupplierCode
        {
            get { return base.Target.SupplierCode; }
        }
        public String SupplierPhone
        {
            get { return base.Target.SupplierPhone; }
        }
        public String SupplierAddress
        {
            get { return base.Target.SupplierAddress; }
        }
        public String SupplierEmail
        {
            get { return base.Target.SupplierEmail; }
        }
        public String SupplierContactName
        {
            get { return base.Target.SupplierContactName; }
        }
        public String SupplierContactEmail
        {
            get { return base.Target.SupplierContactEmail; }
        }
        public String SupplierContactPhone
        {
            get { return base.Target.SupplierContactPhone; }
        }
        public String SupplierComment
        {
            get { return base.Target.SupplierComment; }
        }
        public String Department
        {
            get { return base.Target.Department; }
        }
        public String DepartmentCode
        {
            get { return base.Target.DepartmentCode; }
        }
        public String DepartmentLocation
        {
            get { return base.Target.DepartmentLocation; }
        }
        [Invisible]
        public String Company
        {
            get { return base.Target.Company; }
        }
        public String CompanyCode
        {
            get { return base.Target.CompanyCode; }
        }
        public String CompanyName
        {
            get { return base.Target.CompanyName; }
        }
        public String CompanyAddress
        {
            get { return base.Target.CompanyAddress; }
        }
        public String CompanyPhone
        {
            get { return base.Target.CompanyPhone; }
        }
        public String CompanyEmail
        {
            get { return base.Target.CompanyEmail; }
        }
        [Invisible]
        public DateTime CompanyStartsOfFinancialYear
        {
            get { return base.Target.CompanyStartsOfFinancialYear; }
        }
        /// <summary>
        /// Reads ItemChargeToName, the same source as the hidden ItemChargeToName property further
        /// down, so both expose one value.
        /// </summary>
        public String ChargeName
        {
            get { return base.Target.ItemChargeToName; }
        }
        public String ChargeDescription
        {
            get { return base.Target.ChargeDescription; }
        }
        [Invisible]
        public DateTime? ReceiptDate
        {
            get { return base.Target.ReceiptDate; }
        }
        [Invisible]
        public DateTime? DueDate
        {
            get { return base.Target.DueDate; }
        }
        [Invisible]
        public DateTime? PostingDate
        {
            get { return base.Target.PostingDate; }
        }
        public String OrderNumber
        {
            get { return base.Target.OrderNumber; }
        }
        /// <summary>
        /// The explicit cast does no check that the value is a named member, so whatever the row
        /// holds passes through unchanged.
        /// </summary>
        [Invisible]
        public SlInvoice.StatusApproval ApprovalStatus
        {
            get { return (SlInvoice.StatusApproval)base.Target.ApprovalStatus; }
        }
        /// <summary>
        /// Cast the same way as ApprovalStatus, with no check on the value.
        /// </summary>
        [Invisible]
        public SlInvoice.StatusPosted PostingStatus
        {
            get { return (SlInvoice.StatusPosted)base.Target.PostingStatus; }
        }
        public String TaxCode
        {
            get { return base.Target.TaxCode; }
        }
        [Invisible]
        public Decimal TaxRate
        {
            get { return base.Target.TaxRate; }
        }
        public String GeneralLegderCode
        {
            get { return base.Target.GeneralLegderCode; }
        }
        public String GeneralLedgerDescription
        {
            get { return base.Target.GeneralLedgerDescription; }
        }
        public String ItemCode
        {
            get { return base.Target.ItemCode; }
        }
        public String ItemDescription
        {
            get { return base.Target.ItemDescription; }
        }
        [Invisible]
        public Decimal ItemPrice
        {
            get { return base.Target.ItemPrice; }
        }
        [Invisible]
        public Decimal ItemQuantity
        {
            get { return base.Target.ItemQuantity; }
        }
        public String ItemUnitOfMeasure
        {
            get { return base.Target.ItemUnitOfMeasure; }
        }
        [Invisible]
        public Decimal ItemDiscount
        {
            get { return base.Target.ItemDiscount; }
        }
        [Invisible]
        public Decimal ItemTotal
        {
            get { return base.Target.ItemTotal; }
        }
        public String JobCostCode
        {
            get { return base.Target.JobCostCode; }
        }
        public String Notes
        {
            get { return base.Target.Notes; }
        }
        /// <summary>
        /// Same value as ChargeName, which is the visible one of the pair.
        /// </summary>
        [Invisible]
        public String ItemChargeToName
        {
            get { return base.Target.ItemChargeToName; }
        }
        public String DeliveryName
        {
            get { return base.Target.DeliveryName; }
        }
        public String DeliveryAddress
        {
            get { return base.Target.DeliveryAddress; }
        }
        public String DeliveryPhone
        {
            get { return base.Target.DeliveryPhone; }
        }
        [Invisible]
        public DateTime DateAdded
        {
            get { return base.Target.DateAdded; }
        }
        /// <summary>
        /// Unchecked cast to the supplier classification enum, like the status properties.
        /// </summary>
        [Invisible]
        public SlSupplier.FederalSunshineClasification FederalSunshineClasification
        {
            get { return (SlSupplier.FederalSunshineClasification)base.Target.FederalSunshineClasification; }
        }
        /// <summary>
        /// Unlike the other date strings, this formats Date as stored, with no UTC-to-local
        /// conversion.
        /// </summary>
        public String DateToString
        {
            get
            {
                return base.Target.Date.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        /// <summary>
        /// Uses the default overload of the number formatter; only OrderItemPriceToString passes
        /// the per-instance decimalFormat.
        /// </summary>
        public String NettTotalToString
        {
            get
            {
                return base.Target.NettTotal.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Works per line as ItemTotal plus ItemTotal times TaxRate, independent of the
        /// invoice-level Tax. For example, ItemTotal 50 with TaxRate 0.1 gives 55.
        /// </summary>
        public String GrossTotalToString
        {
            get
            {
                return (base.Target.ItemTotal + ( base.Target.ItemTotal * base.Target.TaxRate)).ConvertToFormatedNumberAtViewPage();
            }
        }
        public String TaxToString
        {
            get
            {
                return base.Target.Tax.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Sums Tax and NettTotal from Target directly rather than through Total; the result is the
        /// same.
        /// </summary>
        public String TotalToString
        {
            get
            {
                return (base.Target.Tax + base.Target.NettTotal).ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// TimeZoneInfo.ConvertTimeFromUtc throws ArgumentException if the DateTime's Kind is
        /// Local, so this relies on the row supplying UTC or unspecified values. The same holds for
        /// every conversion below.
        /// </summary>
        [Invisible]
        public String CompanyStartsOfFinancialYearToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(base.Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        /// <summary>
        /// A missing ReceiptDate becomes an empty string rather than a formatted default date.
        /// </summary>
        public String ReceiptDateToString
        {
            get
            {
                return !base.Target.ReceiptDate.HasValue
                                  ? String.Empty
                                  : TimeZoneInfo.ConvertTimeFromUtc(
                                      base.Target.ReceiptDate.Value,
                                      PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        /// <summary>
        /// Empty string when DueDate has no value, else the local-time string.
        /// </summary>
        public String DueDateToString
        {
            get
            {
                if (base.Target.DueDate.HasValue)
                    return TimeZoneInfo.ConvertTimeFromUtc(
                        base.Target.DueDate.Value,
                        PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Reads PostingDate; empty string when it has no value.
        /// </summary>
        public String PostingToString
        {
            get
            {
                if (base.Target.PostingDate.HasValue)
                    return TimeZoneInfo.ConvertTimeFromUtc(
                        base.Target.PostingDate.Value,
                        PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Formats the stored rate as is, with no scaling, so a stored 0.2 is shown in that form
        /// rather than as 20.
        /// </summary>
        public String TaxRateToString
        {
            get
            {
                return base.Target.TaxRate.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Localizes the raw Target value directly, not the cast ApprovalStatus property.
        /// </summary>
        public String ApprovalStatusToString
        {
            get
            {
                return base.Target.ApprovalStatus.ToLocalizedString();
            }
        }
        public String PostingStatusToString
        {
            get
            {
                return base.Target.PostingStatus.ToLocalizedString();
            }
        }
        public String ItemQuantityToString
        {
            get
            {
                return base.Target.ItemQuantity.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String ItemDiscountToString
        {
            get
            {
                return base.Target.ItemDiscount.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String ItemTotalToString
        {
            get
            {
                return base.Target.ItemTotal.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// DateAdded is non-nullable, so it is always converted and formatted.
        /// </summary>
        public String DateAddedToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(
                                      base.Target.DateAdded,
                                      PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public String FederalSunshineClassificationToString
        {
            get
            {
                return base.Target.FederalSunshineClasification.ToLocalizedString();
            }
        }
        public String AuthorizedByFullName
        {
            get { return base.Target.AuthorizedByFullName; }
        }
        public String ForwardedToFullName
        {
            get { return base.Target.ForwardedToFullName; }
        }
        public String RejectedByFullName
        {
            get { return base.Target.RejectedByFullName; }
        }
        public String PostedByFullName
        {
            get { return base.Target.PostedByFullName; }
        }
        public String CreatedByFullName
        {
            get { return base.Target.CreatedByFullName; }
        }
        /// <summary>
        /// CreatedOn has no raw property here; it is exposed only as this converted string.
        /// </summary>
        public String CreatedOnToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(
                                      base.Target.CreatedOn,
                                      PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public String OrderItemCode
        {
            get { return base.Target.OrderItemCode; }
        }
        public String OrderItemDescription
        {
            get { return base.Target.OrderItemDescription; }
        }
        public String OrderItemQtyToString
        {
            get
            {
                return base.Target.OrderItemQty.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String OrderItemQtyReceivedToString
        {
            get
            {
                return base.Target.OrderItemQtyReceived.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String OrderItemUnitOfMeasure
        {
            get { return base.Target.OrderItemUnitOfMeasure; }
        }
        /// <summary>
        /// The only getter that passes the per-instance decimalFormat; other order-item amounts use
        /// the default formatting.
        /// </summary>
        public String OrderItemPriceToString
        {
            get
            {
                // Formats the order item's price, using the unit-price format chosen at
                // construction.
                return base.Target.OrderItemPrice.ConvertToFormatedNumberAtViewPage(this.decimalFormat);
            }
        }
        public String OrderItemDiscountToString
        {
            get
            {
                return base.Target.OrderItemDiscount.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String OrderItemTotalToString
        {
            get
            {
                return base.Target.OrderItemTotal.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// The ten invoice-level extension attribute slots, passed through unchanged; null stays
        /// null.
        /// </summary>
        public String ExpAttribute1 { get { return base.Target.ExpAttribute1; } }
        public String ExpAttribute2 { get { return base.Target.ExpAttribute2; } }
        public String ExpAttribute3 { get { return base.Target.ExpAttribute3; } }
        public String ExpAttribute4 { get { return base.Target.ExpAttribute4; } }
        public String ExpAttribute5 { get { return base.Target.ExpAttribute5; } }
        public String ExpAttribute6 { get { return base.Target.ExpAttribute6; } }
        public String ExpAttribute7 { get { return base.Target.ExpAttribute7; } }
        public String ExpAttribute8 { get { return base.Target.ExpAttribute8; } }
        public String ExpAttribute9 { get { return base.Target.ExpAttribute9; } }
        public String ExpAttribute10 { get { return base.Target.ExpAttribute10; } }
        /// <summary>
        /// The ten line-item extension attribute slots, passed through the same way.
        /// </summary>
        public String ExpItemAttribute1 { get { return base.Target.ExpItemAttribute1; } }
        public String ExpItemAttribute2 { get { return base.Target.ExpItemAttribute2; } }
        public String ExpItemAttribute3 { get { return base.Target.ExpItemAttribute3; } }
        public String ExpItemAttribute4 { get { return base.Target.ExpItemAttribute4; } }
        public String ExpItemAttribute5 { get { return base.Target.ExpItemAttribute5; } }
        public String ExpItemAttribute6 { get { return base.Target.ExpItemAttribute6; } }
        public String ExpItemAttribute7 { get { return base.Target.ExpItemAttribute7; } }
        public String ExpItemAttribute8 { get { return base.Target.ExpItemAttribute8; } }
        public String ExpItemAttribute9 { get { return base.Target.ExpItemAttribute9; } }
        public String ExpItemAttribute10 { get { return base.Target.ExpItemAttribute10; } }

        //Integration
        public int TaxCodeForSage { get { return base.Target.TaxCodeForSage; } }
        /// <summary>
        /// The raw nullable workflow dates are hidden; the *ToString properties below expose them
        /// converted, or as empty strings.
        /// </summary>
        [Invisible]
        public DateTime? AuthorizedDate { get { return base.Target.AuthorizedDate; } }
        [Invisible]
        public DateTime? ForwardedDate { get { return base.Target.ForwardedDate; } }
        [Invisible]
        public DateTime? RejectedDate { get { return base.Target.RejectedDate; } }
        public String AuthorizedByEmail { get { return base.Target.AuthorizedByEmail; } }
        public String ForwardedToEmail { get { return base.Target.ForwardedToEmail; } }
        public String RejectedByEmail { get { return base.Target.RejectedByEmail; } }
        public String PostedByEmail { get { return base.Target.PostedByEmail; } }
        public String CreatedByEmail { get { return base.Target.CreatedByEmail; } }
        /// <summary>
        /// Empty string when AuthorizedDate is null.
        /// </summary>
        public String AuthorizedDateToString
        {
            get
            {
                if (base.Target.AuthorizedDate.HasValue)
                    return TimeZoneInfo.ConvertTimeFromUtc(
                        base.Target.AuthorizedDate.Value,
                        PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Empty string when ForwardedDate is null.
        /// </summary>
        public String ForwardedDateToString
        {
            get
            {
                if (base.Target.ForwardedDate.HasValue)
                    return TimeZoneInfo.ConvertTimeFromUtc(
                        base.Target.ForwardedDate.Value,
                        PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Empty string when RejectedDate is null.
        /// </summary>
        public String RejectedDateToString
        {
            get
            {
                if (base.Target.RejectedDate.HasValue)
                    return TimeZoneInfo.ConvertTimeFromUtc(
                        base.Target.RejectedDate.Value,
                        PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }
        public String OrderRequestedByFullName
        {
            get { return base.Target.OrderRequestedByFullName; }
        }
        /// <summary>
        /// OrderRequestedDate is non-nullable, so it is always converted, with no empty-string
        /// case.
        /// </summary>
        public String OrderRequestedDateToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(
                    base.Target.OrderRequestedDate,
                    PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        /// <summary>
        /// Empty string when the order item has no last received date.
        /// </summary>
        public String OrderItemLastReceivedDateToString
        {
            get
            {
                if (base.Target.OrderItemLastReceivedDate.HasValue)
                    return TimeZoneInfo.ConvertTimeFromUtc(
                        base.Target.OrderItemLastReceivedDate.Value,
                        PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds a wrapper without a row; the property getters all read base.Target.
        /// </summary>
        public SlQvInvoiceExportWithItem()
        {
        }
        /// <summary>
        /// Hands the row to the base class, which exposes it as Target for every getter.
        /// </summary>
        public SlQvInvoiceExportWithItem(QvInvoiceExportWithItem slQvInvoiceWithItem)
            : base(slQvInvoiceWithItem)
        {

        }

        /// <summary>
        /// Casting to object forces a reference null check that bypasses any overloaded equality. A
        /// null wrapper becomes a null row, otherwise its Target is returned.
        /// </summary>
        public static implicit operator QvInvoiceExportWithItem(SlQvInvoiceExportWithItem slqvInvoiceWithItem)
        {
            return ((object)slqvInvoiceWithItem == null) ? null : slqvInvoiceWithItem.Target;
        }

        /// <summary>
        /// Each conversion creates a new wrapper, so converting the same row twice gives two
        /// distinct wrappers over one row. Null stays null.
        /// </summary>
        public static implicit operator SlQvInvoiceExportWithItem(QvInvoiceExportWithItem slqvInvoiceWithItem)
        {
            return ((object)slqvInvoiceWithItem == null) ? null : new SlQvInvoiceExportWithItem(slqvInvoiceWithItem);
        }
        /// <summary>
        /// Delegates to a newly built SlInvoice, so the result does not depend on this wrapper's
        /// row.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var slSupplier = new SlInvoice();
            return slSupplier.GetExportableAttributes();
        }
        /// <summary>
        /// Same pattern for line items, delegating to a fresh SlInvoiceItem.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableItemAttributes()
        {
            var sl = new SlInvoiceItem();
            return sl.GetExportableAttributes();
        }
    }
}
