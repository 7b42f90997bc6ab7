/*
 * Read-only row type bound to qvNotPostedInvoiceItem, holding one line of an invoice. A line has
 * amounts, quantity and price, tax, general ledger, cost code, unit of measure, department and
 * purchase order values, each with its id and, for most, a Guid. It follows the same pattern as
 * QvNotPostedInvoice: private fields tagged with VirtualColumn by nameof of the property, exposed
 * through getter-only properties. No member assigns anything. InvoiceId is the identifier that
 * both this class and QvNotPostedInvoice expose.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvNotPostedInvoiceItem")]
    public class QvNotPostedInvoiceItem : VolatileEntity
    {
        /// <summary>
        /// Because the column name comes from nameof, the property name must match the source
        /// column exactly, and renaming a property rebinds it to a different column name.
        /// </summary>
        [VirtualColumn(nameof(InvoiceId))]
        private int invoiceId;
        public int InvoiceId => invoiceId;
        /// <summary>
        /// Total and VatTotal are taken straight from their columns. No member derives them from
        /// Quantity, Price, Discount or TaxRate, so code that reads this type gets whatever the
        /// source holds, whether or not it agrees with those values.
        /// </summary>
        [VirtualColumn(nameof(Total))]
        private decimal total;
        public decimal Total => total;
        [VirtualColumn(nameof(VatTotal))]
        private decimal vatTotal;
        public decimal VatTotal => vatTotal;
        [VirtualColumn(nameof(GeneralLedgerCode))]
        private string generalLedgerCode;
        public string GeneralLedgerCode => generalLedgerCode;
        [VirtualColumn(nameof(GeneralLedgerId))]
        private int generalLedgerId;
        public int GeneralLedgerId => generalLedgerId;
        [VirtualColumn(nameof(Quantity))]
        private decimal quantity;
        public decimal Quantity => quantity;
        [VirtualColumn(nameof(Price))]
        private decimal price;
        public decimal Price => price;
        [VirtualColumn(nameof(TaxCode))]
        private string taxCode;
        public string TaxCode => taxCode;
        /// <summary>
        /// TaxRate is a plain decimal with no scaling applied here, so whether it holds a fraction
        /// or a percentage depends entirely on the source column.
        /// </summary>
        [VirtualColumn(nameof(TaxRate))]
        private decimal taxRate;
        public decimal TaxRate => taxRate;
        [VirtualColumn(nameof(TaxId))]
        private int taxId;
        public int TaxId => taxId;
        [VirtualColumn(nameof(Discount))]
        private decimal discount;
        public decimal Discount => discount;
        [VirtualColumn(nameof(Code))]
        private string code;
        public string Code => code;
        [VirtualColumn(nameof(Name))]
        private string name;
        public string Name => name;
        [VirtualColumn(nameof(PurchaseOrderNumber))]
        private string purchaseOrderNumber;
        public string PurchaseOrderNumber => purchaseOrderNumber;
        [VirtualColumn(nameof(CostCodeId))]
        private int costCodeId;
        public int CostCodeId => costCodeId;
        [VirtualColumn(nameof(CostCode))]
        private string costCode;
        public string CostCode => costCode;
        [VirtualColumn(nameof(UnitOfMeasure))]
        private string unitOfMeasure;
        public string UnitOfMeasure => unitOfMeasure;
        [VirtualColumn(nameof(UnitOfMeasureId))]
        private int unitOfMeasureId;
        public int UnitOfMeasureId => unitOfMeasureId;
        [VirtualColumn(nameof(DepartmentName))]
        private string departmentName;
        public string DepartmentName => departmentName;
        [VirtualColumn(nameof(DepartmentId))]
        private int departmentId;
        public int DepartmentId => departmentId;
        [VirtualColumn(nameof(PurchaseOrderGuid))]
        private Guid purchaseOrderGuid;
        public Guid PurchaseOrderGuid => purchaseOrderGuid;
        [VirtualColumn(nameof(DepartmentGuid))]
        private Guid departmentGuid;
        public Guid DepartmentGuid => departmentGuid;
        [VirtualColumn(nameof(TaxGuid))]
        private Guid taxGuid;
        public Guid TaxGuid => taxGuid;
        /// <summary>
        /// GeneralLedgerGuid and CostCodeGuid are nullable and read as null when unset. The other
        /// Guid properties are non-nullable and fall back to the Guid default, so a check for a
        /// missing link must differ between the two groups.
        /// </summary>
        [VirtualColumn(nameof(GeneralLedgerGuid))]
        private Guid? generalLedgerGuid;
        public Guid? GeneralLedgerGuid => generalLedgerGuid;
        [VirtualColumn(nameof(CostCodeGuid))]
        private Guid? costCodeGuid;
        public Guid? CostCodeGuid => costCodeGuid;
        [VirtualColumn(nameof(UnitOfMeasureGuid))]
        private Guid unitOfMeasureGuid;
        public Guid UnitOfMeasureGuid => unitOfMeasureGuid;
    }
}
