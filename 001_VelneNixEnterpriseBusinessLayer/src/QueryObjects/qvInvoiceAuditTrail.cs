/*
 * Exposes one row of the qvInvoiceAuditTrail source as an object whose private fields each carry a
 * VirtualColumn attribute naming a source column, with a public property that returns each field.
 * The class has no constructor and never assigns the column fields itself, so their values must
 * come from code outside it that fills the private fields. Most properties are read-only. Five of
 * them (the sunshine classification, notes and the three invoice-comment members) also have
 * setters, so callers can change those values on the object after it has been filled.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// The Table attribute names the database object this class maps to, so changing this string
	/// points the class at a different source while the C# class name plays no part in that link.
	/// </summary>
	[Table("qvInvoiceAuditTrail")]
	public class QvInvoiceAuditTrail : VolatileEntity
	{
		/// <summary>
		/// The string in each VirtualColumn attribute ties a field to its column, not the field's
		/// own name, so a field can be renamed as long as its attribute still matches the column
		/// name.
		/// </summary>
		[VirtualColumn("PK_InvoiceID")]
		private int id;
		[VirtualColumn("InvoiceNumber")]
		private string number;
		[VirtualColumn("InvoiceDate")]
		private DateTime date;
		[VirtualColumn("Currency_Name")]
		private string currencyName;
		[VirtualColumn("Currency_Symbol")]
		private string currencySymbol;
		[VirtualColumn("Currency_Conv_Rate")]
		private decimal currencyConvRate;
		[VirtualColumn("ThreeLetterCode")]
		private string threeLetterCode;
		[VirtualColumn("InvoiceTotal")]
		private decimal nettTotal;
		[VirtualColumn("InvoiceTax")]
		private decimal tax;
		[VirtualColumn("Terms")]
		private string terms;
		[VirtualColumn("Supplier_Name")]
		private string supplierName;
		[VirtualColumn("Supplier_Code")]
		private string supplierCode;
		[VirtualColumn("Supplier_Phone")]
		private string supplierPhone;
		[VirtualColumn("Supplier_Address")]
		private string supplierAddress;
		[VirtualColumn("Supplier_Email")]
		private string supplierEmail;
		[VirtualColumn("Supplier_Contact_Name")]
		private string supplierContactName;
		[VirtualColumn("Supplier_Contact_Email")]
		private string supplierContactEmail;
		[VirtualColumn("SupplierContactPhone")]
		private string supplierContactPhone;
		[VirtualColumn("Supplier_Comment")]
		private string supplierComment;
		/// <summary>
		/// These nullable dates stay null unless assigned, so callers must check HasValue before
		/// using them, whereas CreatedOn and InvoiceCommentDate never return null.
		/// </summary>
		[VirtualColumn("ReceiptDate")]
		private DateTime? receiptDate;
		[VirtualColumn("DueDate")]
		private DateTime? dueDate;
		[VirtualColumn("PostingDate")]
		private DateTime? postingDate;
		/// <summary>
		/// Both statuses are typed as Invoice enums, so a field that is never assigned holds the
		/// enum's zero value rather than any "unknown" marker.
		/// </summary>
		[VirtualColumn("ApprovalStatus")]
		private Invoice.StatusApproval approvalStatus;
		[VirtualColumn("PostedStatus")]
		private Invoice.StatusPosted postingStatus;
		[VirtualColumn("AuthorizedByFullName")]
		private string authorizedByFullName;
		[VirtualColumn("ForwardedToFullName")]
		private string forwardedToFullName;
		[VirtualColumn("RejectedByFullName")]
		private string rejectedByFullName;
		[VirtualColumn("PostedByFullName")]
		private string postedByFullName;
		[VirtualColumn("CreatedByFullName")]
		private string createdByFullName;
		[VirtualColumn("CreatedOn")]
		private DateTime createdOn;
		/// <summary>
		/// The FSRC column is read into a Supplier enum, and unlike most fields here it also has a
		/// public setter further down.
		/// </summary>
		[VirtualColumn("FSRC")]
		private Supplier.FederalSunshineClasification federalSunshineClasification;
		[VirtualColumn("Notes")]
		private string notes;
		[VirtualColumn("Invoice_Status_Comment")]
		private string invoiceStatusComment;
		[VirtualColumn("Invoice_Comment_User")]
		private string invoicesCommentUser;
		/// <summary>
		/// This is non-nullable, so an invoice with no comment still reports DateTime.MinValue
		/// here, while the authorized, forwarded and rejected dates that follow can be null.
		/// </summary>
		[VirtualColumn("Invoice_Comment_Date")]
		private DateTime invoiceCommentDate;
		[VirtualColumn("AuthorizedDate")]
		private DateTime? authorizedDate;
		[VirtualColumn("ForwardedDate")]
		private DateTime? forwardedDate;
		[VirtualColumn("RejectedDate")]
		private DateTime? rejectedDate;
		[VirtualColumn("AuthorizedByEmail")]
		private string authorizedByEmail;
		[VirtualColumn("ForwardedToEmail")]
		private string forwardedToEmail;
		[VirtualColumn("RejectedByEmail")]
		private string rejectedByEmail;
		[VirtualColumn("PostedByEmail")]
		private string postedByEmail;
		[VirtualColumn("CreatedByEmail")]
		private string createdByEmail;

		/// <summary>
		/// Each expression-bodied getter returns its field unchanged, with no formatting,
		/// conversion or null handling, so a null string or default date from the source reaches
		/// the caller as-is.
		/// </summary>
		public int Id => id;

		public string Number => number;

		public DateTime Date => date;

		public string CurrencySymbol => currencySymbol;

		public string ThreeLetterCode => threeLetterCode;

		public decimal CurrencyConvRate => currencyConvRate;

		public string CurrencyName => currencyName;

		public decimal NettTotal => nettTotal;

		public decimal Tax => tax;

		public string Terms => terms;

		public string SupplierName => supplierName;

		public string SupplierCode => supplierCode;

		public string SupplierPhone => supplierPhone;

		public string SupplierAddress => supplierAddress;

		public string SupplierEmail => supplierEmail;

		public string SupplierContactName => supplierContactName;

		public string SupplierContactEmail => supplierContactEmail;

		public string SupplierContactPhone => supplierContactPhone;

		public string SupplierComment => supplierComment;

		public DateTime? ReceiptDate => receiptDate;

		public DateTime? DueDate => dueDate;

		public DateTime? PostingDate => postingDate;

		public Invoice.StatusApproval ApprovalStatus => approvalStatus;

		public Invoice.StatusPosted PostingStatus => postingStatus;

		/// <summary>
		/// This setter only changes the value held in this object, and nothing in this class passes
		/// the change back to the data source.
		/// </summary>
		public Supplier.FederalSunshineClasification FederalSunshineClasification
		{
			get => federalSunshineClasification;
			set => federalSunshineClasification = value;
		}

		/// <summary>
		/// Notes, InvoiceStatusComment, InvoiceCommentUser and InvoiceCommentDate are also
		/// writable, so code that relies on these values matching the source must not assume they
		/// are untouched after loading.
		/// </summary>
		public string Notes
		{
			get => notes;
			set => notes = value;
		}

		public string AuthorizedByFullName => authorizedByFullName;


		public string ForwardedToFullName => forwardedToFullName;

		public string RejectedByFullName => rejectedByFullName;


		public string PostedByFullName => postedByFullName;

		public string CreatedByFullName => createdByFullName;

		public DateTime CreatedOn => createdOn;

		public string InvoiceStatusComment
		{
			get => invoiceStatusComment;
			set => invoiceStatusComment = value;
		}

		public string InvoiceCommentUser
		{
			get => invoicesCommentUser;
			set => invoicesCommentUser = value;
		}

		/// <summary>
		/// Because the backing field is a non-nullable DateTime, assigning default(DateTime) cannot
		/// be told apart from never having set a comment date.
		/// </summary>
		public DateTime InvoiceCommentDate
		{
			get => invoiceCommentDate;
			set => invoiceCommentDate = value;
		}

		public DateTime? AuthorizedDate => authorizedDate;

		public DateTime? ForwardedDate => forwardedDate;

		public DateTime? RejectedDate => rejectedDate;

		public string AuthorizedByEmail => authorizedByEmail;

		public string ForwardedToEmail => forwardedToEmail;

		public string RejectedByEmail => rejectedByEmail;

		public string PostedByEmail => postedByEmail;

		public string CreatedByEmail => createdByEmail;
	}
}
