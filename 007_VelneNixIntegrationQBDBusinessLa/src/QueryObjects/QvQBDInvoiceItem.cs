/*
 * Holds one invoice line row from the source named in the Table attribute, and shares the
 * InvoiceId column name with QvQBDInvoice. Private fields carry the Column mappings, and the
 * public properties pass values through unchanged. Total and VatTotal are decimal, so amounts keep
 * exact base-ten values with no binary rounding. QvQBDInvoiceItemCollection is the typed
 * collection over this type.
 */
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Utilities;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Integration.QBD.BusinessLayer.QueryObjects

{
	[Table("qvQuickBooksDesktopInvoiceItem")]
	public class QvQBDInvoiceItem : VolatileEntity

	{
		[Column("InvoiceId")]
		int invoiceId;
		[Column("ItemName")]
		string itemName;
		[Column("GeneralLedgerCode")]
		string generalLedgerCode;
		[Column("Total")]
		decimal total;
		[Column("VatTotal")]
		decimal vatTotal;
		/// <summary>
		/// This mapped name starts in lower case, unlike the others; a Column name has to match the
		/// source column as written.
		/// </summary>
		[Column("poNumber")]
		string poNumber;
		[Column("CostCodeName")]
		string costCodeName;

		public string GeneralLedgerCode
		{
			get { return generalLedgerCode; }
			set { generalLedgerCode = value; }
		}

		public int InvoiceId
		{
			get { return invoiceId; }
			set { invoiceId = value; }
		}

		public string ItemName
		{
			get { return itemName; }
			set { itemName = value; }
		}

		public decimal VatTotal
		{
			get { return vatTotal; }
			set { vatTotal = value; }
		}

		public decimal Total
		{
			get { return total; }
			set { total = value; }
		}

		public string PoNumber
		{
			get { return poNumber; }
			set { poNumber = value; }
		}

		public string CostCodeName
		{
			get { return costCodeName; }
			set { costCodeName = value; }
		}
		public QvQBDInvoiceItem() : base()
		{
		}
	} 
}
