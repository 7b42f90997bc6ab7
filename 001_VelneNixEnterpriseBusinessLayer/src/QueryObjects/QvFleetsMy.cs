/*
 * Carries one row of stockroom.qvFleets as private fields tagged with VirtualColumn names, each
 * read through a public property of the same name. Only LocationName and LocationAddress accept
 * writes, and the other properties can only be read. Unlike the asset query object, it has no
 * HasExpirationDate or HasServiceDate flags, so a null ExpirationDate or ServiceDate is the only
 * sign that a date is absent.
 */
using System;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Maps rows of the stockroom.qvFleets view by the same column-attribute rule; it mirrors the
    /// asset record and adds maker, fleet id, licence number and operators.
    /// </summary>
    [Table("stockroom.qvFleets")]
    public class QvFleetsMy : VolatileEntity
    {
        /// <summary>
        /// Attribute strings repeat the property name in PascalCase, e.g. "MakerName" for
        /// makerName, so keep the string and the property in step when renaming.
        /// </summary>
        [VirtualColumn("ItemName")]
        private string itemName;
        /// <summary>
        /// makerName is a string, a reference type that can be null, so callers should allow for a
        /// missing maker.
        /// </summary>
        [VirtualColumn("MakerName")]
        private string makerName;
        [VirtualColumn("LocationName")]
        private string locationName;
        [VirtualColumn("LocationAddress")]
        private string locationAddress;
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [VirtualColumn("LocationSectionQuantity")]
        private decimal locationSectionQuantity;
        [VirtualColumn("LocationSectionBooked")]
        private decimal locationSectionBooked;
        [VirtualColumn("HasIdentifier")]
        private bool hasIdentifier;
        /// <summary>
        /// instanceId through stockItemDistributionId are nullable, so a fleet row with no instance
        /// or stock item reads null instead of 0.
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
        /// assetItemId and fleetItemId are plain ints, each reading 0 if never assigned; a single
        /// row carries both ids.
        /// </summary>
        [VirtualColumn("AssetItemId")]
        private int assetItemId;
        [VirtualColumn("FleetItemId")]
        private int fleetItemId;
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;
        /// <summary>
        /// licenseNumber and allOperators are plain strings, and allOperators is one value, not a
        /// list, so splitting it into separate operators is left to whoever reads the property.
        /// </summary>
        [VirtualColumn("LicenseNumber")]
        private string licenseNumber;
        [VirtualColumn("AllOperators")]
        private string allOperators;
        /// <summary>
        /// Both dates are DateTime?, and because no flag fields sit beside them here, null is the
        /// only way a missing date shows.
        /// </summary>
        [VirtualColumn("ExpirationDate")]
        private DateTime? expirationDate;
        [VirtualColumn("ServiceDate")]
        private DateTime? serviceDate;

        public string ItemName { get { return this.itemName; } }

        public string MakerName { get { return this.makerName; } }

        /// <summary>
        /// Only this property and LocationAddress have setters; assigning replaces the stored value
        /// on this instance.
        /// </summary>
        public string LocationName { get { return this.locationName; } set { this.locationName = value; } }

        public string LocationAddress { get { return this.locationAddress; } set { this.locationAddress = value; } }

        public string LocationSectionName { get { return this.locationSectionName; } }

        public string UserFullName { get { return this.userFullName; } }

        public decimal LocationSectionQuantity { get { return this.locationSectionQuantity; } }

        public decimal LocationSectionBooked { get { return this.locationSectionBooked; } }

        /// <summary>
        /// HasIdentifier is a separate bool, while Identifier is a string that may still be null,
        /// so check both before relying on an identifier.
        /// </summary>
        public bool HasIdentifier { get { return this.hasIdentifier; } }

        public int? InstanceId { get { return this.instanceId; } }

        public string Identifier { get { return this.identifier; } }

        public decimal? InstanceQuantity { get { return this.instanceQuantity; } }

        public bool? InstanceBooked { get { return this.instanceBooked; } }

        public int? StockItemId { get { return this.stockItemId; } }

        public int? StockItemDistributionId { get { return this.stockItemDistributionId; } }

        public int AssetItemId { get { return this.assetItemId; } }

        /// <summary>
        /// FleetItemId returns a plain int and reads 0 if the field was never assigned.
        /// </summary>
        public int FleetItemId { get { return this.fleetItemId; } }

        public bool IsActive { get { return this.isActive; } }

        public bool IsDeleted { get { return this.isDeleted; } }

        public string LicenseNumber { get { return this.licenseNumber; } }

        /// <summary>
        /// AllOperators returns the single stored string as it is, with no splitting or trimming.
        /// </summary>
        public string AllOperators { get { return this.allOperators; } }

        public DateTime? ExpirationDate { get { return this.expirationDate; } }

        /// <summary>
        /// ServiceDate returns the stored DateTime? unchanged, with no time-zone conversion.
        /// </summary>
        public DateTime? ServiceDate { get { return this.serviceDate; } }
    }
}
