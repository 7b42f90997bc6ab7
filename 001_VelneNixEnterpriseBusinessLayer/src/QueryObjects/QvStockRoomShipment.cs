/*
 * Represents one row of stockroom.qvStockRoomShipment as a read-only object. Each private field is
 * tagged with the column name it maps to, and each public property returns that field unchanged.
 * No constructor or setter in this class assigns the fields, so their values arrive from outside
 * it, through the column mappings and the VolatileEntity base.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	using System;
	using System.ComponentModel.DataAnnotations.Schema;
	using static VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
	using VelneNix.Shared.BusinessLayer.Entities;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;

	
	[Table("stockroom.qvStockRoomShipment")]
	public class QvStockRoomShipment : VolatileEntity
	{
		#region Fields


		/// <summary>
		/// The VirtualColumn string names the column, not the field, so renaming a column means
		/// changing this attribute text as well as the field.
		/// </summary>
		[VirtualColumn("ShipmentId")]
		private Int32 shipmentId;

		[VirtualColumn("ShipmentTrackingNumber")]
		private String shipmentTrackingNumber;

		[VirtualColumn("ShipmentDate")]
		private DateTime? shipmentDate;

		/// <summary>
		/// ShipmentDeliveryProvider comes from the static import of Shipment.
		/// </summary>
		[VirtualColumn("ShipmentProvider")]
		private ShipmentDeliveryProvider shipmentProvider;

		/// <summary>
		/// This field is nullable, so a row without package data reads as null rather than zero.
		/// </summary>
		[VirtualColumn("ShipmentPackageId")]
		private Int32? shipmentPackageId;

		/// <summary>
		/// The weight is kept as text, with its unit in the separate UOM field, so callers must
		/// parse and pair the two themselves.
		/// </summary>
		[VirtualColumn("ShipmentPackageWeight")]
		private String shipmentPackageWeight;

		[VirtualColumn("ShipmentPackageWeightUOM")]
		private String shipmentPackageWeightUOM;

		[VirtualColumn("ShipmentPackageActivityId")]
		private Int32? shipmentPackageActivityId;

		[VirtualColumn("LastShipmentPackageActivityDate")]
		private DateTime? lastShipmentPackageActivityDate;
		
		#endregion


		#region Constructors and Destructors
		#endregion


		#region Properties


		public Int32 ShipmentId
		{
			get
			{
				return this.shipmentId;
			}
		}


		public String ShipmentTrackingNumber
		{
			get
			{
				return this.shipmentTrackingNumber;
			}
		}


		public DateTime? ShipmentDate
		{
			get
			{
				return this.shipmentDate;
			}
		}


		public ShipmentDeliveryProvider ShipmentProvider
		{
			get
			{
				return this.shipmentProvider;
			}
		}


		public Int32? ShipmentPackageId
		{
			get
			{
				return this.shipmentPackageId;
			}
		}


		public String ShipmentPackageWeight
		{
			get
			{
				return this.shipmentPackageWeight;
			}
		}


		public String ShipmentPackageWeightUOM
		{
			get
			{
				return this.shipmentPackageWeightUOM;
			}
		}


		public Int32? ShipmentPackageActivityId
		{
			get
			{
				return this.shipmentPackageActivityId;
			}
		}


		/// <summary>
		/// Like the other nullable members, this returns null when the mapped column holds no
		/// value.
		/// </summary>
		public DateTime? LastShipmentPackageActivityDate
		{
			get
			{
				return this.lastShipmentPackageActivityDate;
			}
		}
		
		#endregion    
	}
}
