/*
 * Represents one row of the qvInvoiceCustomIntegrationWithItems database object, pairing invoice
 * header values (number, dates, currency, totals, supplier, approval and posting status, and who
 * created, authorized, forwarded, rejected or posted it) with the values of one line item (code,
 * description, price, quantity, tax, discount and totals) and ten extension attributes. Each
 * private field carries a VirtualColumn attribute naming the column it corresponds to. Each public
 * property is a getter over its field with no setter. Nothing in this class assigns the fields, so
 * callers can read these values but cannot change them through this type.
 */
using System;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from System.ComponentModel.DataAnnotations.Schema names the database
    /// object this class maps to, so renaming the class does not change that object.
    /// </summary>
    [Table("qvInvoiceCustomIntegrationWithItems")]
    public class QvInvoiceCustomIntegrationWithItems : VolatileEntity
    {
        #region Properties

        /// <summary>
        /// nameof yields the property name as a string, so this column name is tied to the property
        /// name: renaming InvoiceNumber in an IDE would also change the column this field maps to.
        /// The same holds for every nameof-based mapping below, while literal-string mappings stay
        /// fixed on a rename.
        /// </summary>
        [VirtualColumn(nameof(InvoiceNumber))]
        string invoiceNumber;
        public string InvoiceNumber
        {
            get { return invoiceNumber; }
        }

        [VirtualColumn(nameof(InvoiceDate))]
        DateTime? invoiceDate;
        public DateTime? InvoiceDate
        {
            get { return invoiceDate; }
        }

        /// <summary>
        /// Currency is held as an int, while the textual currency code comes from the separate
        /// ThreeLetterCode column below.
        /// </summary>
        [VirtualColumn(nameof(Currency))]
        int currency;
        public int Currency
        {
            get { return currency; }
        }

        [VirtualColumn(nameof(ThreeLetterCode))]
        string threeLetterCode;
        public string ThreeLetterCode
        {
            get { return threeLetterCode; }
        }

        /// <summary>
        /// The monetary fields are non-nullable decimals, so they cannot represent a missing value
        /// and default to 0 until assigned.
        /// </summary>
        [VirtualColumn(nameof(InvoiceNettTotal))]
        decimal invoiceNettTotal;
        public decimal InvoiceNettTotal
        {
            get { return invoiceNettTotal; }
        }

        [VirtualColumn(nameof(InvoiceTax))]
        decimal invoiceTax;
        public decimal InvoiceTax
        {
            get { return invoiceTax; }
        }

        [VirtualColumn(nameof(InvoiceTotal))]
        decimal invoiceTotal;
        public decimal InvoiceTotal
        {
            get { return invoiceTotal; }
        }

        [VirtualColumn(nameof(InvoiceTotalBaseCurrency))]
        decimal invoiceTotalBaseCurrency;
        public decimal InvoiceTotalBaseCurrency
        {
            get { return invoiceTotalBaseCurrency; }
        }

        /// <summary>
        /// The class does not derive InvoiceTotalBaseCurrency from InvoiceTotal and
        /// CurrencyConvRate; each value is exposed exactly as held in its field.
        /// </summary>
        [VirtualColumn(nameof(CurrencyConvRate))]
        decimal currencyConvRate;
        public decimal CurrencyConvRate
        {
            get { return currencyConvRate; }
        }

        [VirtualColumn(nameof(PoNumber))]
        string poNumber;
        public string PoNumber
        {
            get { return poNumber; }
        }

        [VirtualColumn(nameof(Department))]
        string department;
        public string Department
        {
            get { return department; }
        }

        [VirtualColumn(nameof(ChargeToAccount))]
        string chargeToAccount;
        public string ChargeToAccount
        {
            get { return chargeToAccount; }
        }

        /// <summary>
        /// The column is named Terms while the property is Term, so this mapping uses a literal
        /// string and does not follow a rename of the property.
        /// </summary>
        [VirtualColumn("Terms")]
        string term;
        public string Term
        {
            get { return term; }
        }

        [VirtualColumn(nameof(Supplier))]
        string supplier;
        public string Supplier
        {
            get { return supplier; }
        }

        [VirtualColumn(nameof(SupplierCode))]
        string supplierCode;
        public string SupplierCode
        {
            get { return supplierCode; }
        }

        [VirtualColumn(nameof(ReceiptDate))]
        DateTime? receiptDate;
        public DateTime? ReceiptDate
        {
            get { return receiptDate; }
        }

        [VirtualColumn(nameof(DueDate))]
        DateTime? dueDate;
        public DateTime? DueDate
        {
            get { return dueDate; }
        }

        [VirtualColumn(nameof(PostingDate))]
        DateTime? postingDate;
        public DateTime? PostingDate
        {
            get { return postingDate; }
        }

        /// <summary>
        /// createdDate maps to the DateAdded column, the same column as the dateAdded field further
        /// down; CreatedDate exposes it as a nullable DateTime, while DateAdded exposes it as a
        /// plain DateTime.
        /// </summary>
        [VirtualColumn(nameof(DateAdded))]
        DateTime? createdDate;
        public DateTime? CreatedDate
        {
            get { return createdDate; }
        }

        /// <summary>
        /// Approval and posting status are plain strings; the class neither checks them against a
        /// fixed set of values nor relates them to the authorized, forwarded or rejected dates
        /// below.
        /// </summary>
        [VirtualColumn(nameof(ApprovalStatus))]
        string approvalStatus;
        public string ApprovalStatus
        {
            get { return approvalStatus; }
        }

        [VirtualColumn(nameof(PostingStatus))]
        string postingStatus;
        public string PostingStatus
        {
            get { return postingStatus; }
        }

        [VirtualColumn(nameof(ApprovedBy))]
        string approvedBy;
        public string ApprovedBy
        {
            get { return approvedBy; }
        }

        /// <summary>
        /// The item tax rates come from columns named TaxCodeRate and TaxRate; the properties add
        /// an Item prefix that the column names lack, hence the literal strings.
        /// </summary>
        [VirtualColumn("TaxCodeRate")]
        decimal itemTaxCodeRate;
        public decimal ItemTaxCodeRate
        {
            get { return itemTaxCodeRate; }
        }

        [VirtualColumn("TaxRate")]
        decimal itemTaxRate;
        public decimal ItemTaxRate
        {
            get { return itemTaxRate; }
        }

        [VirtualColumn(nameof(GeneralLedgerCode))]
        string generalLedgerCode;
        public string GeneralLedgerCode
        {
            get { return generalLedgerCode; }
        }

        [VirtualColumn(nameof(ItemCode))]
        string itemCode;
        public string ItemCode
        {
            get { return itemCode; }
        }

        [VirtualColumn(nameof(ItemDescription))]
        string itemDescription;
        public string ItemDescription
        {
            get { return itemDescription; }
        }

        [VirtualColumn(nameof(ItemPrice))]
        decimal itemPrice;
        public decimal ItemPrice
        {
            get { return itemPrice; }
        }

        [VirtualColumn(nameof(ItemQuantity))]
        decimal itemQuantity;
        public decimal ItemQuantity
        {
            get { return itemQuantity; }
        }

        [VirtualColumn(nameof(UnitOfMeasure))]
        string unitOfMeasure;
        public string UnitOfMeasure
        {
            get { return unitOfMeasure; }
        }

        /// <summary>
        /// TaxCode and TaxCodeForSage are separate columns, and neither is derived from the other
        /// or from the item tax rates above.
        /// </summary>
        [VirtualColumn(nameof(TaxCode))]
        string taxCode;
        public string TaxCode
        {
            get { return taxCode; }
        }

        [VirtualColumn(nameof(TaxCodeForSage))]
        string taxCodeForSage;
        public string TaxCodeForSage
        {
            get { return taxCodeForSage; }
        }

        /// <summary>
        /// The Discount column is exposed as ItemDiscount and is kept apart from the DiscountValue
        /// column further down; the two are separate fields with no link in code.
        /// </summary>
        [VirtualColumn("Discount")]
        decimal itemDiscount;
        public decimal ItemDiscount
        {
            get { return itemDiscount; }
        }

        /// <summary>
        /// ItemTotal and ItemTotalBaseCurrency are exposed as held in their fields; the class does
        /// not compute them from ItemPrice, ItemQuantity or ItemDiscount.
        /// </summary>
        [VirtualColumn(nameof(ItemTotal))]
        decimal itemTotal;
        public decimal ItemTotal
        {
            get { return itemTotal; }
        }

        [VirtualColumn(nameof(ItemTotalBaseCurrency))]
        decimal itemTotalBaseCurrency;
        public decimal ItemTotalBaseCurrency
        {
            get { return itemTotalBaseCurrency; }
        }

        [VirtualColumn(nameof(HeaderPoText))]
        string headerPoText;
        public string HeaderPoText
        {
            get { return headerPoText; }
        }

        [VirtualColumn(nameof(LineItemVatTotal))]
        decimal lineItemVatTotal;
        public decimal LineItemVatTotal
        {
            get { return lineItemVatTotal; }
        }

        /// <summary>
        /// ExtensionData is exposed as a raw string; nothing in this class parses or validates its
        /// content.
        /// </summary>
        [VirtualColumn(nameof(ExtensionData))]
        string extensionData;
        public string ExtensionData
        {
            get { return extensionData; }
        }

        /// <summary>
        /// The company columns use underscored names (Company_Code, Company_Name) that differ from
        /// the property names, so they are given as literal strings.
        /// </summary>
        [VirtualColumn("Company_Code")]
        string companyCode;
        public string CompanyCode
        {
            get { return companyCode; }
        }

        [VirtualColumn("Company_Name")]
        string company_Name;
        public string CompanyName
        {
            get { return company_Name; }
        }

        [VirtualColumn(nameof(ItemCategoryCode))]
        string itemCategoryCode;
        public string ItemCategoryCode
        {
            get { return itemCategoryCode; }
        }

        [VirtualColumn(nameof(DepartmentCode))]
        string departmentCode;
        public string DepartmentCode
        {
            get { return departmentCode; }
        }

        [VirtualColumn(nameof(DiscountValue))]
        decimal discountValue;
        public decimal DiscountValue
        {
            get { return discountValue; }
        }

        /// <summary>
        /// Unlike most dates in this class, dateAdded is a non-nullable DateTime, so an unassigned
        /// instance reports DateTime.MinValue rather than null.
        /// </summary>
        [VirtualColumn(nameof(DateAdded))]
        DateTime dateAdded;
        public DateTime DateAdded
        {
            get { return dateAdded; }
        }

        [VirtualColumn(nameof(AuthorizedDate))]
        DateTime? authorizedDate;
        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
        }

        [VirtualColumn(nameof(ForwardedDate))]
        DateTime? forwardedDate;
        public DateTime? ForwardedDate
        {
            get { return forwardedDate; }
        }

        [VirtualColumn(nameof(RejectedDate))]
        DateTime? rejectedDate;
        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
        }

        /// <summary>
        /// The authorized, forwarded, rejected, posted and created parties each have an email and a
        /// full-name column, mapped as independent strings with no check that they match each
        /// other.
        /// </summary>
        [VirtualColumn(nameof(AuthorizedByEmail))]
        string authorizedByEmail;
        public string AuthorizedByEmail
        {
            get { return authorizedByEmail; }
        }

        [VirtualColumn(nameof(AuthorizedByFullName))]
        string authorizedByFullName;
        public string AuthorizedByFullName
        {
            get { return authorizedByFullName; }
        }

        [VirtualColumn(nameof(ForwardedToEmail))]
        string forwardedToEmail;
        public string ForwardedToEmail
        {
            get { return forwardedToEmail; }
        }

        [VirtualColumn(nameof(RejectedByEmail))]
        string rejectedByEmail;
        public string RejectedByEmail
        {
            get { return rejectedByEmail; }
        }

        [VirtualColumn(nameof(PostedByEmail))]
        string postedByEmail;
        public string PostedByEmail
        {
            get { return postedByEmail; }
        }

        [VirtualColumn(nameof(CreatedByEmail))]
        string createdByEmail;
        public string CreatedByEmail
        {
            get { return createdByEmail; }
        }

        [VirtualColumn(nameof(PostedByFullName))]
        string postedByFullName;
        public string PostedByFullName
        {
            get { return postedByFullName; }
        }

        [VirtualColumn(nameof(CreatedByFullName))]
        string createdByFullName;
        public string CreatedByFullName
        {
            get { return createdByFullName; }
        }

        [VirtualColumn(nameof(ForwardedToFullName))]
        string forwardedToFullName;
        public string ForwardedToFullName
        {
            get { return forwardedToFullName; }
        }

        /// <summary>
        /// The RejectedBy column is exposed under the property name RejectedByFullName, so the
        /// field name, column name and property name do not line up.
        /// </summary>
        [VirtualColumn("RejectedBy")]
        string rejectedBy;
        public string RejectedByFullName
        {
            get { return rejectedBy; }
        }

        [VirtualColumn(nameof(InternalNotes))]
        string internalNotes;
        public string InternalNotes
        {
            get { return internalNotes; }
        }

        /// <summary>
        /// The ten columns ExpAtt1 to ExpAtt10 are exposed under the longer names ExpAttribute1 to
        /// ExpAttribute10, so each mapping uses a literal column name that stays fixed if a
        /// property is renamed.
        /// </summary>
        [VirtualColumn("ExpAtt1")]
        string expAttribute1;
        public string ExpAttribute1
        {
            get { return expAttribute1; }
        }

        [VirtualColumn("ExpAtt2")]
        string expAttribute2;
        public string ExpAttribute2
        {
            get { return expAttribute2; }
        }

        [VirtualColumn("ExpAtt3")]
        string expAttribute3;
        public string ExpAttribute3
        {
            get { return expAttribute3; }
        }

        [VirtualColumn("ExpAtt4")]
        string expAttribute4;
        public string ExpAttribute4
        {
            get { return expAttribute4; }
        }

        [VirtualColumn("ExpAtt5")]
        string expAttribute5;
        public string ExpAttribute5
        {
            get { return expAttribute5; }
        }

        [VirtualColumn("ExpAtt6")]
        string expAttribute6;
        public string ExpAttribute6
        {
            get { return expAttribute6; }
        }

        [VirtualColumn("ExpAtt7")]
        string expAttribute7;
        public string ExpAttribute7
        {
            get { return expAttribute7; }
        }

        [VirtualColumn("ExpAtt8")]
        string expAttribute8;
        public string ExpAttribute8
        {
            get { return expAttribute8; }
        }

        [VirtualColumn("ExpAtt9")]
        string expAttribute9;
        public string ExpAttribute9
        {
            get { return expAttribute9; }
        }

        [VirtualColumn("ExpAtt10")]
        string expAttribute10;
        public string ExpAttribute10
        {
            get { return expAttribute10; }
        }

        #endregion
    }
}
