/*
 * Holds one read-only row of the qvSupplierCode source. The row is a supplier code with its
 * supplier, company, contact, currency and term. It also carries its approval state and the people
 * who authorized, rejected, edited or requested it. The Key field Id and the VirtualColumn fields
 * pair with columns, are never assigned here, and are exposed only through getters. Unlike the
 * stock rows, the table name carries no stockroom schema prefix.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Supplier codes with their supplier and company, for lists and searches.
    /// </summary>
    [Table("qvSupplierCode")]
    public class QvSupplierCode : VolatileEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("Address")]
        private string address;
        /// <summary>
        /// ApprovalStatus and FederalSunshineReportingClasification are typed with enums nested in
        /// Supplier, so column values must map to those enums. An unset field holds the value 0 of
        /// its enum.
        /// </summary>
        [VirtualColumn("ApprovalStatus")]
        private Supplier.StatusOfApproval approvalStatus;
        /// <summary>
        /// The AuthorizedBy fields and the RejectedBy fields each pair a nullable id with name and
        /// email strings and a nullable date. Each of these can read null independently of the
        /// others.
        /// </summary>
        [VirtualColumn("AuthorizedBy")]
        private int? authorizedBy;
        [VirtualColumn("AuthorizedByEmail")]
        private string authorizedByEmail;
        [VirtualColumn("AuthorizedByName")]
        private string authorizedByName;
        [VirtualColumn("AuthorizedDate")]
        private DateTime? authorizedDate;
        [VirtualColumn("Code")]
        private string code;
        [VirtualColumn("Comment")]
        private string comment;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyId")]
        private int? companyId;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [VirtualColumn("ContactEmail")]
        private string contactEmail;
        [VirtualColumn("ContactName")]
        private string contactName;
        [VirtualColumn("ContactPhone")]
        private string contactPhone;
        /// <summary>
        /// CurrencyCode is a nullable int, kept apart from CurrencyThreeLetterCode and
        /// CurrencyName. Together with CurrencyId, all of these can read null, so a code may carry
        /// no currency at all.
        /// </summary>
        [VirtualColumn("CurrencyCode")]
        private int? currencyCode;
        [VirtualColumn("CurrencyId")]
        private int? currencyId;
        [VirtualColumn("CurrencyName")]
        private string currencyName;
        [VirtualColumn("CurrencyThreeLetterCode")]
        private string currencyThreeLetterCode;
        /// <summary>
        /// Holds only the step id, not an ApprovalRuleStep object; null means the row names no
        /// current step.
        /// </summary>
        [VirtualColumn("CurrentApprovalRuleStepId")]
        private int? currentApprovalRuleStepId;
        [VirtualColumn("EditedBy")]
        private int? editedBy;
        [VirtualColumn("Email")]
        private string email;
        [VirtualColumn("Fax")]
        private string fax;
        [VirtualColumn("FederalSunshineReportingClasification")]
        private Supplier.FederalSunshineClasification federalSunshineReportingClasification;
        [VirtualColumn("GeneralLedgerId")]
        private int? generalLedgerId;
        /// <summary>
        /// IsActive and IsDeleted are separate flags, and this class applies neither. Inactive or
        /// deleted codes therefore stay in any result built from these rows unless the caller
        /// filters them out.
        /// </summary>
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;
        [VirtualColumn("Name")]
        private string name;
        [VirtualColumn("Phone")]
        private string phone;
        [VirtualColumn("RejectedBy")]
        private int? rejectedBy;
        [VirtualColumn("RejectedByEmail")]
        private string rejectedByEmail;
        [VirtualColumn("RejectedByName")]
        private string rejectedByName;
        [VirtualColumn("RejectedComment")]
        private string rejectedComment;
        [VirtualColumn("RejectedDate")]
        private DateTime? rejectedDate;
        [VirtualColumn("RequestedByEmail")]
        private string requestedByEmail;
        /// <summary>
        /// SupplierId is a plain int, unlike CompanyId and the other nullable ids, so it reads 0
        /// rather than null when unset.
        /// </summary>
        [VirtualColumn("SupplierId")]
        private int supplierId;
        [VirtualColumn("TermId")]
        private int? termId;
        [VirtualColumn("TermName")]
        private string termName;

        #endregion

        #region Constructors

        public QvSupplierCode()
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Address => address;

        public Supplier.StatusOfApproval ApprovalStatus => approvalStatus;

        public int? AuthorizedBy => authorizedBy;

        public string AuthorizedByEmail => authorizedByEmail;

        public string AuthorizedByName => authorizedByName;

        public DateTime? AuthorizedDate => authorizedDate;

        public string Code => code;

        public string Comment => comment;

        public string CompanyCode => companyCode;

        public int? CompanyId => companyId;

        public string CompanyName => companyName;

        public string ContactEmail => contactEmail;

        public string ContactName => contactName;

        public string ContactPhone => contactPhone;

        public int? CurrencyCode => currencyCode;

        public int? CurrencyId => currencyId;

        public string CurrencyName => currencyName;

        public string CurrencyThreeLetterCode => currencyThreeLetterCode;

        public int? CurrentApprovalRuleStepId => currentApprovalRuleStepId;

        public int? EditedBy => editedBy;

        public string Email => email;

        public string Fax => fax;

        public Supplier.FederalSunshineClasification FederalSunshineReportingClasification => federalSunshineReportingClasification;

        public int? GeneralLedgerId => generalLedgerId;

        public bool IsActive => isActive;

        public bool IsDeleted => isDeleted;

        public string Name => name;

        public string Phone => phone;

        public int? RejectedBy => rejectedBy;

        public string RejectedByEmail => rejectedByEmail;

        public string RejectedByName => rejectedByName;

        public string RejectedComment => rejectedComment;

        public DateTime? RejectedDate => rejectedDate;

        public string RequestedByEmail => requestedByEmail;

        public int SupplierId => supplierId;

        public int? TermId => termId;

        public string TermName => termName;

        #endregion
    }
}
