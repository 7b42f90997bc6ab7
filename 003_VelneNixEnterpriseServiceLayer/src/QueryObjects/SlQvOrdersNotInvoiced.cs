/*
 * Wraps one orders-not-invoiced row (a QvOrdersNotInvoiced) as read-only properties that read
 * base.Target on each call. Raw amounts and dates are kept beside ToString variants. Amounts are
 * formatted with ConvertToFormatedNumberAtViewPage's default overload. Dates are converted from
 * UTC into PcStaticProxy.DefaultTimeZone and formatted with CsvTableDateFormat. Implicit
 * conversions map between wrapper and row, with null mapping to null, and the exportable
 * attributes come from a purchase request order.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{

    /// <summary>
    /// Tagged to the orders-not-invoiced report entity type. Getters need a wrapper built over a
    /// row, since each one dereferences base.Target.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ReportOrdersNotInvoiced)]
    public class SlQvOrdersNotInvoiced : SlObject<QvOrdersNotInvoiced>
    {
        [Invisible]
        public Int32 PurchaseRequestOrderId
        {
            get { return base.Target.PurchaseRequestOrderId; }
        }
        public String OrderNumber
        {
            get { return base.Target.OrderNumber; }
        }
        public String SupplierName
        {
            get { return base.Target.SupplierName; }
        }
        [Invisible]
        public Decimal OrderTotal
        {
            get { return base.Target.OrderTotal; }
        }
        /// <summary>
        /// OrdersTotal and OrderTotal are separate row fields, each passed through without
        /// calculation here.
        /// </summary>
        [Invisible]
        public Decimal OrdersTotal
        {
            get { return base.Target.OrdersTotal; }
        }
        [Invisible]
        public DateTime DateAuthorized
        {
            get { return base.Target.DateAuthorized; }
        }
        public String DepartmentName
        {
            get { return base.Target.DepartmentName; }
        }
        public String DepartmentCode
        {
            get { return base.Target.DepartmentCode; }
        }
        [Invisible]
        public String ChargeToName
        {
            get { return base.Target.ChargeToName; }
        }
        /// <summary>
        /// Invoiced, Uninvoiced and their totals are read as stored; this class does no arithmetic
        /// linking them to OrderTotal.
        /// </summary>
        [Invisible]
        public Decimal Invoiced
        {
            get { return base.Target.Invoiced; }
        }
        [Invisible]
        public Decimal InvoicedTotal
        {
            get { return base.Target.InvoicedTotal; }
        }
        [Invisible]
        public Decimal Uninvoiced
        {
            get { return base.Target.Uninvoiced; }
        }
        [Invisible]
        public Decimal UninvoicedTotal
        {
            get { return base.Target.UninvoicedTotal; }
        }
        public String CurrencySymbol
        {
            get { return base.Target.CurrencySymbol; }
        }
        public string ThreeLetterCode
        {
            get { return base.Target.ThreeLetterCode; }
        }
        public String CurrencyName
        {
            get { return base.Target.CurrencyName; }
        }
        public Decimal CurrencyConvRate
        {
            get { return base.Target.CurrencyConvRate; }
        }
        public String Notes
        {
            get { return base.Target.Notes; }
        }
        public String SupplierNotes
        {
            get { return base.Target.SupplierNotes; }
        }
        public Boolean IsDelete
        {
            get { return base.Target.IsDelete; }
        }
        [Invisible]
        public DateTime DeliveryDate
        {
            get { return base.Target.DeliveryDate;}
        }
        /// <summary>
        /// DeliveryDate is non-nullable and always converted. ConvertTimeFromUtc throws if its Kind
        /// is Local, and the same applies to DateAuthorizedToString.
        /// </summary>
        public String DeliveryDateToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(
                                      base.Target.DeliveryDate,
                                      PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        public String DateAuthorizedToString
        {
            get
            {
                return TimeZoneInfo.ConvertTimeFromUtc(
                                      base.Target.DateAuthorized,
                                      PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }
        /// <summary>
        /// Uses the default number format; no unit-price format is chosen in this class.
        /// </summary>
        public String OrderTotalToString
        {
            get
            {
                return base.Target.OrderTotal.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String InvoicedToString
        {
            get
            {
                return base.Target.Invoiced.ConvertToFormatedNumberAtViewPage();
            }
        }
        public String UninvoicedToString
        {
            get
            {
                return base.Target.Uninvoiced.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Exposes the row's FromPunchOut flag under this property name.
        /// </summary>
        [Invisible]
        public Boolean FromPunchout
        {
            get { return base.Target.FromPunchOut; }
        }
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
        /// Passed through as the row's string, with no date parsing.
        /// </summary>
        public String BudgetMonth { get { return base.Target.BudgetMonth; } }

        public SlQvOrdersNotInvoiced()
        {
        }

        public SlQvOrdersNotInvoiced(QvOrdersNotInvoiced qvOrdersNotInvoiced)
            : base(qvOrdersNotInvoiced)
        {

        }

        /// <summary>
        /// The object cast gives a reference null check. A null wrapper yields null, otherwise the
        /// wrapped Target.
        /// </summary>
        public static implicit operator QvOrdersNotInvoiced(SlQvOrdersNotInvoiced slqvOrdersNotInvoiced)
        {
            return ((object)slqvOrdersNotInvoiced == null) ? null : slqvOrdersNotInvoiced.Target;
        }

        /// <summary>
        /// Null maps to null; any other row gets a fresh wrapper on each conversion.
        /// </summary>
        public static implicit operator SlQvOrdersNotInvoiced(QvOrdersNotInvoiced qvOrdersNotInvoiced)
        {
            return ((object)qvOrdersNotInvoiced == null) ? null : new SlQvOrdersNotInvoiced(qvOrdersNotInvoiced);
        }
        /// <summary>
        /// Builds a new SlPurchaseRequestOrder and returns its list, so the result is the same for
        /// every wrapper whatever its row.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var slSupplier = new SlPurchaseRequestOrder();
            return slSupplier.GetExportableAttributes();

        }
    }

}
