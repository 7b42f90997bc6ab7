using System;
using System.Resources;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.ServiceLayer.Objects.SlInvoice;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using static VelneNix.Enterprise.ServiceLayer.Objects.SlSupplier;
using VelneNix.Shared.WebCommon.Extensions;

using ReportEntityTypeEnum = VelneNix.Enterprise.BusinessLayer.Objects.Report.ReportEntityType;
// This namespace represents additional metadata over businesslayer to the Enterprise project
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
	/// <summary>
	/// Ties this view to the InvoiceAuditTrail report entity type. Unlike the department view, it
	/// has a parameterless constructor and one writable property, Notes.
	/// </summary>
	[VelneNix.Enterprise.Common.Infrastructure.EntityRelatedToAttribute(ReportEntityTypeEnum.InvoiceAuditTrail)] 
	public class SlQvInvoiceAuditTrail : SlObject<QvInvoiceAuditTrail>
	{
		#region Properties

		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Int32 Id { get { return Target.Id; } }
		
		public String Number { get { return Target.Number; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime Date { get { return Target.Date; } }
		
		public String CurrencySymbol { get { return Target.CurrencySymbol; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal CurrencyConvRate { get { return Target.CurrencyConvRate; } }
		
		public String CurrencyName { get { return Target.CurrencyName; } }
		
		public String ThreeLetterCode { get { return Target.ThreeLetterCode; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal NettTotal { get { return Target.NettTotal; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal Tax { get { return Target.Tax; } }
		
		/// <summary>
		/// Derived, not stored: NettTotal 100.00 and Tax 20.00 give 120.00. TotalToString repeats
		/// the sum from Target, so any change to how the total is built must be made in both
		/// places.
		/// </summary>
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
        public Decimal Total { get { return NettTotal + Tax; } }

        public String Terms { get { return Target.Terms; } }

        public String SupplierName { get { return Target.SupplierName; } }

        public String SupplierCode { get { return Target.SupplierCode; } }

        public String SupplierPhone { get { return Target.SupplierPhone; } }

        public String SupplierAddress { get { return Target.SupplierAddress; } }

        public String SupplierEmail { get { return Target.SupplierEmail; } }
		
		public String SupplierContactName { get { return Target.SupplierContactName; } }
		
		public String SupplierContactEmail { get { return Target.SupplierContactEmail; } }
		
		public String SupplierContactPhone { get { return Target.SupplierContactPhone; } }
		
		public String SupplierComment { get { return Target.SupplierComment; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? ReceiptDate { get { return Target.ReceiptDate; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? DueDate { get { return Target.DueDate; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? PostingDate { get { return Target.PostingDate; } }
		
		/// <summary>
		/// Hidden, with no text counterpart in this class. Approval and posting status therefore
		/// never appear in listings through this view.
		/// </summary>
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public StatusApproval ApprovalStatus { get { return Target.ApprovalStatus; } }

        [Shared.BusinessLayer.Entities.Metadata.Invisible]
        public StatusPosted PostingStatus { get { return Target.PostingStatus; } }

        /// <summary>
        /// Hidden. FederalSunshineClasificationToString gives the localized text.
        /// </summary>
        [Shared.BusinessLayer.Entities.Metadata.Invisible]
        public FederalSunshineClasification FederalSunshineClasification { get { return Target.FederalSunshineClasification; } }
		
		/// <summary>
		/// This is the only setter. It writes straight into the wrapped record, so the change is
		/// seen by every holder of the same QvInvoiceAuditTrail.
		/// </summary>
		public String Notes { get { return Target.Notes; } set{ Target.Notes = value; } }
		
		/// <summary>
		/// The stored Date is treated as UTC and shifted into the default time zone before
		/// formatting, so the shown day can differ from the stored one. For example, 23:30 UTC
		/// falls on the next day in a zone an hour or more ahead. ConvertTimeFromUtc throws
		/// ArgumentException if the value's Kind is Local.
		/// </summary>
		public String DateToString { get { return TimeZoneInfo.ConvertTimeFromUtc(Target.Date, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); } }
		
		/// <summary>
		/// The conversion rate goes through the same number formatter as the money amounts.
		/// </summary>
		public String CurrencyConvRateToString { get { return Target.CurrencyConvRate.ConvertToFormatedNumberAtViewPage(); } }
		
		public String NettTotalToString { get { return Target.NettTotal.ConvertToFormatedNumberAtViewPage(); } }
		
		public String TaxToString { get { return Target.Tax.ConvertToFormatedNumberAtViewPage(); } }
		
		public String TotalToString { get { return (Target.NettTotal + Target.Tax).ConvertToFormatedNumberAtViewPage(); } }
		
		/// <summary>
		/// Null dates show as empty text. The cast runs only after the null check, because casting
		/// a null DateTime? throws.
		/// </summary>
		public String ReceiptDateToString { get { return Target.ReceiptDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ReceiptDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		public String DueDateToString { get { return Target.DueDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.DueDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		public String PostingDateToString { get { return Target.PostingDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.PostingDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		public String FederalSunshineClasificationToString { get { return Target.FederalSunshineClasification.ToLocalizedString(); } }
		
		public String AuthorizedByFullName { get { return Target.AuthorizedByFullName; } }
        
		public String ForwardedToFullName { get { return Target.ForwardedToFullName; } }
		
		public String RejectedByFullName { get { return Target.RejectedByFullName; } }
		
		public String PostedByFullName { get { return Target.PostedByFullName; } }

        public String CreatedByFullName { get { return Target.CreatedByFullName; } }

        public String InvoiceStatusComment { get { return Target.InvoiceStatusComment; } }

        [Shared.BusinessLayer.Entities.Metadata.Invisible]
        public String InvoiceCommentUser { get { return Target.InvoiceCommentUser; } }

        /// <summary>
        /// Not nullable, so the text below is always produced and never empty.
        /// </summary>
        [Shared.BusinessLayer.Entities.Metadata.Invisible]
        public DateTime InvoiceCommentDate { get { return Target.InvoiceCommentDate; } }
		public String InvoiceCommentDateToString { get { return TimeZoneInfo.ConvertTimeFromUtc(Target.InvoiceCommentDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); } }
        /// <summary>
        /// There is no raw CreatedOn property in this class. Only this converted text exposes the
        /// creation time.
        /// </summary>
        public String CreatedOnToString { get { return TimeZoneInfo.ConvertTimeFromUtc(Target.CreatedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); } }
        /// <summary>
        /// These raw dates are hidden. Their ToString counterparts below return empty text for
        /// null.
        /// </summary>
        [Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? AuthorizedDate { get { return Target.AuthorizedDate; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? ForwardedDate { get { return Target.ForwardedDate; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? RejectedDate { get { return Target.RejectedDate; } }
		
		public String AuthorizedByEmail { get { return Target.AuthorizedByEmail; } }
		
		public String ForwardedToEmail { get { return Target.ForwardedToEmail; } }
		
		public String RejectedByEmail { get { return Target.RejectedByEmail; } }
		
		public String PostedByEmail { get { return Target.PostedByEmail; } }
		
        public String CreatedByEmail { get { return Target.CreatedByEmail; } }

        public String AuthorizedDateToString { get { return Target.AuthorizedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.AuthorizedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		public String ForwardedDateToString { get { return Target.ForwardedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ForwardedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		public String RejectedDateToString { get { return Target.RejectedDate != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.RejectedDate, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
        #endregion

        #region Constructors, Deconstructors, Conversion Operators, and Methods

        /// <summary>
        /// Builds a wrapper without passing a record. What Target holds then is up to the SlObject
        /// base, and every getter here reads through Target.
        /// </summary>
        public SlQvInvoiceAuditTrail()
            : base()
        {
        }

        public SlQvInvoiceAuditTrail(QvInvoiceAuditTrail qvInvoiceAuditTrail)
            : base(qvInvoiceAuditTrail)
        {
        }

        /// <summary>
        /// Unwrapping null gives null rather than throwing. "is null" keeps user-defined equality
        /// out of the check.
        /// </summary>
        public static implicit operator QvInvoiceAuditTrail(SlQvInvoiceAuditTrail slqvInvoiceAuditTrail)
        {
            return slqvInvoiceAuditTrail is null ? null : slqvInvoiceAuditTrail.Target;
        }

        /// <summary>
        /// Each conversion creates a new wrapper, so two conversions of one record are not
        /// reference-equal.
        /// </summary>
        public static implicit operator SlQvInvoiceAuditTrail(QvInvoiceAuditTrail qvInvoiceAuditTrail)
        {
            return qvInvoiceAuditTrail is null ? null : new SlQvInvoiceAuditTrail(qvInvoiceAuditTrail);
        }

        #endregion
    }
}
