/*
 * Represents one invoice line prepared for export to Xero. It carries the owning invoice id and
 * number, the line total, item code and description, quantity, price, ledger and tax codes, tax
 * amount and an item external reference. Every value is a private field exposed through a getter
 * without a setter. The class has no filter or Load override of its own; QvInvoiceExportToXero
 * creates a QvInvoiceItemExportToXeroCollection from an invoice id for its lines.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("qvInvoiceItemExportToXero")]
	public class QvInvoiceItemExportToXero : VolatileEntity
	{
		/// <summary>
		/// Uses the same PK_InvoiceID name as the header's key column, which ties each line to its
		/// invoice.
		/// </summary>
		[VirtualColumn("PK_InvoiceID")]
		private int invoiceId;
		public int InvoiceId
		{
			get { return invoiceId; }
		}

		[VirtualColumn("InvoiceNumber")]
		private string invoiceNumber;
		public string InvoiceNumber
		{
			get { return invoiceNumber; }
		}

		[VirtualColumn("Total")]
		private decimal total;
		public decimal Total
		{
			get { return total; }
		}

		[VirtualColumn("Code")]
		private string itemCode;
		public string ItemCode
		{
			get { return itemCode; }
		}

		[VirtualColumn("Description")]
		private string itemDescription;
		public string ItemDescription
		{
			get { return itemDescription; }
		}

		[VirtualColumn("Quantity")]
		private decimal quantity;
		public decimal Quantity
		{
			get { return quantity; }
		}

		[VirtualColumn("Price")]
		private decimal price;
		public decimal Price
		{
			get { return price; }
		}

		/// <summary>
		/// The only field in this class tagged Column rather than VirtualColumn.
		/// </summary>
		[Column("GeneralLedgerCode")]
		private string generalLedgerCode;
		public string GeneralLedgerCode
		{
			get { return generalLedgerCode; }
		}

		[VirtualColumn("TaxCode")]
		private string taxCode;
		public string TaxCode
		{
			get { return taxCode; }
		}

		[VirtualColumn("TaxAmount")]
		private decimal taxAmount;
		public decimal TaxAmount
		{
			get { return taxAmount; }
		}

		[VirtualColumn("ItemExternalReference")]
		private string itemExternalReference;
		public string ItemExternalReference
		{
			get { return itemExternalReference; }
		}

		public QvInvoiceItemExportToXero()
		{

		}
	}
}
