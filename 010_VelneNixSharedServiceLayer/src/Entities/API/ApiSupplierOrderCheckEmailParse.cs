/*
 * Carries the result of matching a supplier to orders: whether a supplier was found and its id,
 * the numbering schemes, the candidate orders, the supplier list, a decimal format and an invoice
 * template identifier. The three small classes below describe the list entries and add no
 * behaviour.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Entities.API;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ApiSupplierOrderCheckEmailParse
    {
        public bool IsSupplierFound { get; set; }
        /// <summary>
        /// Nullable alongside IsSupplierFound, so a missing supplier can be left as null instead of
        /// 0.
        /// </summary>
        public int? SupplierId { get; set; }
        public List<ApiNumberingScheme> NumberingScheme { get; set; }  
        public List<ApiOrders> Orders { get; set; }
        public List<ApiSuppliers> SuppliersList { get; set; }
        public String DecimalFormat { get; set; }
        public String SupplierInvoiceTemplateIdentifier { get; set; }
    }

    public class ApiOrders
    {
        public string OrderNumber { get; set; }
        public int? SupplierId { get; set; }
        public decimal Total { get; set; }
        public string SupplierInvoiceTemplateIdentifier { get; set; }
    }

    public class ApiSuppliers
    {
        public string SupplierName { get; set; }
        public int SupplierId { get; set; }
        public string SupplierInvoiceTemplateIdentifier { get; set; }
    }

    public class ApiNumberingScheme
    {
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        /// <summary>
        /// Declared as decimal rather than an integer type.
        /// </summary>
        public decimal Padding { get; set; }
        public string CompanyCode { get; set; }
        public string DepartmentCode { get; set; }
        /// <summary>
        /// Maps string keys to boolean flags; nothing in these classes reads or checks it.
        /// </summary>
        public Dictionary<string, bool> RegExList { get; set; }
    }
}
