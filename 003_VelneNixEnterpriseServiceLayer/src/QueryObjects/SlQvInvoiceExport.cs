/*
 * Wraps one QvInvoiceExport row, held as Target by the SlObject base, so an invoice export can
 * read it as a flat set of properties. Most members pass a Target field straight through. Numbers
 * get string forms from ConvertToFormatedNumberAtViewPage, and status codes are cast to SlInvoice
 * and SlSupplier enumerations or localized with ToLocalizedString. Dates are formatted with the
 * configured CSV table date format: some are converted from UTC to PcStaticProxy.DefaultTimeZone
 * first, and others are printed as stored. Notes is the only property that writes back to the row,
 * and the export column list is taken from SlInvoice.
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
    /// Links the wrapper to the QvInvoiceExport report entity type. As in the goods-received
    /// wrapper, values are read from Target on every access and nothing is stored in the wrapper
    /// itself.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.QvInvoiceExport)]
    public class SlQvInvoiceExport : SlObject<QvInvoiceExport>
    {
        #region Attributes

        [Invisible]
        public int Id => Target.Id;

        public string InvoiceNumber => Target.InvoiceNumber;

        [Invisible]
        public System.DateTime Date => Target.Date;

        public string CurrencySymbol => Target.CurrencySymbol;

        [Invisible]
        public decimal CurrencyConvRate => Target.CurrencyConvRate;

        public string CurrencyName => Target.CurrencyName;

        public string ThreeLetterCode => Target.ThreeLetterCode;

        [Invisible]
        public decimal NettTotal => Target.NettTotal;

        [Invisible]
        public decimal Tax => Target.Tax;

        /// <summary>
        /// Derived here rather than read from the row. Example: NettTotal 100.00 plus Tax 20.00
        /// gives 120.00. TotalToString repeats the same sum from Target, so any change to how the
        /// total is built must be made in both places.
        /// </summary>
        [Invisible]
        public decimal Total => NettTotal + Tax;

        public string Terms => Target.Terms;

        public string SupplierName => Target.SupplierName;

        public string SupplierCode => Target.SupplierCode;

        public string SupplierPhone => Target.SupplierPhone;

        public string SupplierAddress => Target.SupplierAddress;

        public string SupplierEmail => Target.SupplierEmail;

        public string SupplierContactName => Target.SupplierContactName;

        public string SupplierContactEmail => Target.SupplierContactEmail;

        public string SupplierContactPhone => Target.SupplierContactPhone;

        public string SupplierComment => Target.SupplierComment;

        [Invisible]
        public System.DateTime? ReceiptDate => Target.ReceiptDate;

        public string DeliveryName => Target.DeliveryName;

        public string DeliveryAddress => Target.DeliveryAddress;

        public string DeliveryPhone => Target.DeliveryPhone;

        [Invisible]
        public System.DateTime? DueDate => Target.DueDate;

        [Invisible]
        public System.DateTime? PostingDate => Target.PostingDate;

        public string OrderNumber => Target.OrderNumber;

        [Invisible]
        public SlInvoice.StatusApproval ApprovalStatus => (SlInvoice.StatusApproval)Target.ApprovalStatus;

        [Invisible]
        public SlInvoice.StatusPosted PostingStatus => (SlInvoice.StatusPosted)Target.PostingStatus;

        /// <summary>
        /// Localizes Target's own value rather than the cast enum from ApprovalStatus, so the text
        /// depends on the type of Target.ApprovalStatus. PostingStatusToString below works the same
        /// way.
        /// </summary>
        public string ApprovalStatusToString => Target.ApprovalStatus.ToLocalizedString();

        public string PostingStatusToString => Target.PostingStatus.ToLocalizedString();

        public string CompanyCode => Target.CompanyCode;

        public string CompanyName => Target.CompanyName;

        public string CompanyAddress => Target.CompanyAddress;

        public string CompanyPhone => Target.CompanyPhone;

        public string CompanyEmail => Target.CompanyEmail;

        [Invisible]
        public System.DateTime CompanyStartsOfFinancialYear => Target.CompanyStartsOfFinancialYear;

        public string DepartmentName => Target.DepartmentName;

        public string DepartmentLocation => Target.DepartmentLocation;

        public string DepartmentCode => Target.DepartmentCode;

        [Invisible]
        public SlSupplier.FederalSunshineClasification FederalSunshineClasification => (SlSupplier.FederalSunshineClasification)Target.FederalSunshineClasification;
        
        /// <summary>
        /// This is the one settable member. Assigning Notes writes straight into the wrapped row,
        /// so the change is visible through every wrapper that shares that Target.
        /// </summary>
        public string Notes
        {
            get { return Target.Notes; }
            set { Target.Notes = value; }
        }

        [Invisible]
        public string ChargeName => Target.ChargeName;

        [Invisible]
        public string ChargeDescription => Target.ChargeDescription;

        /// <summary>
        /// Formats Date as stored, with no time-zone conversion. CreatedOnToString and the
        /// authorized, forwarded and rejected date strings further down do convert. The receipt,
        /// due and posting dates below are also left unconverted.
        /// </summary>
        public string DateToString => Target.Date.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string CurrencyConvRateToString => Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage();

        public string NettTotalToString => Target.NettTotal.ConvertToFormatedNumberAtViewPage();

        public string TaxToString => Target.Tax.ConvertToFormatedNumberAtViewPage();

        public string TotalToString => (Target.NettTotal + Target.Tax).ConvertToFormatedNumberAtViewPage();

        /// <summary>
        /// A null date gives an empty string rather than a formatted default value. DueDateToString
        /// and PostingDateToString follow the same rule.
        /// </summary>
        public string ReceiptDateToString => Target.ReceiptDate.HasValue ? Target.ReceiptDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string DueDateToString => Target.DueDate.HasValue ? Target.DueDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string PostingDateToString => Target.PostingDate.HasValue ? Target.PostingDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        public string FederalSunshineClasificationToString => Target.FederalSunshineClasification.ToLocalizedString();

        public string AuthorizedByFullName => Target.AuthorizedByFullName;

        public string ForwardedToFullName => Target.ForwardedToFullName;

        public string RejectedByFullName => Target.RejectedByFullName;

        public string PostedByFullName => Target.PostedByFullName;

        public string CreatedByFullName => Target.CreatedByFullName;

        /// <summary>
        /// CreatedOn is offered only in this converted form. It is read as UTC and shifted into
        /// PcStaticProxy.DefaultTimeZone, and ConvertTimeFromUtc throws ArgumentException if the
        /// value's Kind is Local.
        /// </summary>
        public string CreatedOnToString => System.TimeZoneInfo.ConvertTimeFromUtc(Target.CreatedOn, PcStaticProxy.DefaultTimeZone)
            .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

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

        public int TaxCodeForSage => Target.TaxCodeForSage;

        [Invisible]
        public System.DateTime? AuthorizedDate => Target.AuthorizedDate;

        [Invisible]
        public System.DateTime? ForwardedDate => Target.ForwardedDate;

        [Invisible]
        public System.DateTime? RejectedDate => Target.RejectedDate;

        public string AuthorizedByEmail => Target.AuthorizedByEmail;

        public string ForwardedToEmail => Target.ForwardedToEmail;

        public string RejectedByEmail => Target.RejectedByEmail;

        public string PostedByEmail => Target.PostedByEmail;

        public string CreatedByEmail => Target.CreatedByEmail;


        /// <summary>
        /// Converts only when a date is present, and a null AuthorizedDate yields an empty string.
        /// Example: 23:30 UTC with a default zone of UTC+1 appears on the following calendar day.
        /// The forwarded and rejected dates below use the same pattern.
        /// </summary>
        public string AuthorizedDateToString => Target.AuthorizedDate.HasValue
            ? System.TimeZoneInfo.ConvertTimeFromUtc(Target.AuthorizedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat)
            : string.Empty;

        public string ForwardedDateToString => Target.ForwardedDate.HasValue
            ? System.TimeZoneInfo.ConvertTimeFromUtc(Target.ForwardedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat)
            : string.Empty;

        public string RejectedDateToString => Target.RejectedDate.HasValue
            ? System.TimeZoneInfo.ConvertTimeFromUtc(Target.RejectedDate.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat)
            : string.Empty;

        #endregion

        #region Constructors

        public SlQvInvoiceExport()
        {
        }

        /// <summary>
        /// Passes the row to the SlObject base, and the properties read it back as Target.
        /// </summary>
        public SlQvInvoiceExport(QvInvoiceExport qvInvoice)
            : base(qvInvoice)
        {
        }
        #endregion

        #region Casting operators

        public static implicit operator QvInvoiceExport(SlQvInvoiceExport slqvInvoice)
        {
            // A null wrapper unwraps to null instead of throwing.
            return slqvInvoice == null ? null : slqvInvoice.Target;
        }

        public static implicit operator SlQvInvoiceExport(QvInvoiceExport qvInvoice)
        {
            // Each cast creates a fresh wrapper around the same row. A null row stays null.
            return qvInvoice == null ? null : new SlQvInvoiceExport(qvInvoice);
        }
        #endregion

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            // The column list comes from a new SlInvoice built with its parameterless constructor.
            // Export columns therefore follow SlInvoice's attributes rather than the properties
            // declared on this class.
            SlInvoice slInvoice = new SlInvoice();
            return slInvoice.GetExportableAttributes();
        }
    }
}
