/*
 * Exposes a not-yet-posted invoice line as read-only properties read from Target: amounts,
 * quantity, tax, ledger, cost code, unit of measure, department and purchase order data. Money
 * values are rounded with Round and the quantity with RoundQuantity, while the tax rate, ids and
 * codes pass through as stored. The object is built empty or around an existing query object, and
 * the implicit operators wrap or unwrap it, turning null into null in both directions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvNotPostedInvoiceItem : SlObject<QvNotPostedInvoiceItem>
    {
        /// <summary>
        /// Fixed marker returned by both private code lookups below.
        /// </summary>
        private const string NONE = "NONE";

        private const char SPLIT_CHAR = '*';

        #region Properties

        public int InvoiceId => Target.InvoiceId;

        public decimal Total => Target.Total.Round();

        public decimal VatTotal => Target.VatTotal.Round();

        public string GeneralLedgerCode => Target.GeneralLedgerCode;

        public int GeneralLedgerId => Target.GeneralLedgerId;

        /// <summary>
        /// Quantity uses its own rounding helper, RoundQuantity, not the Round applied to money
        /// values, so changing one helper does not affect the other.
        /// </summary>
        public decimal Quantity => Target.Quantity.RoundQuantity();

        public decimal Price => Target.Price.Round();

        public string TaxCode => Target.TaxCode;

        /// <summary>
        /// The rate is returned unrounded, unlike the monetary amounts.
        /// </summary>
        public decimal TaxRate => Target.TaxRate;

        public int TaxId => Target.TaxId;

        public decimal Discount => Target.Discount.Round();

        public string Code => Target.Code;

        public string Name => Target.Name;

        public string PurchaseOrderNumber => Target.PurchaseOrderNumber;
        
        public int CostCodeId => Target.CostCodeId;

        public string CostCode => Target.CostCode;

        public string UnitOfMeasure => Target.UnitOfMeasure;

        public int UnitOfMeasureId => Target.UnitOfMeasureId;

        public string DepartmentName => Target.DepartmentName;

        public int DepartmentId => Target.DepartmentId;

        public Guid PurchaseOrderGuid => Target.PurchaseOrderGuid;
        public Guid DepartmentGuid => Target.DepartmentGuid;

        public Guid TaxGuid => Target.TaxGuid;

        /// <summary>
        /// Only the ledger and cost code Guids may be null; every other Guid here is non-nullable.
        /// </summary>
        public Guid? GeneralLedgerGuid => Target.GeneralLedgerGuid;

        public Guid? CostCodeGuid => Target.CostCodeGuid;

        public Guid UnitOfMeasureGuid => Target.UnitOfMeasureGuid;
        #endregion

        #region Constructors

        public SlQvNotPostedInvoiceItem()
        {
            
        }

        public SlQvNotPostedInvoiceItem(QvNotPostedInvoiceItem qvInvoice) : base(qvInvoice)
        {
            
        }

        #endregion

        #region Operators

        public static implicit operator QvNotPostedInvoiceItem(SlQvNotPostedInvoiceItem slqvInvoice)
        {
            return slqvInvoice == null ? null : slqvInvoice.Target;
        }

        public static implicit operator SlQvNotPostedInvoiceItem(QvNotPostedInvoiceItem qvInvoice)
        {
            // A null query object gives a null wrapper; otherwise a new wrapper is created on each
            // conversion.
            return qvInvoice == null ? null : new SlQvNotPostedInvoiceItem(qvInvoice);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns NONE without reading any item data; GetDepartmentCode below does the same.
        /// </summary>
        private string GetCostCenterCode()
        {
            return NONE;
        }

        private string GetDepartmentCode()
        {
            return NONE;
        }

        #endregion
    }
}
