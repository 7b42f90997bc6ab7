/*
 * Wraps a business-layer department entity, held as Target, so the service layer can use it.
 * Nearly every property reads or writes straight through to Target, and enum values are cast by
 * number between the service-layer enums and their business-layer twins. Create, Update,
 * SimpleUpdate and Archive pass the call to Target and raise a notification only when the result
 * is Success. The location collections and the department lists are created on demand when adding,
 * or reloaded on request, before being converted into service-layer objects. Implicit conversions
 * in both directions let callers pass either type where the other is expected.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ShDepartment = VelneNix.Enterprise.BusinessLayer.Objects.Department;
using ShModule = VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data.ShModule;
using VelneNix.Shared.WebCommon.Metadata;
using VelneNix.Shared.WebCommon.ModelValidators.Attributes;
using ShConfigurationManager = VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Holds no department data of its own: the hierarchy and attribute-container members forward
    /// to Target, and each value they return goes through the implicit conversions further down.
    /// </summary>
    public class SlDepartment : SlIntegrationBase<ShDepartment>, ISinglePrimaryKeyEntity,
                                IHierarchical<SlDepartment>, IAttributeContainer
    {
        #region Constants

        /// <summary>
        /// IsInventoryModulesEnabled compares this name with string.Equals, so the module name must
        /// match exactly, including letter case.
        /// </summary>
        public const string MODULE_STOCK_ROOM = "StockRoom";

        #endregion

        #region Properties

        /// <summary>
        /// Has no setter, so the id can only come from the entity that Target already holds.
        /// </summary>
        [CustomFieldSelectorExportColumn("CustomField_Department_ExportId")]
        public int Id => Target.Id;

        [Required]
        [StringLength(100)]
        [CustomFieldSelectorExportColumn("CustomField_Department_ExportName")]
        public string Name
        {
            get => Target.Name;
            set => Target.Name = value;
        }

        /// <summary>
        /// Each level of depth adds three dashes in front of the name, and only the dashes nearest
        /// the name are followed by a space. For example, with Name "Sales", Level 0 gives "Sales",
        /// Level 1 gives "--- Sales" and Level 2 gives "------ Sales". A Level of zero or below
        /// leaves the name unchanged.
        /// </summary>
        public string NameWithLevelIndentation
        {
            get
            {
                string name = Target.Name;
                for (int i = 0; i < Level; i++)
                {
                    if (i == 0)
                        name = "--- " + name;
                    else
                        name = "---" + name;
                }

                return name;
            }
        }

        /// <summary>
        /// The RequiredIf attribute names IsInventoryModulesEnabled, so Location is required only
        /// while the StockRoom module is visible in configuration.
        /// </summary>
        [RequiredIf("IsInventoryModulesEnabled", true)]
        [StringLength(300)]
        public string Location
        {
            get => Target.Location;
            set => Target.Location = value;
        }

        public string CustomLocation
        {
            get => Target.CustomLocation;
            set => Target.CustomLocation = value;
        }

        [Required]
        [StringLength(100)]
        [CustomFieldSelectorExportColumn("CustomField_Department_ExportCode")]
        public string Code
        {
            get => Target.Code;
            set => Target.Code = value;
        }

        public int CompanyId
        {
            get => Target.CompanyId;
            set => Target.CompanyId = value;
        }

        public string CompanyCode => Target.CompanyCode;

        public string CompanyName
        {
            get => Target.CompanyName;
            set => Target.CompanyName = value;
        }

        public bool IsActive
        {
            get => Target.IsActive;
            set => Target.IsActive = value;
        }

        public bool IsDeleted
        {
            get => Target.IsDeleted;
            set => Target.IsDeleted = value;
        }

        public int? GeneralLedgerId
        {
            get => Target.GeneralLedgerId;
            set => Target.GeneralLedgerId = value;
        }

        public int? LocationId
        {
            get => Target.LocationId;
            set => Target.LocationId = value;
        }

        public string GLCodeName
        {
            get => Target.GLCodeName;
            set => Target.GLCodeName = value;
        }

        /// <summary>
        /// Both casts convert by underlying number, not by name. The two DepartmentType enums must
        /// therefore list their members in the same order, or a value will map to the wrong type.
        /// </summary>
        public DepartmentType Type
        {
            get => (DepartmentType)Target.Type;
            set => Target.Type = (ShDepartment.DepartmentType)value;
        }
        
        public string ParentDepartmentName => Target.ParentDepartmentName;

        public string ParentDepartmentCode => Target.ParentDepartmentCode;

        public decimal MonthlyTotalExpenditure => Target.MonthlyTotalExpenditure;

        public decimal TotalExpenditure => Target.TotalExpenditure;

        /// <summary>
        /// Converts between SlAccount's and Account's period enums by number, so the two enums must
        /// stay aligned in order.
        /// </summary>
        public SlAccount.FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get => (SlAccount.FinancialPeriodTypeEnum)Target.CurrentFinancialPeriodType;
            set => Target.CurrentFinancialPeriodType = (Account.FinancialPeriodTypeEnum)value;
        }

        /// <summary>
        /// Carries a Range validation attribute but has no setter, so its value can only come from
        /// Target.
        /// </summary>
        [DisplayNameLocalized]
        [Range(0, int.MaxValue)]
        public decimal? CurrentAccountLimit => Target.CurrentAccountLimit;

        public int Level => Target.Level;

        public string DepartmentHierarchyPath => Target.DepartmentHierarchyPath;

        public int? OldParentId
        {
            get => Target.OldParentId;
            set => Target.OldParentId = value;
        }

        public decimal? OldPreviousLimit
        {
            get => Target.OldPreviousLimit;
            set => Target.OldPreviousLimit = value;
        }

        public decimal? OldCurrentLimit
        {
            get => Target.OldCurrentLimit;
            set => Target.OldCurrentLimit = value;
        }

        public decimal? OldNextLimit
        {
            get => Target.OldNextLimit;
            set => Target.OldNextLimit = value;
        }

        public string DepartmentNameByCompany => Target.DepartmentNameByCompany;

        public string DepartmentNameForApprovalRule => Target.DepartmentNameForApprovalRule;

        public string FullDepartmentName => Target.FullDepartmentName;

        public string ReferenceAttributeDisplayName => ((PersistentEntity)Target).ReferenceAttributeDisplayName;

        /// <summary>
        /// Looks the module up in the shared configuration on every read, with no caching. Returns
        /// false when no module is named StockRoom, or when the matching module's Visible is not
        /// true.
        /// </summary>
        public bool IsInventoryModulesEnabled
        {
            get
            {
                ShModule module = ShConfigurationManager.Instance.Modules.ModuleVisibility
                    .Where(
                        m => m.Name.Equals(MODULE_STOCK_ROOM)
                    ).FirstOrDefault();
                if (module != null && module.Visible == true)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// The getter casts Target's account to SlAccount. The previous-year and next-year
        /// properties below follow the same pattern.
        /// </summary>
        public SlAccount CurrentFinancialYearAccount
        {
            get => (SlAccount)Target.CurrentFinancialYearAccount;
            set => Target.CurrentFinancialYearAccount = value;
        }

        public SlAccount PreviousFinancialYearAccount
        {
            get => (SlAccount)Target.PreviousFinancialYearAccount;
            set => Target.PreviousFinancialYearAccount = value;
        }

        public SlAccount NextFinancialYearAccount
        {
            get => (SlAccount)Target.NextFinancialYearAccount;
            set => Target.NextFinancialYearAccount = value;
        }

        public SlCompany Company
        {
            get => (SlCompany)Target.Company;
            set => Target.Company = value;
        }

        /// <summary>
        /// These expenditure views are read-only casts of Target's values. They cannot be set
        /// through this class.
        /// </summary>
        public SlQvDepartmentExpenditure QvDepartmentExpend => (SlQvDepartmentExpenditure)Target.QvDepartmentExpend;

        public SlQvDepartmentExpenditure QvDepartmentExpendPreviousYear
            => (SlQvDepartmentExpenditure)Target.QvDepartmentExpendPreviousYear;

        public SlQvDepartmentExpenditure QvDepartmentExpendNextYear
            => (SlQvDepartmentExpenditure)Target.QvDepartmentExpendNextYear;

        public SlQvDepartmentTotalExpenditure QvdepartmentTotalExpend
            => (SlQvDepartmentTotalExpenditure)Target.QvDepartmentTotalExpend;

        public SlQvDepartmentTotalExpenditure QvDepartmentTotalExpendPreviousYear
            => (SlQvDepartmentTotalExpenditure)Target.QvDepartmentTotalExpendPreviousYear;

        public SlQvDepartmentTotalExpenditure QvDepartmentTotalExpendNextYear
            => (SlQvDepartmentTotalExpenditure)Target.QvDepartmentTotalExpendNextYear;

        #endregion

        #region Constructors : SlDepartment

        public SlDepartment() { }

        public SlDepartment(int id) : base(id) { }

        protected internal SlDepartment(ShDepartment department) : base(department) { }

        /// <summary>
        /// Casts the service-layer Filter to the business-layer Filter by number, so both enums
        /// must list their filters in the same order. The args are passed through unchanged as the
        /// filter's parameters.
        /// </summary>
        public SlDepartment(Filter filter, params object[] args)
        {
            targetEntity = new ShDepartment((ShDepartment.Filter)filter, args);
        }

        /// <summary>
        /// The arguments are passed in the order the filter name gives: the department guid first,
        /// then the company guid.
        /// </summary>
        public SlDepartment(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid,
                                                                                             companyGuid) { }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new list by casting each of Target's attributes. Adding to or removing from the
        /// returned list does not change Target.Attributes; use AddAttribute or AddAttributes for
        /// that.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            List<ShSlAttribute> attributes = new List<ShSlAttribute>();

            foreach (ShAttribute attribute in Target.Attributes)
            {
                ShSlAttribute slAttribute = (ShSlAttribute)attribute;
                attributes.Add(slAttribute);
            }

            return attributes;
        }

        /// <summary>
        /// Filters lazily over the copied list, so the IsSearchable check runs each time the result
        /// is enumerated.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            IEnumerable<ShSlAttribute> attributes = GetAttributes();
            return attributes.Where(m => m.IsSearchable);
        }

        /// <summary>
        /// With clear set, Target's attributes are emptied first and then replaced. Without it, the
        /// new attributes are appended and no duplicate check is made here.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear) Target.Attributes.Clear();
            foreach (ShSlAttribute attribute in attributes)
            {
                Target.Attributes.Add((ShAttribute)attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add((ShAttribute)attribute);
        }

        /// <summary>
        /// Target fills validationMessages. Its result is cast by number to this class's
        /// ValidationResult. NotifyOnCreate runs only on Success, so a failed create raises no
        /// notification.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult validationResult = (ValidationResult)Target.Create(out validationMessages);
            if (validationResult == ValidationResult.Success) NotifyOnCreate();
            return validationResult;
        }

        /// <summary>
        /// Uses the same pattern as Create, but raises NotifyOnUpdate on success.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult validationResult = (ValidationResult)Target.Update(out validationMessages);
            if (validationResult == ValidationResult.Success) NotifyOnUpdate();
            return validationResult;
        }

        /// <summary>
        /// Also raises NotifyOnUpdate, so anything listening cannot tell a simple update from a
        /// full one.
        /// </summary>
        public ValidationResult SimpleUpdate(out List<string> validationMessages)
        {
            ValidationResult validationResult = (ValidationResult)Target.SimpleUpdate(out validationMessages);
            if (validationResult == ValidationResult.Success) NotifyOnUpdate();
            return validationResult;
        }

        /// <summary>
        /// Only a Success result raises NotifyOnArchive.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult validationResult = (ValidationResult)Target.Archive(out validationMessages);
            if (validationResult == ValidationResult.Success) NotifyOnArchive();
            return validationResult;
        }

        #region Delivery Locations

        /// <summary>
        /// Creates the collection when Target has none yet, so the first add on a new department
        /// does not hit a null collection.
        /// </summary>
        public void AddDepartmentDeliveryLocation(SlDepartmentDeliveryLocation location)
        {
            if (Target.DepartmentDeliveryLocations == null)
                Target.DepartmentDeliveryLocations = new DepartmentDeliveryLocationCollection();

            Target.DepartmentDeliveryLocations.Add(location);
        }

        /// <summary>
        /// Creates the collection if needed, then hands the adding and optional clearing to the
        /// service-layer collection helper.
        /// </summary>
        public void AddDepartmentDeliveryLocations(IEnumerable<SlDepartmentDeliveryLocation> departmentDeliveryLocations,
                                                   bool clear = false)
        {
            if (Target.DepartmentDeliveryLocations == null)
                Target.DepartmentDeliveryLocations = new DepartmentDeliveryLocationCollection();

            SlDepartmentDeliveryLocationCollection.AddDeliveryLocations(Target.DepartmentDeliveryLocations,
                                                                        departmentDeliveryLocations,
                                                                        clear);
        }

        /// <summary>
        /// Returns null for a department with Id 0, which has not been saved yet. Without reload,
        /// it converts the collection as it stands. With reload, it first loads the collection
        /// again and returns null if Load reports false. Unlike the add methods, it does not create
        /// a missing collection.
        /// </summary>
        public IEnumerable<SlDepartmentDeliveryLocation> GetDepartmentDeliveryLocations(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload) return SlDepartmentDeliveryLocationCollection.FillList(Target.DepartmentDeliveryLocations);

            if (Target.DepartmentDeliveryLocations.Load())
                return SlDepartmentDeliveryLocationCollection.FillList(Target.DepartmentDeliveryLocations);

            return null;
        }
        /// <summary>
        /// Returns whatever Load reports, and does no null check on the collection.
        /// </summary>
        public bool LoadDepartmentDeliveryLocations()
        {
            return Target.DepartmentDeliveryLocations.Load();
        }

        #endregion 

        #region Supply Locations

        /// <summary>
        /// Creates the collection when missing, just as the delivery-location add does.
        /// </summary>
        public void AddDepartmentSupplyLocation(SlDepartmentSupplyLocation location)
        {
            if (Target.DepartmentSupplyLocations == null)
                Target.DepartmentSupplyLocations = new DepartmentSupplyLocationCollection();

            Target.DepartmentSupplyLocations.Add(location);
        }

        public void AddDepartmentSupplyLocations(IEnumerable<SlDepartmentSupplyLocation> departmentSupplyLocations,
                                                 bool clear = false)
        {
            if (Target.DepartmentSupplyLocations == null)
                Target.DepartmentSupplyLocations = new DepartmentSupplyLocationCollection();

            SlDepartmentSupplyLocationCollection.AddSupplyLocations(Target.DepartmentSupplyLocations,
                                                                    departmentSupplyLocations,
                                                                    clear);
        }

        /// <summary>
        /// Uses the same null rules as the delivery-location getter: null for an unsaved department
        /// or for a failed reload.
        /// </summary>
        public IEnumerable<SlDepartmentSupplyLocation> GetDepartmentSupplyLocations(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload) return SlDepartmentSupplyLocationCollection.FillList(Target.DepartmentSupplyLocations);

            if (Target.DepartmentSupplyLocations.Load())
                return SlDepartmentSupplyLocationCollection.FillList(Target.DepartmentSupplyLocations);

            return null;
        }

        /// <summary>
        /// Store locations follow the same pattern: null when Id is 0 or when a requested reload
        /// fails.
        /// </summary>
        public IEnumerable<SlDepartmentStoreLocation> GetDepartmentStoreLocations(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload) return SlDepartmentStoreLocationCollection.FillList(Target.DepartmentStoreLocations);

            if (Target.DepartmentStoreLocations.Load())
                return SlDepartmentStoreLocationCollection.FillList(Target.DepartmentStoreLocations);

            return null;
        }

        /// <summary>
        /// Creates the store-location collection if needed, then hands the merge or replace to the
        /// collection helper.
        /// </summary>
        public void AddDepartmentStoreLocations(IEnumerable<SlDepartmentStoreLocation> departmentStoreLocations,
                                                   bool clear = false)
        {
            if (Target.DepartmentStoreLocations == null)
                Target.DepartmentStoreLocations = new DepartmentStoreLocationCollection();

            SlDepartmentStoreLocationCollection.AddStoreLocations(Target.DepartmentStoreLocations,
                                                                  departmentStoreLocations,
                                                                  clear);
        }

        /// <summary>
        /// Returns Load's result directly, and does no null check on the collection.
        /// </summary>
        public bool LoadDepartmentSupplyLocations()
        {
            return Target.DepartmentSupplyLocations.Load();
        }

        public bool LoadDepartmentStoreLocations()
        {
            return Target.DepartmentStoreLocations.Load();
        }
        #endregion

        #region Children
        /// <summary>
        /// Returns null for an unsaved department. Otherwise it converts the allowed parents,
        /// reloading them first when asked, and returns null if that reload fails.
        /// </summary>
        public IEnumerable<SlDepartment> GetAllowedParentDepartments(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload) return SlDepartmentCollection.FillList(Target.AllowedParentDepartments);

            if (Target.AllowedParentDepartments.Load())
                return SlDepartmentCollection.FillList(Target.AllowedParentDepartments);

            return null;
        }
        /// <summary>
        /// Child departments use the same rules: null when Id is 0 or when the requested Load
        /// returns false.
        /// </summary>
        public IEnumerable<SlDepartment> GetSubDepartments(bool reload = false)
        {
            if (Target.Id == 0) return null;

            if (!reload) return SlDepartmentCollection.FillList(Target.SubDepartments);

            if (Target.SubDepartments.Load())
                return SlDepartmentCollection.FillList(Target.SubDepartments);

            return null;
        }
        #endregion

        #endregion

        #region Type Conversions

        /// <summary>
        /// Both conversions map null to null. Converting to SlDepartment builds a new wrapper on
        /// every call, so two conversions of the same entity give different objects that share one
        /// Target.
        /// </summary>
        public static implicit operator ShDepartment(SlDepartment slDepartment)
        {
            return slDepartment == null ? null : slDepartment.Target;
        }

        public static implicit operator SlDepartment(ShDepartment department)
        {
            return department == null ? null : new SlDepartment(department);
        }
        #endregion

        #region Interface contracts: IHierarchical<Department>

        /// <summary>
        /// Passes the child through the implicit conversion, so Target receives the child's wrapped
        /// entity.
        /// </summary>
        public void AddChild(SlDepartment child)
        {
            Target.AddChild(child);
        }

        /// <summary>
        /// Turns the sequence into an array before converting, so it is enumerated once. A null
        /// child converts to a null entry.
        /// </summary>
        public void AddChildren(IEnumerable<SlDepartment> children)
        {
            Target.AddChildren(Array.ConvertAll(children.ToArray(),
                delegate (SlDepartment child)
                {
                    return (ShDepartment)child;
                }
            ));
        }

        /// <summary>
        /// Builds a fresh array of new wrappers on every read. Changing the array does not change
        /// Target's children.
        /// </summary>
        public IEnumerable<SlDepartment> Children
        {
            get
            {
                return Array.ConvertAll(Target.Children.ToArray(),
                    delegate (ShDepartment child)
                    {
                        return (SlDepartment)child;
                    }
                );
            }
        }

        public bool HasChildren => Target.HasChildren;

        public bool IsLeaf => Target.IsLeaf;

        public bool IsRoot => Target.IsRoot;

        /// <summary>
        /// Casts Target's parent by way of the implicit conversion, so a root's null parent stays
        /// null.
        /// </summary>
        public SlDepartment Parent => (SlDepartment)Target.Parent;

        public int? ParentId
        {
            get => Target.ParentId;
            set => Target.ParentId = value;
        }

        /// <summary>
        /// Converts each node of Target's path in its existing order, building new wrappers on
        /// every read.
        /// </summary>
        public IEnumerable<SlDepartment> Path
        {
            get
            {
                return Array.ConvertAll(Target.Path.ToArray(),
                    delegate (ShDepartment node)
                    {
                        return (SlDepartment)node;
                    }
                );
            }
        }
        #endregion

        #region Interface contracts: IAttributeContainer

        public Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;

        /// <summary>
        /// Returns Target's own collection, not a copy, so changes made through it do change the
        /// entity.
        /// </summary>
        public Shared.BusinessLayer.Attributes.NonDb.ShAttributeCollection Attributes => Target.Attributes;

        /// <summary>
        /// Does nothing when Attributes is null. loadValues is passed through to the collection's
        /// Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            if (Attributes != null) Attributes.Load(loadValues);
        }
        #endregion

        #region Enums        

        /// <summary>
        /// These values are cast by number to the business-layer filter in the Filter constructor,
        /// so their order must match that enum.
        /// </summary>
        public enum Filter
        {
            ByName, ByCode, ByValidPurchaseOrder, ByValidUser, ByCompany, ByCodeCompany, ByExternalReference, ByGuid,
            ByGuidAndCompanyGuid
        }

        /// <summary>
        /// Cast by number to and from the business-layer department type by the Type property.
        /// </summary>
        public enum DepartmentType
        {
            Default,
            CostCenter,
            [InvisibleAttribute]
            Project
        }

        /// <summary>
        /// Filled by casting the business-layer result by number, so the order matters. Only
        /// Success triggers the notifications in Create, Update, SimpleUpdate and Archive.
        /// </summary>
        public enum ValidationResult { NoPermissions, NameNotUnique, CodeNotUnique, Error, Success };
        #endregion
    }
}
