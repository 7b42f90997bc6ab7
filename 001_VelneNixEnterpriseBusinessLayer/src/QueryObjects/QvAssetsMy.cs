/*
 * Holds one row of the stockroom.qvAssets source named in the Table attribute. Each private field
 * carries a VirtualColumn attribute naming its column, and a public property of the same name
 * returns it. Only LocationName and LocationAddress have setters, so code holding an instance can
 * change those two values and only read the rest. The instance, stock item, distribution and date
 * fields use nullable types and can hold no value, while the item, location and flag fields
 * cannot.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The single string gives both the schema, stockroom, and the object name, qvAssets.
    /// </summary>
    [Table("stockroom.qvAssets")]
    public class QvAssetsMy : VolatileEntity
    {
        /// <summary>
        /// Each attribute string is the PascalCase form of its field name and equals the public
        /// property name, e.g. "ItemName" for itemName, so keep the string and the property in step
        /// when renaming.
        /// </summary>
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
        /// Section quantity and booked amount are non-nullable decimals, so they read as 0 if never
        /// assigned rather than null.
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
        /// instanceId and the instance fields after it are nullable, so a row without an instance
        /// reads null rather than 0 or false; check HasValue before using Value.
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
        /// <summary>
        /// InstanceBooked is a bool? while LocationSectionBooked is a decimal, so the two booked
        /// values hold different kinds of data and cannot be compared directly.
        /// </summary>
        [VirtualColumn("InstanceBooked")]
        private bool? instanceBooked;
        [VirtualColumn("StockItemId")]
        private int? stockItemId;
        [VirtualColumn("StockItemDistributionId")]
        private int? stockItemDistributionId;
        /// <summary>
        /// assetItemId is a plain int, unlike stockItemId, so it reads as 0 rather than null when
        /// unset.
        /// </summary>
        [VirtualColumn("AssetItemId")]
        private int assetItemId;
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;

        /// <summary>
        /// ItemName and most other properties are get-only, so outside code cannot change them.
        /// </summary>
        public string ItemName { get { return this.itemName; } }

        /// <summary>
        /// LocationName and LocationAddress are the only writable properties, and a write just
        /// replaces the field on this instance.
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

        public int AssetItemId { get { return this.assetItemId; } }

        /// <summary>
        /// IsActive and IsDeleted are separate flags, so a row can report any of the four
        /// combinations.
        /// </summary>
        public bool IsActive { get { return this.isActive; } }

        public bool IsDeleted { get { return this.isDeleted; } }
    }
}
