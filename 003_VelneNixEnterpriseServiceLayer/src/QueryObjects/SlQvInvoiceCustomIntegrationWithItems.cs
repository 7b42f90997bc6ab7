/*
 * Presents one combined invoice-and-line-item query row to the service layer as read-only
 * properties, each reading straight from the wrapped business object exposed as Target, so nothing
 * is cached here. Most numbers and dates appear twice: as raw values, most of them marked
 * Invisible, and as strings built from the configured formats. Most date strings are first shifted
 * from UTC into the default time zone. Implicit operators convert between this wrapper and the
 * business object in both directions and map null to null. Exportable attributes are taken from a
 * new SlInvoice rather than from this class.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  [EntityRelatedTo(ReportEntityType.SlQvInvoiceCustomIntegrationWithItems)]
  public class SlQvInvoiceCustomIntegrationWithItems : SlObject<BusinessLayer.QueryObjects.QvInvoiceCustomIntegrationWithItems>
  {
    #region Public Properties

    /// <summary>
    /// Invoice-header fields like this one and line-item fields like ItemCode sit side by side on
    /// the same Target, and each getter reads its field afresh on every call.
    /// </summary>
    public string InvoiceNumber
    {
      get { return Target.InvoiceNumber; }
    }

    /// <summary>
    /// Raw nullable date; InvoiceDateToString is its formatted counterpart.
    /// </summary>
    [Invisible]
    public DateTime? InvoiceDate
    {
      get { return Target.InvoiceDate; }
    }

    /// <summary>
    /// Numeric currency field, exposed next to ThreeLetterCode from the same row; nothing in this
    /// class maps one to the other.
    /// </summary>
    [Invisible]
    public int Currency
    {
      get { return Target.Currency; }
    }

    public string ThreeLetterCode
    {
      get { return Target.ThreeLetterCode; }
    }

    [Invisible]
    public decimal InvoiceNettTotal
    {
      get { return Target.InvoiceNettTotal; }
    }

    [Invisible]
    public decimal InvoiceTax
    {
      get { return Target.InvoiceTax; }
    }

    [Invisible]
    public decimal InvoiceTotal
    {
      get { return Target.InvoiceTotal; }
    }

    /// <summary>
    /// Returned as stored; this class does no conversion with CurrencyConvRate.
    /// </summary>
    [Invisible]
    public decimal InvoiceTotalBaseCurrency
    {
      get { return Target.InvoiceTotalBaseCurrency; }
    }

    [Invisible]
    public decimal CurrencyConvRate
    {
      get { return Target.CurrencyConvRate; }
    }

    public string PoNumber
    {
      get { return Target.PoNumber; }
    }

    public string Department
    {
      get { return Target.Department; }
    }

    public string ChargeToAccount
    {
      get { return Target.ChargeToAccount; }
    }

    public string Term
    {
      get { return Target.Term; }
    }

    public string Supplier
    {
      get { return Target.Supplier; }
    }

    public string SupplierCode
    {
      get { return Target.SupplierCode; }
    }

    [Invisible]
    public DateTime? ReceiptDate
    {
      get { return Target.ReceiptDate; }
    }

    [Invisible]
    public DateTime? DueDate
    {
      get { return Target.DueDate; }
    }

    [Invisible]
    public DateTime? PostingDate
    {
      get { return Target.PostingDate; }
    }

    [Invisible]
    public DateTime? CreatedDate
    {
      get { return Target.CreatedDate; }
    }

    public string ApprovedBy
    {
      get { return Target.ApprovedBy; }
    }

    /// <summary>
    /// Reads Target.ItemTaxCodeRate under a shorter name; TaxCodeRateToString formats the same
    /// source field.
    /// </summary>
    [Invisible]
    public decimal TaxCodeRate
    {
      get { return Target.ItemTaxCodeRate; }
    }

    /// <summary>
    /// A separate source field from ItemTaxCodeRate; TaxRateToString formats this one.
    /// </summary>
    [Invisible]
    public decimal ItemTaxRate
    {
      get { return Target.ItemTaxRate; }
    }

    public string GeneralLedgerCode
    {
      get { return Target.GeneralLedgerCode; }
    }

    public string ItemCode
    {
      get { return Target.ItemCode; }
    }

    public string ItemDescription
    {
      get { return Target.ItemDescription; }
    }

    [Invisible]
    public decimal ItemPrice
    {
      get { return Target.ItemPrice; }
    }

    [Invisible]
    public decimal ItemQuantity
    {
      get { return Target.ItemQuantity; }
    }

    public string UnitOfMeasure
    {
      get { return Target.UnitOfMeasure; }
    }

    public string TaxCode
    {
      get { return Target.TaxCode; }
    }

    public string TaxCodeForSage
    {
      get { return Target.TaxCodeForSage; }
    }

    [Invisible]
    public decimal ItemDiscount
    {
      get { return Target.ItemDiscount; }
    }

    [Invisible]
    public decimal ItemTotal
    {
      get { return Target.ItemTotal; }
    }

    [Invisible]
    public decimal ItemTotalBaseCurrency
    {
      get { return Target.ItemTotalBaseCurrency; }
    }

    public string HeaderPoText
    {
      get { return Target.HeaderPoText; }
    }

    [Invisible]
    public decimal LineItemVatTotal
    {
      get { return Target.LineItemVatTotal; }
    }

    /// <summary>
    /// Returned as the raw stored string; no parsing happens here.
    /// </summary>
    public string ExtensionData
    {
      get { return Target.ExtensionData; }
    }

    public string CompanyCode
    {
      get { return Target.CompanyCode; }
    }

    public string CompanyName
    {
      get { return Target.CompanyName; }
    }

    public string ItemCategoryCode
    {
      get { return Target.ItemCategoryCode; }
    }

    public string DepartmentCode
    {
      get { return Target.DepartmentCode; }
    }

    /// <summary>
    /// A separate field from ItemDiscount: DiscountValueToString formats this one and
    /// DiscountToString formats ItemDiscount.
    /// </summary>
    [Invisible]
    public decimal DiscountValue
    {
      get { return Target.DiscountValue; }
    }

    /// <summary>
    /// The only non-nullable date in the class, so it has no HasValue branch.
    /// </summary>
    public DateTime DateAdded
    {
      get { return Target.DateAdded; }
    }

    public string InternalNotes
    {
      get { return Target.InternalNotes; }
    }

    /// <summary>
    /// ExpAttribute1 to ExpAttribute10 are ten fixed string slots, each reading the Target field
    /// with the same number.
    /// </summary>
    public string ExpAttribute1
    {
      get { return Target.ExpAttribute1; }
    }

    public string ExpAttribute2
    {
      get { return Target.ExpAttribute2; }
    }

    public string ExpAttribute3
    {
      get { return Target.ExpAttribute3; }
    }

    public string ExpAttribute4
    {
      get { return Target.ExpAttribute4; }
    }

    public string ExpAttribute5
    {
      get { return Target.ExpAttribute5; }
    }

    public string ExpAttribute6
    {
      get { return Target.ExpAttribute6; }
    }

    public string ExpAttribute7
    {
      get { return Target.ExpAttribute7; }
    }

    public string ExpAttribute8
    {
      get { return Target.ExpAttribute8; }
    }

    public string ExpAttribute9
    {
      get { return Target.ExpAttribute9; }
    }

    public string ExpAttribute10
    {
      get { return Target.ExpAttribute10; }
    }

    #endregion Public Properties

    #region ToString Properties

    /// <summary>
    /// Unlike the other date strings, formats the stored value without a UTC-to-default-time-zone
    /// conversion; a null date gives an empty string.
    /// </summary>
    public string InvoiceDateToString
    {
      get { return Target.InvoiceDate.HasValue ? Target.InvoiceDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    /// <summary>
    /// Uses ConvertToFormatedNumberAtViewPage with its default format; ItemPriceToString is the
    /// only property here that passes a format of its own.
    /// </summary>
    public string InvoiceNettTotalToString
    {
      get { return Target.InvoiceNettTotal.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Formats ItemTaxRate, not ItemTaxCodeRate.
    /// </summary>
    public string TaxRateToString
    {
      get { return Target.ItemTaxRate.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Passes the status text through unchanged; there is no raw ApprovalStatus property in this
    /// class.
    /// </summary>
    public string ApprovalStatusToString
    {
      get { return Target.ApprovalStatus; }
    }

    public string PostingStatusToString
    {
      get { return Target.PostingStatus; }
    }

    public string ItemQuantityToString
    {
      get { return Target.ItemQuantity.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Formats ItemDiscount, not DiscountValue.
    /// </summary>
    public string DiscountToString
    {
      get { return Target.ItemDiscount.ConvertToFormatedNumberAtViewPage(); }
    }

    public string ItemTotalToString
    {
      get { return Target.ItemTotal.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Uses decimalFormat, so the unit price can carry a different precision from the other
    /// amounts.
    /// </summary>
    public string ItemPriceToString
    {
      get { return Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat); }
    }

    public string InvoiceTaxToString
    {
      get { return Target.InvoiceTax.ConvertToFormatedNumberAtViewPage(); }
    }

    public string InvoiceTotalToString
    {
      get { return Target.InvoiceTotal.ConvertToFormatedNumberAtViewPage(); }
    }

    public string InvoiceTotalBaseCurrencyToString
    {
      get { return Target.InvoiceTotalBaseCurrency.ConvertToFormatedNumberAtViewPage(); }
    }

    public string CurrencyConvRateToString
    {
      get { return Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage(); }
    }

    public string DueDateToString
    {
      // Treats the stored value as UTC, converts it to PcStaticProxy.DefaultTimeZone, then applies
      // CsvTableDateFormat; a null date gives an empty string. Example: 23:30 UTC on the 1st, in a
      // zone two hours ahead, becomes 01:30 on the 2nd, so the printed day can differ from the
      // stored one.
      get { return Target.DueDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.DueDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string PostingDateToString
    {
      // Same UTC conversion and formatting as DueDateToString.
      get { return Target.PostingDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.PostingDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string ReceiptDateToString
    {
      // Same UTC conversion and formatting as DueDateToString.
      get { return Target.ReceiptDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.ReceiptDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string CreatedDateToString
    {
      // Same UTC conversion and formatting as DueDateToString.
      get { return Target.CreatedDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.CreatedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string LineItemVatTotalToString
    {
      get { return Target.LineItemVatTotal.ConvertToFormatedNumberAtViewPage(); }
    }

    public string DiscountValueToString
    {
      get { return Target.DiscountValue.ConvertToFormatedNumberAtViewPage(); }
    }

    public string DateAddedToString
    {
      // Converts DateAdded from UTC to the default time zone before applying CsvTableDateFormat.
      get { return Target.DateAdded != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateAdded, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string ItemTotalBaseCurrencyToString
    {
      get { return Target.ItemTotalBaseCurrency.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Formats ItemTaxCodeRate, the source of TaxCodeRate.
    /// </summary>
    public string TaxCodeRateToString
    {
      get { return Target.ItemTaxCodeRate.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Approval-trail dates stay raw here; the matching ...DateToString properties below format
    /// them.
    /// </summary>
    [Invisible]
    public DateTime? AuthorizedDate
    {
      get { return Target.AuthorizedDate; }
    }

    [Invisible]
    public DateTime? ForwardedDate
    {
      get { return Target.ForwardedDate; }
    }

    [Invisible]
    public DateTime? RejectedDate
    {
      get { return Target.RejectedDate; }
    }

    /// <summary>
    /// The approval-trail names and emails are plain string pass-throughs with no formatting.
    /// </summary>
    public string AuthorizedByEmail
    {
      get { return Target.AuthorizedByEmail; }
    }

    public string AuthorizedByFullName
    {
      get { return Target.AuthorizedByFullName; }
    }

    public string ForwardedToEmail
    {
      get { return Target.ForwardedToEmail; }
    }

    public string ForwardedToFullName
    {
      get { return Target.ForwardedToFullName; }
    }

    public string RejectedByFullName
    {
      get { return Target.RejectedByFullName; }
    }

    public string RejectedByEmail
    {
      get { return Target.RejectedByEmail; }
    }

    public string PostedByEmail
    {
      get { return Target.PostedByEmail; }
    }

    public string PostedByFullName
    {
      get { return Target.PostedByFullName; }
    }

    public string CreatedByFullName
    {
      get { return Target.CreatedByFullName; }
    }

    public string CreatedByEmail
    {
      get { return Target.CreatedByEmail; }
    }

    /// <summary>
    /// Same UTC conversion and formatting as the other nullable date strings; a null date gives an
    /// empty string.
    /// </summary>
    public string AuthorizedDateToString
    {
      get { return Target.AuthorizedDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.AuthorizedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string ForwardedDateToString
    {
      get { return Target.ForwardedDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.ForwardedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    public string RejectedDateToString
    {
      get { return Target.RejectedDate.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.RejectedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty; }
    }

    #endregion ToString Properties

    /// <summary>
    /// Picks the format once per instance, when it is created: UnitPriceDecimalFormat if it is set,
    /// otherwise DecimalFormat. Example: if UnitPriceDecimalFormat is null or empty,
    /// ItemPriceToString uses DecimalFormat.
    /// </summary>
    private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

    public SlQvInvoiceCustomIntegrationWithItems()
    {
    }

    /// <summary>
    /// Hands the query row to the base class, which exposes it as Target for every getter above.
    /// </summary>
    public SlQvInvoiceCustomIntegrationWithItems(BusinessLayer.QueryObjects.QvInvoiceCustomIntegrationWithItems qvInvoiceCustomInvoiceIntegrationWithItems) :
      base(qvInvoiceCustomInvoiceIntegrationWithItems)
    {
    }

    public static implicit operator BusinessLayer.QueryObjects.QvInvoiceCustomIntegrationWithItems(SlQvInvoiceCustomIntegrationWithItems slQvInvoiceCustomInvoiceIntegrationWithItems)
    {
      // A null wrapper yields null instead of throwing, through the null-conditional access.
      return slQvInvoiceCustomInvoiceIntegrationWithItems?.Target;
    }

    public static implicit operator SlQvInvoiceCustomIntegrationWithItems(BusinessLayer.QueryObjects.QvInvoiceCustomIntegrationWithItems qvInvoiceCustomInvoiceIntegrationWithItems)
    {
      // A null business object yields a null wrapper, not a wrapper around null.
      return qvInvoiceCustomInvoiceIntegrationWithItems == null ? null : new SlQvInvoiceCustomIntegrationWithItems(qvInvoiceCustomInvoiceIntegrationWithItems);
    }

    /// <summary>
    /// Builds a throwaway SlInvoice and returns its exportable attributes, so the export columns
    /// follow SlInvoice, not the properties of this class.
    /// </summary>
    public IEnumerable<ShSlAttribute> GetExportableAttributes()
    {
      var sl = new SlInvoice();
      return sl.GetExportableAttributes();
    }
  }
}
