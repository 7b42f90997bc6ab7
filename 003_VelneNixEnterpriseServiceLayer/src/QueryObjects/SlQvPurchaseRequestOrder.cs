/*
 * Wraps one purchase request order query row, held in Target, as a read-only service-layer object.
 * Most properties pass values straight through from Target. Others build display strings: numbers
 * through ConvertToFormatedNumberAtViewPage, dates in the configured CSV table date format, and
 * status or revision text from localized resources. Implicit conversions let callers switch
 * between the wrapper and the row. Export attributes are taken from SlPurchaseRequestOrder, not
 * from this class.
 */
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  /// <summary>
  /// Links this wrapper to the PurchaseRequestOrder report entity type.
  /// </summary>
  [EntityRelatedTo(ReportEntityType.PurchaseRequestOrder)]
  public class SlQvPurchaseRequestOrder : SlObject<QvPurchaseRequestOrder>
  {
    /// <summary>
    /// Raw values here (ids, decimals, dates, status) are mostly marked [Invisible]. Most of them
    /// have a string companion further down without that mark, such as Total and TotalToString, or
    /// Status and StatusToString.
    /// </summary>
    [Invisible]
    public int PurchaseRequestOrderId
    {
      get { return this.Target.PurchaseRequestOrderId; }
    }
    public string OrderNumber
    {
      get
      {
        // A revision number equal to its type's default (0 for a numeric type) returns the bare
        // order number. Any other value appends the localized revision word and the number, so
        // "PO100" with revision 2 becomes "PO100 <revision text> 2", with single spaces between
        // the parts.
        if (this.Target.EditRevisionNumber == default)
        {
          return this.Target.OrderNumber;
        }
        else
          return string.Format
          (
            "{0} {1} {2}",
            this.Target.OrderNumber,
            StaticProxy.Local.GetString("Model", "SlQvPurchaseRequestOrderWithItem_Revision_Text"),
            this.Target.EditRevisionNumber
          );
      }
    }
    public string RequisitionNumber
    {
      get { return this.Target.RequisitionNumber; }
    }
    /// <summary>
    /// StatusToString reads this property rather than Target directly, so it uses the same raw
    /// status.
    /// </summary>
    [Invisible]
    public PurchaseRequestOrder.PurchaseOrderStatus Status
    {
      get { return this.Target.Status; }
    }
    /// <summary>
    /// Stays nullable because StatusToString treats null differently from false: only a non-null
    /// value picks the seen or not-seen text.
    /// </summary>
    [Invisible]
    public bool? Seen
    {
      get { return this.Target.Seen; }
    }
    [Invisible]
    public decimal Total
    {
      get { return this.Target.Total; }
    }
    [Invisible]
    public decimal? Invoiced
    {
      get { return this.Target.Invoiced; }
    }
    [Invisible]
    public decimal? InvoicedApproved
    {
      get { return this.Target.InvoicedApproved; }
    }
    [Invisible]
    public decimal? InvoicedApprovedBaseCurrency
    {
      get { return this.Target.InvoicedApprovedBaseCurrency; }
    }
    [Invisible]
    public string InvoicedApprovedBaseCurrencyToString
    {
      // Formats the base-currency invoiced amount through the same extension that the other
      // ...ToString number properties use.
      get { return this.Target.InvoicedApprovedBaseCurrency.ConvertToFormatedNumberAtViewPage(); }
    }
    public string CurrencySymbol
    {
      get { return this.Target.CurrencySymbol; }
    }
    public string CurrencyThreeLetterCode
    {
      get { return this.Target.CurrencyThreeLetterCode; }
    }
    [Invisible]
    public decimal CurrencyConvRate
    {
      get { return this.Target.CurrencyConvRate; }
    }
    public string CurrencyName
    {
      get { return this.Target.CurrencyName; }
    }
    public string SupplierName
    {
      get { return this.Target.SupplierName; }
    }
    public string SupplierCode
    {
      get { return this.Target.SupplierCode; }
    }
    public string SupplierPhone
    {
      get { return this.Target.SupplierPhone; }
    }
    public string SupplierAddress
    {
      get { return this.Target.SupplierAddress; }
    }
    public string SupplierEmail
    {
      get { return this.Target.SupplierEmail; }
    }
    public string SupplierContactEmail
    {
      get { return this.Target.SupplierContactEmail; }
    }
    public string SupplierContactPhone
    {
      get { return this.Target.SupplierContactPhone; }
    }
    public string SupplierComment
    {
      get { return this.Target.SupplierComment; }
    }
    public string SupplierFAO
    {
      get { return this.Target.SupplierFAO; }
    }
    public string DepartmentName
    {
      get { return this.Target.DepartmentName; }
    }
    public string DepartmentLocation
    {
      get { return this.Target.DepartmentLocation; }
    }
    public string DepartmentCode
    {
      get { return this.Target.DepartmentCode; }
    }
    public string CompanyCode
    {
      get { return this.Target.CompanyCode; }
    }
    public string CompanyName
    {
      get { return this.Target.CompanyName; }
    }
    public string CompanyAddress
    {
      get { return this.Target.CompanyAddress; }
    }
    public string CompanyPhone
    {
      get { return this.Target.CompanyPhone; }
    }
    public string CompanyEmail
    {
      get { return this.Target.CompanyEmail; }
    }
    [Invisible]
    public DateTime CompanyStartsOfFinancialYear
    {
      get { return this.Target.CompanyStartsOfFinancialYear; }
    }
    public string TermName
    {
      get { return this.Target.TermName; }
    }
    public string DeliveryName
    {
      get { return this.Target.DeliveryName; }
    }
    public string DeliveryAddress
    {
      get { return this.Target.DeliveryAddress; }
    }
    public string DeliveryPhone
    {
      get { return this.Target.DeliveryPhone; }
    }
    public string DeliveryPaidBy
    {
      get { return this.Target.DeliveryPaidBy; }
    }
    [Invisible]
    public DateTime DeliveryDate
    {
      get { return this.Target.DeliveryDate; }
    }
    [Invisible]
    public DateTime DateRequested
    {
      get { return this.Target.DateRequested; }
    }
    public string RequestedBy
    {
      get { return this.Target.RequestedBy; }
    }
    [Invisible]
    public DateTime? DateAuthorized
    {
      get { return this.Target.DateAuthorized; }
    }
    public string AuthorizedBy
    {
      get { return this.Target.AuthorizedBy; }
    }
    [Invisible]
    public DateTime? DateRejected
    {
      get { return this.Target.DateRejected; }
    }
    public string RejectedBy
    {
      get { return this.Target.RejectedBy; }
    }
    [Invisible]
    public DateTime? DateCancelled
    {
      get { return this.Target.DateCancelled; }
    }
    public string CancelledBy
    {
      get { return this.Target.CancelledBy; }
    }
    public string ForwardTo
    {
      get { return this.Target.ForwardTo; }
    }
    public string Notes
    {
      get { return this.Target.Notes; }
    }
    public string SupplierNotes
    {
      get { return this.Target.SupplierNotes; }
    }
    [Invisible]
    public decimal TotalQuantityOrdered
    {
      get { return this.Target.TotalQuantityOrdered; }
    }
    [Invisible]
    public decimal TotalQuantityReceived
    {
      get { return this.Target.TotalQuantityReceived; }
    }
    [Invisible]
    public decimal TotalAccrued
    {
      get { return this.Target.TotalAccrued; }
    }
    [Invisible]
    public DateTime? DateReceived
    {
      get { return this.Target.DateReceived; }
    }
    [Invisible]
    public string ChargeName
    {
      get { return this.Target.ChargeName; }
    }
    [Invisible]
    public string ChargeDescription
    {
      get { return this.Target.ChargeDescription; }
    }
    [Invisible]
    public Objects.SlSupplier.FederalSunshineClasification FederalSunshineClasification
    {
      // The cast keeps the underlying numeric value, so this enum must keep the same numbering as
      // the type in Target.
      get { return (SlSupplier.FederalSunshineClasification)this.Target.FederalSunshineClasification; }
    }
    public string Attn
    {
      get { return this.Target.Attn; }
    }
    [Invisible]
    public decimal? Tax
    {
      get { return this.Target.Tax; }
    }
    /// <summary>
    /// The condition is named as a string, so renaming the member it refers to is not caught at
    /// compile time.
    /// </summary>
    [InvisibleIf("IncludeTaxAtPOLineItemLevel")]
    public string TaxToString
    {
      get { return this.Target.Tax.ConvertToFormatedNumberAtViewPage(); }
    }
    [Invisible]
    public decimal TotalBaseCurrency
    {
      get { return this.Target.TotalBaseCurrency; }
    }
    public string StatusToString
    {
      // Only the Sent status gets special text. All other statuses fall through to the status's
      // localized name.
      get
      {
        if (Status == PurchaseRequestOrder.PurchaseOrderStatus.Sent)
        {
          // A recorded Seen value always wins. For example, Sent with Seen = true gives the "sent,
          // seen" text and Seen = false gives "sent, not seen", whatever the tracking setting is.
          if (Seen != null)
          {
            if (Seen.Value)
              return StaticProxy.Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentSeen");
            else
              return StaticProxy.Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentNotSeen");
          }
          
          // This is reached only when Seen is null. The "sent, printed" text needs both the
          // email-open tracking setting and a non-blank supplier code. If either is missing, Sent
          // falls back to its plain localized name below.
          if (PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail && 
              !string.IsNullOrWhiteSpace(this.SupplierCode))
          {
            return StaticProxy.Local.GetString("Model", "SlPurchaseRequestOrder_PurchaseOrderStatus_SentPrinted");
          }
        }

        return Status.ToLocalizedString();
      }
    }
    public string TotalToString
    {
      get { return this.Target.Total.ConvertToFormatedNumberAtViewPage(); }
    }
    public string InvoicedToString
    {
      get { return this.Target.Invoiced.ConvertToFormatedNumberAtViewPage(); }
    }
    public string InvoicedApprovedToString
    {
      get { return this.Target.InvoicedApproved.ConvertToFormatedNumberAtViewPage(); }
    }
    public string DeliveryDateToString
    {
      get 
      { 
        // DeliveryDate is a non-nullable DateTime and is formatted as stored. Unlike
        // DateAuthorized and the other nullable dates, it gets no UTC-to-local conversion.
        if(this.Target.DeliveryDate != null)
          return this.Target.DeliveryDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); 
        else
          return string.Empty;
      }
    }
    public string DateRequestedToString
    {
      get 
      { 
        // Like DeliveryDate, the requested date is formatted without time zone conversion.
        if(this.Target.DateRequested != null)
          return this.Target.DateRequested.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); 
        else
          return string.Empty;
      }
    }
    public string DateAuthorizedToString
    {
      get
      {
        // The stored value is treated as UTC and shifted to PcStaticProxy.DefaultTimeZone before
        // formatting. A missing date gives an empty string. ConvertTimeFromUtc throws if the
        // value's Kind is Local, so rows must carry Utc or Unspecified kinds.
        if (this.Target.DateAuthorized.HasValue)
          return TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateAuthorized.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        else
          return string.Empty;
      }
    }
    public string DateRejectedToString
    {
      get
      {
        // Uses the same UTC conversion and empty-string rule as DateAuthorizedToString.
        if (this.Target.DateRejected.HasValue)
          return TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateRejected.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        else
          return string.Empty;
      }
    }
    public string DateCancelledToString
    {
      get
      {
        // Uses the same UTC conversion and empty-string rule as DateAuthorizedToString.
        if (this.Target.DateCancelled.HasValue)
          return TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateCancelled.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        else
          return string.Empty;
      }
    }
    public string TotalQuantityOrderedToString
    {
      // Quantities use the same number formatting as the money amounts, so ordered and received
      // totals display alike.
      get { return this.Target.TotalQuantityOrdered.ConvertToFormatedNumberAtViewPage(); }
    }
    public string TotalQuantityReceivedToString
    {
      get { return this.Target.TotalQuantityReceived.ConvertToFormatedNumberAtViewPage(); }
    }
    public string TotalAccruedToString
    {
      get { return this.Target.TotalAccrued.ConvertToFormatedNumberAtViewPage(); }
    }
    public string DateReceivedToString
    {
      get
      {
        // Uses the same UTC conversion and empty-string rule as DateAuthorizedToString.
        if (this.Target.DateReceived.HasValue)
          return TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateReceived.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        else
          return string.Empty;
      }
    }
    /// <summary>
    /// Visibility is tied to a member named by string; the compiler does not check the name.
    /// </summary>
    [InvisibleIf("IsSupplierFederalSunshineClasificationEnabled")]
    public string FederalSunshineClasificationToString
    {
      // Localizes the raw value from Target, not the cast SlSupplier enum exposed by
      // FederalSunshineClasification.
      get { return this.Target.FederalSunshineClasification.ToLocalizedString(); }
    }
    public string CurrencyConvRateToString
    {
      get { return this.Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage(); }
    }
    [Invisible]
    public string CompanyStartsOfFinancialYearToString
    {
      // This date is non-nullable, so it is always converted from UTC and never returns an empty
      // string. The same Local-kind exception rule applies.
      get { return TimeZoneInfo.ConvertTimeFromUtc(this.Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
    }
    /// <summary>
    /// ExpAttribute1 through ExpAttribute10 are plain pass-throughs with no formatting or
    /// visibility attributes.
    /// </summary>
    public string ExpAttribute1
    {
      get { return this.Target.ExpAttribute1; }
    }
    public string ExpAttribute2
    {
      get { return this.Target.ExpAttribute2; }
    }
    public string ExpAttribute3
    {
      get { return this.Target.ExpAttribute3; }
    }
    public string ExpAttribute4
    {
      get { return this.Target.ExpAttribute4; }
    }
    public string ExpAttribute5
    {
      get { return this.Target.ExpAttribute5; }
    }
    public string ExpAttribute6
    {
      get { return this.Target.ExpAttribute6; }
    }
    public string ExpAttribute7
    {
      get { return this.Target.ExpAttribute7; }
    }
    public string ExpAttribute8
    {
      get { return this.Target.ExpAttribute8; }
    }
    public string ExpAttribute9
    {
      get { return this.Target.ExpAttribute9; }
    }
    public string ExpAttribute10
    {
      get { return this.Target.ExpAttribute10; }
    }
    public string TotalBaseCurrencyToString
    {
      get { return this.Target.TotalBaseCurrency.ConvertToFormatedNumberAtViewPage(); }
    }
    public string BudgetMonth
    {
      get { return this.Target.BudgetMonth; }
    }
    public string BaseCurrency
    {
      get { return this.Target.BaseCurrency; }
    }
    public string BaseCurrencySymbol
    {
      get { return this.Target.BaseCurrencySymbol; }
    }
    
    /// <summary>
    /// Unlike most raw flags here, IsDelete carries no [Invisible] mark.
    /// </summary>
    public bool IsDelete
    {
      get => this.Target.IsDelete;
    }
    
    /// <summary>
    /// Every getter dereferences Target, so an instance built this way must have its row set before
    /// any property is read.
    /// </summary>
    public SlQvPurchaseRequestOrder() : base() { }
    public SlQvPurchaseRequestOrder(QvPurchaseRequestOrder qvPurchaseRequestOrder) : base(qvPurchaseRequestOrder) { }

    /// <summary>
    /// A null wrapper converts to null instead of throwing, through the null-conditional access.
    /// </summary>
    public static implicit operator QvPurchaseRequestOrder(SlQvPurchaseRequestOrder slqvPurchaseRequestOrder)
    {
      return slqvPurchaseRequestOrder?.Target;
    }
    /// <summary>
    /// Null maps to null. Otherwise each conversion makes a new wrapper, so converting the same row
    /// twice gives two distinct instances that share one Target.
    /// </summary>
    public static implicit operator SlQvPurchaseRequestOrder(QvPurchaseRequestOrder qvPurchaseRequestOrder)
    {
      return qvPurchaseRequestOrder == null ? null : new SlQvPurchaseRequestOrder(qvPurchaseRequestOrder);
    }

    /// <summary>
    /// Delegates to a newly created SlPurchaseRequestOrder on each call. The exportable columns
    /// therefore follow that class's attribute list, not the properties declared here.
    /// </summary>
    public IEnumerable<ShSlAttribute> GetExportableAttributes()
    {
      return new SlPurchaseRequestOrder().GetExportableAttributes();
    }
  }
}
