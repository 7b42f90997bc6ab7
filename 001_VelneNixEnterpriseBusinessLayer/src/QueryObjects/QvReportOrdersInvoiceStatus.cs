/*
 * Represents one row of the qvReportOrdersInvoiceStatus source. The row pairs an order's details
 * (number, supplier, department, company, delivery name, authorisation date, comments, budget
 * month, currency and totals) with the details of an invoice and its approval, rejection,
 * forwarding and posting record and notes. Each field carries a VirtualColumn attribute naming its
 * column, and each public property has both a getter and a setter over its field, so a row can be
 * changed after it is filled. The two status values are stored as nullable integers and exposed as
 * Invoice.StatusApproval and Invoice.StatusPosted by casting.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute gives the database object name this class is mapped to; every
    /// VirtualColumn string below must match a column there.
    /// </summary>
    [Table("qvReportOrdersInvoiceStatus")]
    public class QvReportOrdersInvoiceStatus : VolatileEntity
    {
        #region Private Fields

        /// <summary>
        /// Id holds the Purchase_Request_Order_ID column, not an invoice column. The invoice's own
        /// identifier is carried separately in InvoiceNumber.
        /// </summary>
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int id;
        [VirtualColumn("PO_No")]
        private string poNo;
        [VirtualColumn("Supplier_Name")]
        private string supplierName;
        [VirtualColumn("Supplier_Code")]
        private string supplierCode;
        [VirtualColumn("Department_Name")]
        private string departmentName;
        [VirtualColumn("Department_Code")]
        private string departmentCode;
        [VirtualColumn("Company_Name")]
        private string companyName;
        [VirtualColumn("Company_Code")]
        private string companyCode;
        [VirtualColumn("Delivery_Name")]
        private string deliveryName;
        /// <summary>
        /// This date is a non-nullable DateTime, so an unset value reads as default(DateTime),
        /// which is DateTime.MinValue, rather than null.
        /// </summary>
        [VirtualColumn("POAuthorizedDate")]
        private DateTime poAuthorizedDate;
        [VirtualColumn("Comments")]
        private string comments;
        [VirtualColumn("SupplierComments")]
        private string supplierComments;
        /// <summary>
        /// The budget month is kept as a string; nothing here parses it or checks its format.
        /// </summary>
        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;
        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;
        [VirtualColumn("ThreeLetterCode")]
        private string currencyThreeLetterCode;
        /// <summary>
        /// The three order amounts are non-nullable and each is read from its own column. Nothing
        /// here checks that Invoiced plus Uninvoiced equals OrderTotal.
        /// </summary>
        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;
        [VirtualColumn("Invoiced")]
        private decimal invoiced;
        [VirtualColumn("Uninvoiced")]
        private decimal uninvoiced;
        [VirtualColumn("InvoiceNumber")]
        private string invoiceNumber;
        /// <summary>
        /// From this field on, the dates and amounts are nullable, so a row can carry null in any
        /// of them. Callers must test HasValue before using the value.
        /// </summary>
        [VirtualColumn("InvoiceDate")]
        private DateTime? invoiceDate;
        [VirtualColumn("InvoiceNetTotal")]
        private decimal? invoiceNetTotal;
        [VirtualColumn("InvoiceTax")]
        private decimal? invoiceTax;
        [VirtualColumn("InvoiceTotal")]
        private decimal? invoiceTotal;
        [VirtualColumn("DueDate")]
        private DateTime? dueDate;
        /// <summary>
        /// The approval status is stored as int? so the field only needs an integer column value.
        /// The ApprovalStatus property converts it to and from the enum.
        /// </summary>
        [VirtualColumn("ApprovalStatus")]
        private int? approvalStatus;
        [VirtualColumn("AuthorizedBy")]
        private string authorizedBy;
        [VirtualColumn("InvoiceAuthorizedDate")]
        private DateTime? invoiceAuthorizedDate;
        [VirtualColumn("RejectedBy")]
        private string rejectedBy;
        [VirtualColumn("RejectedDate")]
        private DateTime? rejectedDate;
        [VirtualColumn("ForwardedTo")]
        private string forwardedTo;
        [VirtualColumn("ForwardedDate")]
        private DateTime? forwardedDate;
        /// <summary>
        /// The posted status uses the same int? storage, converted by the PostedStatus property.
        /// </summary>
        [VirtualColumn("PostedStatus")]
        private int? postedStatus;
        [VirtualColumn("PostingDate")]
        private DateTime? postingDate;
        [VirtualColumn("Notes")]
        private string notes;

        #endregion

        #region Public Properties

        public int Id { get => id; set => id = value; }
        public string PoNo { get => poNo; set => poNo = value; }
        public string SupplierName { get => supplierName; set => supplierName = value; }
        public string SupplierCode { get => supplierCode; set => supplierCode = value; }
        public string DepartmentName { get => departmentName; set => departmentName = value; }
        public string DepartmentCode { get => departmentCode; set => departmentCode = value; }
        public string CompanyName { get => companyName; set => companyName = value; }
        public string CompanyCode { get => companyCode; set => companyCode = value; }
        public string DeliveryName { get => deliveryName; set => deliveryName = value; }
        public DateTime PoAuthorizedDate { get => poAuthorizedDate; set => poAuthorizedDate = value; }
        public string Comments { get => comments; set => comments = value; }
        public string SupplierComments { get => supplierComments; set => supplierComments = value; }
        public string BudgetMonth { get => budgetMonth; set => budgetMonth = value; }
        public string CurrencySymbol { get => currencySymbol; set => currencySymbol = value; }
        public string CurrencyThreeLetterCode { get => currencyThreeLetterCode; set => currencyThreeLetterCode = value; }
        public decimal OrderTotal { get => orderTotal; set => orderTotal = value; }
        public decimal Invoiced { get => invoiced; set => invoiced = value; }
        public decimal Uninvoiced { get => uninvoiced; set => uninvoiced = value; }
        public string InvoiceNumber { get => invoiceNumber; set => invoiceNumber = value; }
        public DateTime? InvoiceDate { get => invoiceDate; set => invoiceDate = value; }
        public decimal? InvoiceNetTotal { get => invoiceNetTotal; set => invoiceNetTotal = value; }
        public decimal? InvoiceTax { get => invoiceTax; set => invoiceTax = value; }
        public decimal? InvoiceTotal { get => invoiceTotal; set => invoiceTotal = value; }
        public DateTime? DueDate { get => dueDate; set => dueDate = value; }
        /// <summary>
        /// Casting int? to the nullable enum keeps null as null and accepts any integer, even one
        /// with no named member; 99, for instance, becomes (StatusApproval)99 with no error. The
        /// setter casts back, so a value survives a round trip unchanged.
        /// </summary>
        public Invoice.StatusApproval? ApprovalStatus { get => (Invoice.StatusApproval?)approvalStatus; set => approvalStatus = (int?)value; }
        public string AuthorizedBy { get => authorizedBy; set => authorizedBy = value; }
        public DateTime? InvoiceAuthorizedDate { get => invoiceAuthorizedDate; set => invoiceAuthorizedDate = value; }
        public string RejectedBy { get => rejectedBy; set => rejectedBy = value; }
        public DateTime? RejectedDate { get => rejectedDate; set => rejectedDate = value; }
        public string ForwardedTo { get => forwardedTo; set => forwardedTo = value; }
        public DateTime? ForwardedDate { get => forwardedDate; set => forwardedDate = value; }
        /// <summary>
        /// This property follows the same cast pattern as ApprovalStatus: null stays null, and any
        /// stored integer converts without a check against the enum's named members.
        /// </summary>
        public VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted? PostedStatus { get => (VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted?)postedStatus; set => postedStatus = (int?)value; }
        public DateTime? PostingDate { get => postingDate; set => postingDate = value; }
        /// <summary>
        /// Like the other reference-typed fields, Notes reads as null when no value was placed in
        /// it.
        /// </summary>
        public string Notes { get => notes; set => notes = value; }

        #endregion
    }
}
