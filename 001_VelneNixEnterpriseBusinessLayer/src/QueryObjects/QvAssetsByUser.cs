/*
 * Maps item, location, stock quantity and instance columns from stockroom.qvAssets, plus a single
 * UserFullName column in place of the owner and usage names that QvAssets reads. Each field takes
 * its column through VirtualColumn and is exposed by a getter. The class has no filter or Load of
 * its own.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// This table name is shared with QvAssets and QvAssetsByDepartment, but UserFullName is mapped
	/// only in this class.
	/// </summary>
	[Table("stockroom.qvAssets")]
	public class QvAssetsByUser : VolatileEntity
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

		[VirtualColumn("UserFullName")]
		private string userFullName;

		/// <summary>
		/// These are plain decimals that read 0 when unset, while InstanceQuantity below is
		/// nullable.
		/// </summary>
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

		/// <summary>
		/// The instance-level fields can hold null, so a row with location data may still carry no
		/// instance values.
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
		/// LocationName and LocationAddress can be assigned by callers, and all other properties
		/// are read-only.
		/// </summary>
		public string LocationName { get { return this.locationName; } set { this.locationName = value; } }

		public string LocationAddress { get { return this.locationAddress; } set { this.locationAddress = value; } }

		public string LocationSectionName { get { return this.locationSectionName; } }
		public string UserFullName { get { return this.userFullName; } }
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
		/// <summary>
		/// AssetItemId is a non-nullable int, so it reads 0 when unset, whereas the stock item ids
		/// above can be null.
		/// </summary>
		public int AssetItemId { get { return this.assetItemId; } }
		public bool IsActive { get { return this.isActive; } }
		public bool IsDeleted { get { return this.isDeleted; } }

		#endregion
	}
}
