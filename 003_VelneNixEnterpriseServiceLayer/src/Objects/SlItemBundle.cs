/*
 * Wraps an ItemBundle business object for the service layer, forwarding each property to Target
 * and converting the bundle type and filter enums by numeric value. Create, Update and Archive
 * cast the business result straight into this ValidationResult and call the base notification only
 * on Success. The bundle's supplier-item links live in Target.ItemBundleItemSupplierItems. The add
 * methods create that collection on demand, and the read methods turn it into
 * SlItemBundleItemSupplierItem wrappers, loading from storage when asked.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects {
    /// <summary>
    /// Wrapper service layer for VelneNix.Enterprise.BusinessLayer.Objects.ItemBundle
    /// </summary>
    public class SlItemBundle : SlIntegrationBase<ItemBundle>, ISinglePrimaryKeyEntity {
        /// <summary>
        /// Validation results enumerator
        /// </summary>
        public enum ValidationResult {
            NoPermissions,
            NameNotUnique,
            CantBeArchived,
            Error,
            Success
        }
        public enum Filter {
            Single,
            ByName
        }

        // Operation result enumerator
		public enum Error {
			None,
			Exception,
			ItemBundleDoesNotExist
		}

        public enum ItemBundleType {
            PurchaseItemBundle = 0,
            InventoryItemBundle = 1
        }

        public int Id { get { return Target.Id; } }

		[System.ComponentModel.DataAnnotations.Required]
		[System.ComponentModel.DataAnnotations.StringLength(250)]
		public string Name { set { Target.Name = value; } get { return Target.Name; } }

        public bool IsActive { set { Target.IsActive = value; } get { return Target.IsActive; } }

        public bool IsDelete { set { Target.IsDelete = value; } get { return Target.IsDelete; } }

        /// <summary>
        /// Converted by number, so PurchaseItemBundle (0) and InventoryItemBundle (1) map to
        /// whichever ItemBundle.ItemBundleType members have those values.
        /// </summary>
        public ItemBundleType Type { set { Target.Type = (ItemBundle.ItemBundleType)value; } get { return (ItemBundleType)Target.Type; } }

        public int? SupplierId { set { Target.SupplierId = value; } get { return Target.SupplierId; } }

        public string SupplierName { set { Target.SupplierName = value; } get { return Target.SupplierName; } }

        public string SupplierCode { set { Target.SupplierCode = value; } get { return Target.SupplierCode; } }

        public SlItemBundle() { }

        public SlItemBundle(int id) : base(id) { }

        /// <summary>
        /// Protected internal, so code outside this assembly and its subclasses gets a wrapper
        /// around an existing ItemBundle only through the implicit operator below.
        /// </summary>
        protected internal SlItemBundle(ItemBundle itemBundle) : base(itemBundle) { }

        // Predefined filter constructor
        public SlItemBundle(Filter filter, params object[] args) {
            // The filter is cast by position, so Single is passed as 0 and ByName as 1 in
            // ItemBundle.Filter terms.
            targetEntity = new ItemBundle((ItemBundle.Filter)filter, args);
        }

        public ValidationResult Create(out List<string> validationMessages) {
			// The cast keeps the numeric value, so Success here is 4 and only a business code of 4
			// triggers NotifyOnCreate; unlike SlItemAccount, there is no name mapping.
			ValidationResult validationCode = (ValidationResult)Target.Create(out validationMessages);

			if (validationCode == ValidationResult.Success) NotifyOnCreate();

			return validationCode;
		}

		public ValidationResult Update(out List<string> validationMessages) {
			ValidationResult validationCode = (ValidationResult)Target.Update(out validationMessages);

			if (validationCode == ValidationResult.Success) NotifyOnUpdate();

			return validationCode;
		}

		public ValidationResult Archive(out List<string> validationMessages) {
			ValidationResult validationCode = (ValidationResult)Target.Archive(out validationMessages);

			if (validationCode == ValidationResult.Success) NotifyOnArchive();

			return validationCode;
		}

		/// <summary>
		/// Custom aggregation manipulation methods
		/// </summary>
		public void AddItemBundleItemSupplierItem(SlItemBundleItemSupplierItem item) {
			// The collection is created on first use, so an unsaved bundle can collect links
			// before any load.
			if (Target.ItemBundleItemSupplierItems == null) Target.ItemBundleItemSupplierItems = new ItemBundleItemSupplierItemCollection();

			Target.ItemBundleItemSupplierItems.Add(item);
		}

		public void AddItemBundleItemSupplierItem(IEnumerable<SlItemBundleItemSupplierItem> itemBundleItemSupplierItems, bool clear = false) {
			if (Target.ItemBundleItemSupplierItems == null) Target.ItemBundleItemSupplierItems = new ItemBundleItemSupplierItemCollection();

			// The clear flag goes through unchanged to the collection helper, which receives both
			// the target collection and the new wrappers.
			SlItemBundleItemSupplierItemCollection.AddDeliveryLocations(Target.ItemBundleItemSupplierItems, itemBundleItemSupplierItems, clear);
		}

		public IEnumerable<SlItemBundleItemSupplierItem> GetItemBundleItemSupplierItem(bool reload = false) {
			// An Id of 0 means the bundle has no stored key, so null is returned instead of a
			// list.
			if (Target.Id == 0) return null;

			// With reload, the collection is reloaded first and null comes back if Load reports
			// failure; without it, whatever the collection already holds is wrapped.
			return reload ? (Target.ItemBundleItemSupplierItems.Load() ? SlItemBundleItemSupplierItemCollection.FillList(Target.ItemBundleItemSupplierItems) : (IEnumerable<SlItemBundleItemSupplierItem>)null) : SlItemBundleItemSupplierItemCollection.FillList(Target.ItemBundleItemSupplierItems);
		}

		public bool LoadItemBundleItemSupplierItem() {
			// Returns Load's success flag; unlike the add methods, this does not create the
			// collection, so it must already be set.
			return Target.ItemBundleItemSupplierItems.Load();
		}

		#region implicit Operators
		/// <summary>
		/// Null stays null, and converting from ItemBundle always allocates a new wrapper.
		/// </summary>
		public static implicit operator ItemBundle(SlItemBundle slItemBundle) {
			return slItemBundle == null ? null : slItemBundle.Target;
		}

        public static implicit operator SlItemBundle(ItemBundle itemBundle) {
			return itemBundle == null ? null : new SlItemBundle(itemBundle);
		}
		#endregion implicit Operators
    }
}
