/*
 * Wraps an item entity for the service layer. Almost every property reads or writes the wrapped
 * Target directly, while SupplierName, Price, IsAvailableOnStock, Guid and Id are read-only.
 * Control tags, supplier items and attributes are converted between entity and service-layer types
 * on each call, with optional reloads from the entity collections. Create, Update and Archive
 * delegate to the entity, convert its result into this class's ValidationResult, and raise the
 * matching notification only on success. Implicit operators let the wrapper and the entity be used
 * interchangeably, with null mapping to null.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
using Entities = VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlItem : SlIntegrationBase<Entities.Item>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        public int Id
        {
            get { return Target.Id; }
        }

        /// <summary>
        /// Required and StringLength only describe limits for validators that read data
        /// annotations; the setter below assigns whatever it is given.
        /// </summary>
        [Required]
        [StringLength(500)]
        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        [StringLength(500)]
        public string Description
        {
            get { return Target.Description; }
            set { Target.Description = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }
        
        /// <summary>
        /// Code is limited to 50 characters for annotation-based validation, again with no check in
        /// the setter.
        /// </summary>
        [StringLength(50)]
        public string Code
        {
            get { return Target.Code; }
            set { Target.Code = value; }
        }

        public bool SageImported
        {
            get { return Target.SageImported; }
            set { Target.SageImported = value; }
        }

        public bool IsStockable
        {
            get { return Target.IsStockable; }
            set { Target.IsStockable = value; }
        }

        public bool IsPurchasable
        {
            get { return Target.IsPurchasable; }
            set { Target.IsPurchasable = value; }
        }

        public bool IsVehicle
        {
            get { return Target.IsVehicle; }
            set { Target.IsVehicle = value; }
        }

        public string CategoryName
        {
            get { return Target.CategoryName; }
            set { Target.CategoryName = value; }
        }

        public int? GeneralLedgerId
        {
            get { return Target.GeneralLedgerId; }
            set { Target.GeneralLedgerId = value; }
        }

        public int? TaxId
        {
            get { return Target.TaxId; }
            set { Target.TaxId = value; }
        }

        public int? MakerId
        {
            get { return Target.MakerId; }
            set { Target.MakerId = value; }
        }

        public int? ItemAccountId
        {
            get { return Target.ItemAccountId; }
            set { Target.ItemAccountId = value; }
        }

        public string ItemAccountName
        {
            get { return Target.ItemAccountName; }
            set { Target.ItemAccountName = value; }
        }

        public string MakerName
        {
            get { return Target.MakerName; }
            set { Target.MakerName = value; }
        }

        public string GLCodeName
        {
            get { return Target.GLCodeName; }
            set { Target.GLCodeName = value; }
        }

        public string TaxCode
        {
            get { return Target.TaxCode; }
            set { Target.TaxCode = value; }
        }

        public string SupplierName
        {
            get { return Target.SupplierName; }
        }

        /// <summary>
        /// SL-5400 - Add a new column to Item Setup (Item tab) - Price
        /// read only field
        /// </summary>
        public string Price
        {
            get { return Target.Price; }
        }

        public string GLCodeNameCompany
        {
            get { return Target.GLCodeNameCompany; }
            set { Target.GLCodeNameCompany = value; }
        }

        public string TaxCodeCompany
        {
            get { return Target.TaxCodeCompany; }
            set { Target.TaxCodeCompany = value; }
        }

        public bool HasIdentification
        {
            get { return Target.HasIdentification; }
            set { Target.HasIdentification = value; }
        }

        public bool HasExpirationDate
        {
            get { return Target.HasExpirationDate; }
            set { Target.HasExpirationDate = value; }
        }

        public bool HasServiceDate
        {
            get { return Target.HasServiceDate; }
            set { Target.HasServiceDate = value; }
        }

        public int? BaseUnitOfMeasureId
        {
            get { return Target.BaseUnitOfMeasureId; }
            set { Target.BaseUnitOfMeasureId = value; }
        }

        public string BaseUnitOfMeasureSymbol
        {
            get { return Target.BaseUnitOfMeasureSymbol; }
            set { Target.BaseUnitOfMeasureSymbol = value; }
        }

        public decimal ActualQty
        {
            get { return Target.ActualQty; }
            set { Target.ActualQty = value; }
        }

        public string IsAvailableOnStock
        {
            get { return Target.IsAvailableOnStock; }
        }

        /// <summary>
        /// No setter: the identifier can only come from the entity, and SlItem(Guid) looks an item
        /// up by it.
        /// </summary>
        public Guid Guid
        {
            get { return Target.Guid; }
        }

        #region One To Many Complex
        #region ControlTags
        /// <summary>
        /// Returns null for an unsaved item (Id 0). Without reload it wraps the collection as it
        /// stands. With reload it calls Load first and returns null if Load reports failure, so a
        /// null result can mean either case.
        /// </summary>
        public IEnumerable<SlItemControlTag> GetControlTags(bool reload = false)
        {
            if (Target.Id == 0) return null;
            if (!reload) return SlItemControlTagCollection.FillList(Target.ControlTags);
            else if (Target.ControlTags.Load()) return SlItemControlTagCollection.FillList(Target.ControlTags);
            else return null;
        }

        /// <summary>
        /// Creates the entity collection on first use, then lets
        /// SlItemControlTagCollection.AddItems add the items, removing existing ones first when
        /// clear is true.
        /// </summary>
        public void AddControlTags(IEnumerable<SlItemControlTag> items, bool clear = false)
        {
            if (Target.ControlTags == null) Target.ControlTags = new Entities.ObjectCollections.ItemControlTagCollection();
            SlItemControlTagCollection.AddItems(Target.ControlTags, items, clear);
        }

        /// <summary>
        /// Like AddControlTags, this creates the collection when it is missing before passing the
        /// single wrapper to its Add.
        /// </summary>
        public void AddControlTag(SlItemControlTag item)
        {
            if (Target.ControlTags == null) Target.ControlTags = new Entities.ObjectCollections.ItemControlTagCollection();
            Target.ControlTags.Add(item);
        }
        #endregion

        #region  Supplier Items
        /// <summary>
        /// Same rules as GetControlTags: null when Id is 0, and null when a requested reload fails.
        /// </summary>
        public IEnumerable<SlSupplierItem> GetSupplierItems(bool reload = false)
        {
            if (Target.Id == 0) return null;
            if (!reload) return SlSupplierItemCollection.FillList(Target.SupplierItems);
            else if (Target.SupplierItems.Load()) return SlSupplierItemCollection.FillList(Target.SupplierItems);
            else return null;
        }

        /// <summary>
        /// Creates the supplier item collection when missing; clear is handed to AddItems
        /// unchanged.
        /// </summary>
        public void AddSupplierItems(IEnumerable<SlSupplierItem> items, bool clear = false)
        {
            if (Target.SupplierItems == null) Target.SupplierItems = new VelneNix.Enterprise.BusinessLayer.ObjectCollections.SupplierItemCollection();
            SlSupplierItemCollection.AddItems(Target.SupplierItems, items, clear);
        }

        public void AddSupplierItem(SlSupplierItem item)
        {
            if (Target.SupplierItems == null) Target.SupplierItems = new VelneNix.Enterprise.BusinessLayer.ObjectCollections.SupplierItemCollection();
            Target.SupplierItems.Add(item);
        }
        #endregion
        #endregion

        #region Attributes
        /// <summary>
        /// Attributes are copied only when reload is true, each converted from ShAttribute by
        /// assignment. With reload false the result is an empty list, not null.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetItemAttributes(bool reload = false)
        {
            List<ShSlAttribute> attributes = new List<ShSlAttribute>();

            if (reload)
            {
                foreach (ShAttribute attribute in Target.Attributes)
                {
                    ShSlAttribute slAttribute = attribute;
                    attributes.Add(slAttribute);
                }
                return attributes;
            }
            return attributes;
        }

        /// <summary>
        /// Returns null unless reload is true and Target.SupplierItems.Load reports success; only
        /// then is a list built from Target.Attributes.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSupplierItemAttributes(bool reload = false)
        {
            if (reload)
                if (Target.SupplierItems.Load())
                {
                    List<ShSlAttribute> supplierItemAttributes = new List<ShSlAttribute>();
                    foreach (ShAttribute attribute in Target.Attributes)
                    {
                        ShSlAttribute slAttribute = attribute;
                        supplierItemAttributes.Add(slAttribute);
                    }
                    return supplierItemAttributes;
                }

            return null;
        }

        /// <summary>
        /// With clear true, existing attributes are removed before the new ones are added. Unlike
        /// the child collection adders, this does not create Target.Attributes when it is missing,
        /// and attributes must be non-null because it is enumerated.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear) Target.Attributes.Clear();
            foreach (ShSlAttribute attribute in attributes)
                Target.Attributes.Add(attribute);
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }
        #endregion

        /// <summary>
        /// The getter casts the entity category to SlCategory and the setter hands the wrapper to
        /// the entity property; Account below works the same way.
        /// </summary>
        public SlCategory Category
        {
            get { return (SlCategory)Target.Category; }
            set { Target.Category = value; }
        }

        public SlItemAccount Account
        {
            get { return (SlItemAccount)Target.Account; }
            set { Target.Account = value; }
        }

        public int? CategoryId
        {
            get { return Target.CategoryId; }
            set { Target.CategoryId = value; }
        }

        public SlItem()
        {
        }

        public SlItem(int id) : base(id)
        {
        }

        protected internal SlItem(Entities.Item item) : base(item)
        {
        }

        /// <summary>
        /// The implicit parameterless base constructor runs first, and then targetEntity is
        /// replaced by an entity built from the filter. The Filter value is cast by number, so this
        /// enum must stay aligned with Entities.Item.Filter.
        /// </summary>
        public SlItem(Filter filter, params object[] args)
        {
            targetEntity = new Entities.Item((Entities.Item.Filter)filter, args);
        }

        public SlItem(Guid guid)
        {
            targetEntity = new Entities.Item(guid);
        }

        public SlItem(Guid guid, Guid companyGuid)
        {
            targetEntity = new Entities.Item(guid);
        }

        /// <summary>
        /// Each call builds a fresh list from Target.Attributes, so the searchable and exportable
        /// variants filter a new copy every time rather than a cached set.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            List<ShSlAttribute> attributes = new List<ShSlAttribute>();
            foreach (ShAttribute attribute in Target.Attributes)
            {
                ShSlAttribute slAttribute = attribute;
                attributes.Add(slAttribute);
            }
            return attributes;
        }

        /// <summary>
        /// The Where filter is deferred: it runs when the caller enumerates the result, over the
        /// list GetAttributes already built.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            IEnumerable<ShSlAttribute> attributes = GetAttributes();
            return attributes.Where(attribute => attribute.IsSearchable);
        }

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            IEnumerable<ShSlAttribute> attributes = GetAttributes();
            return attributes.Where(attribute => attribute.IsExportable);
        }

        /// <summary>
        /// The entity's result is cast to this class's ValidationResult by number, so both enums
        /// need matching values. NotifyOnCreate fires only when that value is Success (4), and
        /// validationMessages comes straight from the entity.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);
            if (result == ValidationResult.Success) NotifyOnCreate();
            return result;
        }

        /// <summary>
        /// Same pattern as Create: the entity decides, and NotifyOnUpdate runs only on Success.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);
            if (result == ValidationResult.Success) NotifyOnUpdate();
            return result;
        }

        /// <summary>
        /// Same pattern again. CantBeArchived is one of the outcomes the cast can produce, and
        /// NotifyOnArchive runs only on Success.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);
            if (result == ValidationResult.Success) NotifyOnArchive();
            return result;
        }

        /// <summary>
        /// Delegates the check to the static Entities.ExItem.CanBeArchived, passing the wrapped
        /// entity.
        /// </summary>
        public bool CanBeArchived()
        {
            return Entities.ExItem.CanBeArchived(Target);
        }

        public static implicit operator Entities.Item(SlItem slItem)
        {
            return ReferenceEquals(slItem, null) ? null : slItem.Target;
        }

        public static implicit operator SlItem(Entities.Item item)
        {
            return ReferenceEquals(item, null) ? null : new SlItem(item);
        }

        public ShAttributeContainerDefinition ContainerDefinition
        {
            get { return Target.ContainerDefinition; }
        }

        public ShAttributeCollection Attributes
        {
            get { return Target.Attributes; }
        }

        /// <summary>
        /// Does nothing when there is no attribute collection; loadValues is passed through to Load
        /// unchanged.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            if (Attributes != null) Attributes.Load(loadValues);
        }

        /// <summary>
        /// Values are cast by number to Entities.Item.Filter in the filter constructor, so the
        /// numbering here must agree with that enum.
        /// </summary>
        public enum Filter
        {
            ByName = 0,
            ByCode = 1,
            ByNameMaker = 2,
            ByGuid = 3,
            ByExternalReference = 4
        }

        /// <summary>
        /// Values arrive by numeric cast from the entity in Create, Update and Archive. Renumbering
        /// either side changes which outcome callers see.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions = 0,
            CodeNotUnique = 1,
            CantBeArchived = 2,
            Error = 3,
            Success = 4,
            NameNotunique = 5,
            NameMakerNotUnique = 6,
            ByGuidAndCompanyGuid = 7,
            NoSupplierItem = 8
        }
    }
}
