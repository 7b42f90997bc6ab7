/*
 * Holds one invoice row read from the source named in the Table attribute. Each private field
 * carries a Column attribute mapping it to a column, and each public property reads and writes its
 * field with no checks or conversion. The rest of its behaviour comes from VolatileEntity, and
 * QvQBDInvoiceCollection is the typed collection over this type.
 */
using System;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Utilities;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Integration.QBD.BusinessLayer.QueryObjects

{
	[Table("qvQuickBooksDesktopInvoice")]
	public class QvQBDInvoice : VolatileEntity

	{
		/// <summary>
		/// Column names sit on the private fields, not on the properties, and can differ from the
		/// field name, as Department_Name does for departmentName.
		/// </summary>
		[Column("InvoiceId")]
		int invoiceId;
		[Column("SupplierName")]
		string supplierName;
		[Column("InvoiceDate")]
		DateTime invoiceDate;
		[Column("InvoiceNumber")]
		string invoiceNumber;
		[Column("Terms")]
		string terms;
		[Column("Department_Name")]
		string departmentName;

		public int InvoiceId
		{
			get { return invoiceId; }
			set { invoiceId = value; }
		}

		public string SupplierName
		{
			get { return supplierName; }
			set { supplierName = value; }
		}

		public DateTime InvoiceDate
		{
			get { return invoiceDate; }
			set { invoiceDate = value; }
		}

		public string InvoiceNumber
		{
			get { return invoiceNumber; }
			set { invoiceNumber = value; }
		}

		public string Terms
		{
			get { return terms; }
			set { terms = value; }
		}

		public string DepartmentName
		{
			get { return departmentName; }
			set { departmentName = value; }
		}

		public QvQBDInvoice() : base()
		{
		}
	} 
}
