/*
 * Wraps a business-layer Company entity as a service-layer object. Nearly every property reads and
 * writes straight through to the wrapped Target, so the data annotations here validate input but
 * hold no separate state. Enum-typed properties and results cross the boundary by numeric cast,
 * which ties each enum's member values to those of the Company types. Create, Update and Archive
 * pass through to the entity and raise the matching notification only when it reports Success.
 * Implicit conversions let callers pass SlCompany and Company for each other, and the department
 * and attribute helpers edit the entity's own collections in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.ModelValidators.Attributes;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{    
    public class SlCompany : SlIntegrationBase<Company>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Enums

        /// <summary>
        /// Converted to and from Company.MontlyPricinPlan by number in MonthlyPricingPlan, so these
        /// values (1 to 5) must stay in step with that type; a stored number outside the range
        /// still casts and gives an unnamed value.
        /// </summary>
        public enum MontlyPricinPlan
        {
            Freebie = 1,
            Skinny = 2,
            Latte = 3,
            GrandeLatte = 4,
            DoubleExpresso = 5
        }


        /// <summary>
        /// Target's results are cast to this enum by number. With no explicit values, NoPermissions
        /// is 0 and Success is 4, so inserting or reordering members changes which outcome each
        /// returned number maps to.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            CodeNotUnique,
            Error,
            Success
        }

        /// <summary>
        /// Cast to Company.EmailSenderType by number in both email-sender properties, so the values
        /// 1 and 2 must match that type.
        /// </summary>
        public enum EmailSenderType
        {
            DefaultEmailAddress = 1,
            CurrentUserEmail = 2
        }

        /// <summary>
        /// The filter constructor casts this to Company.Filter by number, so each value selects the
        /// Company filter with the same number.
        /// </summary>
        public enum Filter
        {
            ByName = 0,
            ByCode = 1,
            ByMainCompany = 2,
            ByExternalReference = 3,
            ByGuid = 4,
            ByAPAutomationPrefix = 5
        }

        #endregion
        #region Properties
        
        [CustomFieldSelectorExportColumn("CustomField_Company_ExportId")]
        public int Id => Target.Id;

        [Required, StringLength(100)]
        [CustomFieldSelectorExportColumn("CustomField_Company_ExportName")]
        public string Name
        {
            get
            {
                return Target.Name;
            }
            set
            {
                Target.Name = value;
            }
        }

        [CustomFieldSelectorExportColumn("CustomField_Company_ExportCode")]
        [Required, StringLength(30)]
        public string Code
        {
            get
            {
                return Target.Code;
            }
            set
            {
                Target.Code = value;
            }
        }

        /// <summary>
        /// Required only while IsCustomAddressEnabled is false; when that setting is on, an empty
        /// address passes validation.
        /// </summary>
        [RequiredIf("IsCustomAddressEnabled", false), StringLength(200)]
        public string Address
        {
            get
            {
                return Target.Address;
            }
            set
            {
                Target.Address = value;
            }
        }
        public string CustomAddress
        {
            get
            {
                return Target.CustomAddress;
            }
            set
            {
                Target.CustomAddress = value;
            }
        }
        /// <summary>
        /// Read from the application-wide settings singleton, not from the wrapped company. Every
        /// SlCompany therefore reports the same value, and the RequiredIf rule on Address switches
        /// for all of them at once.
        /// </summary>
        public bool IsCustomAddressEnabled => PcApplicationSettings.Instance.ApplicationSettings.IsCustomAddressEnabled;

        [Required, StringLength(20)]
        public string Phone
        {
            get
            {
                return Target.Phone;
            }
            set
            {
                Target.Phone = value;
            }
        }

        [Required, StringLength(100), DataType(DataType.EmailAddress)]
        public string Email
        {
            get
            {
                return Target.Email;
            }
            set
            {
                Target.Email = value;
            }
        }

        public string Fax
        {
            get
            {
                return Target.Fax;
            }
            set
            {
                Target.Fax = value;
            }
        }
        
        public string Periodicity
        {
            get
            {
                return Target.Periodicity;
            }
            set
            {
                Target.Periodicity = value;
            }
        }

        public bool IsDepartment
        {
            get
            {
                return Target.IsDepartment;
            }
            set
            {
                Target.IsDepartment = value;
            }
        }

        public string Url
        {
            get
            {
                return Target.Url;
            }
            set
            {
                Target.Url = value;
            }
        }

        [StringLength(100)]
        public string Logo
        {
            get
            {
                return Target.Logo;
            }
            set
            {
                Target.Logo = value;
            }
        }

        [Required]
        public bool IsActive
        {
            get
            {
                return Target.IsActive;
            }
            set
            {
                Target.IsActive = value;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return Target.IsDeleted;
            }
            set
            {
                Target.IsDeleted = value;
            }
        }

        [Required]
        public bool PrintLogo
        {
            get
            {
                return Target.PrintLogo;
            }
            set
            {
                Target.PrintLogo = value;
            }
        }

        public DateTime? StartOfFinancialYear
        {
            get
            {
                return Target.StartOfFinancialYear;
            }
            set
            {
                Target.StartOfFinancialYear = value;
            }
        }
        public DateTime? StartOfCurrentFinancialYear
        {
            get
            {
                return Target.StartOfCurrentFinancialYear;
            }
            set
            {
                Target.StartOfCurrentFinancialYear = value;
            }
        }

        public int ? MaxUsers
        {
            get
            {
                return Target.MaxUsers;
            }
            set
            {
                Target.MaxUsers = value;
            }
        }

        public string TaxNumber
        {
            get
            {
                return Target.TaxNumber;
            }
            set
            {
                Target.TaxNumber = value;
            }
        }

        public string TaxLabel
        {
            get
            {
                return Target.TaxLabel;
            }
            set
            {
                Target.TaxLabel = value;
            }
        }

        public bool AuthoriseOwnPO
        {
            get
            {
                return Target.AuthoriseOwnPO;
            }
            set
            {
                Target.AuthoriseOwnPO = value;
            }
        }

        public bool IsMainCompany
        {
            get
            {
                return Target.IsMainCompany;
            }
            set
            {
                Target.IsMainCompany = value;
            }
        }

        public bool InvoicingModuleEnabled
        {
            get
            {
                return Target.InvoicingModuleEnabled;
            }
            set
            {
                Target.InvoicingModuleEnabled = value;
            }
        }

        public DateTime? OrdersInvoicableFrom
        {
            get
            {
                return Target.OrdersInvoicableFrom;
            }
            set
            {
                Target.OrdersInvoicableFrom = value;
            }
        }

        public bool OrderAuditModuleEnabled
        {
            get
            {
                return Target.OrderAuditModuleEnabled;
            }
            set
            {
                Target.OrderAuditModuleEnabled = value;
            }
        }

        [AllowHtml]
        public string PurchaseOrderFooter
        {
            get { return Target.PurchaseOrderFooter; }
            set { Target.PurchaseOrderFooter = value; }
        }

        /// <summary>
        /// Casts between the two enum types by number in both directions; a stored value other than
        /// 1 or 2 comes back as an unnamed EmailSenderType rather than failing.
        /// </summary>
        public EmailSenderType EmailSenderTypeForNotifications
        {
            get
            {
                return (EmailSenderType)Target.EmailSenderTypeForNotifications;
            }
            set
            {
                Target.EmailSenderTypeForNotifications = (Company.EmailSenderType)value;
            }
        }

        public bool EditPurchaseOrderEnabled
        {
            get
            {
                return Target.EditPurchaseOrderEnabled;
            }
            set
            {
                Target.EditPurchaseOrderEnabled = value;
            }
        }

        public EmailSenderType? EmailSenderTypeForSupplierMail
        {
            get
            {
                return (EmailSenderType?)Target.EmailSenderTypeForSupplierMail;
            }
            set
            {
                Target.EmailSenderTypeForSupplierMail = (Company.EmailSenderType?)value.Value;
            }
        }

        public MontlyPricinPlan MonthlyPricingPlan
        {
            get
            {
                return (MontlyPricinPlan)Target.MonthlyPricingPlan;
            }
            set
            {
                Target.MonthlyPricingPlan = (Company.MontlyPricinPlan)value;
            }
        }

        public bool DisplayPurchaseRequisitionNumber
        {
            get
            {
                return Target.DisplayPurchaseRequisitionNumber;
            }
            set
            {
                Target.DisplayPurchaseRequisitionNumber = value;
            }
        }

        public DateTime? TwinfieldFinancialPeriod
        {
            get
            {
                return Target.TwinfieldFinancialPeriod;
            }
            set
            {
                Target.TwinfieldFinancialPeriod = value;
            }
        }

        /// <summary>
        /// The property is a long, but validation caps it at Int32.MaxValue (2147483647), so larger
        /// values fail the Range check even though the type could hold them.
        /// </summary>
        [Range(0, Int32.MaxValue)]
        public long DocumentsFolderSizeLimit
        {
            get
            {
                return Target.DocumentsFolderSizeLimit;
            }
            set
            {
                Target.DocumentsFolderSizeLimit = value;
            }
        }

        public bool SageEnabled
        {
            get
            {
                return Target.SageEnabled;
            }
            set
            {
                Target.SageEnabled = value;
            }
        }

        public bool QuickBooksEnabled
        {
            get
            {
                return Target.QuickBooksEnabled;
            }
            set
            {
                Target.QuickBooksEnabled = value;
            }
        }

        /// <summary>
        /// Validated as a non-negative amount up to Int32.MaxValue; the percentage form below is
        /// checked separately against 0 to 100.
        /// </summary>
        [Required, Range(0, Int32.MaxValue)]
        public decimal InvoiceTolerance
        {
            get
            {
                return Target.InvoiceTolerance;
            }
            set
            {
                Target.InvoiceTolerance = value;
            }
        }

        /// <summary>
        /// Both bounds are inclusive, so 0 and 100 pass while 100.01 fails.
        /// </summary>
        [Required, Range(0d, 100d)]
        public decimal InvoiceTolerancePercent
        {
            get
            {
                return Target.InvoiceTolerancePercent;
            }
            set
            {
                Target.InvoiceTolerancePercent = value;
            }
        }

        public int BaseCurrencyId
        {
            get
            {
                return Target.BaseCurrencyId;
            }
            set
            {
                Target.BaseCurrencyId = value;
            }
        }

        public int TaxId
        {
            get
            {
                return Target.TaxId;
            }
            set
            {
                Target.TaxId = value;
            }
        }

        public string TimeZoneId
        {
            get
            {
                return Target.TimeZoneId;
            }
            set
            {
                Target.TimeZoneId = value;
            }
        }

        public string TimeZoneName
        {
            get
            {
                return Target.TimeZoneName;
            }
            set
            {
                Target.TimeZoneName = value;
            }
        }

        public TimeZoneInfo TimeZone => Target.TimeZone;

        public Guid Guid => Target.Guid;

        /// <summary>
        /// Formats the name followed by the code in brackets: Name North and Code N1 give North
        /// (N1). A null part is formatted as empty text, so a null Name gives a leading space
        /// before (N1).
        /// </summary>
        public string CompanyNameCode => $"{Name} ({Code})";

        public string APAutomationPrefix
        {
            get
            {
                return Target.APAutomationPrefix;
            }
            set
            {
                Target.APAutomationPrefix = value;
            }
        }

        /// <summary>
        /// Each read converts Company.MainCompany through the implicit operator below, so it builds
        /// a new wrapper every time and gives null when Company.MainCompany is null.
        /// </summary>
        public static SlCompany MainCompany => Company.MainCompany;

        /// <summary>
        /// The getter and setter go through SlCurrency's implicit conversions, so null passes
        /// through as null and each get returns a fresh wrapper around the same Currency.
        /// </summary>
        public SlCurrency BaseCurrency
        {
            get
            {
                return Target.BaseCurrency;
            }
            set
            {
                Target.BaseCurrency = value;
            }
        }

        public SlTax Tax
        {
            get
            {
                return Target.Tax;
            }
            set
            {
                Target.Tax = value;
            }
        }

        /// <summary>
        /// Returns null while Target.Id is 0. With load false, the departments the entity already
        /// holds are wrapped as they stand. With load true, the collection is loaded first, and a
        /// false result from Load gives null rather than a list.
        /// </summary>
        public IEnumerable<SlDepartment> GetDepartments(bool load = false)
        {
            if (Target.Id == 0) return null;

            if (!load) return SlDepartmentCollection.FillList(Target.Departments);

            if (Target.Departments.Load())
                return SlDepartmentCollection.FillList(Target.Departments);
            else
                return null;
        }

        /// <summary>
        /// Hands the entity's own collection to SlDepartmentCollection.AddDepartments, so any
        /// change lands directly on Target.Departments; clear is passed through unchanged.
        /// </summary>
        public void AddDepartments(IEnumerable<SlDepartment> departments, bool clear = false)
        {
            SlDepartmentCollection.AddDepartments(Target.Departments, departments, clear);
        }

        /// <summary>
        /// Unlike AddDepartments, this creates an empty DepartmentCollection when the entity has
        /// none, so it can be the first call on a company without departments.
        /// </summary>
        public void AddDepartment(SlDepartment department)
        {
            if (Target.Departments == null)
                Target.Departments = new DepartmentCollection();

            Target.Departments.Add(department);
        }

        #endregion

        #region Constructors
        public SlCompany()
            : base()
        {
        }

        public SlCompany(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Builds the wrapped entity from the GUID after the base constructor runs, replacing
        /// whatever targetEntity the parameterless base set up.
        /// </summary>
        public SlCompany(Guid guid) : base()
        {
            this.targetEntity = new Company(guid);
        }

        /// <summary>
        /// The args are passed on in the order given; which arguments each filter expects is
        /// decided by Company.
        /// </summary>
        public SlCompany(Filter filter, params object[] args)
            : base()
        {
            this.targetEntity = new Company((Company.Filter)filter, args);
        }

        /// <summary>
        /// Wraps the given instance itself rather than a copy, so changes made through this
        /// SlCompany are seen by every other holder of that Company. The implicit conversion from
        /// Company uses this constructor.
        /// </summary>
        protected internal SlCompany(Company company)
            : base()
        {
            this.targetEntity = company;
        }

        /// <summary>
        /// Passes both GUIDs to Company's two-GUID constructor; SlCurrency's matching constructor
        /// goes through its ByGuid filter instead.
        /// </summary>
        public SlCompany(Guid guid, Guid companyGuid)
            : base()
        {
            this.targetEntity = new Company(guid, companyGuid);
        }
        #endregion

        #region Methods

        #region Attribute Managament
        /// <summary>
        /// Builds a new list by casting each entity attribute, so adding or removing entries in the
        /// returned list does not change Target.Attributes.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            List<ShSlAttribute> attributesList = new List<ShSlAttribute>();

            foreach (var attribute in Target.Attributes)
            {
                var slAttribute = (ShSlAttribute)attribute;
                attributesList.Add(slAttribute);
            }
            return attributesList;
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            // The Where is deferred, but GetAttributes has already copied the entries into a list,
            // so later changes to Target.Attributes do not show up when the result is enumerated.
            return attributes.Where(m => m.IsSearchable == true);
        }

        /// <summary>
        /// Adds items in the order given. An empty sequence adds nothing, and a null sequence
        /// throws from the foreach.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            // The clear runs before the input is enumerated. With clear set and a null sequence,
            // the existing attributes are already gone when the foreach throws.
            if (clear)
                Target.Attributes.Clear();

            foreach (var attribute in attributes)
            {
                Target.Attributes.Add(attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }
        #endregion

        public void LoadAllLinkedData()
        {
            Target.LoadAllLinkedData();
        }
        /// <summary>
        /// The entity's result is mapped to ValidationResult by number, and NotifyOnCreate fires
        /// only on Success. On any other result, the caller gets validationMessages as the entity
        /// filled them and no notification is raised.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            var result = (ValidationResult)Target.Create(out validationMessages);
            if (result == ValidationResult.Success)
                NotifyOnCreate();
            return result;
        }

        /// <summary>
        /// Follows the same pattern as Create: only Success triggers NotifyOnUpdate.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            var result = (ValidationResult)Target.Update(out validationMessages);
            if (result == ValidationResult.Success)
                NotifyOnUpdate();
            return result;
        }

        /// <summary>
        /// Follows the same pattern as Create: only Success triggers NotifyOnArchive.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            var result = (ValidationResult)Target.Archive(out validationMessages);
            if (result == ValidationResult.Success)
                NotifyOnArchive();
            return result;
        }

        public DateTime? GetCurrentFinancialYear() => Target.GetCurrentFinancialYear();

        #endregion

        #region Operators and cast
        public static implicit operator Company(SlCompany slCompany)
        {
            // Returns the wrapped entity itself, not a copy; null maps to null, so an absent
            // SlCompany can be passed wherever a Company is expected.
            return (slCompany == null) ? null : slCompany.Target;
        }

        public static implicit operator SlCompany(Company company)
        {
            // Makes a new SlCompany around the same Company on each conversion, so two conversions
            // of one entity give two distinct wrappers sharing one Target.
            return (company == null) ? null : new SlCompany(company);
        }
        #region Factory methods

        /// <summary>
        /// MainCompany reads Company.MainCompany on every access, so reads after this call see
        /// whatever the reload set.
        /// </summary>
        public static void ReloadMainCompany()
        {
            Company.ReloadMainCompany();
        }

        #endregion
        #endregion

        public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;
        public ShAttributeCollection Attributes => Target.Attributes;

        /// <summary>
        /// The null-conditional call makes this a no-op when the entity has no attribute
        /// collection; loadValues is passed through to Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }
    }
}
