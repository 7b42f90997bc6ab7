/*
 * Describes one row read from the stockroom.qvAssets table, with each private field tied to a
 * column by its VirtualColumn name and exposed through a property. A caller chooses a query by
 * building the object with a Filter value and its arguments. Load then checks the argument count
 * and passes the base class a filter name with one named parameter. Construct with a filter before
 * calling Load, since Load only reads what the constructor stored.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// QvAssetsByDepartment and QvAssetsByUser give this same table name, so the three classes
	/// differ only in which columns they map.
	/// </summary>
	[Table("stockroom.qvAssets")]
	public class QvAssets : VolatileEntity
	{
		/// <summary>
		/// Each member picks one branch in Load. ByAssetItem is the enum's default, so an unset
		/// filter field also reads as ByAssetItem.
		/// </summary>
		public enum Filter
		{
			ByAssetItem
		}

		#region Attributes

		/// <summary>
		/// The VirtualColumn string gives the column a field is tied to, and it may differ from the
		/// field name.
		/// </summary>
		[VirtualColumn("ItemName")]
		private string itemName;

		[VirtualColumn("OwnerDepartmentName")]
		private string ownerDepartmentName;

		[VirtualColumn("UsageDepartmentName")]
		private string usageDepartmentName;

		[VirtualColumn("LocationName")]
		private string locationName;

		[VirtualColumn("LocationAddress")]
		private string locationAddress;

		[VirtualColumn("LocationSectionName")]
		private string locationSectionName;

		[VirtualColumn("OwnerUserFullName")]
		private string ownerUserFullName;

		[VirtualColumn("ItemMakerName")]
		private string itemMakerName;

		[VirtualColumn("UsageUserFullName")]
		private string usageUserFullName;

		/// <summary>
		/// The field is a plain int while the UsageUserId property returns int?, so that property
		/// never yields null.
		/// </summary>
		[VirtualColumn("UsageUserId")]
		private int usageUserId;

		[VirtualColumn("LocationSectionQuantity")]
		private decimal locationSectionQuantity;

		[VirtualColumn("LocationSectionBooked")]
		private decimal locationSectionBooked;

		[VirtualColumn("HasIdentifier")]
		private bool hasIdentifier;

		[VirtualColumn("HasExpirationDate")]
		private bool hasExpirationDate;

		[VirtualColumn("HasServiceDate")]
		private bool hasServiceDate;

		[VirtualColumn("InstanceId")]
		private int? instanceId;

		[VirtualColumn("Identifier")]
		private string identifier;

		[VirtualColumn("ExpirationDate")]
		private DateTime? expirationDate;

		[VirtualColumn("ServiceDate")]
		private DateTime? serviceDate;

		[VirtualColumn("InstanceQuantity")]
		private decimal? instanceQuantity;

		[VirtualColumn("InstanceBooked")]
		private bool? instanceBooked;

		[VirtualColumn("StockItemId")]
		private int? stockItemId;

		[VirtualColumn("StockItemDistributionId")]
		private int? stockItemDistributionId;

		[VirtualColumn("AssetItemId")]
		private int assetItemId;

		[VirtualColumn("AssetOperator")]
		private string assetOperator;

		[VirtualColumn("Caliber")]
		private string caliber;

		[VirtualColumn("IsActive")]
		private bool isActive;

		[VirtualColumn("IsDeleted")]
		private bool isDeleted;

		[VirtualColumn("UserUsageDepartmentName")]
		private string userUsageDepartmentName;

		[VirtualColumn("UserUsageParentDepartmentName")]
		private string userUsageParentDepartmentName;

		/// <summary>
		/// The column text keeps its underscore, as in Supplier_Name and DeliveryLocation_Name,
		/// while the field and property names drop it.
		/// </summary>
		[VirtualColumn("Supplier_Name")]
		private string supplierName;

		[VirtualColumn("Information")]
		private string information;

		[VirtualColumn("DeliveryLocation_Name")]
		private string deliveryLocationName;

		[VirtualColumn("DeliveryLocation_Address")]
		private string deliveryLocationAddress;

		/// <summary>
		/// These two fields have no VirtualColumn. Only the two-argument constructor sets them, and
		/// Load reads them.
		/// </summary>
		private Filter filter;
		private object[] args;

		#endregion

		#region Properties

		public string ItemName { get { return this.itemName; } }
		public string OwnerDepartmentName { get { return this.ownerDepartmentName; } }
		public string UsageDepartmentName { get { return this.usageDepartmentName; } }
		/// <summary>
		/// LocationName and LocationAddress are the only writable properties here.
		/// </summary>
		public string LocationName { get { return this.locationName; } set { this.locationName = value; } }
		public string LocationAddress { get { return this.locationAddress; } set { this.locationAddress = value; } }
		public string LocationSectionName { get { return this.locationSectionName; } }
		public string OwnerUserFullName { get { return this.ownerUserFullName; } }
		public string UsageUserFullName { get { return this.usageUserFullName; } }
		public decimal LocationSectionQuantity { get { return this.locationSectionQuantity; } }
		public decimal LocationSectionBooked { get { return this.locationSectionBooked; } }
		public bool HasIdentifier { get { return this.hasIdentifier; } }
		public bool HasExpirationDate { get { return this.hasExpirationDate; } }
		public bool HasServiceDate { get { return this.hasServiceDate; } }
		public int? InstanceId { get { return this.instanceId; } }
		public string Identifier { get { return this.identifier; } }
		public DateTime? ExpirationDate { get { return this.expirationDate; } }
		public DateTime? ServiceDate { get { return this.serviceDate; } }
		public decimal? InstanceQuantity { get { return this.instanceQuantity; } }
		public bool? InstanceBooked { get { return this.instanceBooked; } }
		public int? StockItemId { get { return this.stockItemId; } }
		public int? StockItemDistributionId { get { return this.stockItemDistributionId; } }
		public int AssetItemId { get { return this.assetItemId; } }
		public string AssetOperator { get { return this.assetOperator; } }
		public string Caliber { get { return this.caliber; } }
		public string ItemMakerName { get { return this.itemMakerName; } }
		public bool IsActive { get { return this.isActive; } }
		public bool IsDeleted { get { return this.isDeleted; } }
		public string UserUsageDepartmentName { get { return this.userUsageDepartmentName; } }
		public string UserUsageParentDepartmentName { get { return this.userUsageParentDepartmentName; } }
		public string SupplierName { get { return this.supplierName; } }
		public string Information { get { return this.information; } }
		public string DeliveryLocationName { get { return this.deliveryLocationName; } }
		public string DeliveryLocationAddress { get { return this.deliveryLocationAddress; } }
		public int? UsageUserId { get { return this.usageUserId; } }
		#endregion

		#region Constructors

		/// <summary>
		/// Leaves filter at ByAssetItem and args null, because only the constructor below fills
		/// args.
		/// </summary>
		public QvAssets() : base() { }
		/// <summary>
		/// The values after the filter arrive through params, so new QvAssets(Filter.ByAssetItem,
		/// 42) stores args as {42}.
		/// </summary>
		public QvAssets(Filter filter, params object[] args) : this()
		{
			this.filter = filter;
			this.args = args;
		}

		#endregion

		#region Methods

		/// <summary>
		/// This is the query name handed to the base Load, and FILTER_ASSETITEM_ID names its single
		/// parameter.
		/// </summary>
		private const string BY_ASSETITEM_FILTER = "ByAssetItem";
		private const string FILTER_ASSETITEM_ID = "AssetItemId";

		/// <summary>
		/// With filter ByAssetItem and args {42}, this calls the base Load with "ByAssetItem" and
		/// the pair ("AssetItemId", 42), then returns that result.
		/// </summary>
		public override bool Load()
		{
			switch (this.filter)
			{
				case Filter.ByAssetItem:
					// Exactly one argument is accepted, so zero or two arguments throw before any
					// load. Its type is not checked, and it passes on as object.
					if (this.args.Length != 1)
						throw new System.Exception("Wrong number of parameters!");
					return this.Load(BY_ASSETITEM_FILTER, new KeyValuePair<string, object>(FILTER_ASSETITEM_ID, this.args[0]));
			}
			// Reached for a filter value with no case, such as an integer cast to Filter, and
			// returns false without calling the base Load.
			return false;
		}

		#endregion
	}
}
