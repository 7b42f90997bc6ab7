/*
 * Holds one invoice read from an import source: header fields, related entities alongside their
 * ids, monetary totals, line items and validation messages keyed by string. InvoiceNumber,
 * InvoiceDate and SupplierName carry [Required], so DataAnnotations validation fails when any of
 * them is null, or for the strings also empty or whitespace.
 */
using VelneNix.Enterprise.ServiceLayer.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Integration.Common.Base
{
    public class InvoiceImportModel
    {
        [Required]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Nullable so that a missing date stays null and [Required] can report it, instead of
        /// silently defaulting to DateTime.MinValue.
        /// </summary>
        [Required]
        public DateTime? InvoiceDate { get; set; }

        private Dictionary<string, string> validationMessages;

        public Dictionary<string, string> ValidationMessages
        {
            get { return validationMessages; }
            set { validationMessages = value; }
        }

        public SlPurchaseRequestOrder Order { get; set; }

        public int? OrderId { get; set; }

        public SlCompany Company { get; set; }

        public int? CompanyId { get; set; }

        public SlSupplier Supplier { get; set; }

        public int? SupplierId { get; set; }

        public string ExternalReference { get; set; }

        public SlCurrency Currency { get; set; }

        /// <summary>
        /// Unlike the other ids this is not nullable, so an unset currency reads as 0.
        /// </summary>
        public int CurrencyId { get; set; }

        public List<InvoiceItemImportModel> Items { get; set; }

        public DateTime? DueDate { get; set; }

        public DateTime? ReceiptDate { get; set; }

        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private decimal total;

        public decimal Total
        {
            get { return total; }
            set { total = value; }
        }

        private decimal subTotal;

        public decimal SubTotal
        {
            get { return subTotal; }
            set { subTotal = value; }
        }

        private decimal taxTotal;

        public decimal TaxTotal
        {
            get { return taxTotal; }
            set { taxTotal = value; }
        }

        [Required]
        public string SupplierName { get; set; }

        private DateTime? twinfieldPeriod;
        public DateTime? TwinfieldPeriod
        {
            get { return twinfieldPeriod; }
            set { twinfieldPeriod = value; }
        }

        /// <summary>
        /// Items and ValidationMessages start empty so callers can add to them without a null
        /// check.
        /// </summary>
        public InvoiceImportModel()
        {
            Items = new List<InvoiceItemImportModel>();
            validationMessages = new Dictionary<string, string>();
        }
    }
}
