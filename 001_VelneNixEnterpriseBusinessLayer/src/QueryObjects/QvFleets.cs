/*
 * Describes one row of stockroom.qvFleets as a record that is read-only apart from two members.
 * Each private field carries a VirtualColumn name and is returned by a getter of the same name.
 * QvFleetsByDepartment and QvFleetsByUser name the same table but read other column sets, so
 * renaming a column that more than one of them lists means editing each attribute that uses it. No
 * constructor is declared, so every field keeps its type's default until something writes it. Only
 * LocationName and LocationAddress can be changed through properties.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	using System;
	using System.ComponentModel.DataAnnotations.Schema;

	using VelneNix.Shared.BusinessLayer.Entities;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;

    [Table("stockroom.qvFleets")]
    public class QvFleets : VolatileEntity
    {
		/// <summary>
		/// The string in each VirtualColumn attribute is the field's own name with a capital first
		/// letter, except for the underscored supplier and department names at the end of the list.
		/// </summary>
		[VirtualColumn("ItemName")]
        private string itemName;
		[VirtualColumn("MakerName")]
        private string makerName;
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
		[VirtualColumn("UsageUserFullName")]
        private string usageUserFullName;
		/// <summary>
		/// Section quantity and booked amount are plain decimals, so a value that is never written
		/// reads as 0m and cannot be told apart from a real zero.
		/// </summary>
		[VirtualColumn("LocationSectionQuantity")]
        private decimal locationSectionQuantity;
		[VirtualColumn("LocationSectionBooked")]
        private decimal locationSectionBooked;
		[VirtualColumn("HasIdentifier")]
        private bool hasIdentifier;
		/// <summary>
		/// The instance values and the stock item ids are nullable, so an unwritten value stays
		/// null rather than collapsing to 0 or false as the section totals above do.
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
		/// <summary>
		/// Asset and fleet item ids are non-nullable ints, so an unwritten id reads as 0.
		/// </summary>
		[VirtualColumn("AssetItemId")]
        private int assetItemId;
		[VirtualColumn("FleetItemId")]
        private int fleetItemId;
		/// <summary>
		/// IsActive and IsDeleted are two independent flags, and any combination of the two can be
		/// stored.
		/// </summary>
		[VirtualColumn("IsActive")]
        private bool isActive;
		[VirtualColumn("IsDeleted")]
        private bool isDeleted;
		[VirtualColumn("LicenseNumber")]
        private string licenseNumber;
		[VirtualColumn("AllOperators")]
        private string allOperators;
		[VirtualColumn("Index")]
        private string index;
		[VirtualColumn("Description")]
        private string description;
		/// <summary>
		/// These two column names keep an underscore that the fields and the SupplierName and
		/// DepartmentName properties drop, so the attribute string is the only place that spells
		/// the column.
		/// </summary>
		[VirtualColumn("Supplier_Name")]
        private string supplierName;
		[VirtualColumn("Department_Name")]
        private string departmentName;

		public string ItemName { get { return this.itemName; } }
		public string MakerName { get { return this.makerName; } }
		public string OwnerDepartmentName { get { return this.ownerDepartmentName; } }
		public string UsageDepartmentName { get { return this.usageDepartmentName; } }
		/// <summary>
		/// LocationName and LocationAddress are the only setters in the class, so callers can
		/// replace the location text on a row they already hold while every other value stays
		/// read-only.
		/// </summary>
		public string LocationName { get { return this.locationName; } set { this.locationName = value; } }
		public string LocationAddress { get { return this.locationAddress; } set { this.locationAddress = value; } }
		public string LocationSectionName { get { return this.locationSectionName; } }
		public string OwnerUserFullName { get { return this.ownerUserFullName; } }
		public string UsageUserFullName { get { return this.usageUserFullName; } }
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
		public bool IsActive { get { return this.isActive; } }
		public bool IsDeleted { get { return this.isDeleted; } }
		public string LicenseNumber { get { return this.licenseNumber; } }
		/// <summary>
		/// AllOperators is a single string rather than a collection, so splitting it into separate
		/// operators is left to whoever reads it.
		/// </summary>
		public string AllOperators { get { return this.allOperators; } }
		public string Index { get { return this.index; } }
		public string Description { get { return this.description; } }
		public string SupplierName { get { return this.supplierName; } }
		public string DepartmentName { get { return this.departmentName; } }
    }
}
