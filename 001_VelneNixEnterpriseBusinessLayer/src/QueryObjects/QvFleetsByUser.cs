/*
 * Maps stockroom.qvFleets rows to a record built around a single person. Where QvFleets carries
 * separate owner and usage user names and department names, this class holds one UserFullName and
 * no department columns. Each field carries a VirtualColumn name that is its own name with a
 * capital first letter, and a getter of the same name reads it. LocationName and LocationAddress
 * are the only members with setters, and there is no constructor.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	using System.ComponentModel.DataAnnotations.Schema;

	using VelneNix.Shared.BusinessLayer.Entities;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;

    [Table("stockroom.qvFleets")]
    public class QvFleetsByUser : VolatileEntity
    {
		[VirtualColumn("ItemName")]
        private string itemName;
		[VirtualColumn("MakerName")]
        private string makerName;
		[VirtualColumn("LocationName")]
        private string locationName;
		[VirtualColumn("LocationAddress")]
        private string locationAddress;
		[VirtualColumn("LocationSectionName")]
        private string locationSectionName;
		/// <summary>
		/// The column is named UserFullName, which neither of the other two fleet records reads.
		/// </summary>
		[VirtualColumn("UserFullName")]
        private string userFullName;
		/// <summary>
		/// Section quantity and booked amount are plain decimals, so an unwritten value reads as
		/// 0m.
		/// </summary>
		[VirtualColumn("LocationSectionQuantity")]
        private decimal locationSectionQuantity;
		[VirtualColumn("LocationSectionBooked")]
        private decimal locationSectionBooked;
		[VirtualColumn("HasIdentifier")]
        private bool hasIdentifier;
		/// <summary>
		/// The instance and stock item fields are nullable, so an unwritten value stays null
		/// instead of becoming 0 or false.
		/// </summary>
		[VirtualColumn("InstanceId")]
        private int? instanceId;
		[VirtualColumn("Identifier")]
        private string identifier;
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
		[VirtualColumn("FleetItemId")]
        private int fleetItemId;
		[VirtualColumn("IsActive")]
        private bool isActive;
		[VirtualColumn("IsDeleted")]
        private bool isDeleted;
		[VirtualColumn("LicenseNumber")]
        private string licenseNumber;
		/// <summary>
		/// AllOperators is one string rather than a list, so any split into separate operators is
		/// left to the caller.
		/// </summary>
		[VirtualColumn("AllOperators")]
        private string allOperators;

		public string ItemName { get { return this.itemName; } }
		public string MakerName { get { return this.makerName; } }
		/// <summary>
		/// LocationName and LocationAddress have setters, so location text can be replaced on a row
		/// already held, while every other value stays read-only.
		/// </summary>
		public string LocationName { get { return this.locationName; } set { this.locationName = value; } }
		public string LocationSectionName { get { return this.locationSectionName; } }
		public string LocationAddress { get { return this.locationAddress; } set { this.locationAddress = value; } }
		public string UserFullName { get { return this.userFullName; } }
		public decimal LocationSectionQuantity { get { return this.locationSectionQuantity; } }
		public decimal LocationSectionBooked { get { return this.locationSectionBooked; } }
		public bool HasIdentifier { get { return this.hasIdentifier; } }
		public int? InstanceId { get { return this.instanceId; } }
		public string Identifier { get { return this.identifier; } }
		public decimal? InstanceQuantity { get { return this.instanceQuantity; } }
		public bool? InstanceBooked { get { return this.instanceBooked; } }
		public int? StockItemId { get { return this.stockItemId; } }
		public int? StockItemDistributionId { get { return this.stockItemDistributionId; } }
		public int AssetItemId { get { return this.assetItemId; } }
		public int FleetItemId { get { return this.fleetItemId; } }
		/// <summary>
		/// IsActive and IsDeleted are separate flags, and any pairing of the two can be stored.
		/// </summary>
		public bool IsActive { get { return this.isActive; } }
		public bool IsDeleted { get { return this.isDeleted; } }
		public string LicenseNumber { get { return this.licenseNumber; } }
		public string AllOperators { get { return this.allOperators; } }
    }
}
