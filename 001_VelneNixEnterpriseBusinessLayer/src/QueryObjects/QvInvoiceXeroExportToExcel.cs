/*
 * Represents one flattened row for exporting Xero invoices to a spreadsheet. Each row combines
 * header values (supplier, invoice number and dates, three-letter code) with line values (total,
 * item code and description, quantity, price, ledger code, tax code and amount). Each value is a
 * private field tagged with a Column name and exposed by a getter with no setter. The class adds
 * no filter and no Load override.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("qvInvoiceXeroExportToExcel")]
	public class QvInvoiceXeroExportToExcel : VolatileEntity
	{
		[Column("Supplier_Name")]
		private string supplierName;
		[Column("Supplier_Email")]
		private string supplierEmail;
		[Column("InvoiceNumber")]
		private string invoiceNumber;
		/// <summary>
		/// Unlike the nullable DueDate, InvoiceDate is a plain DateTime, so an unset value reads as
		/// DateTime.MinValue.
		/// </summary>
		[Column("InvoiceDate")]
		private DateTime invoiceDate;
		[Column("DueDate")]
		private DateTime? dueDate;
		[Column("Total")]
		private decimal total;
		[Column("Code")]
		private string itemCode;
		[Column("Description")]
		private string itemDescription;
		[Column("Quantity")]
		private decimal quantity;
		[Column("Price")]
		private decimal price;
		[Column("GeneralLedgerCode")]
		private string generalLedgerCode;
		/// <summary>
		/// Named XeroTaxCode here, whereas the per-item export class reads a TaxCode column.
		/// </summary>
		[Column("XeroTaxCode")]
		private string xeroTaxCode;
		[Column("TaxAmount")]
		private decimal taxAmount;
		[Column("ThreeLetterCode")]
		private string threeLetterCode;
		public string SupplierName
		{
			get { return supplierName; }
		}

		public string SupplierEmail
		{
			get { return supplierEmail; }
		}

		public string InvoiceNumber
		{
			get { return invoiceNumber; }
		}

		public DateTime InvoiceDate
		{
			get { return invoiceDate; }
		}

		public DateTime? DueDate
		{
			get { return dueDate; }
		}

		public decimal Total
		{
			get { return total; }
		}

		public string ItemCode
		{
			get { return itemCode; }
		}

		public string ItemDescription
		{
			get { return itemDescription; }
		}

		public decimal Quantity
		{
			get { return quantity; }
		}

		public decimal Price
		{
			get { return price; }
		}

		public string GeneralLedgerCode
		{
			get { return generalLedgerCode; }
		}

		public string XeroTaxCode
		{
			get { return xeroTaxCode; }
		}

		public decimal TaxAmount
		{
			get { return taxAmount; }
		}

		public string ThreeLetterCode
		{
			get { return threeLetterCode; }
		}

		public QvInvoiceXeroExportToExcel()
		{
		}
	}
}
