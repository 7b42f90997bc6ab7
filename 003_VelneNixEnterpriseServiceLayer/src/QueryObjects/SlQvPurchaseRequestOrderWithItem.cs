/*
 * Wraps one row of a purchase request order joined with one of its line items, held as the base
 * class's Target, and exposes it as read-only properties. Most properties pass a Target value
 * straight through. Others build display strings: the order number gains a revision suffix, the
 * status reads the seen flag and an application setting, dates use the CSV table date format (some
 * after conversion from UTC), and numbers go through ConvertToFormatedNumberAtViewPage. Many raw
 * values are marked [Invisible] and have a formatted ...ToString twin. Implicit conversions wrap
 * and unwrap rows, and the exportable attribute lists come from new order and order item objects.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects {
	/// <summary>
	/// Ties this wrapper to the report entity type used for this query view.
	/// </summary>
	[EntityRelatedTo(Report.ReportEntityType.QvPurchaseRequestOrderWithItem)]
	public class SlQvPurchaseRequestOrderWithItem : SlObject<BusinessLayer.QueryObjects.QvPurchaseRequestOrderWithItem> {
		/// <summary>
		/// Resolved once per instance when it is constructed. A non-empty unit price format wins; a
		/// null or empty one falls back to the general decimal format. Only the two price strings
		/// further down use this field.
		/// </summary>
		string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat)
			? ShConfigurationManager.Instance.Formatting.DecimalFormat
			: ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

		/// <summary>
		/// Raw key kept hidden; PurchaseRequestOrderIdToString is its string form.
		/// </summary>
		[Invisible]
		public int PurchaseRequestOrderId => this.Target.PurchaseRequestOrderId;

		public string OrderNumber {
			get {
				// A revision of 0 gives the bare number. Any other value, negative ones included,
				// takes the else branch. For example, number "X" at revision 2 gives "X", the
				// localized revision text and "2", joined by single spaces.
				if (this.Target.EditRevisionNumber == 0) {
					return this.Target.OrderNumber;
				} else {
					return $"{this.Target.OrderNumber} {StaticProxy.Local.GetString("Model", "SlQvPurchaseRequestOrderWithItem_Revision_Text")} {this.Target.EditRevisionNumber}";
				}
			}
		}

		public string RequisitionNumber => this.Target.RequisitionNumber;

        /// <summary>
        /// Three-state flag read by Status: true, false or unknown (null).
        /// </summary>
        [Invisible]
        public bool? Seen => this.Target.Seen;

		public string Status {
			get {
				// Only the Sent status is refined here; every other status falls through to the
				// generic localized text.
				if (this.Target.Status == PurchaseRequestOrder.PurchaseOrderStatus.Sent) {
					// A known seen flag picks one of two texts, and neither of them checks the
					// tracking setting.
					if (this.Seen.HasValue) {
						return this.Seen.Value ? StaticProxy.Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentSeen") : StaticProxy.Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentNotSeen");
					} else if (PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail && !String.IsNullOrWhiteSpace(this.SupplierCode)) {
						return StaticProxy.Local.GetString("Model", "SlPurchaseRequestOrder_PurchaseOrderStatus_SentPrinted");
					}
				}
				// Also reached for Sent when none of the branches above returned.
				return this.Target.Status.ToLocalizedString();
			}
		}


		[Invisible]
		public decimal Total => this.Target.Total;

		public string CurrencySymbol => this.Target.CurrencySymbol;

		public string ThreeLetterCode => this.Target.CurrencyThreeLetterCode;

		[Invisible]
		public decimal CurrencyConvRate => this.Target.CurrencyConvRate;

		public string SupplierName => this.Target.SupplierName;

		public string SupplierCode => this.Target.SupplierCode;

		public string ChargeDescription => this.Target.ChargeDescription;

		public string SupplierPhone => this.Target.SupplierPhone;

		public string SupplierFAO => this.Target.SupplierFAO;

		public string ChargeTo => this.Target.ChargeTo;

		public string DepartmentName => this.Target.DepartmentName;

		public string DepartmentCode => this.Target.DepartmentCode;

		public string CompanyCode => this.Target.CompanyCode;

		[Invisible]
		public int CompanyId => this.Target.CompanyId;

		public string TermName => this.Target.TermName;

		public string DeliveryName => this.Target.DeliveryName;

		public string DeliveryAddress => this.Target.DeliveryAddress;

		public string DeliveryPhone => this.Target.DeliveryPhone;

		public string DeliveryPaidBy => this.Target.DeliveryPaidBy;

		[Invisible]
		public DateTime DeliveryDate => this.Target.DeliveryDate;

		[Invisible]
		public DateTime DateRequested => this.Target.DateRequested;

		public string RequestedBy => this.Target.RequestedBy;

		[Invisible]
		public DateTime? DateAuthorized => this.Target.DateAuthorized;

		public string AuthorizedBy => this.Target.AuthorizedBy;

		[Invisible]
		public DateTime? DateRejected => this.Target.DateRejected;

		public string RejectedBy => this.Target.RejectedBy;

		[Invisible]
		public DateTime? DateCancelled => this.Target.DateCancelled;

		public string CancelledBy => this.Target.CancelledBy;

		public string ForwardTo => this.Target.ForwardTo;

		public string Notes => this.Target.Notes;

		public string SupplierNotes => this.Target.SupplierNotes;

		[Invisible]
		public int ItemPosition => this.Target.ItemPosition;

		public string LineItemDescription => this.Target.LineItemDescription;

		public string ItemCode => this.Target.ItemCode;

		[Invisible]
		public decimal ItemPrice => this.Target.ItemPrice;

		[Invisible]
		public decimal ItemDiscount => this.Target.ItemDiscount;

		[Invisible]
		public decimal ItemQuantityOrdered => this.Target.ItemQuantityOrdered;

		[Invisible]
		public decimal ItemQuantityReceived => this.Target.ItemQuantityReceived;

		public string ItemUnitOfMeasure => this.Target.ItemUnitOfMeasure;

		[Invisible]
		public decimal ItemTotal => this.Target.ItemTotal;

        [Invisible]
        public decimal TotalAccrued => this.Target.TotalAccrued;

		/// <summary>
		/// The explicit enum cast does not check that the value is defined, so an unnamed value
		/// passes through unchanged.
		/// </summary>
		[Invisible]
		public SlSupplier.FederalSunshineClasification FederalSunshineClasification => (SlSupplier.FederalSunshineClasification)this.Target.FederalSunshineClasification;

		[Invisible]
		public string Attn => this.Target.Attn;

        public string CategoryName => this.Target.CategoryName;

        public string CategoryCode => this.Target.CategoryCode;

        public string MasterCategory => this.Target.MasterCategory;

        [Invisible]
        public decimal ItemTotalBaseCurrency => this.Target.ItemTotalBaseCurrency;

        public string ItemDescription => this.Target.ItemDescription;

        public string SupplierItemDescription => this.Target.SupplierItemDescription;

        
		/// <summary>
		/// Delivery and requested dates are formatted exactly as stored. The authorized, rejected
		/// and cancelled dates below are converted from UTC first.
		/// </summary>
		public string DeliveryDateToString => this.Target.DeliveryDate != null ? this.Target.DeliveryDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

		public string GlCode => this.Target.GlCode;
        
		public string DateRequestedToString => this.Target.DateRequested != null ? this.Target.DateRequested.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
		/// <summary>
		/// A null date gives an empty string. Otherwise the value is treated as UTC, shifted to
		/// PcStaticProxy.DefaultTimeZone, then formatted. TimeZoneInfo.ConvertTimeFromUtc throws
		/// for a DateTime whose Kind is Local.
		/// </summary>
		public string DateAuthorizedToString => this.Target.DateAuthorized != null ? TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateAuthorized.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
		public string DateRejectedToString => this.Target.DateRejected != null ? TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateRejected.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
		public string DateCancelledToString => this.Target.DateCancelled != null ? TimeZoneInfo.ConvertTimeFromUtc(this.Target.DateCancelled.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
		/// <summary>
		/// Uses int.ToString with the current culture, not the view-page number formatter.
		/// </summary>
		public string PurchaseRequestOrderIdToString => this.Target.PurchaseRequestOrderId.ToString();
        
		/// <summary>
		/// No format argument here, so the extension applies its own default. Only the price
		/// properties pass decimalFormat.
		/// </summary>
		public string TotalToString => this.Target.Total.ConvertToFormatedNumberAtViewPage();
        
		public string CurrencyConvRateToString => this.Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();
        
		/// <summary>
		/// Uses decimalFormat, so prices can show a different number of decimals from quantities
		/// and totals.
		/// </summary>
		public string ItemPriceToString => this.Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
        
		public string ItemDiscountToString => this.Target.ItemDiscount.ConvertToFormatedNumberAtViewPage();
        
		public string ItemQuantityOrderedToString => this.Target.ItemQuantityOrdered.ConvertToFormatedNumberAtViewPage();
        
		public string ItemQuantityReceivedToString => this.Target.ItemQuantityReceived.ConvertToFormatedNumberAtViewPage();
        
		public string ItemTotalToString => this.Target.ItemTotal.ConvertToFormatedNumberAtViewPage();
        
		public string ReceivedTotalToString => this.Target.ReceivedTotal.ConvertToFormatedNumberAtViewPage();
        
		/// <summary>
		/// Same price format as ItemPriceToString, so current and initial prices line up.
		/// </summary>
		public string InitialItemPriceToString => this.Target.InitialItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
        
		public string InitialItemQtyToString => this.Target.InitialItemQty.ConvertToFormatedNumberAtViewPage();
        
		public string InitialItemTotalToString => this.Target.InitialItemTotal.ConvertToFormatedNumberAtViewPage();
        
		public string ReceivedItemInitialItemPriceTotalToString => this.Target.ReceivedItemInitialItemPriceTotal.ConvertToFormatedNumberAtViewPage();
        
		public string InitialItemDiscountToString => this.Target.InitialItemDiscount.ConvertToFormatedNumberAtViewPage();
        
		public string TotalAccruedToString => this.Target.TotalAccrued.ConvertToFormatedNumberAtViewPage();
        
        /// <summary>
        /// Unlike [Invisible], whether this column is hidden depends on the member named in the
        /// attribute.
        /// </summary>
        [InvisibleIf("IsSupplierFederalSunshineClasificationEnabled")]
		public string FederalSunshineClasificationToString => this.Target.FederalSunshineClasification.ToLocalizedString();

        /// <summary>
        /// No null check here: the value is converted from UTC to the default time zone and
        /// formatted with the CSV date format.
        /// </summary>
        [Invisible]
        public string CompanyStartsOfFinancialYearToString => TimeZoneInfo.ConvertTimeFromUtc(this.Target.CompanyStartsOfFinancialYear, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        
		public string ExpAttribute1 => this.Target.ExpAttribute1;
        
		public string ExpAttribute2 => this.Target.ExpAttribute2;
        
		public string ExpAttribute3 => this.Target.ExpAttribute3;
        
		public string ExpAttribute4 => this.Target.ExpAttribute4;
        
		public string ExpAttribute5 => this.Target.ExpAttribute5;
        
		public string ExpAttribute6 => this.Target.ExpAttribute6;
        
		public string ExpAttribute7 => this.Target.ExpAttribute7;
        
		public string ExpAttribute8 => this.Target.ExpAttribute8;
        
		public string ExpAttribute9 => this.Target.ExpAttribute9;
        
		public string ExpAttribute10 => this.Target.ExpAttribute10;
        
		public string ExpItemAttribute1 => this.Target.ExpItemAttribute1;
        
		public string ExpItemAttribute2 => this.Target.ExpItemAttribute2;
        
		public string ExpItemAttribute3 => this.Target.ExpItemAttribute3;
        
		public string ExpItemAttribute4 => this.Target.ExpItemAttribute4;
        
		public string ExpItemAttribute5 => this.Target.ExpItemAttribute5;
        
		public string ExpItemAttribute6 => this.Target.ExpItemAttribute6;
        
		public string ExpItemAttribute7 => this.Target.ExpItemAttribute7;
        
		public string ExpItemAttribute8 => this.Target.ExpItemAttribute8;
        
		public string ExpItemAttribute9 => this.Target.ExpItemAttribute9;
        
		public string ExpItemAttribute10 => this.Target.ExpItemAttribute10;
        
		/// <summary>
		/// Plain decimal.ToString, unlike TotalBaseCurrencyToString, which uses the view-page
		/// formatter.
		/// </summary>
		public string ItemTotalBaseCurrencyToString => this.Target.ItemTotalBaseCurrency.ToString();

		[Invisible]
		public decimal TotalBaseCurrency => this.Target.TotalBaseCurrency;

		[Invisible]
		public decimal TotaInvoiced => this.Target.TotaInvoiced;

		[Invisible]
		public decimal TotalInvoicedApproved => this.Target.TotalInvoicedApproved;
		
		public string TotalBaseCurrencyToString => this.Target.TotalBaseCurrency.ConvertToFormatedNumberAtViewPage();
        
		public string TotaInvoicedToString => this.Target.TotaInvoiced.ConvertToFormatedNumberAtViewPage();
        
		public string TotalInvoicedApprovedToString => this.Target.TotalInvoicedApproved.ConvertToFormatedNumberAtViewPage();

        public string BudgetMonth => this.Target.BudgetMonth;
        
		public string BaseCurrency => this.Target.BaseCurrency;
		
		public string BaseCurrencySymbol => this.Target.BaseCurrencySymbol;
		
		public string BaseCurrencyThreeLetterCode => this.Target.BaseCurrencyThreeLetterCode;

		public string TaxCode => this.Target.TaxCode;

        /// <summary>
        /// Creates an instance with no row given. Every property reads Target, so they depend on
        /// Target being set before use.
        /// </summary>
        public SlQvPurchaseRequestOrderWithItem() { }

        public SlQvPurchaseRequestOrderWithItem(BusinessLayer.QueryObjects.QvPurchaseRequestOrderWithItem qvPurchaseRequestOrderWithItems) : base(qvPurchaseRequestOrderWithItems) { }

        /// <summary>
        /// The null-conditional returns null for a null wrapper instead of throwing.
        /// </summary>
        public static implicit operator BusinessLayer.QueryObjects.QvPurchaseRequestOrderWithItem(SlQvPurchaseRequestOrderWithItem slqvPurchaseRequestOrderWithItems) {
            return slqvPurchaseRequestOrderWithItems?.Target;
        }

        /// <summary>
        /// A null row gives a null wrapper rather than a wrapper around null. Each conversion
        /// allocates a new wrapper.
        /// </summary>
        public static implicit operator SlQvPurchaseRequestOrderWithItem(BusinessLayer.QueryObjects.QvPurchaseRequestOrderWithItem qvPurchaseRequestOrderWithItems) {
            return qvPurchaseRequestOrderWithItems == null ? null : new SlQvPurchaseRequestOrderWithItem(qvPurchaseRequestOrderWithItems);
        }

        /// <summary>
        /// The list comes from a new, empty SlPurchaseRequestOrder, so it does not depend on this
        /// row's data.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes() {
            var slPruchaseRequestOrder = new SlPurchaseRequestOrder();
            return slPruchaseRequestOrder.GetExportableAttributes();
        }

        /// <summary>
        /// Same approach at line-item level: the attributes come from a new
        /// SlPurchaseRequestOrderItem, not from this row.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableItemAttributes() {
            var slPruchaseRequestOrder = new SlPurchaseRequestOrderItem();
            return slPruchaseRequestOrder.GetExportableAttributes();
        }
    }
}
