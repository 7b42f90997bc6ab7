/*
 * Wraps an AssetItem business entity for the service layer, and each property reads and writes
 * straight through to Target, with the relationship properties typed as Sl wrapper classes. The
 * attribute methods copy the entity's attribute collection into new lists of ShSlAttribute, or
 * push such attributes back into it. The document methods pass file names or metadata to the
 * entity's storage calls and reduce each result to true only on Success. Save, Update and Archive
 * run on the entity and turn its result into this class's ValidationResult through EnumMap.ByName.
 * The implicit operators let a wrapper and an entity stand in for each other, and null stays null.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region Usings

    using BusinessLayer.ConfigurationManagement;
    using BusinessLayer.Objects;
    using Shared.BusinessLayer.Attributes.Interfaces;
    using Shared.ServiceLayer.Attributes.Objects;
    using Shared.ServiceLayer.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion Usings

    public class SlAssetItem : SlObject<AssetItem>, IAttributeContainer
    {
        #region Exposed entity properties

        public int Id => Target.Id;
        public int AssetItemInstanceInfoId { get => Target.AssetItemInstanceInfoId; set => Target.AssetItemInstanceInfoId = value; }
        public int SupplierItemId { get => Target.SupplierItemId; set => Target.SupplierItemId = value; }
        public int LocationId { get => Target.LocationId; set => Target.LocationId = value; }
        public int OwnershipId { get => Target.OwnershipId; set => Target.OwnershipId = value; }
        /// <summary>
        /// UsageId is the only nullable reference id here, so an item can have no usage, while the
        /// instance info, supplier item, location and ownership ids are plain ints.
        /// </summary>
        public int? UsageId { get => Target.UsageId; set => Target.UsageId = value; }
        public string DepartmentName { get => Target.DepartmentName; set => Target.DepartmentName = value; }

        #endregion Exposed entity properties

        #region Relationship properties

        /// <summary>
        /// Each relationship getter and setter goes directly to the entity's property of the same
        /// name; nothing is stored on the wrapper itself.
        /// </summary>
        public SlStockItemInstanceInfo AssetItemInstanceInfo
        {
            get => Target.AssetItemInstanceInfo;
            set => Target.AssetItemInstanceInfo = value;
        }

        public SlSupplierItem SupplierItem
        {
            get => Target.SupplierItem;
            set => Target.SupplierItem = value;
        }

        public SlDeliveryLocation Location
        {
            get => Target.Location;
            set => Target.Location = value;
        }

        public SlAssetOwnership Ownership
        {
            get => Target.Ownership;
            set => Target.Ownership = value;
        }

        public SlAssetUsage Usage
        {
            get => Target.Usage;
            set => Target.Usage = value;
        }

        #endregion Relationship properties

        #region ShObject properties

        public bool IsActive { get => Target.IsActive; set => Target.IsActive = value; }
        public bool IsDeleted { get => Target.IsDeleted; set => Target.IsDeleted = value; }

        #endregion ShObject properties

        #region Other properties

        /// <summary>
        /// Outcome of Save, Update and Archive, produced from the entity's own result by
        /// EnumMap.ByName.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            OwnershipError,
            UsageError,
            StockItemInstanceInfoError
        }

        #endregion Other properties

        #region Other methods

        /// <summary>
        /// Assigns each entry of Target.Attributes to ShSlAttribute and adds it to a list that is
        /// new on every call, so adding or removing entries in the returned list leaves the
        /// entity's collection unchanged.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes(bool reload = false)
        {
            List<ShSlAttribute> listOfSlAttributes = new List<ShSlAttribute>();

            foreach (var attribute in Target.Attributes)
            {
                ShSlAttribute slAttribute = attribute;
                listOfSlAttributes.Add(slAttribute);
            }

            return listOfSlAttributes;
        }

        /// <summary>
        /// When clear is true the entity's collection is emptied before anything is added, and the
        /// incoming items are then added one by one in enumeration order. A null attributes
        /// sequence makes the foreach throw NullReferenceException, and when clear is true that
        /// happens after the collection has already been emptied.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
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

        #endregion Other methods

        #region Custom document methods

        /// <summary>
        /// Passes true to the entity's ChangeAttachmentStatus, along with
        /// MaximumAttachmentFilesSize from the application settings instance. The return is true
        /// only for FileMoveValidationResult.Success, and validationMessages holds what the entity
        /// reported.
        /// </summary>
        public bool AddAttachment(string filename, out List<string> validationMessages)
        {
            return Target.ChangeAttachmentStatus(filename, true, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == Shared.StorageManagers.Enums.FileMoveValidationResult.Success;
        }

        /// <summary>
        /// Makes the same call as AddAttachment with the flag set to false, so adding and removing
        /// share one routine and the same size limit.
        /// </summary>
        public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
            return Target.ChangeAttachmentStatus(filename, false, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == Shared.StorageManagers.Enums.FileMoveValidationResult.Success;
        }

        /// <summary>
        /// The entity's DownloadFile fills path, and the boolean is true only when its result is
        /// FileDownloadValidationResult.Success.
        /// </summary>
        public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
            return Target.DownloadFile(filename, out path, out validationMessages) == Shared.StorageManagers.Enums.FileDownloadValidationResult.Success;
        }

        public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
            return Target.DeleteFile(filename, out validationMessages) == Shared.StorageManagers.Enums.FileDeleteValidationResult.Success;
        }

        /// <summary>
        /// Forwards the metadata to the entity's UploadFile and reports true only for
        /// FileUploadValidationResult.Success; any other result gives false, with details left in
        /// validationMessages.
        /// </summary>
        public bool UploadDocument(Shared.StorageManagers.Base.FileMetadata file, out List<string> validationMessages)
        {
            var result = Target.UploadFile(file, out validationMessages);

            return result == Shared.StorageManagers.Enums.FileUploadValidationResult.Success;
        }

        #endregion Custom document methods

        #region Constructors

        public SlAssetItem()
            : base()
        {
        }

        public SlAssetItem(int id)
            : base(id)
        {
        }

        public SlAssetItem(AssetItem assetItem)
            : base(assetItem)
        {
        }

        public enum Filter
        {
            ByStockItemInstanceInfo
        }

        /// <summary>
        /// This constructor names no base initializer, so the parameterless base constructor runs
        /// first, and targetEntity is then set to an AssetItem built from the filter and args. The
        /// enum cast goes by numeric value: ByStockItemInstanceInfo is 0, so it becomes whichever
        /// AssetItem.Filter member has the value 0.
        /// </summary>
        public SlAssetItem(Filter filter, params object[] args)
        {
            this.targetEntity = new AssetItem((AssetItem.Filter)filter, args);
        }

        #endregion Constructors

        #region Public methods

        public override void LoadLinkedData()
        {
            Target.LoadLinkedData();
        }

        /// <summary>
        /// When guid is omitted it is Guid.Empty, and it goes to the entity's Save unchanged.
        /// </summary>
        public ValidationResult Save(out List<string> validationMessages, Guid guid = default)
        {
            return EnumMap.ByName<ValidationResult>(Target.Save(out validationMessages, guid));
        }

        /// <summary>
        /// changes goes to the entity's Update exactly as given, and the result passes through the
        /// same EnumMap.ByName step as in Save.
        /// </summary>
        public ValidationResult Update(string changes, out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Update(changes, out validationMessages));
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than to GetAttributes(bool) with
        /// its default, because C# prefers a candidate that needs no optional parameters filled in;
        /// GetSearchableAttributes therefore calls this one.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var list = new List<ShSlAttribute>();
            foreach (var attributeDefinition in Target.Attributes)
            {
                ShSlAttribute slAttributeDefinition = attributeDefinition;
                list.Add(slAttributeDefinition);
            }

            return list;
        }

        /// <summary>
        /// The Where filter is deferred, so IsSearchable is checked while the result is enumerated,
        /// over the list that GetAttributes built at call time.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsSearchable);
        }

        /// <summary>
        /// Returns Target, and a null wrapper converts to a null entity rather than throwing.
        /// </summary>
        public static implicit operator AssetItem(SlAssetItem slObject)
        {
            return slObject == null ? (AssetItem)null : slObject.Target;
        }

        /// <summary>
        /// A new wrapper is created on every conversion, so converting one entity twice gives two
        /// distinct SlAssetItem objects; a null entity gives null.
        /// </summary>
        public static implicit operator SlAssetItem(AssetItem blObject)
        {
            return blObject == null ? null : new SlAssetItem(blObject);
        }

        #endregion Public methods

        #region Interface properties

        public Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;

        #endregion

        #region Interface methods

        public Shared.BusinessLayer.Attributes.NonDb.ShAttributeCollection Attributes { get => Target.Attributes; }

        /// <summary>
        /// When Attributes is null nothing is loaded and no exception is raised; otherwise
        /// loadValues is passed on to its Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        #endregion
    }
}
