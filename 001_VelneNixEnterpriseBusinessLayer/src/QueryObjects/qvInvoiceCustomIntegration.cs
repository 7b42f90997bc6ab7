/*
 * Carries one row of the qvInvoiceCustomIntegration source as a read-only object. Each private
 * field is tagged with a VirtualColumn name and exposed through a getter-only property, and the
 * class has no setters, constructor or other logic. Values can therefore only come from code
 * outside the class that fills the private fields. Compared with the audit-trail object, the
 * approval and posting statuses here are plain strings and the currency is an int code beside its
 * three-letter code. Ten generic ExpAtt string slots travel alongside the invoice, supplier,
 * company and workflow fields.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// The Table attribute names the source this class is read from, and every VirtualColumn name
	/// below must exist in that source for the field to be matched.
	/// </summary>
	[Table("qvInvoiceCustomIntegration")]
	public class QvInvoiceCustomIntegration : VolatileEntity
	{
		[VirtualColumn("InvoiceNumber")]
		private string invoiceNumber;
		[VirtualColumn("InvoiceDate")]
		private DateTime? invoiceDate;
		/// <summary>
		/// The Currency column is held as an int, separate from the three-letter code in the next
		/// field, and an unassigned value reads as 0.
		/// </summary>
		[VirtualColumn("Currency")]
		private int currencyCode;
		[VirtualColumn("ThreeLetterCode")]
		private string currencyThreeLetterCode;
		/// <summary>
		/// The amount fields are non-nullable decimals that default to 0, so a zero total cannot be
		/// told apart from a total that was never filled.
		/// </summary>
		[VirtualColumn("InvoiceNettTotal")]
		private decimal invoiceNettTotal;
		[VirtualColumn("InvoiceTax")]
		private decimal invoiceTax;
		[VirtualColumn("InvoiceTotal")]
		private decimal invoiceTotal;
		/// <summary>
		/// The base-currency total and the conversion rate are both taken as stored, and this class
		/// does not derive either one from InvoiceTotal.
		/// </summary>
		[VirtualColumn("InvoiceTotalBaseCurrency")]
		private decimal invoiceTotalBaseCurrency;
		[VirtualColumn("CurrencyConvRate")]
		private decimal currencyConvRate;
		[VirtualColumn("PoNumber")]
		private string poNumber;
		[VirtualColumn("Department")]
		private string department;
		[VirtualColumn("Terms")]
		private string term;
		[VirtualColumn("Supplier")]
		private string supplier;
		[VirtualColumn("SupplierCode")]
		private string supplierCode;
		/// <summary>
		/// All dates in this class are nullable, so each one reads as null when no value was
		/// assigned, unlike the non-nullable dates in the audit-trail object.
		/// </summary>
		[VirtualColumn("ReceiptDate")]
		private DateTime? receiptDate;
		[VirtualColumn("DueDate")]
		private DateTime? dueDate;
		[VirtualColumn("PostingDate")]
		private DateTime? postingDate;
		[VirtualColumn("DateAdded")]
		private DateTime? createdDate;
		/// <summary>
		/// These statuses are strings rather than the Invoice enums used elsewhere, so code that
		/// checks them compares text and a change in the source's wording changes what callers see.
		/// </summary>
		[VirtualColumn("ApprovalStatus")]
		private string approvalStatus;
		[VirtualColumn("PostingStatus")]
		private string postingStatus;
		[VirtualColumn("ApprovedBy")]
		private string approvedBy;
		[VirtualColumn("RejectedBy")]
		private string rejectedBy;
		[VirtualColumn("HeaderPoText")]
		private string headerPoText;
		/// <summary>
		/// ExtensionData is passed through as one raw string, and this class does not parse or
		/// validate its contents.
		/// </summary>
		[VirtualColumn("ExtensionData")]
		private string extensionData;
		[VirtualColumn("Company_Code")]
		private string companyCode;
		[VirtualColumn("Company_Name")]
		private string company_Name;
		[VirtualColumn("ItemCategoryCode")]
		private string itemCategoryCode;
		[VirtualColumn("DepartmentCode")]
		private string departmentCode;
		/// <summary>
		/// The discount is a non-nullable decimal, so an invoice with no discount and one that was
		/// never filled both report 0.
		/// </summary>
		[VirtualColumn("DiscountValue")]
		private decimal discountValue;
		[VirtualColumn("DateAdded")]
		private DateTime? dateAdded;
		[VirtualColumn("AuthorizedDate")]
		private DateTime? authorizedDate;
		[VirtualColumn("ForwardedDate")]
		private DateTime? forwardedDate;
		[VirtualColumn("RejectedDate")]
		private DateTime? rejectedDate;
		[VirtualColumn("AuthorizedByEmail")]
		private string authorizedByEmail;
		[VirtualColumn("AuthorizedByFullName")]
		private string authorizedByFullName;
		[VirtualColumn("ForwardedToEmail")]
		private string forwardedToEmail;
		[VirtualColumn("ForwardedToFullName")]
		private string forwardedToFullName;
		[VirtualColumn("RejectedByEmail")]
		private string rejectedByEmail;
		[VirtualColumn("PostedByEmail")]
		private string postedByEmail;
		[VirtualColumn("CreatedByEmail")]
		private string createdByEmail;
		[VirtualColumn("CreatedByFullName")]
		private string createdByFullName;
		[VirtualColumn("PostingDate")]
		private DateTime? postedDate;
		[VirtualColumn("PostedByFullName")]
		private string postedByFullName;
		[VirtualColumn("InternalNotes")]
		private string internalNotes;
		/// <summary>
		/// ExpAtt1 to ExpAtt10 are ten free-form string slots, each exposed unchanged by the
		/// ExpAttribute property with the same number, so the column, field and property numbering
		/// must stay in step when adding or removing one.
		/// </summary>
		[VirtualColumn("ExpAtt1")]
		private string expAttribute1;
		[VirtualColumn("ExpAtt2")]
		private string expAttribute2;
		[VirtualColumn("ExpAtt3")]
		private string expAttribute3;
		[VirtualColumn("ExpAtt4")]
		private string expAttribute4;
		[VirtualColumn("ExpAtt5")]
		private string expAttribute5;
		[VirtualColumn("ExpAtt6")]
		private string expAttribute6;
		[VirtualColumn("ExpAtt7")]
		private string expAttribute7;
		[VirtualColumn("ExpAtt8")]
		private string expAttribute8;
		[VirtualColumn("ExpAtt9")]
		private string expAttribute9;
		[VirtualColumn("ExpAtt10")]
		private string expAttribute10;

		/// <summary>
		/// Every property here is getter-only, so once the object has been filled, callers cannot
		/// alter any value through this class.
		/// </summary>
		public string InvoiceNumber => invoiceNumber;

		public DateTime? InvoiceDate => invoiceDate;

		public int CurrencyCode => currencyCode;

		public string CurrencyThreeLetterCode => currencyThreeLetterCode;

		public decimal InvoiceNettTotal => invoiceNettTotal;

		public decimal InvoiceTax => invoiceTax;

		public decimal InvoiceTotal => invoiceTotal;

		public decimal InvoiceTotalBaseCurrency => invoiceTotalBaseCurrency;

		public decimal CurrencyConvRate => currencyConvRate;

		public string PoNumber => poNumber;

		public string Department => department;

		public string Term => term;

		public string Supplier => supplier;

		public string SupplierCode => supplierCode;

		public DateTime? ReceiptDate => receiptDate;

		public DateTime? DueDate => dueDate;

		public DateTime? PostingDate => postingDate;

		public DateTime? CreatedDate => createdDate;

		public string ApprovalStatus => approvalStatus;

		public string PostingStatus => postingStatus;

		public string ApprovedBy => approvedBy;

		public string ExtensionData => extensionData;

		public string CompanyCode => companyCode;

		/// <summary>
		/// CompanyName returns the field bound to the Company_Name column, and the underscore
		/// exists only in the private field and column names, not in the public property.
		/// </summary>
		public string CompanyName => company_Name;

		public string ItemCategoryCode => itemCategoryCode;

		public string DepartmentCode => departmentCode;

		public decimal DiscountValue => discountValue;

		public string HeaderPoText => headerPoText;

		public DateTime? DateAdded => dateAdded;

		public DateTime? AuthorizedDate => authorizedDate;

		public DateTime? ForwardedDate => forwardedDate;

		public DateTime? RejectedDate => rejectedDate;

		public string AuthorizedByEmail => authorizedByEmail;

		public string AuthorizedByFullName => authorizedByFullName;

		public string ForwardedToEmail => forwardedToEmail;

		public string ForwardedToFullName => forwardedToFullName;

		public string RejectedByEmail => rejectedByEmail;

		public string RejectedByFullName => rejectedBy;

		public string PostedByEmail => postedByEmail;

		public string PostedByFullName => postedByFullName;

		public DateTime? PostedDate => postedDate;

		public string CreatedByEmail => createdByEmail;

		public string CreatedByFullName => createdByFullName;

		public string InternalNotes => internalNotes;

		public string ExpAttribute1 => expAttribute1;

		public string ExpAttribute2 => expAttribute2;

		public string ExpAttribute3 => expAttribute3;

		public string ExpAttribute4 => expAttribute4;

		public string ExpAttribute5 => expAttribute5;

		public string ExpAttribute6 => expAttribute6;

		public string ExpAttribute7 => expAttribute7;

		public string ExpAttribute8 => expAttribute8;

		public string ExpAttribute9 => expAttribute9;

		/// <summary>
		/// ExpAttribute10 is the last of the ten slots, and no list or indexer groups them, so
		/// callers must address each one by its own property.
		/// </summary>
		public string ExpAttribute10 => expAttribute10;
	}
}
