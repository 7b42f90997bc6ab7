#region Using Directives

using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.ServiceLayer.Base;
using System;

#endregion Using Directives

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Report DTO Object for Invoice Xero Export To Excel
    /// </summary>
    public class SlQvInvoiceXeroExportToExcel : SlObject<QvInvoiceXeroExportToExcel>
    {
        #region Public Properties

        /// <summary>
        /// Supplier Name
        /// </summary>
        public string SupplierName => Target.SupplierName;

        /// <summary>
        /// Supplier Email
        /// </summary>
        public string SupplierEmail => Target.SupplierEmail;

        /// <summary>
        /// Invoice Number
        /// </summary>
        public string InvoiceNumber => Target.InvoiceNumber;

        /// <summary>
        /// Invoice Date
        /// </summary>
        public DateTime InvoiceDate => Target.InvoiceDate;

        /// <summary>
        /// Invoice Due Date
        /// </summary>
        public DateTime? DueDate => Target.DueDate;

        /// <summary>
        /// Total Amount
        /// </summary>
        public decimal Total => Target.Total;

        /// <summary>
        /// Item Code
        /// </summary>
        public string ItemCode => Target.ItemCode;

        /// <summary>
        /// Item Description
        /// </summary>
        public string ItemDescription => Target.ItemDescription;

        /// <summary>
        /// Item Quantity
        /// </summary>
        public decimal Quantity => Target.Quantity;

        /// <summary>
        /// Item Price
        /// </summary>
        public decimal Price => Target.Price;

        /// <summary>
        /// GeneralLedgerCode
        /// </summary>
        public string GeneralLedgerCode => Target.GeneralLedgerCode;

        /// <summary>
        /// XeroTaxCode
        /// </summary>
        public string XeroTaxCode => Target.XeroTaxCode;

        /// <summary>
        /// TaxAmount
        /// </summary>
        public decimal TaxAmount => Target.TaxAmount;

        /// <summary>
        /// Currency Three Letter Code
        /// </summary>
        public string ThreeLetterCode => Target.ThreeLetterCode;

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvInvoiceXeroExportToExcel"/> class.
        /// </summary>
        public SlQvInvoiceXeroExportToExcel() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvInvoiceXeroExportToExcel"/> class.
        /// </summary>
        /// <param name="qvInvoiceXeroExportToExcel">QvInvoiceXeroExportToExcel</param>
        public SlQvInvoiceXeroExportToExcel(QvInvoiceXeroExportToExcel qvInvoiceXeroExportToExcel)
             : base(qvInvoiceXeroExportToExcel) { }

        #endregion Constructor

        #region Implicit Operator

        /// <summary>
        /// Implicit Operator to QvInvoiceXeroExportToExcel
        /// </summary>
        /// <param name="slQvInvoiceXeroExportToExcel">Service Layer object to be converted</param>
        public static implicit operator QvInvoiceXeroExportToExcel(SlQvInvoiceXeroExportToExcel slQvInvoiceXeroExportToExcel)
        {
            // Hands back the wrapped row itself rather than a copy. The getters here read that
            // same row on every access, so changes made through the returned query object show up
            // in them. A null wrapper converts to null instead of throwing.
            return slQvInvoiceXeroExportToExcel == null ? null : slQvInvoiceXeroExportToExcel.Target;
        }

        /// <summary>
        /// Implicit Operator to SlQvInvoiceXeroExportToExcel
        /// </summary>
        /// <param name="qvInvoiceXeroExportToExcel">qvInvoiceXeroExportToExcel to be converted</param>
        public static implicit operator SlQvInvoiceXeroExportToExcel(QvInvoiceXeroExportToExcel qvInvoiceXeroExportToExcel)
        {
            // A null row gives a null wrapper. Any other row gets a new wrapper on every
            // conversion, so converting the same row twice yields two separate wrapper instances
            // over one shared row.
            return qvInvoiceXeroExportToExcel == null ? null : new SlQvInvoiceXeroExportToExcel(qvInvoiceXeroExportToExcel);
        }

        #endregion Implicit Operator
    }
}
