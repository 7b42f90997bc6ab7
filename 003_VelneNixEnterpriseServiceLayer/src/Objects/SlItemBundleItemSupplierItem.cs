/*
 * Wraps one link row between an item bundle and an item or supplier item, passing each field to
 * the business object and turning its related objects into service-layer wrappers through their
 * implicit operators.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
   {
	/// <summary>
	/// Wrapper service layer for VelneNix.Enterprise.BusinessLayer.Objects.ItemBundleItemSupplierItem
	/// </summary>
	public class SlItemBundleItemSupplierItem : SlObject<ItemBundleItemSupplierItem>
       {
		/// <summary>
		/// Validation results enumerator
		/// </summary>
		public enum ValidationResult
           {
			/// <summary>
			/// Explicit values leave 1 and 2 unused, so these members keep fixed numbers whatever
			/// order they are listed in.
			/// </summary>
			NoPermission = 0,
			Error = 3,
			Success = 4
           }
		public int Id { get { return Target.Id; } }

		public int ItemBundleId { set { Target.ItemBundleId = value; } get { return Target.ItemBundleId; } }

		public int? ItemId { set { Target.ItemId = value; } get { return Target.ItemId; } }

		public int? SupplierItemId { set { Target.SupplierItemId = value; } get { return Target.SupplierItemId; } }

		public string ItemName { get { return Target.ItemName; } }

		// Dependencies

		public SlItemBundle ItemBundle { 
			// Getting wraps Target.ItemBundle in a new SlItemBundle, or returns null when there is
			// none; setting unwraps through SlItemBundle's operator, which also passes null
			// through.
			get { return (SlItemBundle)Target.ItemBundle; } 
			set { Target.ItemBundle = value; }
		}

		public SlItem Item { 
			get { return (SlItem)Target.Item; }
			set { Target.Item = value; }
		}

		public SlSupplierItem SupplierItem {
			get { return (SlSupplierItem)Target.SupplierItem; }
			set { Target.SupplierItem = value; }
		}

        public SlItemBundleItemSupplierItem() { }

        public SlItemBundleItemSupplierItem(int id) : base(id) { }

        /// <summary>
        /// Protected internal, so outside code wraps an existing business object through the
        /// implicit operator below, which maps null to null.
        /// </summary>
        protected internal SlItemBundleItemSupplierItem(ItemBundleItemSupplierItem itemBundleItemSupplierItem) : base(itemBundleItemSupplierItem) { }

        #region implicit Operators
        public static implicit operator ItemBundleItemSupplierItem(SlItemBundleItemSupplierItem slObject) {
			return slObject == null ? null : slObject.Target;
		}

        public static implicit operator SlItemBundleItemSupplierItem(ItemBundleItemSupplierItem blObject) {
			return blObject == null ? null : new SlItemBundleItemSupplierItem(blObject);
		}
		#endregion implicit Operators
	}
}
