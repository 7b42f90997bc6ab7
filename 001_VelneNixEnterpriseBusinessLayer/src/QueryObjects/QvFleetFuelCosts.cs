using System;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {

    /// <summary>
    /// QvFleetFuelCosts represents the class that is the application version of qvFleetFuelCosts.
    /// </summary>
    [Table("stockroom.qvFleetFuelCosts")]
    public class QvFleetFuelCosts : VolatileEntity {

        #region Variables

        /// <summary>
        /// Represents the ItemName property.
        /// </summary>
        [VirtualColumn("ItemName")]
        private string itemName;

        /// <summary>
        /// Represents the MakerName property.
        /// </summary>
        [VirtualColumn("MakerName")]
        private string makerName;

        /// <summary>
        /// Represents the OwnerDepartmentName property.
        /// </summary>
        [VirtualColumn("OwnerDepartmentName")]
        private string ownerDepartmentName;

        /// <summary>
        /// Represents the UsageDepartmentName property.
        /// </summary>
        [VirtualColumn("UsageDepartmentName")]
        private string usageDepartmentName;

        /// <summary>
        /// Represents the LocationName property.
        /// </summary>
        [VirtualColumn("LocationName")]
        private string locationName;

        /// <summary>
        /// Represents the LocationSectionName property.
        /// </summary>
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;

        /// <summary>
        /// Represents the OwnerUserFullName property.
        /// </summary>
        [VirtualColumn("OwnerUserFullName")]
        private string ownerUserFullName;

        /// <summary>
        /// Represents the UsageUserFullName property.
        /// </summary>
        [VirtualColumn("UsageUserFullName")]
        private string usageUserFullName;

        /// <summary>
        /// Represents the InstanceId property.
        /// </summary>
        [VirtualColumn("InstanceId")]
        private int? instanceId;

        /// <summary>
        /// Represents the Identifier property.
        /// </summary>
        [VirtualColumn("Identifier")]
        private string identifier;

        /// <summary>
        /// Represents the AssetItemId property.
        /// </summary>
        [VirtualColumn("AssetItemId")]
        private int assetItemId;

        /// <summary>
        /// Represents the FleetItemId property.
        /// </summary>
        [VirtualColumn("FleetItemId")]
        private int fleetItemId;

        /// <summary>
        /// Represents the IsActive property.
        /// </summary>
        [VirtualColumn("IsActive")]
        private bool isActive;

        /// <summary>
        /// Represents the IsDeleted property.
        /// </summary>
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;

        /// <summary>
        /// Represents the LicenseNumber property.
        /// </summary>
        [VirtualColumn("LicenseNumber")]
        private string licenseNumber;

        /// <summary>
        /// Represents the AllOperators property.
        /// </summary>
        [VirtualColumn("AllOperators")]
        private string allOperators;

        /// <summary>
        /// Represents the TransactionDate property.
        /// </summary>
        [VirtualColumn("TransactionDate")]
        private DateTime transactionDate;

        /// <summary>
        /// Represents the TransactionId property.
        /// </summary>
        [VirtualColumn("TransactionId")]
        private string transactionId;

        /// <summary>
        /// Represents the Quantity property.
        /// </summary>
        [VirtualColumn("Quantity")]
        private decimal quantity;

        /// <summary>
        /// Represents the Price property.
        /// </summary>
        [VirtualColumn("Price")]
        private decimal price;

        /// <summary>
        /// Represents the Cost property.
        /// </summary>
        [VirtualColumn("Cost")]
        private decimal cost;

        /// <summary>
        /// Represents the Location property.
        /// </summary>
        [VirtualColumn("Location")]
        private string location;

        /// <summary>
        /// Represents the InputType property.
        /// </summary>
        [VirtualColumn("InputType")]
        private int inputType;

        /// <summary>
        /// Represents the ImportNumber property.
        /// </summary>
        [VirtualColumn("ImportNumber")]
        private string importNumber;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value associated with the property ItemName.
        /// </summary>
        public string ItemName {
            // Every value in this view is filled by the loader through the VirtualColumn
            // attributes on the private fields, so the getters only pass those fields back.
            get { return itemName; }
        }

        /// <summary>
        /// Gets the value associated with the property MakerName.
        /// </summary>
        public string MakerName {
            get { return makerName; }
        }

        /// <summary>
        /// Gets the value associated with the property OwnerDepartmentName.
        /// </summary>
        public string OwnerDepartmentName {
            get { return ownerDepartmentName; }
        }

        /// <summary>
        /// Gets the value associated with the property UsageDepartmentName.
        /// </summary>
        public string UsageDepartmentName {
            get { return usageDepartmentName; }
        }

        /// <summary>
        /// Gets or sets the value associated with the property LocationName.
        /// </summary>
        public string LocationName {
            // LocationName is the only settable member in this view, so a caller can replace the
            // loaded location name while every other value stays read-only.
            get { return locationName; }
            set { locationName = value; }
        }

        /// <summary>
        /// Gets the value associated with the property LocationSectionName.
        /// </summary>
        public string LocationSectionName {
            get { return locationSectionName; }
        }

        /// <summary>
        /// Gets the value associated with the property OwnerUserFullName.
        /// </summary>
        public string OwnerUserFullName {
            get { return ownerUserFullName; }
        }

        /// <summary>
        /// Gets the value associated with the property UsageUserFullName.
        /// </summary>
        public string UsageUserFullName {
            get { return usageUserFullName; }
        }

        /// <summary>
        /// Gets the value associated with the property InstanceId.
        /// </summary>
        public int? InstanceId {
            // InstanceId is nullable, so a row may have no instance, while AssetItemId and
            // FleetItemId are always present.
            get { return instanceId; }
        }

        /// <summary>
        /// Gets the value associated with the property Identifier.
        /// </summary>
        public string Identifier {
            get { return identifier; }
        }

        /// <summary>
        /// Gets the value associated with the property AssetItemId.
        /// </summary>
        public int AssetItemId {
            get { return assetItemId; }
        }

        /// <summary>
        /// Gets the value associated with the property FleetItemId.
        /// </summary>
        public int FleetItemId {
            get { return fleetItemId; }
        }

        /// <summary>
        /// Gets the value associated with the property IsActive.
        /// </summary>
        public bool IsActive {
            get { return isActive; }
        }

        /// <summary>
        /// Gets the value associated with the property IsDeleted.
        /// </summary>
        public bool IsDeleted {
            get { return isDeleted; }
        }

        /// <summary>
        /// Gets the value associated with the property LicenseNumber.
        /// </summary>
        public string LicenseNumber {
            get { return licenseNumber; }
        }

        /// <summary>
        /// Gets the value associated with the property AllOperators.
        /// </summary>
        public string AllOperators {
            get { return allOperators; }
        }

        /// <summary>
        /// Gets the value associated with the property TransactionDate.
        /// </summary>
        public DateTime TransactionDate {
            // TransactionDate is a non-nullable DateTime, so a row that lacks a date cannot be
            // loaded into it.
            get { return transactionDate; }
        }

        /// <summary>
        /// Gets the value associated with the property TransactionId.
        /// </summary>
        public string TransactionId {
            get { return transactionId; }
        }

        /// <summary>
        /// Gets the value associated with the property Quantity.
        /// </summary>
        public decimal Quantity {
            get { return quantity; }
        }

        /// <summary>
        /// Gets the value associated with the property Price.
        /// </summary>
        public decimal Price {
            get { return price; }
        }

        /// <summary>
        /// Gets the value associated with the property Cost.
        /// </summary>
        public decimal Cost {
            // Cost is read from the view as it is stored; it is not worked out here from Quantity
            // and Price.
            get { return cost; }
        }

        /// <summary>
        /// Gets the value associated with the property Location.
        /// </summary>
        public string Location {
            get { return location; }
        }

        /// <summary>
        /// Gets the value associated with the property InputType.
        /// </summary>
        public int InputType {
            get { return inputType; }
        }

        /// <summary>
        /// Gets the value associated with the property ImportNumber.
        /// </summary>
        public string ImportNumber {
            get { return importNumber; }
        }

        #endregion
    }
}
