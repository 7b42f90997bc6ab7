/*
 * Represents one invoice header prepared for export to Xero, with supplier details, invoice number
 * and dates, a supplier external reference, a three-letter code and a rate, all read-only. The
 * Filter constructor records ByInvoiceId and its single argument. Load then passes that id under
 * the PK_InvoiceID parameter name to the inherited Load overload. Line items come from
 * InvoiceItemExportToXeroCollection, which is built from the loaded Id on first access.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("qvInvoiceExportToXero")]
	public class QvInvoiceExportToXero : VolatileEntity
	{
		private const string BY_INVOICE_FILTER = "ByInvoiceId";
		private const string FILTER_INVOICE_ID = "PK_InvoiceID";

		[Column("PK_InvoiceID")]
		private int id;
		[Column("Supplier_Name")]
		private string supplierName;
		[Column("Supplier_Email")]
		private string supplierEmail;
		[Column("InvoiceNumber")]
		private string invoiceNumber;
		[Column("InvoiceDate")]
		private DateTime? invoiceDate;
		[Column("DueDate")]
		private DateTime? dueDate;
		[Column("SupplierExternalReference")]
		private string supplierExternalReference;
		[Column("ThreeLetterCode")]
		private string threeLetterCode;
		[Column("Rate")]
		private decimal rate;

		/// <summary>
		/// Read-only. It stays 0 until the field is filled, and the item collection below depends
		/// on it.
		/// </summary>
		public int Id
		{
			get { return id; }
		}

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

		public DateTime? InvoiceDate
		{
			get { return invoiceDate; }
		}

		public DateTime? DueDate
		{
			get { return dueDate; }
		}

		public string ThreeLetterCode
		{
			get { return threeLetterCode; }
		}

		public decimal Rate
		{
			get { return rate; }
		}

		private QvInvoiceItemExportToXeroCollection invoiceItemsExportToXero;
		public QvInvoiceItemExportToXeroCollection InvoiceItemExportToXeroCollection
		{
			get
			{
				// Lazy and cached. While Id is 0 the getter returns null and tries again on the
				// next call. Once Id is nonzero, for example 42, it builds
				// QvInvoiceItemExportToXeroCollection(42) once and reuses it afterwards, even if
				// Id later changes.
				if (invoiceItemsExportToXero == null && Id != 0)
					invoiceItemsExportToXero = new QvInvoiceItemExportToXeroCollection(Id);
				return invoiceItemsExportToXero;
			}
		}

		public string SupplierExternalReference => this.supplierExternalReference;

		public QvInvoiceExportToXero()
		{
		}

		public enum Filter
		{
			ByInvoiceId,
		}
		private Filter filter;
		private object[] args;
		public QvInvoiceExportToXero(Filter filter, params object[] args)
			: this()
		{
			this.filter = filter;
			this.args = args;
		}

		public override bool Load()
		{
			switch (filter)
			{
				case Filter.ByInvoiceId:
					{
						// Exactly one argument, the invoice id, is accepted. Any other count
						// throws.
						if (args.Length != 1)
						{
							throw new Exception("Wrong number of parameters!");
						}
						return Load(BY_INVOICE_FILTER, new KeyValuePair<string, object>(FILTER_INVOICE_ID, args[0]));
					}
				default:
					break;
			}
			// Returned only for a filter value outside the enum.
			return false;
		}
	}
}
