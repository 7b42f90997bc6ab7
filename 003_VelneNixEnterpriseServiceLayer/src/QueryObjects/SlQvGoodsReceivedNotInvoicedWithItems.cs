using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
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
    /// Report DTO Object for "Goods Received Not Invoiced".
    /// </summary>
    [EntityRelatedTo(ReportEntityType.PurchaseRequestOrders)]
    public class SlQvGoodsReceivedNotInvoicedWithItems : SlObject<QvGoodsReceivedNotInvoicedWithItems>
    {
        #region Needed to separate Values in CSV file

        /// <summary>
        /// Gets the Purchase Request identifier.
        /// </summary>
        /// <value>
        /// The Purchase Request Order identifier.
        /// </value>
        [Invisible]
        public int PurchaseRequestOrderId => Target.PurchaseRequestOrderId;

        /// <summary>
        /// Gets the PurchaseOrderOrder.OrderNumber.
        /// </summary>
        /// <value>
        /// The purchase Request Order Order Number
        /// </value>
        public string OrderNumber => Target.OrderNumber;

        /// <summary>
        /// Supplier Name.
        /// </summary>
        public string SupplierName => Target.SupplierName;

        /// <summary>
        /// Needed to calculated "Invoice", "Invoiced Total" and "Uninvoiced Total"
        /// </summary>
        [Invisible]
        public decimal OrderTotal => Target.OrderTotal;

        /// <summary>
        /// Needed to Order by "Purchase Request Order.Order Number"
        /// </summary>
        [Invisible]
        public decimal OrdersTotal => Target.OrdersTotal;

        /// <summary>
        /// OrderTotal to string -View Page - under the same conditions as "OrderTotal"
        /// </summary>
        public string OrderTotalToString => Target.OrderTotal.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// For Needed to Order by "Date Authorized"
        /// </summary>
        [Invisible]
        public DateTime DateAuthorized => Target.DateAuthorized;

        /// <summary>
        /// For Needed to DateAuthorized and to display Date Authorized in CSV file
        /// </summary>
        public string DateAuthorizedToString => TimeZoneInfo.ConvertTimeFromUtc(Target.DateAuthorized, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        /// <summary>
        /// Used in CSV file.
        /// </summary>
        public string DepartmentName => Target.DepartmentName;

        /// <summary>
        /// Charge To Name.
        /// </summary>
        [Invisible]
        public string ChargeToName => Target.ChargeToName;

        /// <summary>
        /// Gets the Purchase Request Order invoiced
        /// </summary>
        [Invisible]
        public decimal Invoiced => Target.Invoiced;

        /// <summary>
        /// Result of "InvoiceTotal" * PurchaseRequestOrders.Currency.CurrencyConvRate
        /// </summary>
        [Invisible]
        public decimal InvoicedTotal => Target.InvoicedTotal;

        /// <summary>
        /// Gets the Purchase Request Order uninvoiced
        /// </summary>
        [Invisible]
        public decimal Uninvoiced => Target.Uninvoiced;

        /// <summary>
        /// Result of "Uninvoiced" * PurchaseRequestOrder.Currency.CurrencyConvRate 
        /// </summary>
        [Invisible]
        public decimal UninvoicedTotal => Target.UninvoicedTotal;

        /// <summary>
        /// Invoice to string view Page - under the same conditions as "Invocie"
        /// </summary>
        public string InvoicedToString => Target.Invoiced.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Invoice Total to string view page - under the same conditions as "Invoice Total"
        /// </summary>
        [Invisible]
        public string InvoicedTotalToString => Target.InvoicedTotal.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Uninvoiced to string view Page - under the same conditions as "Uninvoiced"
        /// </summary>
        public string UninvoicedToString => Target.Uninvoiced.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Uninvoiced Total to string view page - under the same conditions as "Uninvoiced Total"
        /// </summary>
        [Invisible]
        public string UninvoicedTotalToString => Target.UninvoicedTotal.ConvertToFormatedNumberAtViewPage();

        #endregion
        #region Currencies

        /// <summary>
        /// The Currency configurated - culture ID decriminated for the Currency used.
        /// </summary>
        public string ThreeLetterCode => Target.ThreeLetterCode;

        /// <summary>
        /// The Symbol of the Currency Configurated
        /// </summary>
        public string CurrencySymbol => Target.CurrencySymbol;

        /// <summary>
        /// The Currency
        /// </summary>
        public string CurrencyName => Target.CurrencyName;

        /// <summary>
        /// Currency Configurated Conversion Rate
        /// </summary>
        [Invisible]
        public decimal CurrencyConvRate => Target.CurrencyConvRate;

        /// <summary>
        /// Currency Configurated Rate to string view page
        /// </summary>
        public string CurrencyConvRateToString => Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();

        #endregion

        #region Items
        /// <summary>
        /// For "Purchase Request Order Notes" and "Notes"
        /// </summary>
        public string Notes => Target.Notes;
        /// <summary>
        /// For "Purchase Request Order Supplier Notes" and "Supplier's Notes"
        /// </summary>
        public string SupplierNotes => Target.SupplierNotes;

        /// <summary>
        /// For "Receive Uninvoiced"
        /// </summary>
        [Invisible]
        public decimal ReceivedUninvoiced => Target.ReceivedUninvoiced;
        /// <summary>
        /// For "Total Receive Uninvoice"
        /// </summary>
        [Invisible]
        public decimal TotalReceivedUninvoiced => Target.TotalReceivedUninvoiced;

        /// <summary>
        /// For "Unit Price"
        /// </summary>
        [Invisible]
        public decimal ItemPrice => Target.ItemPrice;
        /// <summary>
        /// For "Qty" and "Quantity"
        /// </summary>
        [Invisible]
        public decimal ItemQty => Target.ItemQty;
        /// <summary>
        /// For "Total"
        /// </summary>
        [Invisible]
        public decimal ItemTotal => Target.ItemTotal;

        /// <summary>
        /// Received Uninvoiced to string View page. Under the same conditions as "Received Uninvoiced"
        /// </summary>
        public string ReceivedUninvoicedToString => Target.ReceivedUninvoiced.ConvertToFormatedNumberAtViewPage();
        /// <summary>
        /// Total Received Uninvoiced to string View page. Under the same conditions as "Total "Received Uninvoiced"
        /// </summary>
        [Invisible]
        public string TotalReceivedUninvoicedToString => Target.TotalReceivedUninvoiced.ConvertToFormatedNumberAtViewPage();
        /// <summary>
        /// Unit prices use UnitPriceDecimalFormat when it is set, and fall back to the general
        /// DecimalFormat when it is null or empty. No other amount in this class uses this field.
        /// It is a field initializer, so configuration is read once per wrapper, at creation. That
        /// includes wrappers made by implicit conversion, and it happens even if ItemPriceToString
        /// is never read. Later configuration changes do not affect an existing wrapper.
        /// </summary>
        private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;
        /// <summary>
        /// Item Price to string View page. Under the same conditions as Unit Price"
        /// </summary>
        public string ItemPriceToString => Target.ItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
        /// <summary>
        /// Item Qty to string View page. Under the same conditions as "Qty" or Quantity.
        /// </summary>
        public string ItemQtyToString => Target.ItemQty.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Item Total to string View page. Under the same conditions as "Total"
        /// </summary>
        public string ItemTotalToString => Target.ItemTotal.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Item Charge To Name.
        /// </summary>
        public string ItemChargeToName => Target.ItemChargeToName;

        /// <summary>
        /// Item Description - shown in CSV file
        /// </summary>
        public string ItemDescription => Target.ItemDescription;

        /// <summary>
        /// Item Requester Name
        /// </summary>
        public string PORequester => Target.PORequester;

        /// <summary>
        /// Item Received.
        /// </summary>
        [Invisible]
        public decimal ItemReceived => Target.ItemReceived;
        /// <summary>
        /// Item Received Not Invoiced.
        /// </summary>
        [Invisible]
        public decimal ItemReceivedNotInvoiced => Target.ItemReceivedNotInvoiced;

        /// <summary>
        /// Item Invoiced.
        /// </summary>
        [Invisible]
        public decimal ItemInvoiced => Target.ItemInvoiced;

        /// <summary>
        /// Item Uninvoiced.
        /// </summary>
        [Invisible]
        public decimal ItemUninvoiced => Target.ItemUninvoiced;

        /// <summary>
        /// Item Remaining.
        /// </summary>
        [Invisible]
        public decimal ItemRemaining => Target.ItemRemaining;

        /// <summary>
        /// Item Received to string View page - under the same conditions as "Item Received"
        /// </summary>
        public string ItemReceivedToString => Target.ItemReceived.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Item Received Not Invoiced to string View Page - under the same conditions as ItemReceivedNotInvoiced
        /// </summary>
        public string ItemReceivedNotInvoicedToString => Target.ItemReceivedNotInvoiced.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Item Invoiced to string View Page - under the same conditions as ItemInvoiced
        /// </summary>
        public string ItemInvoicedToString => Target.ItemInvoiced.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Item Uninvoiced to string View Page - under the same conditions as ItemUninvoiced
        /// </summary>
        public string ItemUninvoicedToString => Target.ItemUninvoiced.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Item Remaining to string View Page - under the same conditions as ItemRemaining
        /// </summary>
        public string ItemRemainingToString => Target.ItemRemaining.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// ItemUnitOfMeasure - for CSV column
        /// </summary>
        public string ItemUnitOfMeasure => Target.ItemUnitOfMeasure;
        /// <summary>
        /// Department Code.
        /// </summary>
        public string DepartmentCode => Target.DepartmentCode;
        /// <summary>
        /// GL Code.
        /// </summary>
        public string GLCode => Target.GLCode;

        /// <summary>
        /// ExpAttribute1 to ExpAttribute10 are ten string columns read straight from the row with
        /// no formatting. Unlike the raw decimal members above, none of them carries [Invisible].
        /// </summary>
        public string ExpAttribute1 => Target.ExpAttribute1;

        public string ExpAttribute2 => Target.ExpAttribute2;

        public string ExpAttribute3 => Target.ExpAttribute3;

        public string ExpAttribute4 => Target.ExpAttribute4;

        public string ExpAttribute5 => Target.ExpAttribute5;

        public string ExpAttribute6 => Target.ExpAttribute6;

        public string ExpAttribute7 => Target.ExpAttribute7;

        public string ExpAttribute8 => Target.ExpAttribute8;

        public string ExpAttribute9 => Target.ExpAttribute9;

        public string ExpAttribute10 => Target.ExpAttribute10;



        #endregion

        /// <summary>
        /// Parameterless constructor, kept alongside the row constructor.
        /// </summary>
        public SlQvGoodsReceivedNotInvoicedWithItems() { }

        /// <summary>
        /// Wraps the given row. The implicit conversion below uses this constructor.
        /// </summary>
        public SlQvGoodsReceivedNotInvoicedWithItems(QvGoodsReceivedNotInvoicedWithItems qvGoodsReceivedNotInvoicedWithItems) 
            : base(qvGoodsReceivedNotInvoicedWithItems) { }

        /// <summary>
        /// Returns the wrapped row itself rather than a copy. Edits made through the result are
        /// what the getters here read next.
        /// </summary>
        public static implicit operator QvGoodsReceivedNotInvoicedWithItems(SlQvGoodsReceivedNotInvoicedWithItems slqvGoodsReceivedNotInvoicedWithItems)
        {
            // A null wrapper converts to null instead of throwing.
            return slqvGoodsReceivedNotInvoicedWithItems == null ? null : slqvGoodsReceivedNotInvoicedWithItems.Target;
        }

        /// <summary>
        /// Each non-null row gets a new wrapper, so two conversions of one row give two wrappers
        /// over the same data.
        /// </summary>
        public static implicit operator SlQvGoodsReceivedNotInvoicedWithItems(QvGoodsReceivedNotInvoicedWithItems qvGoodsReceivedNotInvoicedWithItems)
        {
            // A null row maps to a null wrapper.
            return qvGoodsReceivedNotInvoicedWithItems == null ? null : new SlQvGoodsReceivedNotInvoicedWithItems(qvGoodsReceivedNotInvoicedWithItems);
        }

        /// <summary>
        /// Exportable attributes come from the purchase request order type, matching the
        /// EntityRelatedTo marker on this class. Nothing from this report row is passed in, so the
        /// result does not depend on which row it is called on.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            // A new SlPurchaseRequestOrder is built on every call, only to ask it for its
            // attribute list.
            var dependant = new SlPurchaseRequestOrder();
            return dependant.GetExportableAttributes();
        }
    }
}
