/*
 * Presents one purchase-order invoice row from the business-layer custom-integration query to the
 * service layer, and forwards each value read-only from Target. Raw dates and amounts carry the
 * Invisible attribute. Each of them has a string twin that formats it: amounts go through
 * ConvertToFormatedNumberAtViewPage, and dates use the configured CSV table date format, with most
 * dates first shifted from UTC into PcStaticProxy.DefaultTimeZone. Implicit conversions map
 * between the wrapper and the business object. The list of exportable attributes comes from
 * SlInvoice, not from the properties declared here.
 */
using System;
using System.Collections.Generic;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// ReportEntityType resolves through the using static import of Report, which brings that
    /// class's nested types into scope.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.PurchaseOrderInvoiceCustomIntegration)]
    public class SlQvInvoiceCustomIntegration : SlObject<BusinessLayer.QueryObjects.QvInvoiceCustomIntegration>
    {
        public string InvoiceNumber => Target.InvoiceNumber;

        [Invisible]
        public DateTime? InvoiceDate => Target.InvoiceDate;

        [Invisible]
        public int Currency => Target.CurrencyCode;

        public string ThreeLetterCode => Target.CurrencyThreeLetterCode;

        [Invisible]
        public decimal InvoiceNettTotal => Target.InvoiceNettTotal;

        [Invisible]
        public decimal InvoiceTax => Target.InvoiceTax;

        [Invisible]
        public decimal InvoiceTotal => Target.InvoiceTotal;

        [Invisible]
        public decimal InvoiceTotalBaseCurrency => Target.InvoiceTotalBaseCurrency;

        [Invisible]
        public decimal CurrencyConvRate => Target.CurrencyConvRate;

        public string PoNumber => Target.PoNumber;

        public string Department => Target.Department;

        public string Term => Target.Term;

        public string Supplier => Target.Supplier;

        public string SupplierCode => Target.SupplierCode;

        [Invisible]
        public DateTime? ReceiptDate => Target.ReceiptDate;

        [Invisible]
        public DateTime? DueDate => Target.DueDate;

        [Invisible]
        public DateTime? PostingDate => Target.PostingDate;

        [Invisible]
        public DateTime? CreatedDate => Target.CreatedDate;

        public string ApprovedBy => Target.ApprovedBy;

        public string HeaderPoText => Target.HeaderPoText;

        public string ExtensionData => Target.ExtensionData;

        public string CompanyCode => Target.CompanyCode;

        public string CompanyName => Target.CompanyName;

        public string ItemCategoryCode => Target.ItemCategoryCode;

        public string DepartmentCode => Target.DepartmentCode;

        [Invisible]
        public decimal DiscountValue => Target.DiscountValue;

        [Invisible]
        public DateTime? DateAdded => Target.DateAdded;

        public string InternalNotes => Target.InternalNotes;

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

        /// <summary>
        /// Unlike the other date strings, InvoiceDate is formatted as stored, with no UTC-to-local
        /// shift. A null date gives an empty string rather than null.
        /// </summary>
        public string InvoiceDateToString => Target.InvoiceDate != null ? Target.InvoiceDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        /// <summary>
        /// All five amount strings use this same extension, so changing its output changes every
        /// amount column at once.
        /// </summary>
        public string InvoiceNettTotalToString => Target.InvoiceNettTotal.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// Approval and posting statuses are already strings on Target and pass through unformatted
        /// despite the ToString suffix.
        /// </summary>
        public string ApprovalStatusToString => Target.ApprovalStatus;

        public string PostingStatusToString => Target.PostingStatus;

        public string InvoiceTaxToString => Target.InvoiceTax.ConvertToFormatedNumberAtViewPage();

        public string InvoiceTotalToString => Target.InvoiceTotal.ConvertToFormatedNumberAtViewPage();

        public string InvoiceTotalBaseCurrencyToString => Target.InvoiceTotalBaseCurrency.ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// The stored value is taken as UTC and shifted into PcStaticProxy.DefaultTimeZone before
        /// formatting, so the calendar day can change: 23:30 UTC in a zone two hours ahead becomes
        /// 01:30 on the next day. TimeZoneInfo.ConvertTimeFromUtc throws ArgumentException when the
        /// value's Kind is Local, and a null date gives an empty string.
        /// </summary>
        public string DueDateToString => Target.DueDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.DueDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        public string PostingDateToString => Target.PostingDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.PostingDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string ReceiptDateToString => Target.ReceiptDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ReceiptDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string CreatedDateToString => Target.CreatedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.CreatedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string DateAddedToString => Target.DateAdded != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.DateAdded, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string CurrencyConvRateToString => Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();

        [Invisible]
        public DateTime? AuthorizedDate => Target.AuthorizedDate;
        [Invisible]
        public DateTime? ForwardedDate => Target.ForwardedDate;
        [Invisible]
        public DateTime? RejectedDate => Target.RejectedDate;
        /// <summary>
        /// The people who authorized, forwarded, rejected, posted and created the invoice appear as
        /// separate email and full-name strings, read straight from Target.
        /// </summary>
        public string AuthorizedByEmail => Target.AuthorizedByEmail;
        public string AuthorizedByFullName => Target.AuthorizedByFullName;
        public string ForwardedToEmail => Target.ForwardedToEmail;
        public string ForwardedToFullName => Target.ForwardedToFullName;
        public string RejectedByEmail => Target.RejectedByEmail;
        public string RejectedByFullName => Target.RejectedByFullName;
        public string PostedByEmail => Target.PostedByEmail;
        public string PostedByFullName => Target.PostedByFullName;
        public string CreatedByEmail => Target.CreatedByEmail;
        public string CreatedByFullName => Target.CreatedByFullName;
        /// <summary>
        /// The approval-workflow dates use the same UTC shift and CSV date format as
        /// DueDateToString.
        /// </summary>
        public string AuthorizedDateToString => Target.AuthorizedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.AuthorizedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        public string ForwardedDateToString => Target.ForwardedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ForwardedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        public string RejectedDateToString => Target.RejectedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.RejectedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public SlQvInvoiceCustomIntegration()
        { }

        public SlQvInvoiceCustomIntegration(BusinessLayer.QueryObjects.QvInvoiceCustomIntegration qvInvoiceCustomInvoiceIntegration)
            : base(qvInvoiceCustomInvoiceIntegration)
        { }

        public static implicit operator BusinessLayer.QueryObjects.QvInvoiceCustomIntegration(SlQvInvoiceCustomIntegration slQvInvoiceCustomInvoiceIntegration)
        {
            // A null wrapper converts to null; otherwise the wrapped business object itself is
            // returned.
            return slQvInvoiceCustomInvoiceIntegration == null ? null : slQvInvoiceCustomInvoiceIntegration.Target;
        }

        public static implicit operator SlQvInvoiceCustomIntegration(BusinessLayer.QueryObjects.QvInvoiceCustomIntegration qvInvoiceCustomInvoiceIntegration)
        {
            // Each conversion from a non-null business object allocates a new wrapper around it.
            return qvInvoiceCustomInvoiceIntegration == null ? null : new SlQvInvoiceCustomIntegration(qvInvoiceCustomInvoiceIntegration);
        }

        /// <summary>
        /// Every call builds a new SlInvoice and returns its exportable attributes, so SlInvoice
        /// decides which columns can be exported, not this class.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var slInvoice = new SlInvoice();
            return slInvoice.GetExportableAttributes();
        }
    }
}
