/*
 * Maps a Company row with its settings and offers create, update and archive operations that check
 * the current user's permissions first, plus a process-wide cache of the main company. Like the
 * other filtered entities, an instance loads either by id or by a Filter with arguments kept until
 * Load. Currency, tax, departments and attributes are fetched lazily, and LoadAllLinkedData forces
 * all of them at once. Create and Update check name and code uniqueness, then save the company and
 * its attribute values in one transaction; Update also passes the start of financial year on to
 * the departments. Successful saves that may affect the main company clear the cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A company of the organisation. Exactly one is the main company, whose settings (e-mail
    /// sender, invoice tolerance, ...) apply across the application.
    /// </summary>
    [Table("Company")]
    [UrlPath("Administration/Company")]
    public class Company : IntegrationBase, ISinglePrimaryKeyEntity, IAttributeContainer, IGuidIdentifiable
    {
        /// <summary>
        /// Lookup names that Load passes to the inherited loader, and parameter names for the code,
        /// guid and prefix lookups; the name lookup uses the inherited FILTER_NAME.
        /// </summary>
        private const string BY_NAME = "ByName";
        private const string BY_CODE = "ByCode";
        private const string BY_MAIN_COMPANY = "ByMainCompany";
        private const string BY_GUID = "ByGuid";
        private const string BY_AP_AUTOMATION_PREFIX = "ByAPAutomationPrefix";
        private const string FILTER_CODE = "Code";
        private const string FILTER_GUID = "Guid";
        private const string FILTER_AP_AUTOMATION_PREFIX = "APAutomationPrefix";

        /// <summary>
        /// Static cache behind MainCompany, shared by every caller in the process until
        /// ReloadMainCompany clears it.
        /// </summary>
        private static Company mainCompany;

        #region Enums

        /// <summary>
        /// The numbers match the service layer's filter, which is cast to this one.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// ByMainCompany takes no arguments, ByExternalReference takes two and the others take
            /// one, as Load checks.
            /// </summary>
            ByName = 0,
            ByCode = 1,
            ByMainCompany = 2,
            ByExternalReference = 3,
            ByGuid = 4,
            ByAPAutomationPrefix = 5
        }

        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            CodeNotUnique,
            Error,
            Success
        }

        /// <summary>
        /// Who e-mails appear to come from: the application's default address or the user who
        /// acts.
        /// </summary>
        public enum EmailSenderType
        {
            DefaultEmailAddress = 1,
            CurrentUserEmail = 2
        }

        public enum MontlyPricinPlan
        {
            Freebie = 1,
            Skinny = 2,
            Latte = 3,
            GrandeLatte = 4,
            DoubleExpresso = 5
        }

        #endregion

        /// <summary>
        /// Zero until passed in or loaded; Load and Departments both behave differently once it is
        /// non-zero.
        /// </summary>
        [Key]
        [Column("Id")]
        private int id;

        [Column("Name")]
        private string name;

        [Column("Code")]
        private string code;

        [Column("Address")]
        private string address;

        [Column("CustomAddress")]
        private string customAddress;

        [Column("Phone")]
        private string phone;

        [Column("Fax")]
        private string fax;

        [Column("Email")]
        private string email;

        [Column("Url")]
        private string url;

        [Column("Logo")]
        private string logo;

        [Column("PrintLogo")]
        private bool printLogo;

        [Column("TaxLabel")]
        private string taxLabel;

        [Column("TaxNumber")]
        private string taxNumber;

        [Column("TaxId")]
        private int taxId;

        [Column("BaseCurrencyId")]
        private int baseCurrencyId;

        [Column("IsActive")]
        private bool isActive;

        [Column("IsDeleted")]
        private bool isDeleted;

        [Column("IsDepartment")]
        private bool isDepartment;

        [Column("IsMainCompany")]
        private bool isMainCompany;

        [Column("AuthoriseOwnPO")]
        private bool authoriseOwnPO;

        [Column("DisplayPurchaseRequisitionNumber")]
        private bool displayPurchaseRequisitionNumber;

        [Column("EditPurchaseOrderEnabled")]
        private bool editPurchaseOrderEnabled;

        [Column("InvoicingModuleEnabled")]
        private bool invoicingModuleEnabled;

        [Column("OrderAuditModuleEnabled")]
        private bool orderAuditModuleEnabled;

        [Column("QuickBooksEnabled")]
        private bool quickBooksEnabled;

        [Column("SageEnabled")]
        private bool sageEnabled;

        [Column("InvoiceTolerance")]
        private decimal invoiceTolerance;

        [Column("InvoiceTolerancePercent")]
        private decimal invoiceTolerancePercent;

        [Column("OrdersInvoicableFrom")]
        private DateTime? ordersInvoicableFrom;

        [Column("DocumentsFolderSizeLimit")]
        private long documentsFolderSizeLimit;

        [Column("EmailSenderTypeForNotifications")]
        private EmailSenderType emailSenderTypeForNotifications;

        [Column("EmailSenderTypeForSupplierMail")]
        private EmailSenderType? emailSenderTypeForSupplierMail;

        [Column("MaxUsers")]
        private int? maxUsers;

        [Column("MonthlyPricingPlan")]
        private MontlyPricinPlan monthlyPricingPlan;

        [Column("Periodicity")]
        private string periodicity;

        [Column("PurchaseOrderFooter")]
        private string purchaseOrderFooter;

        /// <summary>
        /// GetStartOfFinancialYear uses only the day and month of this value; its year is ignored.
        /// </summary>
        [Column("StartOfFinancialYear")]
        private DateTime? startOfFinancialYear;

        /// <summary>
        /// Marked VirtualColumn, unlike StartOfFinancialYear; GetCurrentFinancialYear computes its
        /// own value in code and does not read this field.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCurrentFinancialYear;

        /// <summary>
        /// Passed to TimeZoneInfo.FindSystemTimeZoneById by TimeZone, so when set it must be a
        /// system time zone id; null or empty falls back to the site default.
        /// </summary>
        [Column("TimeZoneId")]
        private string timeZoneId;

        [VirtualColumn("TimeZoneName")]
        private string timeZoneName;

        [Column("TwinfieldFinancialPeriod")]
        private DateTime? twinfieldFinancialPeriod;

        [Column("APAutomationPrefix")]
        private string aPAutomationPrefix;

        /// <summary>
        /// Pass-through properties over the mapped fields; nothing here validates or converts the
        /// values.
        /// </summary>
        public string Name { get { return name; } set { name = value; } }
        public string Code { get { return code; } set { code = value; } }
        public string Address { get { return address; } set { address = value; } }
        public string CustomAddress { get { return customAddress; } set { customAddress = value; } }
        public string Phone { get { return phone; } set { phone = value; } }
        public string Fax { get { return fax; } set { fax = value; } }
        public string Email { get { return email; } set { email = value; } }
        public string Url { get { return url; } set { url = value; } }
        public string Logo { get { return logo; } set { logo = value; } }
        public bool PrintLogo { get { return printLogo; } set { printLogo = value; } }
        public string TaxLabel { get { return taxLabel; } set { taxLabel = value; } }
        public string TaxNumber { get { return taxNumber; } set { taxNumber = value; } }
        public int TaxId { get { return taxId; } set { taxId = value; } }
        public int BaseCurrencyId { get { return baseCurrencyId; } set { baseCurrencyId = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public bool IsDeleted { get { return isDeleted; } set { isDeleted = value; } }
        public bool IsDepartment { get { return isDepartment; } set { isDepartment = value; } }
        public bool IsMainCompany { get { return isMainCompany; } set { isMainCompany = value; } }
        public bool AuthoriseOwnPO { get { return authoriseOwnPO; } set { authoriseOwnPO = value; } }
        public bool DisplayPurchaseRequisitionNumber { get { return displayPurchaseRequisitionNumber; } set { displayPurchaseRequisitionNumber = value; } }
        public bool EditPurchaseOrderEnabled { get { return editPurchaseOrderEnabled; } set { editPurchaseOrderEnabled = value; } }
        public bool InvoicingModuleEnabled { get { return invoicingModuleEnabled; } set { invoicingModuleEnabled = value; } }
        public bool OrderAuditModuleEnabled { get { return orderAuditModuleEnabled; } set { orderAuditModuleEnabled = value; } }
        public bool QuickBooksEnabled { get { return quickBooksEnabled; } set { quickBooksEnabled = value; } }
        public bool SageEnabled { get { return sageEnabled; } set { sageEnabled = value; } }
        public decimal InvoiceTolerance { get { return invoiceTolerance; } set { invoiceTolerance = value; } }
        public decimal InvoiceTolerancePercent { get { return invoiceTolerancePercent; } set { invoiceTolerancePercent = value; } }
        public DateTime? OrdersInvoicableFrom { get { return ordersInvoicableFrom; } set { ordersInvoicableFrom = value; } }
        public long DocumentsFolderSizeLimit { get { return documentsFolderSizeLimit; } set { documentsFolderSizeLimit = value; } }
        public EmailSenderType EmailSenderTypeForNotifications { get { return emailSenderTypeForNotifications; } set { emailSenderTypeForNotifications = value; } }
        public EmailSenderType? EmailSenderTypeForSupplierMail { get { return emailSenderTypeForSupplierMail; } set { emailSenderTypeForSupplierMail = value; } }
        public int? MaxUsers { get { return maxUsers; } set { maxUsers = value; } }
        public MontlyPricinPlan MonthlyPricingPlan { get { return monthlyPricingPlan; } set { monthlyPricingPlan = value; } }
        public string Periodicity { get { return periodicity; } set { periodicity = value; } }
        public string PurchaseOrderFooter { get { return purchaseOrderFooter; } set { purchaseOrderFooter = value; } }
        public DateTime? StartOfFinancialYear { get { return startOfFinancialYear; } set { startOfFinancialYear = value; } }
        public DateTime? StartOfCurrentFinancialYear { get { return startOfCurrentFinancialYear; } set { startOfCurrentFinancialYear = value; } }
        public string TimeZoneId { get { return timeZoneId; } set { timeZoneId = value; } }
        public string TimeZoneName { get { return timeZoneName; } set { timeZoneName = value; } }
        public DateTime? TwinfieldFinancialPeriod { get { return twinfieldFinancialPeriod; } set { twinfieldFinancialPeriod = value; } }
        public string APAutomationPrefix { get { return aPAutomationPrefix; } set { aPAutomationPrefix = value; } }

        /// <summary>
        /// Each new instance starts with a fresh Guid until something assigns one.
        /// </summary>
        [Column("Guid")]
        private Guid guid = Guid.NewGuid();

        private Currency baseCurrency;
        private Tax tax;
        private DepartmentCollection departments;
        private ShAttributeCollection attributes;

        /// <summary>
        /// The lookup and its arguments kept from the filter constructor until Load runs; they play
        /// no part once id is non-zero.
        /// </summary>
        private Filter filter;
        private object[] args;

        #region Constructors

        public Company()
        {
        }

        public Company(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// With no values passed, args is an empty array; MainCompany relies on this for
        /// ByMainCompany.
        /// </summary>
        public Company(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public Company(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        public Company(Guid guid, Guid companyGuid) : this(Filter.ByGuid, guid)
        {
        }

        #endregion

        public int Id { get { return id; } }
        public Guid Guid { get => guid; set => guid = value; }

        /// <summary>
        /// The main company, loaded once; ReloadMainCompany makes the next read load it again.
        /// </summary>
        public static Company MainCompany
        {
            get
            {
                // Loaded on first read and kept. The result of Load is not checked, so the object
                // is cached whatever Load returned.
                if (mainCompany == null)
                {
                    var company = new Company(Filter.ByMainCompany);
                    company.Load();
                    mainCompany = company;
                }
                return mainCompany;
            }
        }

        public static void ReloadMainCompany()
        {
            // Only clears the cache, and the next MainCompany read does the loading. Create calls
            // it when the new company is the main one, and Update calls it after every successful
            // save.
            mainCompany = null;
        }

        /// <summary>
        /// The company's time zone, or the site's when the company names none.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            // FindSystemTimeZoneById throws TimeZoneNotFoundException for an id the machine
            // doesn't know.
            get { return string.IsNullOrEmpty(TimeZoneId) ? PcStaticProxy.DefaultTimeZone : TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId); }
        }

        public Currency BaseCurrency
        {
            get
            {
                // Unlike the lazy references in ChargeTo, this one calls Load right after
                // construction; an id of 0 means no currency and gives null.
                if (baseCurrency == null && baseCurrencyId != 0)
                {
                    baseCurrency = new Currency(baseCurrencyId);
                    baseCurrency.Load();
                }
                return baseCurrency;
            }
            set
            {
                baseCurrency = value;
                // Assigning null clears the id to 0, so the getter then returns null instead of
                // reloading.
                baseCurrencyId = value?.Id ?? 0;
            }
        }

        public Tax Tax
        {
            get
            {
                if (tax == null && taxId != 0)
                {
                    tax = new Tax(taxId);
                    tax.Load();
                }
                return tax;
            }
            set
            {
                tax = value;
                taxId = value?.Id ?? 0;
            }
        }

        public DepartmentCollection Departments
        {
            get
            {
                // Needs a saved company: with id 0 the getter returns null unless a collection was
                // assigned. This getter builds the collection for the company but doesn't call
                // Load on it; LoadAllLinkedData does.
                if (departments == null && id != 0)
                    departments = new DepartmentCollection(DepartmentCollection.Filter.ByCompany, id);
                return departments;
            }
            set { departments = value; }
        }

        public ShAttributeContainerDefinition ContainerDefinition
        {
            // Looked up on every access by the runtime type's full name.
            get => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive; LoadAttributes and
                // SaveAttributeValues both allow for that.
                if (attributes == null && ContainerDefinition.IsActive)
                    attributes = new ShAttributeCollection(this, default(int?));
                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        /// <summary>
        /// The start of the financial year that today falls in: the day and month of
        /// StartOfFinancialYear in this year, or in the year before when that day is still to
        /// come. Null when the company has no start of financial year.
        /// </summary>
        public DateTime? GetCurrentFinancialYear()
        {
            // Uses the machine's DateTime.Today, not the company's TimeZone.
            return GetStartOfFinancialYear(StartOfFinancialYear, DateTime.Today);
        }

        public static DateTime? GetStartOfFinancialYear(DateTime? startOfFinancialYear, DateTime today)
        {
            if (!startOfFinancialYear.HasValue)
                return null;

            // The day is clamped to the month's length in the target year, so a stored 29 February
            // becomes 28 February in a year without a leap day instead of throwing from the
            // DateTime constructor.
            int month = startOfFinancialYear.Value.Month;
            int day = Math.Min(startOfFinancialYear.Value.Day, DateTime.DaysInMonth(today.Year, month));
            var start = new DateTime(today.Year, month, day);
            // If that day is still ahead of today, the current financial year began last year.
            // Example: for a start of 1 April, today 10 January gives 1 April this year, which is
            // later, so the result is 1 April last year; today 15 June gives 1 April this year.
            if (start > today.Date)
            {
                // Clamped again because the previous year may differ in whether it has a leap day.
                day = Math.Min(startOfFinancialYear.Value.Day, DateTime.DaysInMonth(today.Year - 1, month));
                start = new DateTime(today.Year - 1, month, day);
            }
            return start;
        }

        public override bool Load()
        {
            // A non-zero id loads by primary key and ignores any filter.
            if (id != 0)
                return base.Load();

            switch (filter)
            {
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME, new KeyValuePair<string, object>(FILTER_NAME, args[0]));
                case Filter.ByCode:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_CODE, new KeyValuePair<string, object>(FILTER_CODE, args[0]));
                // Takes no arguments and, unlike the other cases, doesn't check args.
                case Filter.ByMainCompany:
                    return Load(BY_MAIN_COMPANY);
                // Two arguments: the integration type and the external reference id. Unlike
                // ChargeTo, no entity type or foreign key is sent.
                case Filter.ByExternalReference:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_EXTERNAL_REFERENCE_FILTER,
                        new KeyValuePair<string, object>(FILTER_INTEGRATION_TYPE, args[0]),
                        new KeyValuePair<string, object>(FILTER_EXTERNAL_REFERENCE_ID, args[1]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID, new KeyValuePair<string, object>(FILTER_GUID, args[0]));
                case Filter.ByAPAutomationPrefix:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_AP_AUTOMATION_PREFIX, new KeyValuePair<string, object>(FILTER_AP_AUTOMATION_PREFIX, args[0]));
            }
            // Reached only for a value outside the enum, and reports that nothing was loaded.
            return false;
        }

        /// <summary>
        /// Loads the departments, base currency and tax of the company.
        /// </summary>
        public void LoadAllLinkedData()
        {
            Departments?.Load();
            // Reading BaseCurrency and Tax runs their lazy loads; the locals exist only to trigger
            // them.
            var currency = BaseCurrency;
            var companyTax = Tax;
            // Passing true also loads the attribute values; this is a no-op while attributes are
            // inactive.
            LoadAttributes(true);
        }

        protected override void ApplyDeleteChanges()
        {
            // Sets IsDeleted after whatever the base applies.
            base.ApplyDeleteChanges();
            IsDeleted = true;
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User user = (User)User.CurrentUser;
            if (!user.HasAddPermissionForCompany)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Permission first, then uniqueness, both before any transaction opens.
            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Short-circuits, so attribute values are saved only after the company saves;
                    // either one failing rolls the whole transaction back.
                    if (!Save() || !SaveAttributeValues())
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_AddError_Message"));
                        return ValidationResult.Error;
                    }
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_AddError_Message"));
                    return ValidationResult.Error;
                }
            }

            // Runs after the using block, and only on success, because a new main company makes
            // the cached one stale.
            if (IsMainCompany)
                ReloadMainCompany();
            return ValidationResult.Success;
        }

        /// <summary>
        /// Saves the company; the departments take its start of financial year.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User user = (User)User.CurrentUser;
            if (!user.HasEditPermissionForCompany)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            ValidationResult uniqueness = CheckUniqueness(validationMessages);
            if (uniqueness != ValidationResult.Success)
                return uniqueness;

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // base.Update() names the inherited parameterless update, since this class's
                    // own Update takes an out parameter.
                    if (!base.Update() || !SaveAttributeValues())
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_EditError_Message"));
                        return ValidationResult.Error;
                    }
                    // Runs inside the same transaction after the company saves, so an exception
                    // from it also rolls back the company update.
                    if (StartOfFinancialYear.HasValue)
                        this.UpdateDepartmentsStartAndEndFinancialYear();
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_EditError_Message"));
                    return ValidationResult.Error;
                }
            }

            // Cleared after any successful edit, since the edited company may be, or may just have
            // become, the main one.
            ReloadMainCompany();
            return ValidationResult.Success;
        }

        /// <summary>
        /// Archives the company with its departments. The main company can't be archived.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User user = (User)User.CurrentUser;
            if (!user.HasDeletePermissionForCompany)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }
            // Refused before any transaction opens, so this method never deactivates the main
            // company.
            if (IsMainCompany)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_ArchiveError_Message"));
                return ValidationResult.Error;
            }

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // IsActive stays false on the object even if Delete then fails.
                    IsActive = false;
                    if (!Delete())
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_ArchiveError_Message"));
                        return ValidationResult.Error;
                    }
                    // Departments are archived only after the company's delete succeeds, in the
                    // same transaction; an exception here rolls both back.
                    this.ArchiveDepartments();
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_ArchiveError_Message"));
                    return ValidationResult.Error;
                }
            }
            return ValidationResult.Success;
        }

        private ValidationResult CheckUniqueness(List<string> validationMessages)
        {
            // Name first, then code, returning on the first clash, so at most one message is
            // added. Example: a new company (Id 0) with the same name as row 3 stops with
            // NameNotUnique before the code is checked; editing row 3 itself matches row 3 and
            // passes.
            var sameName = new Company(Filter.ByName, Name);
            if (sameName.Load() && sameName.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }
            var sameCode = new Company(Filter.ByCode, Code);
            if (sameCode.Load() && sameCode.Id != Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Company_CodeNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Brings the stored attribute values in line with the company's.
        /// </summary>
        private bool SaveAttributeValues()
        {
            // With the container inactive there is nothing to save, and that counts as success.
            if (Attributes == null)
                return true;
            foreach (ShAttribute attribute in Attributes)
            {
                // Stops at the first attribute whose Update fails; the caller then rolls back its
                // transaction.
                if (!attribute.Update())
                    return false;
            }
            return true;
        }
    }
}
