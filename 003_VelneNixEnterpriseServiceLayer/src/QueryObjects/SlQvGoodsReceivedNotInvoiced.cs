/*
 * Exposes one row of the goods-received-not-invoiced report by wrapping a
 * QvGoodsReceivedNotInvoiced, held as Target by the SlObject base. Every property is a read-only
 * pass-through to Target. Amounts and the conversion rate also come as strings built by
 * ConvertToFormatedNumberAtViewPage. The two dates are shifted from UTC into
 * PcStaticProxy.DefaultTimeZone and then formatted with the configured CSV table date format.
 * Implicit casts move between the wrapper and the row, and the export column list is taken from
 * SlPurchaseRequestOrder.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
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

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Ties the wrapper to the QvGoodsReceivedNotInvoiced report entity type. Each property below
    /// reads the wrapped row at the moment it is called, so no value is cached in the wrapper.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.QvGoodsReceivedNotInvoiced)]
    public class SlQvGoodsReceivedNotInvoiced : SlObject<QvGoodsReceivedNotInvoiced>
    {
        #region Attributes

        /// <summary>
        /// Raw numeric and date values carry Invisible. The per-order ToString forms are left
        /// unmarked, while the running-total ToString forms are marked as well.
        /// </summary>
        [Invisible]
        public int PurchaseRequestOrderId => Target.PurchaseRequestOrderId;

        public string OrderNumber => Target.OrderNumber;

        public string SupplierName => Target.SupplierName;
        [Invisible]
        public decimal OrderTotal => Target.OrderTotal;

        /// <summary>
        /// Formats Target.OrderTotal directly, so it always agrees with the OrderTotal property
        /// above.
        /// </summary>
        public string OrderTotalToString => Target.OrderTotal.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public decimal OrdersTotal => Target.OrdersTotal;

        [Invisible]
        public System.DateTime DateAuthorized => Target.DateAuthorized;

        /// <summary>
        /// ConvertTimeFromUtc treats DateAuthorized as UTC and throws ArgumentException if its Kind
        /// is Local. Example: 14:00 UTC with a default zone of UTC+2 becomes 16:00 before
        /// CsvTableDateFormat is applied.
        /// </summary>
        public string DateAuthorizedToString => System.TimeZoneInfo.ConvertTimeFromUtc(Target.DateAuthorized, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string DepartmentName => Target.DepartmentName;
        [Invisible]
        public string ChargeToName => Target.ChargeToName;
        [Invisible]
        public decimal Invoiced => Target.Invoiced;
        [Invisible]
        public decimal InvoicedTotal => Target.InvoicedTotal;
        [Invisible]
        public decimal Uninvoiced => Target.Uninvoiced;
        [Invisible]
        public decimal UninvoicedTotal => Target.UninvoicedTotal;

        public string InvoicedToString => Target.Invoiced.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public string InvoicedTotalToString => Target.InvoicedTotal.ConvertToFormatedNumberAtViewPage();

        public string UninvoicedToString => Target.Uninvoiced.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public string UninvoicedTotalToString => Target.UninvoicedTotal.ConvertToFormatedNumberAtViewPage();

        public string CurrencySymbol => Target.CurrencySymbol;

        public string CurrencyName => Target.CurrencyName;

        public string ThreeLetterCode => Target.ThreeLetterCode;
        [Invisible]
        public decimal CurrencyConvRate => Target.CurrencyConvRate;

        public string CurrencyConvRateToString => Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();

        public string Notes => Target.Notes;

        public string SupplierNotes => Target.SupplierNotes;
        [Invisible]
        public decimal ReceivedUninvoiced => Target.ReceivedUninvoiced;
        [Invisible]
        public decimal TotalReceivedUninvoiced => Target.TotalReceivedUninvoiced;

        public string ReceivedUninvoicedToString => Target.ReceivedUninvoiced.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public string TotalReceivedUninvoicedToString => Target.TotalReceivedUninvoiced.ConvertToFormatedNumberAtViewPage();

        public bool IsDelete => Target.IsDelete;

        [Invisible]
        public System.DateTime DeliveryDate => Target.DeliveryDate;

        /// <summary>
        /// Uses the same UTC-to-default-zone step as DateAuthorizedToString, so a delivery stored
        /// near midnight UTC can show on the previous or next calendar day.
        /// </summary>
        public string DeliveryDateToString => System.TimeZoneInfo.ConvertTimeFromUtc(Target.DeliveryDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string DepartmentCode => Target.DepartmentCode;

        public string BudgetMonth => Target.BudgetMonth;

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

        #region Constructors

        public SlQvGoodsReceivedNotInvoiced()
        {
        }

        /// <summary>
        /// Hands the row to the SlObject base, and the properties above read it back as Target.
        /// </summary>
        public SlQvGoodsReceivedNotInvoiced(QvGoodsReceivedNotInvoiced qvGoodsReceivedNotInvoiced)
            : base(qvGoodsReceivedNotInvoiced)
        {
        }

        #endregion

        #region Casting operators

        public static implicit operator QvGoodsReceivedNotInvoiced(SlQvGoodsReceivedNotInvoiced slqvGoodsReceivedNotInvoiced)
        {
            // A null wrapper unwraps to null instead of throwing.
            return slqvGoodsReceivedNotInvoiced == null ? null : slqvGoodsReceivedNotInvoiced.Target;
        }

        public static implicit operator SlQvGoodsReceivedNotInvoiced(QvGoodsReceivedNotInvoiced qvGoodsReceivedNotInvoiced)
        {
            // Each cast builds a new wrapper, so two casts of the same row give distinct objects
            // that share one Target. A null row stays null.
            return qvGoodsReceivedNotInvoiced == null ? null : new SlQvGoodsReceivedNotInvoiced(qvGoodsReceivedNotInvoiced);
        }

        #endregion
        
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            // A throwaway SlPurchaseRequestOrder built with its parameterless constructor supplies
            // the attributes. The export columns for this report are therefore whatever that class
            // reports, not a list drawn from the properties declared here.
            SlPurchaseRequestOrder slPurchaseRequestOrder = new SlPurchaseRequestOrder();
            return slPurchaseRequestOrder.GetExportableAttributes();
        }
    }
}
