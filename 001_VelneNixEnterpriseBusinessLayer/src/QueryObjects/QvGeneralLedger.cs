using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {
    /// <summary>
    /// Represents the class that holds properties for a base entity.
    /// </summary>
    [Table("QvGeneralLedger")]
    public class QvGeneralLedger : VolatileEntity {
        /// <summary>
        /// These filter names and keys are not used within this class; FILTER_CODE matches the Code
        /// column, and CompanyId is not mapped here.
        /// </summary>
        private const String BY_CODE_FILTER = "ByCode";
        private const String BY_COMPANY_FILTER = "ByCompany";

        private const String FILTER_CODE = "Code";
        private const String FILTER_COMPANY = "CompanyId";

        #region Variables

        /// <summary>
        /// Holds the general ledger code.
        /// </summary>
        [Column("Code")]
        private String code;

        /// <summary>
        /// Holds the description.
        /// </summary>
        [Column("Description")]
        private String description;

        /// <summary>
        /// Holds the company name.
        /// </summary>
        [Column("CompanyName")]
        private String companyName;

        /// <summary>
        /// Holds the company code.
        /// </summary>
        [Column("CompanyCode")]
        private String companyCode;

        /// <summary>
        /// The field is isDelete and is mapped to the column IsDelete, which is the same column
        /// name the department view uses.
        /// </summary>
        [Column("IsDelete")]
        private bool isDelete;

        /// <summary>
        /// There is no default here, unlike the department view, so isActive stays false unless the
        /// column supplies a value.
        /// </summary>
        [Column("IsActive")]
        private bool isActive;

        /// <summary>
        /// Holds the id of provider that created the register.
        /// </summary>
        [Column("CreatedBy")]
        private int createdBy;
        /// <summary>
        /// Holds the id of the provider that modified the register.
        /// </summary>
        [Column("ModifiedBy")]
        private int modifedBy;
        /// <summary>
        /// Holds the date when the register was created.
        /// </summary>
        [Column("CreatedOn")]
        private DateTime? createdOn;
        /// <summary>
        /// Holds the date when the register was modified.
        /// </summary>
        [Column("ModifiedOn")]
        private DateTime? modifiedOn;
        /// <summary>
        /// Holds the name of the provider that modified the register.
        /// </summary>
        [Column("ModifiedByName")]
        private String modifiedByName;
        /// <summary>
        /// Holds the name of the provider that created the register.
        /// </summary>
        [Column("CreatedByName")]
        private String createdByName;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value associated with the property Code.
        /// </summary>
        public String Code {
            // All values are loaded from the QvGeneralLedger view and are exposed read-only.
            get { return code; }
        }

        /// <summary>
        /// Gets the value associated with the property Description.
        /// </summary>
        public String Description {
            get { return description; }
        }

        /// <summary>
        /// Gets the value associated with the property CompanyName.
        /// </summary>
        public String CompanyName {
            get { return companyName; }
        }

        /// <summary>
        /// Gets the value associated with the property CompanyCode.
        /// </summary>
        public String CompanyCode {
            get { return companyCode; }
        }

        /// <summary>
        /// Gets a bool that informs if a register was deleted. 
        /// The property is returned according to a policy #55, that says no 
        /// registers must be deleted, the registers that should be
        /// deleted are supposed to be inactivated instead.
        /// </summary>
        public bool IsDelete {
            get { return this.isDelete; }
        }

        /// <summary>
        /// Gets a bool that informs if a register is active.
        /// </summary>
        public bool IsActive {
            get { return isActive; }
        }

        /// <summary>
        /// Gets the id of the provider that created the register.
        /// </summary>
        public int CreatedBy {
            get { return this.createdBy; }
        }
        /// <summary>
        /// Gets the id of the provider that modified the register.
        /// </summary>
        public int ModifiedBy {
            // The backing field is spelled modifedBy, while the property and the column use
            // ModifiedBy.
            get { return this.modifedBy; }
        }
        /// <summary>
        /// Gets the date when the register was created.
        /// </summary>
        public DateTime? CreatedOn {
            get { return this.createdOn; }
        }
        /// <summary>
        /// Gets the date when the register was modified.
        /// </summary>
        public DateTime? ModifiedOn {
            get { return this.modifiedOn; }
        }
        /// <summary>
        /// Gets the name of the provider that modified the register.
        /// </summary>
        public String ModifiedByName {
            get { return this.modifiedByName; }
        }
        /// <summary>
        /// Gets the name of the provider that created the register.
        /// </summary>
        public String CreatedByName {
            get { return this.createdByName; }
        }

        #endregion

    }
}
