/*
 * Read-only row type bound by the data-annotations Table attribute to qvNotPostedInvoice. Each row
 * carries one invoice's header values: its number, supplier, dates, amounts, terms and several
 * Guid keys. Each value lives in a private field tagged with VirtualColumn, and each public
 * property only returns its field. No member of the class assigns any field, so a value stays at
 * its type default until something outside the class fills it.
 */
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvNotPostedInvoice")]
    public class QvNotPostedInvoice : VolatileEntity
    {
        /// <summary>
        /// VirtualColumn takes nameof of the property, so the column name is the property name
        /// itself. Renaming a property here also renames the column it is bound to.
        /// </summary>
        [VirtualColumn(nameof(InvoiceId))]
        private int invoiceId;
        public int InvoiceId => invoiceId;

        [VirtualColumn(nameof(InvoiceNumber))]
        private string invoiceNumber;
        public string InvoiceNumber => invoiceNumber;
        [VirtualColumn(nameof(SupplierName))]
        private string supplierName;
        public string SupplierName => supplierName;
        [VirtualColumn(nameof(SupplierCode))]
        private string supplierCode;
        public string SupplierCode => supplierCode;
        [VirtualColumn(nameof(DueDate))]
        private DateTime? dueDate;
        public DateTime? DueDate => dueDate;
        [VirtualColumn(nameof(InvoiceDate))]
        private DateTime? invoiceDate;
        public DateTime? InvoiceDate => invoiceDate;
        [VirtualColumn(nameof(Total))]
        private decimal total;
        public decimal Total => total;
        [VirtualColumn(nameof(Tax))]
        private decimal tax;
        public decimal Tax => tax;
        [VirtualColumn(nameof(TaxOverride))]
        private decimal taxOverride;
        public decimal TaxOverride => taxOverride;
        [VirtualColumn(nameof(CompanyId))]
        private int companyId;
        public int CompanyId => companyId;
        [VirtualColumn(nameof(Terms))]
        private string terms;
        public string Terms => terms;
        [VirtualColumn(nameof(TermsId))]
        private int termsId;
        public int TermsId => termsId;
        [VirtualColumn(nameof(InvoiceGuid))]
        private Guid invoiceGuid;
        public Guid InvoiceGuid => invoiceGuid;
        [VirtualColumn(nameof(CompanyGuid))]
        private Guid companyGuid;
        public Guid CompanyGuid => companyGuid;
        [VirtualColumn(nameof(TermsGuid))]
        private Guid termsGuid;
        public Guid TermsGuid => termsGuid;
        [VirtualColumn(nameof(SupplierGuid))]
        private Guid supplierGuid;
        public Guid SupplierGuid => supplierGuid;
    }
}
