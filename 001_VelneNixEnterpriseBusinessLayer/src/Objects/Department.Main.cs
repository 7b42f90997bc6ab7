/*
 * Holds a department's mapped columns and the objects linked to it: company, sub-departments, the
 * three financial-year accounts, location lists, expenditure figures and user-defined attributes.
 * Most links are built on first read and cached in a field, and most only when id is not 0, since
 * a new department has nothing stored to look up. The expenditure properties depend on the account
 * properties. AccountId loads an account built by filter to find its id, and that id keys the
 * expenditure query. IsFinancialDataChanged compares one year's account against an earlier copy,
 * field by field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A department of a company, with its budget accounts for the previous, current and next
    /// financial year, its locations and its place in the department hierarchy. The behaviour is
    /// in the numbered parts.
    /// </summary>
    [Table("Department")]
    [UrlPath("Administration/Department")]
    public partial class Department : IntegrationBase, ISinglePrimaryKeyEntity, IHierarchical<Department>, IAttributeContainer, IGuidIdentifiable
    {
        #region Load methods and filter names

        /// <summary>
        /// Query names for filters; the FILTER_ constants are internal so other code in the
        /// assembly can use the same parameter names.
        /// </summary>
        private const string BY_NAME_FILTER = "ByName";
        private const string BY_CODE_FILTER = "ByCode";
        private const string BY_VALID_PURCHASE_ORDER_FILTER = "ByValidPurchaseOrder";
        private const string BY_VALID_USER_ORDER_FILTER = "ByValidUser";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string BY_GUID_AND_COMPANY_GUID = "ByGuidAndCompanyGuid";
        internal const string FILTER_CODE = "Code";
        internal const string FILTER_DEPARTMENT_ID = "DepartmentId";
        internal const string FILTER_GUID = "Guid";
        internal const string FILTER_COMPANY_GUID = "CompanyGuid";

        #endregion

        #region Mapped fields

        [Key]
        [Column("Id")]
        private int id;

        [Column("Name")]
        private string name;

        [Column("Code")]
        private string code;

        /// <summary>
        /// Not nullable: 0 stands for no company, and the Company getter and setter use 0 that way.
        /// </summary>
        [Column("CompanyId")]
        private int companyId;

        [Column("ParentId")]
        private int? parentId;

        [Column("LocationId")]
        private int? locationId;

        [Column("Location")]
        private string location;

        [Column("CustomLocation")]
        private string customLocation;

        [Column("GeneralLedgerId")]
        private int? generalLedgerId;

        [Column("Type")]
        private DepartmentType type;

        /// <summary>
        /// Mapped from the FinancialPeriodType column; IsFinancialDataChanged reads it to decide
        /// whether sign-off changes count.
        /// </summary>
        [Column("FinancialPeriodType")]
        private Account.FinancialPeriodTypeEnum currentFinancialPeriodType;

        [Column("IsActive")]
        private bool isActive;

        [Column("IsDeleted")]
        private bool isDeleted;

        [VirtualColumn("CompanyName")]
        private string companyName;

        [VirtualColumn("CompanyCode")]
        private string companyCode;

        [VirtualColumn("GLCodeName")]
        private string gLCodeName;

        [VirtualColumn("ParentDepartmentName")]
        private string parentDepartmentName;

        [VirtualColumn("ParentDepartmentCode")]
        private string parentDepartmentCode;

        /// <summary>
        /// Level and DepartmentHierarchyPath come only from VirtualColumn mapping; their properties
        /// have no setters.
        /// </summary>
        [VirtualColumn("Level")]
        private int level;

        [VirtualColumn("DepartmentHierarchyPath")]
        private string departmentHierarchyPath;

        [VirtualColumn("CurrentAccountLimit")]
        private decimal? currentAccountLimit;

        /// <summary>
        /// Spending totals mapped from VirtualColumn fields, separate from the Qv expenditure
        /// objects below; nothing in this class computes them.
        /// </summary>
        [VirtualColumn("MonthlyTotalExpenditure")]
        private decimal monthlyTotalExpenditure;

        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// Every new instance gets a fresh Guid at construction, including ones built from an id or
        /// a filter; the Guid constructors do not overwrite it, they pass their value as a lookup
        /// argument.
        /// </summary>
        [Column("Guid")]
        private Guid guid = Guid.NewGuid();

        #endregion

        #region Linked objects and state kept between calls

        /// <summary>
        /// Cached links; null means not built yet, and the property getters fill them.
        /// </summary>
        private Company company;
        private Department parent;
        private IEnumerable<Department> children;
        private DepartmentCollection subDepartments;
        private DepartmentCollection allowedParentDepartments;
        private Account currentFinancialYearAccount;
        private Account previousFinancialYearAccount;
        private Account nextFinancialYearAccount;
        private DepartmentDeliveryLocationCollection departmentDeliveryLocations;
        private DepartmentStoreLocationCollection departmentStoreLocations;
        private DepartmentSupplyLocationCollection departmentSupplyLocations;
        private QvDepartmentExpenditure qvDepartmentExpend;
        private QvDepartmentExpenditure qvDepartmentExpendPreviousYear;
        private QvDepartmentExpenditure qvDepartmentExpendNextYear;
        private QvDepartmentTotalExpenditure qvDepartmentTotalExpend;
        private QvDepartmentTotalExpenditure qvDepartmentTotalExpendPreviousYear;
        private QvDepartmentTotalExpenditure qvDepartmentTotalExpendNextYear;
        private ShAttributeCollection attributes;

        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Department()
        {
        }

        public Department(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Stores the lookup and its arguments without running them; nothing is read here.
        /// </summary>
        public Department(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public Department(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        public Department(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The read-only properties here (Id, CompanyCode, ParentDepartmentName,
        /// ParentDepartmentCode, Level, DepartmentHierarchyPath and the three money values) change
        /// only through their fields.
        /// </summary>
        public int Id { get { return id; } }
        public string Name { get { return name; } set { name = value; } }
        public string Code { get { return code; } set { code = value; } }
        public int CompanyId { get { return companyId; } set { companyId = value; } }
        public int? LocationId { get { return locationId; } set { locationId = value; } }
        public string Location { get { return location; } set { location = value; } }
        public string CustomLocation { get { return customLocation; } set { customLocation = value; } }
        public int? GeneralLedgerId { get { return generalLedgerId; } set { generalLedgerId = value; } }
        public DepartmentType Type { get { return type; } set { type = value; } }
        public Account.FinancialPeriodTypeEnum CurrentFinancialPeriodType { get { return currentFinancialPeriodType; } set { currentFinancialPeriodType = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public bool IsDeleted { get { return isDeleted; } set { isDeleted = value; } }
        public string CompanyName { get { return companyName; } set { companyName = value; } }
        public string CompanyCode { get { return companyCode; } }
        public string GLCodeName { get { return gLCodeName; } set { gLCodeName = value; } }
        public string ParentDepartmentName { get { return parentDepartmentName; } }
        public string ParentDepartmentCode { get { return parentDepartmentCode; } }
        public int Level { get { return level; } }
        public string DepartmentHierarchyPath { get { return departmentHierarchyPath; } }
        public decimal? CurrentAccountLimit { get { return currentAccountLimit; } }
        public decimal MonthlyTotalExpenditure { get { return monthlyTotalExpenditure; } }
        public decimal TotalExpenditure { get { return totalExpenditure; } }
        public Guid Guid { get => guid; set => guid = value; }

        /// <summary>
        /// "Name (Code) - Company (CompanyCode)", as the user's department is shown.
        /// </summary>
        public string FullDepartmentName
        {
            // string.Format writes null as empty, so a department whose company values were never
            // read shows as "Sales (S1) -  ()".
            get { return string.Format("{0} ({1}) - {2} ({3})", Name, Code, CompanyName, CompanyCode); }
        }

        public string DepartmentNameByCompany
        {
            get { return string.Format("{0} - {1}", CompanyName, Name); }
        }

        public string DepartmentNameForApprovalRule
        {
            get { return string.Format("{0} ({1})", Name, Code); }
        }

        /// <summary>
        /// The values before an edit, set by the service layer so the budget checks can tell what
        /// moved. They are not stored.
        /// </summary>
        public int? OldParentId { get; set; }
        public decimal? OldCurrentLimit { get; set; }
        public decimal? OldPreviousLimit { get; set; }
        public decimal? OldNextLimit { get; set; }

        public Company Company
        {
            get
            {
                // Unlike the account getters, this one calls Load at once, so reading Company on a
                // stored department runs a query on first read.
                if (company == null && companyId != 0)
                {
                    company = new Company(companyId);
                    company.Load();
                }
                return company;
            }
            set
            {
                company = value;
                // Assigning null sets companyId to 0, which the getter treats as no company.
                companyId = value?.Id ?? 0;
            }
        }

        /// <summary>
        /// The departments from the root down to this one.
        /// </summary>
        public IEnumerable<Department> Path
        {
            get
            {
                var path = new List<Department>();
                // Walks up through Parent and inserts each department at the front, so the root
                // ends up first. Example: C under B under A gives A, B, C. This object itself is
                // added without a Load.
                for (Department department = this; department != null; department = department.Parent)
                {
                    // Only ancestors that do not yet Exist are loaded, so a walk over already
                    // loaded parents runs no queries.
                    if (department != this && !department.Exists)
                        department.Load();
                    path.Insert(0, department);
                }
                return path;
            }
        }

        public DepartmentCollection SubDepartments
        {
            get
            {
                // A new department gets null, not an empty collection, and the collection is not
                // loaded here.
                if (subDepartments == null && id != 0)
                    subDepartments = new DepartmentCollection(DepartmentCollection.Filter.ByParentDepartment, id);
                return subDepartments;
            }
        }

        /// <summary>
        /// The departments this one may be placed under; not loaded until the caller loads it.
        /// </summary>
        public DepartmentCollection AllowedParentDepartments
        {
            get
            {
                // Built even when id is 0, with 0 as the argument, unlike SubDepartments.
                if (allowedParentDepartments == null)
                    allowedParentDepartments = new DepartmentCollection(DepartmentCollection.Filter.AllowedParentDepartments, id);
                return allowedParentDepartments;
            }
        }

        /// <summary>
        /// The budget account of the financial year around now. For a stored department it is
        /// looked up by the department when first read, and loaded by the caller.
        /// </summary>
        public Account CurrentFinancialYearAccount
        {
            get
            {
                // The Account is built with a filter and the department id but not loaded;
                // AccountId loads it when an expenditure property needs its id. The setter lets a
                // caller supply its own account object instead.
                if (currentFinancialYearAccount == null && id != 0)
                    currentFinancialYearAccount = new Account(Account.Filter.ByDepartmentCurrentFinancialYear, id);
                return currentFinancialYearAccount;
            }
            set { currentFinancialYearAccount = value; }
        }

        public Account PreviousFinancialYearAccount
        {
            get
            {
                // Same pattern as the current year with the previous-year filter;
                // NextFinancialYearAccount below follows it too.
                if (previousFinancialYearAccount == null && id != 0)
                    previousFinancialYearAccount = new Account(Account.Filter.ByDepartmentPreviousFinancialYear, id);
                return previousFinancialYearAccount;
            }
            set { previousFinancialYearAccount = value; }
        }

        public Account NextFinancialYearAccount
        {
            get
            {
                if (nextFinancialYearAccount == null && id != 0)
                    nextFinancialYearAccount = new Account(Account.Filter.ByDepartmentNextFinancialYear, id);
                return nextFinancialYearAccount;
            }
            set { nextFinancialYearAccount = value; }
        }

        /// <summary>
        /// The department's delivery, store and supply locations: a stored department's loaded
        /// when first read, an empty list for a new one.
        /// </summary>
        public DepartmentDeliveryLocationCollection DepartmentDeliveryLocations
        {
            get
            {
                if (departmentDeliveryLocations == null)
                {
                    // The collection is built even for id 0, so callers always get an object;
                    // because it is cached, items added to it before a save are still there on
                    // later reads.
                    departmentDeliveryLocations = new DepartmentDeliveryLocationCollection(DepartmentDeliveryLocationCollection.Filter.ByDepartment, id);
                    // Loading is skipped for a new department because it has no stored rows yet.
                    if (id != 0)
                        departmentDeliveryLocations.Load();
                }
                return departmentDeliveryLocations;
            }
            set { departmentDeliveryLocations = value; }
        }

        public DepartmentStoreLocationCollection DepartmentStoreLocations
        {
            get
            {
                if (departmentStoreLocations == null)
                {
                    departmentStoreLocations = new DepartmentStoreLocationCollection(DepartmentStoreLocationCollection.Filter.ByDepartment, id);
                    if (id != 0)
                        departmentStoreLocations.Load();
                }
                return departmentStoreLocations;
            }
            set { departmentStoreLocations = value; }
        }

        public DepartmentSupplyLocationCollection DepartmentSupplyLocations
        {
            get
            {
                if (departmentSupplyLocations == null)
                {
                    departmentSupplyLocations = new DepartmentSupplyLocationCollection(DepartmentSupplyLocationCollection.Filter.ByDepartment, id);
                    if (id != 0)
                        departmentSupplyLocations.Load();
                }
                return departmentSupplyLocations;
            }
            set { departmentSupplyLocations = value; }
        }

        /// <summary>
        /// What the department has spent against each year's account, read when first asked for.
        /// </summary>
        public QvDepartmentExpenditure QvDepartmentExpend => qvDepartmentExpend ?? (qvDepartmentExpend = LoadExpenditure(CurrentFinancialYearAccount));
        /// <summary>
        /// Each of these calls the matching account getter, then caches the result fetched at the
        /// time of the first read; later reads return the same figures even if the time passes or
        /// the account is replaced through its setter.
        /// </summary>
        public QvDepartmentExpenditure QvDepartmentExpendPreviousYear => qvDepartmentExpendPreviousYear ?? (qvDepartmentExpendPreviousYear = LoadExpenditure(PreviousFinancialYearAccount));
        public QvDepartmentExpenditure QvDepartmentExpendNextYear => qvDepartmentExpendNextYear ?? (qvDepartmentExpendNextYear = LoadExpenditure(NextFinancialYearAccount));
        public QvDepartmentTotalExpenditure QvDepartmentTotalExpend => qvDepartmentTotalExpend ?? (qvDepartmentTotalExpend = LoadTotalExpenditure(CurrentFinancialYearAccount));
        public QvDepartmentTotalExpenditure QvDepartmentTotalExpendPreviousYear => qvDepartmentTotalExpendPreviousYear ?? (qvDepartmentTotalExpendPreviousYear = LoadTotalExpenditure(PreviousFinancialYearAccount));
        public QvDepartmentTotalExpenditure QvDepartmentTotalExpendNextYear => qvDepartmentTotalExpendNextYear ?? (qvDepartmentTotalExpendNextYear = LoadTotalExpenditure(NextFinancialYearAccount));

        public ShAttributeContainerDefinition ContainerDefinition
        {
            get => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);
        }

        /// <summary>
        /// The user-defined fields; none (an empty collection) when no active container is defined
        /// for the type, as the saves loop over them.
        /// </summary>
        public ShAttributeCollection Attributes
        {
            // Unlike DeliveryLocation.Attributes, this getter does not check
            // ContainerDefinition.IsActive and never returns null.
            get { return attributes ?? (attributes = new ShAttributeCollection(this, default(int?))); }
        }

        #endregion

        #region Methods

        public void LoadAttributes(bool loadValues = false)
        {
            // Attributes is never null here, so the call always reaches Load; loadValues is passed
            // through unchanged.
            Attributes?.Load(loadValues);
        }

        /// <summary>
        /// Turns an account into the id the expenditure queries need. Null gives 0. An account that
        /// does not yet Exist and still has Id 0, such as one built from a filter, is loaded first.
        /// Any other account returns its Id as it stands.
        /// </summary>
        private static int AccountId(Account account)
        {
            if (account == null)
                return 0;
            if (!account.Exists && account.Id == 0)
                account.Load();
            return account.Id;
        }

        private static QvDepartmentExpenditure LoadExpenditure(Account account)
        {
            // The lookup takes the account id and the current UTC time; with no account it runs
            // with 0.
            var expenditure = new QvDepartmentExpenditure(QvDepartmentExpenditure.Filter.ByDepartment, AccountId(account), DateTime.UtcNow);
            expenditure.Load();
            return expenditure;
        }

        private static QvDepartmentTotalExpenditure LoadTotalExpenditure(Account account)
        {
            var expenditure = new QvDepartmentTotalExpenditure(QvDepartmentTotalExpenditure.Filter.ByDepartment, AccountId(account), DateTime.UtcNow);
            expenditure.Load();
            return expenditure;
        }

        /// <summary>
        /// Whether a year's budget differs from what it was: the limit, a monthly limit or, for
        /// annual departments, the sign-off. A year without an earlier account counts as changed.
        /// </summary>
        private static bool IsFinancialDataChanged(Department department, Department memento, Account financialYearAccount, Account previousData)
        {
            // No account for the year means there is nothing to compare, which counts as
            // unchanged.
            if (financialYearAccount == null)
                return false;
            if (previousData == null || !previousData.Exists)
                return true;

            // Any one difference is enough. Example: Limit 1000 in both, but MonthlyLimit03 200
            // before and 250 now, gives true. A sign-off change counts only when this department's
            // period type is Annual; for other types an IsSignOff change alone gives false.
            return previousData.Limit != financialYearAccount.Limit
                   || previousData.MonthlyLimit01 != financialYearAccount.MonthlyLimit01
                   || previousData.MonthlyLimit02 != financialYearAccount.MonthlyLimit02
                   || previousData.MonthlyLimit03 != financialYearAccount.MonthlyLimit03
                   || previousData.MonthlyLimit04 != financialYearAccount.MonthlyLimit04
                   || previousData.MonthlyLimit05 != financialYearAccount.MonthlyLimit05
                   || previousData.MonthlyLimit06 != financialYearAccount.MonthlyLimit06
                   || previousData.MonthlyLimit07 != financialYearAccount.MonthlyLimit07
                   || previousData.MonthlyLimit08 != financialYearAccount.MonthlyLimit08
                   || previousData.MonthlyLimit09 != financialYearAccount.MonthlyLimit09
                   || previousData.MonthlyLimit10 != financialYearAccount.MonthlyLimit10
                   || previousData.MonthlyLimit11 != financialYearAccount.MonthlyLimit11
                   || previousData.MonthlyLimit12 != financialYearAccount.MonthlyLimit12
                   || (department.CurrentFinancialPeriodType == Account.FinancialPeriodTypeEnum.Annual && previousData.IsSignOff != financialYearAccount.IsSignOff);
        }

        #endregion
    }
}
