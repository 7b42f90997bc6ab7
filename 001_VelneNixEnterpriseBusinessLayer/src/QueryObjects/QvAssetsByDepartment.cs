/*
 * Maps a narrower set of stockroom.qvAssets columns than QvAssets: item, location, owner and usage
 * department, usage user name, stock quantities and instance details. Each private field is tied
 * to a column by its VirtualColumn name and read through a property. There is no Filter, argument
 * list or Load override here, so the class declares only the shape of a row, and any loading goes
 * through what VolatileEntity provides.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// This is the same table name as QvAssets, but the class maps no owner user, maker, supplier
	/// or delivery columns.
	/// </summary>
	[Table("stockroom.qvAssets")]
	public class QvAssetsByDepartment : VolatileEntity
	{
		#region Attributes

		[VirtualColumn("ItemName")]
		private string itemName;

		[VirtualColumn("LocationName")]
		private string locationName;

		[VirtualColumn("LocationAddress")]
		private string locationAddress;

		[VirtualColumn("LocationSectionName")]
		private string locationSectionName;

		[VirtualColumn("OwnerDepartmentName")]
		private string ownerDepartmentName;

		[VirtualColumn("UsageDepartmentName")]
		private string usageDepartmentName;

		/// <summary>
		/// The quantity and booked amount are plain decimals, so an unset value reads as 0, whereas
		/// the instance quantity further down can be null.
		/// </summary>
		[VirtualColumn("LocationSectionQuantity")]
		private decimal locationSectionQuantity;

		[VirtualColumn("LocationSectionBooked")]
		private decimal locationSectionBooked;

		[VirtualColumn("UsageUserFullName")]
		private string usageUserFullName;

		[VirtualColumn("HasIdentifier")]
		private bool hasIdentifier;

		[VirtualColumn("HasExpirationDate")]
		private bool hasExpirationDate;

		[VirtualColumn("HasServiceDate")]
		private bool hasServiceDate;

		/// <summary>
		/// The instance fields from here on are nullable, so a row can carry item and location
		/// values while these stay null.
		/// </summary>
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

		[VirtualColumn("IsActive")]
		private bool isActive;

		[VirtualColumn("IsDeleted")]
		private bool isDeleted;

		#endregion

		#region Properties

		public string ItemName { get { return this.itemName; } }
		/// <summary>
		/// LocationName and LocationAddress are the only properties with setters, and every other
		/// property only returns its field.
		/// </summary>
		public string LocationName { get { return this.locationName; } set { this.locationName = value; } }
		public string LocationAddress { get { return this.locationAddress; } set { this.locationAddress = value; } }
		public string LocationSectionName { get { return this.locationSectionName; } }
		public string OwnerDepartmentName { get { return this.ownerDepartmentName; } }
		public string UsageDepartmentName { get { return this.usageDepartmentName; } }
		public decimal LocationSectionQuantity { get { return this.locationSectionQuantity; } }
		public decimal LocationSectionBooked { get { return this.locationSectionBooked; } }
		public string UsageUserFullName { get { return this.usageUserFullName; } }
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
		/// <summary>
		/// AssetItemId is a plain int, unlike the nullable StockItemId and StockItemDistributionId,
		/// so it always has a value, 0 when unset.
		/// </summary>
		public int AssetItemId { get { return this.assetItemId; } }
		public bool IsActive { get { return this.isActive; } }
		public bool IsDeleted { get { return this.isDeleted; } }

		#endregion
	}
}
