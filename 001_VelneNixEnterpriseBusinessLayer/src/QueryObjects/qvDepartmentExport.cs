using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Objects = VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {
    /// <summary>
    /// Represents the class that holds properties for a base entity.
    /// </summary>
    [Table("qvDepartmentExport")]
    public class QvDepartmentExport : VolatileEntity {
        /// <summary>
        /// These filter names and parameter keys are not referenced anywhere in this class, so
        /// renaming them only matters to code that uses the same strings.
        /// </summary>
        private const String BY_NAME_FILTER = "ByName";
        private const String BY_CODE_FILTER = "ByCode";
        private const String BY_VALID_PURCHASE_ORDER_FILTER = "ByValidPurchaseOrder";
        private const String BY_VALID_USER_ORDER_FILTER = "ByValidUser";
        private const String BY_CODE_NAME_COMPANY_FILTER = "ByCodeNameCompany";

        /// <summary>
        /// These parameter keys name view columns: Department_ID and Code match the column names,
        /// while CompanyId is not mapped by any field here.
        /// </summary>
        private const String FILTER_NAME = "Name";
        private const String FILTER_DEPARTMENT_ID = "Department_ID";
        private const String FILTER_CODE = "Code";
        private const String FILTER_COMPANY_ID = "CompanyId";

        #region Variables

        /// <summary>
        /// Holds the department id.
        /// </summary>
        [Column("Department_ID")]
        private int departmentId;

        /// <summary>
        /// Holds the department code.
        /// </summary>
        [Column("Department_Code")]
        private string departmentCode;

        /// <summary>
        /// Holds the department name.
        /// </summary>
        [Column("Department_Name")]
        private String departmentName;

        /// <summary>
        /// Holds the company name.
        /// </summary>
        [Column("Company_Name")]
        private String companyName;

        /// <summary>
        /// Holds the company code.
        /// </summary>
        [Column("Company_Code")]
        private String companyCode;

        /// <summary>
        /// Holds the company address.
        /// </summary>
        [Column("Company_Address")]
        private String companyAddress;

        /// <summary>
        /// Holds the company Phone.
        /// </summary>
        [Column("Company_Phone")]
        private String companyPhone;

        /// <summary>
        /// Holds the company Email.
        /// </summary>
        [Column("Company_Email")]
        private String companyEmail;

        /// <summary>
        /// Holds the date of StartOfFinancialYear
        /// </summary>
        [Column("StartOfFinancialYear")]
        private DateTime startOfFinancialYear;

        /// <summary>
        /// This free-text location is the single source for CustomAddress and the address part
        /// properties.
        /// </summary>
        [Column("Department_Location")]
        private String departmentLocation;

        /// <summary>
        /// The field is isDeleted but the mapped column and the public property are both IsDelete,
        /// so the column name must stay as written.
        /// </summary>
        [Column("IsDelete")]
        private bool isDeleted = false;

        /// <summary>
        /// The true default holds only until the loader sets this field from the view.
        /// </summary>
        [Column("IsActive")]
        private bool isActive = true;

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

        /// <summary>
        /// Holds Current Financial Period Type of Company
        /// </summary>
        [Column("CurrentFinancialPeriodType")]
        private Objects.Account.FinancialPeriodTypeEnum currentFinancialPeriodType;

        /// <summary>
        /// Holds value of account limit
        /// </summary>
        [Column("AccountLimit")]
        private Decimal? accountLimit;

        /// <summary>
        /// Holds value of 1 month limit
        /// </summary>
        [Column("MonthlyLimit01")]
        private Decimal? monthlyLimit01;

        /// <summary>
        /// Holds value of 2 month limit
        /// </summary>
        [Column("MonthlyLimit02")]
        private Decimal? monthlyLimit02;

        /// <summary>
        /// Holds value of 3 month limit
        /// </summary>
        [Column("MonthlyLimit03")]
        private Decimal? monthlyLimit03;

        /// <summary>
        /// Holds value of 4 month limit
        /// </summary>
        [Column("MonthlyLimit04")]
        private Decimal? monthlyLimit04;

        /// <summary>
        /// Holds value of 5 month limit
        /// </summary>
        [Column("MonthlyLimit05")]
        private Decimal? monthlyLimit05;

        /// <summary>
        /// Holds value of 6 month limit
        /// </summary>
        [Column("MonthlyLimit06")]
        private Decimal? monthlyLimit06;

        /// <summary>
        /// Holds value of 7 month limit
        /// </summary>
        [Column("MonthlyLimit07")]
        private Decimal? monthlyLimit07;

        /// <summary>
        /// Holds value of 8 month limit
        /// </summary>
        [Column("MonthlyLimit08")]
        private Decimal? monthlyLimit08;

        /// <summary>
        /// Holds value of 9 month limit
        /// </summary>
        [Column("MonthlyLimit09")]
        private Decimal? monthlyLimit09;

        /// <summary>
        /// Holds value of 10 month limit
        /// </summary>
        [Column("MonthlyLimit10")]
        private Decimal? monthlyLimit10;

        /// <summary>
        /// Holds value of 11 month limit
        /// </summary>
        [Column("MonthlyLimit11")]
        private Decimal? monthlyLimit11;

        /// <summary>
        /// Holds value of 12 month limit
        /// </summary>
        [Column("MonthlyLimit12")]
        private Decimal? monthlyLimit12;

        /// <summary>
        /// Holds the name of the master department
        /// </summary>
        [VirtualColumn("MasterDepartmentName")]
        private String masterDepartmentName;

        /// <summary>
        /// Holds the code of the master department
        /// </summary>
        [VirtualColumn("MasterDepartmentCode")]
        private String masterDepartmentCode;

        /// <summary>
        /// Holds value of StartOfFinancialPeriod
        /// </summary>
        [VirtualColumn("StartOfFinancialPeriod")]
        private DateTime? startOfFinancialPeriod;

        /// <summary>
        /// Holds value of EndOfFinancialPeriod
        /// </summary>
        [VirtualColumn("EndOfFinancialPeriod")]
        private DateTime? endOfFinancialPeriod;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value associated with the property DepartmentId.
        /// </summary>
        public int DepartmentId {
            // Every value in this view is filled from mapped columns and is read-only through
            // these getters.
            get { return departmentId; }
        }

        /// <summary>
        /// Gets the value associated with the property DepartmentCode.
        /// </summary>
        public String DepartmentCode {
            get { return departmentCode; }
        }

        /// <summary>
        /// Gets the value associated with the property DepartmentName.
        /// </summary>
        public String DepartmentName {
            get { return departmentName; }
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
        /// Gets the value associated with the property CompanyAddress.
        /// </summary>
        public String CompanyAddress {
            get { return companyAddress; }
        }

        /// <summary>
        /// Gets the value associated with the property CompanyPhone.
        /// </summary>
        public String CompanyPhone {
            get { return companyPhone; }
        }

        /// <summary>
        /// Gets the value associated with the property CompanyEmail.
        /// </summary>
        public String CompanyEmail {
            get { return companyEmail; }
        }

        /// <summary>
        /// Gets the value associated with the property Start of Financial Year.
        /// </summary>
        public DateTime StartOfFinancialYear {
            // StartOfFinancialYear is non-nullable, unlike StartOfFinancialPeriod and
            // EndOfFinancialPeriod, which may be null.
            get { return startOfFinancialYear; }
        }

        /// <summary>
        /// This is the raw location text that CustomAddress parses; Street, City, State, Zip and
        /// Country are all read from it.
        /// </summary>
        public String DepartmentLocation {
            get { return departmentLocation; }
        }

        /// <summary>
        /// A new CustomAddress is built from departmentLocation on every read, so each call parses
        /// the stored text again and no parsed result is cached.
        /// </summary>
        public CustomAddress CustomAddress {
            get { return new CustomAddress(this.departmentLocation); }
        }
        /// <summary>
        /// Each address part getter reads CustomAddress twice, once for the null check and once for
        /// the value, so the location text is parsed twice per read.
        /// </summary>
        public String Street {
            get {
                String street = String.Empty;
                // A constructor call never yields null, so this check always passes; an empty
                // string comes back only if CustomAddress itself returns one.
                if (this.CustomAddress != null)
                    street = this.CustomAddress.Street;

                return street;
            }
        }
        /// <summary>
        /// Like Street, this parses departmentLocation again on each call and hands back whatever
        /// the city part of the address holds.
        /// </summary>
        public String City {
            get {
                String city = String.Empty;
                if (this.CustomAddress != null)
                    city = this.CustomAddress.City;

                return city;
            }
        }
        /// <summary>
        /// Like Street, this parses departmentLocation again on each call and hands back whatever
        /// the state part of the address holds.
        /// </summary>
        public String State {
            get {
                String state = String.Empty;
                if (this.CustomAddress != null)
                    state = this.CustomAddress.State;

                return state;
            }
        }
        /// <summary>
        /// Like Street, this parses departmentLocation again on each call and hands back whatever
        /// the zip part of the address holds.
        /// </summary>
        public String Zip {
            get {
                String zip = String.Empty;
                if (this.CustomAddress != null)
                    zip = this.CustomAddress.Zip;

                return zip;
            }
        }
        /// <summary>
        /// Like Street, this parses departmentLocation again on each call and hands back whatever
        /// the country part of the address holds.
        /// </summary>
        public String Country {
            get {
                String country = String.Empty;
                if (this.CustomAddress != null)
                    country = this.CustomAddress.Country;

                return country;
            }
        }

        /// <summary>
        /// Gets a bool that informs if a register was deleted. 
        /// The property is returned according to a policy #55, that says no 
        /// registers must be deleted, the registers that should be
        /// deleted are supposed to be inactivated instead.
        /// </summary>
        public bool IsDelete {
            get { return isDeleted; }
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

        /// <summary>
        /// Gets the value associated with the property CurrentFinancialPeriodType
        /// </summary>
        public Objects.Account.FinancialPeriodTypeEnum CurrentFinancialPeriodType {
            // This enum is mapped straight from the CurrentFinancialPeriodType column, so the
            // stored numbers must match the enum's members.
            get { return currentFinancialPeriodType; }
        }

        /// <summary>
        /// Gets a value associated with the property AccountLimit
        /// </summary>
        public Decimal? AccountLimit {
            get { return accountLimit; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit01
        /// </summary>
        public Decimal? MonthlyLimit01 {
            // MonthlyLimit01 to MonthlyLimit12 are twelve separate nullable columns; a null month
            // means the view held no value for that month.
            get { return monthlyLimit01; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit02
        /// </summary>
        public Decimal? MonthlyLimit02 {
            get { return monthlyLimit02; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit03
        /// </summary>
        public Decimal? MonthlyLimit03 {
            get { return monthlyLimit03; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit04
        /// </summary>
        public Decimal? MonthlyLimit04 {
            get { return monthlyLimit04; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit05
        /// </summary>
        public Decimal? MonthlyLimit05 {
            get { return monthlyLimit05; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit06
        /// </summary>
        public Decimal? MonthlyLimit06 {
            get { return monthlyLimit06; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit07
        /// </summary>
        public Decimal? MonthlyLimit07 {
            get { return monthlyLimit07; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit08
        /// </summary>
        public Decimal? MonthlyLimit08 {
            get { return monthlyLimit08; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit09
        /// </summary>
        public Decimal? MonthlyLimit09 {
            get { return monthlyLimit09; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit10
        /// </summary>
        public Decimal? MonthlyLimit10 {
            get { return monthlyLimit10; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit11
        /// </summary>
        public Decimal? MonthlyLimit11 {
            get { return monthlyLimit11; }
        }

        /// <summary>
        /// Gets a value associated with the property MonthlyLimit12
        /// </summary>
        public Decimal? MonthlyLimit12 {
            get { return monthlyLimit12; }
        }

        /// <summary>
        /// Gets the value associated with the property MasterDepartmentName
        /// </summary>
        public String MasterDepartmentName {
            get { return masterDepartmentName; }
        }

        /// <summary>
        /// Gets a value associated with the property MasterDepartmentCode
        /// </summary>
        public String MasterDepartmentCode {
            get { return masterDepartmentCode; }
        }

        /// <summary>
        /// Gets a value associated with the property StartOfFinancialPeriod
        /// </summary>
        public DateTime? StartOfFinancialPeriod {
            // Start and end of the financial period come from VirtualColumn fields and are
            // nullable, so an open period reads as null.
            get { return startOfFinancialPeriod; }
        }

        /// <summary>
        /// Gets a value associated with the property EndOfFinancialPeriod
        /// </summary>
        public DateTime? EndOfFinancialPeriod {
            get { return endOfFinancialPeriod; }
        }


        #endregion
    }
}
