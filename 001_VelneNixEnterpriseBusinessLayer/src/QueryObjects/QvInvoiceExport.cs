/*
 * Presents each row of the qvInvoiceExport source as one flat object that holds an invoice
 * together with its supplier, company, department, delivery point, charge, currency, workflow
 * people and dates, so one record carries what would otherwise take several lookups. The Table
 * attribute names the source, each private field's VirtualColumn attribute names the column that
 * fills it, and the properties return those fields. Nothing here computes, converts or validates a
 * value. Only Notes and FederalSunshineClasification have setters, so those two are the only
 * values a caller can change after loading.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Invoice;
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;


namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Extends VolatileEntity; the string in Table is the only thing naming the source this class
    /// reads from.
    /// </summary>
    [Table("qvInvoiceExport")]
    public class QvInvoiceExport : VolatileEntity
    {
        #region Private Fields

        /// <summary>
        /// Field names differ from their columns (PK_InvoiceID fills id, InvoiceTotal fills
        /// nettTotal, InvoiceTax fills tax), so the mapping follows the attribute strings; renaming
        /// a field leaves its column unchanged.
        /// </summary>
        [VirtualColumn("PK_InvoiceID")]
        private int id;

        [VirtualColumn("InvoiceNumber")]
        private string invoiceNumber;

        [VirtualColumn("InvoiceDate")]
        private DateTime date;

        [VirtualColumn("Currency_Name")]
        private string currencyName;

        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;

        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;

        [VirtualColumn("ThreeLetterCode")]
        private string threeLetterCode;

        /// <summary>
        /// NettTotal and Tax are separate decimals taken from InvoiceTotal and InvoiceTax; the
        /// class never adds them together or applies CurrencyConvRate, so any figure including tax
        /// or any converted amount has to be worked out by the caller.
        /// </summary>
        [VirtualColumn("InvoiceTotal")]
        private decimal nettTotal;

        [VirtualColumn("InvoiceTax")]
        private decimal tax;

        [VirtualColumn("Terms")]
        private string terms;

        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        [VirtualColumn("Supplier_Code")]
        private string supplierCode;

        [VirtualColumn("Supplier_Phone")]
        private string supplierPhone;

        [VirtualColumn("Supplier_Address")]
        private string supplierAddress;

        [VirtualColumn("Supplier_Email")]
        private string supplierEmail;

        [VirtualColumn("Supplier_Contact_Name")]
        private string supplierContactName;

        [VirtualColumn("Supplier_Contact_Email")]
        private string supplierContactEmail;

        [VirtualColumn("Supplier_Contact_Phone")]
        private string supplierContactPhone;

        [VirtualColumn("Supplier_Comment")]
        private string supplierComment;

        /// <summary>
        /// Receipt, due and posting dates are DateTime?, so null can stand for a date that is not
        /// set; the invoice date, CreatedOn and the financial-year start are plain DateTime, cannot
        /// be null, and read DateTime.MinValue if never filled.
        /// </summary>
        [VirtualColumn("ReceiptDate")]
        private DateTime? receiptDate;

        [VirtualColumn("DueDate")]
        private DateTime? dueDate;

        [VirtualColumn("PostingDate")]
        private DateTime? postingDate;

        [VirtualColumn("Po_No")]
        private string orderNumber;

        /// <summary>
        /// StatusApproval and StatusPosted are types nested in Invoice that the using static
        /// directive brings into scope; a column value has to fit those types for these fields to
        /// be filled.
        /// </summary>
        [VirtualColumn("ApprovalStatus")]
        private StatusApproval approvalStatus;

        [VirtualColumn("PostedStatus")]
        private StatusPosted postingStatus;

        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Address")]
        private string companyAddress;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_Email")]
        private string companyEmail;

        /// <summary>
        /// A single DateTime from StartOfFinancialYear; the class derives no year, period or end
        /// date from it.
        /// </summary>
        [VirtualColumn("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;

        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("Department_Location")]
        private string departmentLocation;

        [VirtualColumn("Delivery_Name")]
        private string deliveryName;

        [VirtualColumn("DeliveryLocation")]
        private string deliveryLocation;

        [VirtualColumn("Delivery_Address")]
        private string deliveryAddress;

        [VirtualColumn("Delivery_Phone")]
        private string deliveryPhone;

        [VirtualColumn("Charge_Name")]
        private string chargeToName;

        [VirtualColumn("Charge_Description")]
        private string chargeToDescription;

        /// <summary>
        /// For each workflow step (authorized, forwarded, rejected, posted, created) the row holds
        /// a full name and an email as separate strings, plus AuthorizedDate, ForwardedDate,
        /// RejectedDate and CreatedOn; the posting step's date is PostingDate.
        /// </summary>
        [VirtualColumn("AuthorizedByFullName")]
        private string authorizedByFullName;

        [VirtualColumn("ForwardedToFullName")]
        private string forwardedToFullName;

        [VirtualColumn("RejectedByFullName")]
        private string rejectedByFullName;

        [VirtualColumn("PostedByFullName")]
        private string postedByFullName;

        [VirtualColumn("CreatedByFullName")]
        private string createdByFullName;

        [VirtualColumn("CreatedOn")]
        private DateTime createdOn;

        /// <summary>
        /// FSRC fills a FederalSunshineClasification value, a type brought in by one of the using
        /// static directives; unlike most fields it can also be replaced after loading through its
        /// property.
        /// </summary>
        [VirtualColumn("FSRC")]
        private FederalSunshineClasification federalSunshineClasification;

        [VirtualColumn("Notes")]
        private string notes;

        /// <summary>
        /// ExpAtt1 to ExpAtt10 are ten string slots passed through as the source gives them; the
        /// class attaches no meaning to them.
        /// </summary>
        [VirtualColumn("ExpAtt1")]
        private string expAttribute1;

        [VirtualColumn("ExpAtt2")]
        private string expAttribute2;

        [VirtualColumn("ExpAtt3")]
        private string expAttribute3;

        [VirtualColumn("ExpAtt4")]
        private string expAttribute4;

        [VirtualColumn("ExpAtt5")]
        private string expAttribute5;

        [VirtualColumn("ExpAtt6")]
        private string expAttribute6;

        [VirtualColumn("ExpAtt7")]
        private string expAttribute7;

        [VirtualColumn("ExpAtt8")]
        private string expAttribute8;

        [VirtualColumn("ExpAtt9")]
        private string expAttribute9;

        [VirtualColumn("ExpAtt10")]
        private string expAttribute10;

        [VirtualColumn("TaxCodeForSage")]
        private int taxCodeForSage;

        [VirtualColumn("AuthorizedDate")]
        private DateTime? authorizedDate;

        [VirtualColumn("ForwardedDate")]
        private DateTime? forwardedDate;

        [VirtualColumn("RejectedDate")]
        private DateTime? rejectedDate;

        [VirtualColumn("AuthorizedByEmail")]
        private string authorizedByEmail;

        [VirtualColumn("ForwardedToEmail")]
        private string forwardedToEmail;

        [VirtualColumn("RejectedByEmail")]
        private string rejectedByEmail;

        [VirtualColumn("PostedByEmail")]
        private string postedByEmail;

        [VirtualColumn("CreatedByEmail")]
        private string createdByEmail;

        #endregion


        #region Public Properties

        /// <summary>
        /// Id is get-only like nearly every property here, so a loaded row cannot be re-keyed
        /// through this class.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }

        public string InvoiceNumber
        {
            get
            {
                return invoiceNumber;
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }
        }

        public string CurrencySymbol
        {
            get
            {
                return currencySymbol;
            }
        }

        public string ThreeLetterCode
        {
            get
            {
                return threeLetterCode;
            }
        }

        public decimal CurrencyConvRate
        {
            get
            {
                return currencyConvRate;
            }
        }

        public string CurrencyName
        {
            get
            {
                return currencyName;
            }
        }

        public decimal NettTotal
        {
            get
            {
                return nettTotal;
            }
        }

        public decimal Tax
        {
            get
            {
                return tax;
            }
        }

        public string Terms
        {
            get
            {
                return terms;
            }
        }

        public string SupplierName
        {
            get
            {
                return supplierName;
            }
        }

        public string SupplierCode
        {
            get
            {
                return supplierCode;
            }
        }

        public string SupplierPhone
        {
            get
            {
                return supplierPhone;
            }
        }

        public string SupplierAddress
        {
            get
            {
                return supplierAddress;
            }
        }

        public string SupplierEmail
        {
            get
            {
                return supplierEmail;
            }
        }

        public string SupplierContactName
        {
            get
            {
                return supplierContactName;
            }
        }

        public string SupplierContactEmail
        {
            get
            {
                return supplierContactEmail;
            }
        }

        public string SupplierContactPhone
        {
            get
            {
                return supplierContactPhone;
            }
        }

        public string SupplierComment
        {
            get
            {
                return supplierComment;
            }
        }

        public string DeliveryName
        {
            get
            {
                return deliveryName;
            }
        }

        public string DeliveryAddress
        {
            get
            {
                return deliveryAddress;
            }
        }

        public string DeliveryPhone
        {
            get
            {
                return deliveryPhone;
            }
        }

        public string DeliveryLocation
        {
            get
            {
                return deliveryLocation;
            }
        }

        public DateTime? ReceiptDate
        {
            get
            {
                return receiptDate;
            }
        }

        public DateTime? DueDate
        {
            get
            {
                return dueDate;
            }
        }

        public DateTime? PostingDate
        {
            get
            {
                return postingDate;
            }
        }

        public string OrderNumber
        {
            get
            {
                return orderNumber;
            }
        }

        /// <summary>
        /// Both statuses are returned as loaded; the class does not relate them to the workflow
        /// dates or names, so a status and its date are never checked against each other.
        /// </summary>
        public StatusApproval ApprovalStatus
        {
            get
            {
                return approvalStatus;
            }
        }

        public StatusPosted PostingStatus
        {
            get
            {
                return postingStatus;
            }
        }

        public string CompanyCode
        {
            get
            {
                return companyCode;
            }
        }

        public string CompanyName
        {
            get
            {
                return companyName;
            }
        }

        public string CompanyAddress
        {
            get
            {
                return companyAddress;
            }
        }

        public string CompanyPhone
        {
            get
            {
                return companyPhone;
            }
        }

        public string CompanyEmail
        {
            get
            {
                return companyEmail;
            }
        }

        /// <summary>
        /// The property name (CompanyStartsOfFinancialYear) differs from its field, so callers bind
        /// to the property name, not the field's.
        /// </summary>
        public DateTime CompanyStartsOfFinancialYear
        {
            get
            {
                return companyStartOfFinancialYear;
            }
        }

        public string DepartmentName
        {
            get
            {
                return departmentName;
            }
        }

        public string DepartmentLocation
        {
            get
            {
                return departmentLocation;
            }
        }

        public string DepartmentCode
        {
            get
            {
                return departmentCode;
            }
        }

        /// <summary>
        /// One of only two setters in the class; assigning it changes just this object's field, and
        /// whether that change is stored anywhere depends on code outside this class.
        /// </summary>
        public FederalSunshineClasification FederalSunshineClasification
        {
            get
            {
                return this.federalSunshineClasification;
            }
            set
            {
                this.federalSunshineClasification = value;
            }
        }

        /// <summary>
        /// The second setter; a caller can replace the loaded text, and the class neither checks
        /// nor trims the value, so null and empty strings are accepted.
        /// </summary>
        public string Notes
        {
            get
            {
                return notes;
            }
            set
            {
                notes = value;
            }
        }

        /// <summary>
        /// ChargeName and ChargeDescription read the fields chargeToName and chargeToDescription,
        /// filled from Charge_Name and Charge_Description.
        /// </summary>
        public string ChargeName
        {
            get
            {
                return chargeToName;
            }
        }

        public string ChargeDescription
        {
            get
            {
                return chargeToDescription;
            }
        }

        public string AuthorizedByFullName
        {
            get
            {
                return authorizedByFullName;
            }
        }

        public string ForwardedToFullName
        {
            get
            {
                return forwardedToFullName;
            }
        }

        public string RejectedByFullName
        {
            get
            {
                return rejectedByFullName;
            }
        }

        public string PostedByFullName
        {
            get
            {
                return postedByFullName;
            }
        }

        public string CreatedByFullName
        {
            get
            {
                return createdByFullName;
            }
        }

        public DateTime CreatedOn
        {
            get
            {
                return createdOn;
            }
        }

        public string ExpAttribute1
        {
            get
            {
                return expAttribute1;
            }
        }

        public string ExpAttribute2
        {
            get
            {
                return expAttribute2;
            }
        }

        public string ExpAttribute3
        {
            get
            {
                return expAttribute3;
            }
        }

        public string ExpAttribute4
        {
            get
            {
                return expAttribute4;
            }
        }

        public string ExpAttribute5
        {
            get
            {
                return expAttribute5;
            }
        }

        public string ExpAttribute6
        {
            get
            {
                return expAttribute6;
            }
        }

        public string ExpAttribute7
        {
            get
            {
                return expAttribute7;
            }
        }

        public string ExpAttribute8
        {
            get
            {
                return expAttribute8;
            }
        }

        public string ExpAttribute9
        {
            get
            {
                return expAttribute9;
            }
        }

        public string ExpAttribute10
        {
            get
            {
                return expAttribute10;
            }
        }

        /// <summary>
        /// Returned as the stored int; a field left unfilled reads 0, which looks the same as a
        /// real code of 0.
        /// </summary>
        public int TaxCodeForSage
        {
            get
            {
                return this.taxCodeForSage;
            }
        }

        /// <summary>
        /// These dates are nullable, so callers should test HasValue before reading Value; reading
        /// Value on a null date throws InvalidOperationException.
        /// </summary>
        public DateTime? AuthorizedDate
        {
            get
            {
                return authorizedDate;
            }
        }

        public DateTime? ForwardedDate
        {
            get
            {
                return forwardedDate;
            }
        }

        public DateTime? RejectedDate
        {
            get
            {
                return rejectedDate;
            }
        }

        public string AuthorizedByEmail
        {
            get
            {
                return authorizedByEmail;
            }
        }

        public string ForwardedToEmail
        {
            get
            {
                return forwardedToEmail;
            }
        }

        public string RejectedByEmail
        {
            get
            {
                return rejectedByEmail;
            }
        }

        public string PostedByEmail
        {
            get
            {
                return postedByEmail;
            }
        }

        public string CreatedByEmail
        {
            get
            {
                return this.createdByEmail;
            }
        }

        #endregion
    }
}
