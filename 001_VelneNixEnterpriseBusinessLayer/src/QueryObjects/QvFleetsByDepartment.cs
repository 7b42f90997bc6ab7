/*
 * Reads stockroom.qvFleets rows into a record shaped for department views. It keeps the owner and
 * usage department names and the usage user's full name. It leaves out the owner user, index,
 * supplier and department-name columns that QvFleets reads, and adds current mileage, its date and
 * the year. Each private field carries a VirtualColumn name that is its own name with a capital
 * first letter, and a getter of the same name returns it. Only LocationName and LocationAddress
 * have setters, and with no constructor every other field keeps its default until written
 * directly.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	using System;
	using System.ComponentModel.DataAnnotations.Schema;

	using VelneNix.Shared.BusinessLayer.Entities;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;

    [Table("stockroom.qvFleets")]
    public class QvFleetsByDepartment : VolatileEntity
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
		[VirtualColumn("OwnerDepartmentName")]
        private string ownerDepartmentName;
		[VirtualColumn("UsageDepartmentName")]
        private string usageDepartmentName;
		/// <summary>
		/// Section quantity and booked amount are non-nullable decimals, so an unwritten value
		/// reads as 0m, unlike the nullable instance quantity below.
		/// </summary>
		[VirtualColumn("LocationSectionQuantity")]
        private decimal locationSectionQuantity;
		[VirtualColumn("LocationSectionBooked")]
        private decimal locationSectionBooked;
		[VirtualColumn("UsageUserFullName")]
        private string usageUserFullName;
		[VirtualColumn("HasIdentifier")]
        private bool hasIdentifier;
		/// <summary>
		/// The instance fields and the stock item ids are nullable, so null stays distinct from 0
		/// or false.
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
		[VirtualColumn("Description")]
        private string description;
		/// <summary>
		/// Mileage and its date are separate nullable fields, so either one can be null without the
		/// other, and readers must check each one.
		/// </summary>
		[VirtualColumn("CurrentMileage")]
        private decimal? currentMileage;
		[VirtualColumn("CurrentMileageDate")]
        private DateTime? currentMileageDate;
		[VirtualColumn("AllOperators")]
        private string allOperators;
		/// <summary>
		/// Year is stored as a string, so it is returned exactly as written and any numeric
		/// comparison needs parsing first.
		/// </summary>
		[VirtualColumn("Year")]
        private string year;



		public string ItemName { get { return this.itemName; } }
		public string MakerName { get { return this.makerName; } }
		/// <summary>
		/// These two setters are the only way to change a value through the public members, so
		/// callers can overwrite the location text on a row they hold.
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
		public int? InstanceId { get { return this.instanceId; } }
		public string Identifier { get { return this.identifier; } }
		public decimal? InstanceQuantity { get { return this.instanceQuantity; } }
		public bool? InstanceBooked { get { return this.instanceBooked; } }
		public int? StockItemId { get { return this.stockItemId; } }
		public int? StockItemDistributionId { get { return this.stockItemDistributionId; } }
		public int AssetItemId { get { return this.assetItemId; } }
		public int FleetItemId { get { return this.fleetItemId; } }
		/// <summary>
		/// IsActive and IsDeleted are independent flags, and any combination of the two can be
		/// stored.
		/// </summary>
		public bool IsActive { get { return this.isActive; } }
		public bool IsDeleted { get { return this.isDeleted; } }
		public string LicenseNumber { get { return this.licenseNumber; } }
		public string Description { get { return this.description; } }
		/// <summary>
		/// CurrentMileage is a nullable decimal, so fractional readings are kept and an unwritten
		/// value reads as null rather than 0.
		/// </summary>
		public decimal? CurrentMileage { get { return this.currentMileage; } }
		public DateTime? CurrentMileageDate { get { return this.currentMileageDate; } }
		public string AllOperators { get { return this.allOperators; } }
		public string Year { get { return this.year; } }
    }
}
