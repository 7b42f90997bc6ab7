using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.UI.WebControls;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Utilities;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>Represent a service layer fleet item object.</summary>
	public class SlFleetItem : SlObject<FleetItem>, IAttributeContainer
    {
        #region Public Properties

        /// <summary>The target object's id.</summary>
        public int Id
        {
			// Id has no setter because it comes from the target. The Get... collection methods
			// treat an Id of 0 as an item that has not been saved, and never load from the
			// database for it.
			get { return Target.Id; }
		}

        /// <summary>The target object's asset item id.</summary>
		public int AssetItemId
        {
			get { return Target.AssetItemId; }
			set { Target.AssetItemId = value; }
		}

        /// <summary>The target object's location section id.</summary>
		public int LocationSectionId
        {
			get { return Target.LocationSectionId; }
			set { Target.LocationSectionId = value; }
		}

        /// <summary>The target object's asset item.</summary>
		public SlAssetItem AssetItem
        {
			get { return (SlAssetItem)Target.AssetItem; }
			set { Target.AssetItem = (AssetItem)value; }
		}

        /// <summary>The target object's location section.</summary>
		public SlLocationSection LocationSection
        {
			get { return (SlLocationSection)Target.LocationSection; }
			set { Target.LocationSection = (LocationSection)value; }
		}

        /// <summary>The target object's is active.</summary>
		public bool IsActive
        {
			get { return Target.IsActive; }
			set { Target.IsActive = value; }
		}

        /// <summary>The target object's is deleted.</summary>
		public bool IsDeleted
        {
			get { return Target.IsDeleted; }
			set { Target.IsDeleted = value; }
		}

		#endregion
        #region Public Methods

		/// <summary>
		/// Builds a new list, so adding to or removing from the result does not change
		/// Target.Attributes.
		/// </summary>
		public IEnumerable<ShSlAttribute> GetAttributes(bool reload = false)
        {
			var retVal = new List<ShSlAttribute>();

			foreach (var item in Target.Attributes)
            {
				var blItem = (ShSlAttribute)item;
				retVal.Add(blItem);
			}
			return retVal;
		}

		/// <summary>Add attributes to the attribute collection.</summary>
		public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
			// Each item goes straight into Target.Attributes. A null sequence throws here when the
			// foreach starts.
			if (clear)
				Target.Attributes.Clear();
			foreach (var item in attributes)
				Target.Attributes.Add(item);
		}

		/// <summary>Add an attribute to the attribute collection.</summary>
		public void AddAttribute(ShSlAttribute attribute)
        {
			Target.Attributes.Add(attribute);
		}

		/// <summary>
		///     Load and return a collection of service layer items of type equipment items from a collection of fleet
		///     item objects.
		/// </summary>
		public IEnumerable<SlFleetItemEquipment> GetEquipmentItems(bool reload = false)
        {
			// An item with Id 0 has no rows to load, so the collection is returned as it is held
			// in memory.
			if (Target.Id == 0)
				return SlFleetItemEquipmentCollection.FillList(Target.EquipmentItems);
			// Without reload, the collection is used in whatever state it is in now, loaded or
			// not.
			if (!reload)
				return SlFleetItemEquipmentCollection.FillList(Target.EquipmentItems);

			// Load() refreshes EquipmentItems from the database. Both outcomes build the list from
			// the same collection, so the result is whatever the collection holds after the call.
			return !Target.EquipmentItems.Load()
					       ? SlFleetItemEquipmentCollection.FillList(Target.EquipmentItems)
					       : SlFleetItemEquipmentCollection.FillList(Target.EquipmentItems);
		}

		/// <summary>
		///     Add a collection of equipment items to a fleet item. If #clear is true, then remove all before adding.
		///     Also if #clear is true, then don't allow archived items in the new list.
		/// </summary>
		public void AddEquipmentItems(IEnumerable<SlFleetItemEquipment> items, bool clear = false)
        {
			// The collection is created here, so the item can take equipment before it has been
			// saved or loaded, and AddItems is never handed null.
			if (Target.EquipmentItems == null)
				Target.EquipmentItems = new FleetItemEquipmentCollection();

			// Clearing and filtering are left to AddItems. This method only makes sure the target
			// collection exists.
			SlFleetItemEquipmentCollection.AddItems(Target.EquipmentItems, items, clear);
		}

		/// <summary>Add a single fleet item equipment item to the fleet item.</summary>
		public void AddEquipmentItem(SlFleetItemEquipment item)
        {
			if (Target.EquipmentItems == null)
				Target.EquipmentItems = new FleetItemEquipmentCollection();

			Target.EquipmentItems.Add(item);
		}

		/// <summary>
		///     Load and return a collection of service layer items of type licenses from a collection of fleet
		///     item objects.
		/// </summary>
		public IEnumerable<SlFleetItemLicense> GetLicenses(bool reload = false)
        {
			if (Target.Id == 0)
				return SlFleetItemLicenseCollection.FillList(Target.Licenses);
			if (!reload)
				return SlFleetItemLicenseCollection.FillList(Target.Licenses);

			// Same load-and-fill pattern as GetEquipmentItems, applied to the licences.
			return !Target.Licenses.Load()
					       ? SlFleetItemLicenseCollection.FillList(Target.Licenses)
					       : SlFleetItemLicenseCollection.FillList(Target.Licenses);
		}

		/// <summary>
		///     Add a collection of licenses to a fleet item. If #clear is true, then remove all before adding. Also if
		///     #clear is true, then don't allow archived items in the new list.
		/// </summary>
		public void AddLicenses(IEnumerable<SlFleetItemLicense> licenses, bool clear = false)
        {
			// Same lazy creation as for equipment items, so new fleet items can take licences
			// before saving.
			if (Target.Licenses == null)
				Target.Licenses = new FleetItemLicenseCollection();

			SlFleetItemLicenseCollection.AddItems(Target.Licenses, licenses, clear);
		}

		/// <summary>Add a single fleet item license item to the fleet item.</summary>
		public void AddLicense(SlFleetItemLicense license)
        {
			if (Target.Licenses == null)
				Target.Licenses = new FleetItemLicenseCollection();

			Target.Licenses.Add(license);
		}

		/// <summary>
		///     Load and return a collection of service layer items of type mileages from a collection of fleet
		///     item objects.
		/// </summary>
		public IEnumerable<SlFleetItemMileage> GetMileages(bool reload = false)
        {
			if (Target.Id == 0)
				return SlFleetItemMileageCollection.FillList(Target.Mileages);
			if (!reload)
				return SlFleetItemMileageCollection.FillList(Target.Mileages);

			return !Target.Mileages.Load()
					       ? SlFleetItemMileageCollection.FillList(Target.Mileages)
					       : SlFleetItemMileageCollection.FillList(Target.Mileages);
		}

		/// <summary>
		///     Add a collection of mileages to a fleet item. If #clear is true, then remove all before adding. Also if
		///     #clear is true, then don't allow archived items in the new list.
		/// </summary>
		public void AddMileages(IEnumerable<SlFleetItemMileage> mileages, bool clear = false)
        {
			if (Target.Mileages == null)
				Target.Mileages = new FleetItemMileageCollection();

			SlFleetItemMileageCollection.AddItems(Target.Mileages, mileages, clear);
		}

		/// <summary>Add a single fleet item mileage item to the fleet item.</summary>
		public void AddMileage(SlFleetItemMileage mileage)
        {
			if (Target.Mileages == null)
				Target.Mileages = new FleetItemMileageCollection();

			Target.Mileages.Add(mileage);
		}

		/// <summary>
		///     Load and return a collection of service layer items of type maintenances from a collection of fleet
		///     item objects.
		/// </summary>
		public IEnumerable<SlFleetItemMaintenance> GetMaintenances(bool reload = false)
        {
			if (Target.Id == 0)
				return SlFleetItemMaintenanceCollection.FillList(Target.Maintenances);
			if (!reload)
				return SlFleetItemMaintenanceCollection.FillList(Target.Maintenances);

			return !Target.Maintenances.Load()
					       ? SlFleetItemMaintenanceCollection.FillList(Target.Maintenances)
					       : SlFleetItemMaintenanceCollection.FillList(Target.Maintenances);
		}

		/// <summary>
		///     Add a collection of maintenances to a fleet item. If #clear is true, then remove all before adding. Also if
		///     #clear is true, then don't allow archived items in the new list.
		/// </summary>
		public void AddMaintenances(IEnumerable<SlFleetItemMaintenance> maintenances, bool clear = false)
        {
			if (Target.Maintenances == null)
				Target.Maintenances = new FleetItemMaintenanceCollection();

			SlFleetItemMaintenanceCollection.AddItems(Target.Maintenances, maintenances, clear);
		}

		/// <summary>Add a single fleet item maintenance item to the fleet item.</summary>
		public void AddMaintenance(SlFleetItemMaintenance maintenance)
        {
			if (Target.Maintenances == null)
				Target.Maintenances = new FleetItemMaintenanceCollection();

			Target.Maintenances.Add(maintenance);
		}

		/// <summary>
		///     Load and return a collection of service layer items of type fuel costs from a collection of fleet
		///     item objects.
		/// </summary>
		public IEnumerable<SlFleetItemFuelCost> GetFuelCosts(bool reload = false)
        {
			if (Target.Id == 0)
				return SlFleetItemFuelCostCollection.FillList(Target.FuelCosts);
			if (!reload)
				return SlFleetItemFuelCostCollection.FillList(Target.FuelCosts);

			return !Target.FuelCosts.Load()
					       ? SlFleetItemFuelCostCollection.FillList(Target.FuelCosts)
					       : SlFleetItemFuelCostCollection.FillList(Target.FuelCosts);
		}

		/// <summary>
		///     Add a collection of fuelCosts to a fleet item. If #clear is true, then remove all before adding. Also if
		///     #clear is true, then don't allow archived items in the new list.
		/// </summary>
		public void AddFuelCosts(IEnumerable<SlFleetItemFuelCost> fuelCosts, bool clear = false)
        {
			if (Target.FuelCosts == null)
				Target.FuelCosts = new FleetItemFuelCostCollection();

			SlFleetItemFuelCostCollection.AddItems(Target.FuelCosts, fuelCosts, clear);
		}

		/// <summary>Add a single fleet item fuelCost item to the fleet item.</summary>
		public void AddFuelCost(SlFleetItemFuelCost fuelCost)
        {
			if (Target.FuelCosts == null)
				Target.FuelCosts = new FleetItemFuelCostCollection();

			Target.FuelCosts.Add(fuelCost);
		}

		/// <summary>Add a new attachment to the current fleet item.</summary>
		public bool AddAttachment(string filename, out List<string> validationMessages)
        {
			// true marks the file as attached. The size limit is read from the application
			// settings on every call, so a changed setting applies at once. Every result except
			// FileMoveValidationResult.Success gives false.
			return Target.ChangeAttachmentStatus(filename, true, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success;
		}

		/// <summary>Remove an attachment from the current fleet item.</summary>
		public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
			// This is the same call as AddAttachment with false, so the size limit is passed even
			// when detaching.
			return Target.ChangeAttachmentStatus(filename, false, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success;
		}

		/// <summary>Attempt to download a document to the destination path.</summary>
		public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
			// C# forces DownloadFile to assign path, but the return value is true only for
			// Success.
			var retVal = Target.DownloadFile(filename, out path, out validationMessages);
			return retVal == FileDownloadValidationResult.Success;
		}

		/// <summary>Attempt to delete an attached file.</summary>
		public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
			var retVal = Target.DeleteFile(filename, out validationMessages);
			return retVal == FileDeleteValidationResult.Success;
		}

		/// <summary>Attempt to upload a new File.</summary>
		public bool UploadDocument(FileMetadata file, out List<string> validationMessages)
        {
			var retVal = Target.UploadFile(file, out validationMessages);
			return retVal == FileUploadValidationResult.Success;
		}

		#endregion
        #region Constructors

		/// <summary>Create a new service layer fleet item object.</summary>
		public SlFleetItem()
        {
		}

		/// <summary>Create a service layer item based on existing fleet item id in the database.</summary>
		public SlFleetItem(int id)
            : base(id)
        {
		}

		/// <summary>Create a service layer fleet item object from a business layer fleet item object.</summary>
		public SlFleetItem(FleetItem fleetItem)
            : base(fleetItem)
        {
		}

		/// <summary>
		/// This constructor has no base call, so the base default constructor runs first.
		/// targetEntity is then replaced with a FleetItem built from the filter and args.
		/// </summary>
		public SlFleetItem(Filter filter, params object[] args)
        {
			targetEntity = new FleetItem((FleetItem.Filter)filter, args);
		}

		#endregion
        #region Public Virtual Methods

		public override void LoadLinkedData()
        {
			Target.LoadLinkedData();
		}

		#endregion
        #region Target Virtual Methods

		/// <summary>Saves this fleet item in the database.</summary>
		public ValidationResult Save(out List<string> validationMessages, Guid guid = new Guid())
        {
			// guid is passed through unchanged when the caller supplies none.
			return EnumMap.ByName<ValidationResult>(Target.Save(out validationMessages, guid));
		}

		public ValidationResult Update(out List<string> validationMessages)
        {
			return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
		}

		/// <summary>Archive the fleet item so it can no longer be used.</summary>
		public ValidationResult Archive(out List<string> validationMessages)
        {
			return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
		}

		/// <summary>Load and return all the attributes associated with the current fleet item object.</summary>
		public IEnumerable<ShSlAttribute> GetAttributes()
        {
			// The foreach casts every element to ShAttribute, so an element of any other type
			// throws InvalidCastException.
			var retVal = new List<ShSlAttribute>();

			foreach (ShAttribute item in Target.Attributes)
				retVal.Add((ShSlAttribute)item);

			return retVal;
		}

		/// <summary>Load and return the searchable attributes associated with the current fleet item object.</summary>
		public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
			// This binds to the parameterless GetAttributes, because C# prefers it over the
			// overload with an optional reload argument. Where is deferred, so IsSearchable is
			// read only when the result is enumerated.
			var allAttributes = GetAttributes();
			return allAttributes.Where(m => m.IsSearchable);
		}

		#endregion
        #region Casting Methods

		/// <summary>Cast service layer fleet item object to a business layer fleet item object.</summary>
		public static implicit operator FleetItem(SlFleetItem slObject)
        {
			// Null maps to null in both directions, so optional references can be converted
			// without a check.
			return slObject == null ? null : slObject.Target;
		}

		/// <summary>Cast business layer fleet item object to a service layer fleet item object.</summary>
		public static implicit operator SlFleetItem(FleetItem blObject)
        {
			// Every conversion creates a new wrapper, so two casts of the same FleetItem give two
			// different SlFleetItem instances.
			return blObject == null ? null : new SlFleetItem(blObject);
		}

		#endregion
        #region IAttributeContainer

		/// <summary>The container definition associated with the current container.</summary>
		public ShAttributeContainerDefinition ContainerDefinition
        {
			get { return Target.ContainerDefinition; }
		}

		/// <summary>The attribute collection associated with the current container.</summary>
		public ShAttributeCollection Attributes
        {
			get { return Target.Attributes; }
		}

		/// <summary>Reload the current container's attributes.</summary>
		public void LoadAttributes(bool loadValues = false)
        {
			// When Attributes is null, nothing is created and nothing is loaded.
			if (Attributes != null)
				Attributes.Load(loadValues);
		}

		#endregion
        #region Nested Types

		public enum Filter
        {
			/// <summary>
			/// Selects how the filter constructor finds its FleetItem.
			/// </summary>
			ByStockItemInstanceInfo
		}

		/// <summary>The validation result that is two-way dependent between the service layer and presentation layers.</summary>
		public enum ValidationResult
        {
			/// <summary>
			/// The members take 0, 1, 2, 3 in declaration order. The presentation layer depends on
			/// these values, so inserting a member would shift the numbers of the ones after it.
			/// </summary>
			NoPermission,
			Error,
			Success,
			AssetItemError,
		}

		#endregion
    }
}
