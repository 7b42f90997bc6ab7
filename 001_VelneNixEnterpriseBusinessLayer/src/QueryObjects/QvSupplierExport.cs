/*
 * Exposes one supplier export row as read-only properties. Each private field carries a
 * VirtualColumn name from the qvSupplierExport source, and most getters hand the stored value back
 * unchanged. Nothing in the class assigns the fields apart from their initializers, so every value
 * has to reach the class through those column-tagged fields. A few getters derive values: Address
 * cleans the raw text, the address-part getters parse it through CustomAddress, SageImported turns
 * an integer into a bool, and ClassificationName localizes the classification enum. The using
 * static import of Supplier lets its members and nested types be named here without qualification.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from DataAnnotations.Schema maps the class to the name
    /// "qvSupplierExport". The fields use the project's VirtualColumn attribute rather than the
    /// standard Column attribute.
    /// </summary>
    [Table("qvSupplierExport")]
    public class QvSupplierExport : VolatileEntity
    {
        #region Fields        

        /// <summary>
        /// Each VirtualColumn string is the source column name, and it often differs from the field
        /// name: Supplier_ID maps to id and IsDelete maps to isDeleted. Renaming a source column
        /// means editing the string, not the field.
        /// </summary>
        [VirtualColumn("Supplier_ID")]
        private int id;

        [VirtualColumn("Supplier_Name")]
        private string name;

        [VirtualColumn("Code")]
        private string code;

        [VirtualColumn("CompanyName")]
        private string companyName;

        [VirtualColumn("Supplier_Address")]
        private string address;

        [VirtualColumn("Supplier_Phone")]
        private string phone;

        [VirtualColumn("Supplier_Email")]
        private string email;

        [VirtualColumn("Supplier_Fax")]
        private string fax;

        [VirtualColumn("Supplier_Contact_Name")]
        private string contactName;

        [VirtualColumn("Supplier_Contact_Email")]
        private string contactEmail;

        [VirtualColumn("Supplier_Contact_Phone")]
        private string contactPhone;

        [VirtualColumn("Supplier_Comment")]
        private string comment;

        /// <summary>
        /// The initializers make isActive start as true and isDeleted start as false. A row shows
        /// other values only where a stored value replaces them.
        /// </summary>
        [VirtualColumn("IsActive")]
        private bool isActive = true;

        [VirtualColumn("IsDelete")]
        private bool isDeleted = false;

        /// <summary>
        /// The flag is kept as the raw int, and the SageImported property turns it into a bool.
        /// </summary>
        [VirtualColumn("sageimported")]
        private int sageImported;

        [VirtualColumn("Currency")]
        private int? currencyId;

        [VirtualColumn("TermName")]
        private string termName;

        /// <summary>
        /// FederalSunshineClasification and StatusOfApproval are named without qualification
        /// through the using static import of Supplier.
        /// </summary>
        [VirtualColumn("FSRC")]
        private FederalSunshineClasification federalSunshineReportingClasification;

        [VirtualColumn("ApprovalStatus")]
        private StatusOfApproval approvalStatus;

        [VirtualColumn("EditedByName")]
        private string editedBy;

        [VirtualColumn("AuthorizedBy")]
        private string authorizedBy;

        [VirtualColumn("RejectedBy")]
        private string rejectedBy;

        [VirtualColumn("RejectedComment")]
        private string rejectedComment;

        [VirtualColumn("AuthorizedDate")]
        private DateTime? authorizedDate;

        [VirtualColumn("RejectedDate")]
        private DateTime? rejectedDate;

        [VirtualColumn("GeneralLedgerCode")]
        private string generalLedger;

        [VirtualColumn("CurrencyName")]
        private string currencyName;

        [VirtualColumn("CurrencyCode")]
        private int currencyCode;

        [VirtualColumn("CurrencySymbol")]
        private string currencySymbol;

        [VirtualColumn("CurrencyThreeLetterCode")]
        private string currencyThreeLetterCode;

        [VirtualColumn("AuthorizedByName")]
        private string authorizedByName;

        [VirtualColumn("RejectedByName")]
        private string rejectedByName;

        [VirtualColumn("AuthorizedByEmail")]
        private string authorizedByEmail;

        [VirtualColumn("RejectedByEmail")]
        private string rejectedByEmail;

        [VirtualColumn("CompanyCode")]
        private string companyCode;

        [VirtualColumn("SupplierCodeByCompany")]
        private string supplierCodeByCompany;

        /// <summary>
        /// createdOn is a non-nullable DateTime. modifiedOn, authorizedDate and rejectedDate are
        /// nullable, so those three can be absent on a row.
        /// </summary>
        [VirtualColumn("CreatedOn")]
        private DateTime createdOn;

        [VirtualColumn("CreatedByName")]
        private string createdByName;

        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;

        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;

        /// <summary>
        /// The ten ExpAtt columns map in order to expAttribute1 through expAttribute10. Each one is
        /// exposed unchanged by the matching ExpAttributeN property at the end of the class.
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

        private Filter filter;
        private object[] args;
        #endregion

        #region Properties
        /// <summary>
        /// Every property is get-only and the class has no setters, so consumers can read a row but
        /// cannot alter it through this type.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Code
        {
            get { return code; }
        }

        /// <summary>
        /// Null, empty or whitespace-only text returns string.Empty. Otherwise every occurrence of
        /// the character with code 0x07 is removed. For example, "  " gives "", and "A", that
        /// character, "B" gives "AB".
        /// </summary>
        public string Address
        {
            get
            {
                if (string.IsNullOrWhiteSpace(address)) return string.Empty;
                return address.Replace(Convert.ToChar(0x07).ToString(),"");
            }
        }
        /// <summary>
        /// Each access builds a new CustomAddress from the raw address field, not from the cleaned
        /// Address value. So the 0x07 removal is not applied before parsing, and changes made to
        /// the returned object are not kept between accesses.
        /// </summary>
        public CustomAddress CustomAddress
        {
            get
            {
                return new CustomAddress(address);
            }
        }
        public string Phone
        {
            get { return phone; }
        }

        public string Email
        {
            get { return email; }
        }

        public string Fax
        {
            get { return fax; }
        }

        public string ContactName
        {
            get { return contactName; }
        }

        public string ContactEmail
        {
            get { return contactEmail; }
        }

        public string ContactPhone
        {
            get { return contactPhone; }
        }

        public string Comment
        {
            get { return comment; }
        }

        public bool IsActive
        {
            get { return isActive; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
        }

        /// <summary>
        /// Any nonzero stored value counts as imported: 0 gives false, and 1 or 2 give true.
        /// </summary>
        public bool SageImported
        {
            get { return sageImported != 0; }
        }

        public int CurrencyCode
        {
            get { return currencyCode; }
        }

        public string CurrencySymbol
        {
            get { return currencySymbol; }
        }

        public string GeneralLedger
        {
            get { return generalLedger; }
        }

        public string TermName
        {
            get { return termName; }
        }

        public FederalSunshineClasification FederalSunshineReportingClasification
        {
            get { return federalSunshineReportingClasification; }
        }

        public StatusOfApproval ApprovalStatus
        {
            get { return approvalStatus; }
        }

        public string EditedBy
        {
            get { return editedBy; }
        }

        public string AuthorizedBy
        {
            get { return authorizedBy; }
        }

        public string RejectedBy
        {
            get { return rejectedBy; }
        }

        public string RejectedComment
        {
            get { return rejectedComment; }
        }

        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
        }

        /// <summary>
        /// The text comes from the ToLocalizedString extension applied to the stored enum value,
        /// not from a column. It changes with that extension's output.
        /// </summary>
        public string ClassificationName
        {
            get { return federalSunshineReportingClasification.ToLocalizedString(); }
        }

        public string CurrencyName
        {
            get { return currencyName; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return currencyThreeLetterCode; }
        }

        public string AuthorizedByName
        {
            get { return authorizedByName; }
        }

        public string RejectedByName
        {
            get { return rejectedByName; }
        }

        public string AuthorizedByEmail
        {
            get { return authorizedByEmail; }
        }

        public string RejectedByEmail
        {
            get { return rejectedByEmail; }
        }

        public string SupplierCodeByCompany
        {
            get { return supplierCodeByCompany; }
        }

        public DateTime CreatedOn
        {
            get { return createdOn; }
        }

        public DateTime? ModifiedOn
        {
            get { return modifiedOn; }
        }

        public string ModifiedByName
        {
            get { return modifiedByName; }
        }

        public string CreatedByName
        {
            get { return createdByName; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
        }

        /// <summary>
        /// Always returns string.Empty, whatever the row holds. No field backs this property.
        /// </summary>
        public string RemoveSupplierCodeByCompany
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Street, City, State, Zip and Country all follow this pattern. Each reads CustomAddress
        /// twice, once for the check and once for the value, so every call constructs two
        /// CustomAddress instances from the raw address. Because the getter always constructs an
        /// object, v takes the parsed part, and string.Empty is only its starting value.
        /// </summary>
        public string Street
        {
            get
            {
                var v = string.Empty;
                if (CustomAddress != null) v = CustomAddress.Street;
                return v;
            }
        }

        public string City
        {
            get
            {
                var v = string.Empty;
                if (CustomAddress != null) v = CustomAddress.City;
                return v;
            }
        }

        public string State
        {
            get
            {
                var v = string.Empty;
                if (CustomAddress != null) v = CustomAddress.State;
                return v;
            }
        }

        public string Zip
        {
            get
            {
                var v = string.Empty;
                if (CustomAddress != null) v = CustomAddress.Zip;
                return v;
            }
        }

        public string Country
        {
            get
            {
                var v = string.Empty;
                if (CustomAddress != null) v = CustomAddress.Country;
                return v;
            }
        }

        /// <summary>
        /// Each ExpAttribute getter returns the stored field as is, with no trimming or
        /// empty-string substitution, unlike Address.
        /// </summary>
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

        #endregion

    }
}
