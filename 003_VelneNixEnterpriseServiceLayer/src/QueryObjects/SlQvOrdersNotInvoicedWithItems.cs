/*
 * Wraps one not-invoiced purchase order line row (QvOrdersNotInvoicedWithItems) for the
 * not-invoiced PO report. Every property reads straight from Target, the wrapped row, and the
 * ToString properties turn its numbers and UTC dates into display strings using the shared
 * formatting settings. Several raw amounts carry [Invisible], while a matching string property
 * reads the same Target value. Implicit conversions let either type be passed where the other is
 * expected. The exportable attribute lists come from fresh order and order-item service objects,
 * not from this row.
 */
using System;
using System.Collections.Generic;
using Shared = VelneNix.Shared.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using Report = VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;



namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Links this wrapper to the NotInvoicedPOReport entity type of Report.
    /// </summary>
    [EntityRelatedTo(Report.ReportEntityType.NotInvoicedPOReport)]
    public class SlQvOrdersNotInvoicedWithItems : SlObject<QvOrdersNotInvoicedWithItems>
    {
        /// <summary>
        /// All properties are get-only pass-throughs to Target, so the row cannot be changed
        /// through this wrapper. [Invisible] is set per property: the id is marked, but order
        /// number and supplier name are not.
        /// </summary>
        [Invisible]
        public int PurchaseRequestOrderId { get { return Target.PurchaseRequestOrderId; } }
        public string OrderNumber { get { return Target.OrderNumber; } }
        public string SupplierName { get { return Target.SupplierName; } }
        public decimal OrderTotal { get { return Target.OrderTotal; } }
        [Invisible]
        public decimal OrdersTotal { get { return Target.OrdersTotal; } }
        [Invisible]
        public DateTime DateAuthorized { get { return Target.DateAuthorized; } }
        public string DepartmentName { get { return Target.DepartmentName; } }
        [Invisible]
        public string ChargeToName { get { return Target.ChargeToName; } }


        /// <summary>
        /// The invoiced and uninvoiced sums are marked [Invisible]. Their formatted forms below,
        /// InvoicedToString and UninvoicedToString, are not.
        /// </summary>
        [Invisible]
        public decimal Invoiced { get { return Target.Invoiced; } }
        [Invisible]
        public decimal InvoicedTotal { get { return Target.InvoicedTotal; } }
        [Invisible]
        public decimal Uninvoiced { get { return Target.Uninvoiced; } }
        [Invisible]
        public decimal UninvoicedTotal { get { return Target.UninvoicedTotal; } }

        public string CurrencySymbol { get { return Target.CurrencySymbol; } }
        public string CurrencyName { get { return Target.CurrencyName; } }
        public string ThreeLetterCode { get { return Target.ThreeLetterCode; } }
        [Invisible]
        public decimal CurrencyConvRate { get { return Target.CurrencyConvRate; } }

        public string Notes { get { return Target.Notes; } }
        public string SupplierNotes { get { return Target.SupplierNotes; } }

        /// <summary>
        /// The raw item price, quantity and total are marked [Invisible]. Their string forms
        /// further down read the same values.
        /// </summary>
        [Invisible]
        public decimal ItemPrice { get { return Target.ItemPrice; } }
        [Invisible]
        public decimal ItemQty { get { return Target.ItemQty; } }
        [Invisible]
        public decimal ItemTotal { get { return Target.ItemTotal; } }
        public string ItemChargeToName { get { return Target.ItemChargeToName; } }
        public string ItemDescription { get { return Target.ItemDescription; } }
        public string ItemUnitOfMeasure { get { return Target.ItemUnitOfMeasure; } }
        [Invisible]
        public DateTime DeliveryDate { get { return Target.DeliveryDate; } }

        [Invisible]
        public decimal ItemReceived { get { return Target.ItemReceived; } }
        [Invisible]
        public decimal ItemRemaining { get { return Target.ItemRemaining; } }
        [Invisible]
        public decimal ItemReceivedNotInvoiced { get { return Target.ItemReceivedNotInvoiced; } }
        [Invisible]
        public decimal ItemInvoiced { get { return Target.ItemInvoiced; } }
        [Invisible]
        public decimal ItemUninvoiced { get { return Target.ItemUninvoiced; } }

        /// <summary>
        /// An empty format string is passed for most amounts. Only ItemPriceToString passes the
        /// decimalFormat field.
        /// </summary>
        public string ItemTotalToString { get { return Target.ItemTotal.ConvertToFormatedNumberAtViewPage(""); } }
        public string ItemQtyToString { get { return Target.ItemQty.ConvertToFormatedNumberAtViewPage(""); } }
        /// <summary>
        /// Unit prices use decimalFormat, which holds the unit-price format when one is configured
        /// and the general decimal format otherwise.
        /// </summary>
        public string ItemPriceToString { get { return Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat); } }
        public string CurrencyConvRateToString { get { return Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage(""); } }

        [Invisible]
        public string UninvoicedTotalToString { get { return Target.UninvoicedTotal.ConvertToFormatedNumberAtViewPage(""); } }
        public string UninvoicedToString { get { return Target.Uninvoiced.ConvertToFormatedNumberAtViewPage(""); } }
        [Invisible]
        public string InvoicedTotalToString { get { return Target.InvoicedTotal.ConvertToFormatedNumberAtViewPage(""); } }
        public string InvoicedToString { get { return Target.Invoiced.ConvertToFormatedNumberAtViewPage(""); } }
        public string ItemInvoicedToString { get { return Target.ItemInvoiced.ConvertToFormatedNumberAtViewPage(""); } }
        public string ItemReceivedNotInvoicedToString { get { return Target.ItemReceivedNotInvoiced.ConvertToFormatedNumberAtViewPage(""); } }
        public string ItemRemainingToString { get { return Target.ItemRemaining.ConvertToFormatedNumberAtViewPage(""); } }
        public string ItemReceivedToString { get { return Target.ItemReceived.ConvertToFormatedNumberAtViewPage(""); } }
        /// <summary>
        /// DeliveryDate is treated as UTC and moved into PcStaticProxy.DefaultTimeZone before it is
        /// formatted with the CSV table date format. TimeZoneInfo.ConvertTimeFromUtc throws
        /// ArgumentException if the value's Kind is Local.
        /// </summary>
        public string DeliveryDateToString { get { return TimeZoneInfo.ConvertTimeFromUtc(Target.DeliveryDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); } }


        /// <summary>
        /// Same UTC-to-default-zone conversion and CSV date format as DeliveryDateToString, applied
        /// to the authorization date.
        /// </summary>
        public string DateAuthorizedToString { get { return TimeZoneInfo.ConvertTimeFromUtc(Target.DateAuthorized, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); } }
        public string ItemUninvoicedToString { get { return Target.ItemUninvoiced.ConvertToFormatedNumberAtViewPage(""); } }

        public string DepartmentCode { get { return Target.DepartmentCode; } }
        public string GLCode { get { return Target.GLCode; } }

        /// <summary>
        /// Ten order-level attribute strings are passed through unchanged; null values stay null.
        /// </summary>
        public string ExpAttribute1 { get { return Target.ExpAttribute1; } }
        public string ExpAttribute2 { get { return Target.ExpAttribute2; } }
        public string ExpAttribute3 { get { return Target.ExpAttribute3; } }
        public string ExpAttribute4 { get { return Target.ExpAttribute4; } }
        public string ExpAttribute5 { get { return Target.ExpAttribute5; } }
        public string ExpAttribute6 { get { return Target.ExpAttribute6; } }
        public string ExpAttribute7 { get { return Target.ExpAttribute7; } }
        public string ExpAttribute8 { get { return Target.ExpAttribute8; } }
        public string ExpAttribute9 { get { return Target.ExpAttribute9; } }
        public string ExpAttribute10 { get { return Target.ExpAttribute10; } }

        /// <summary>
        /// Ten item-level attribute strings are passed through the same way.
        /// </summary>
        public string ExpItemAttribute1 { get { return Target.ExpItemAttribute1; } }
        public string ExpItemAttribute2 { get { return Target.ExpItemAttribute2; } }
        public string ExpItemAttribute3 { get { return Target.ExpItemAttribute3; } }
        public string ExpItemAttribute4 { get { return Target.ExpItemAttribute4; } }
        public string ExpItemAttribute5 { get { return Target.ExpItemAttribute5; } }
        public string ExpItemAttribute6 { get { return Target.ExpItemAttribute6; } }
        public string ExpItemAttribute7 { get { return Target.ExpItemAttribute7; } }
        public string ExpItemAttribute8 { get { return Target.ExpItemAttribute8; } }
        public string ExpItemAttribute9 { get { return Target.ExpItemAttribute9; } }
        public string ExpItemAttribute10 { get { return Target.ExpItemAttribute10; } }

        public string BudgetMonth { get { return Target.BudgetMonth; } }

        /// <summary>
        /// This initializer runs for every instance, under either constructor, and reads the
        /// configuration at construction time. Example: if UnitPriceDecimalFormat is null or "",
        /// the field takes DecimalFormat; if it is set, that value is used. A later configuration
        /// change does not affect existing wrappers.
        /// </summary>
        string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        /// <summary>
        /// Sets no Target here; the base parameterless constructor runs. The property getters read
        /// Target, so they rely on it being set some other way.
        /// </summary>
        public SlQvOrdersNotInvoicedWithItems()
        {

        }
        /// <summary>
        /// Hands the row to the base class, which exposes it as Target for every getter above.
        /// </summary>
        public SlQvOrdersNotInvoicedWithItems(QvOrdersNotInvoicedWithItems qvOrdersNotInvoicedWithItems) : base(qvOrdersNotInvoicedWithItems) { }
        /// <summary>
        /// Unwraps to the underlying row. A null wrapper converts to null instead of throwing.
        /// </summary>
        public static implicit operator QvOrdersNotInvoicedWithItems(SlQvOrdersNotInvoicedWithItems slqvOrdersNotInvoicedWithItems) =>
            slqvOrdersNotInvoicedWithItems == null ? null : slqvOrdersNotInvoicedWithItems.Target;
        /// <summary>
        /// Null converts to null. Otherwise each conversion builds a new wrapper, so converting the
        /// same row twice gives two distinct objects.
        /// </summary>
        public static implicit operator SlQvOrdersNotInvoicedWithItems(QvOrdersNotInvoicedWithItems qvOrdersNotInvoicedWithItems) =>
            qvOrdersNotInvoicedWithItems == null ? null : new SlQvOrdersNotInvoicedWithItems(qvOrdersNotInvoicedWithItems);

        /// <summary>
        /// Builds an empty SlPurchaseRequestOrder only to ask for its exportable attributes. The
        /// result does not depend on this wrapper's row.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            SlPurchaseRequestOrder slPurchaseRequestOrder = new SlPurchaseRequestOrder();
            return slPurchaseRequestOrder.GetExportableAttributes();
        }
        /// <summary>
        /// Same approach with an empty SlPurchaseRequestOrderItem, giving the item-level exportable
        /// attributes. The result is independent of this row.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableItemAttributes()
        {
            SlPurchaseRequestOrderItem slPurchaseRequestOrderItem = new SlPurchaseRequestOrderItem();
            return slPurchaseRequestOrderItem.GetExportableAttributes();
        }
    }
}
