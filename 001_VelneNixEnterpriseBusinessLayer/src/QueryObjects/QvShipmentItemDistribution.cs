/*
 * Exposes one read-only row of the shared.qvShipmentItemDistribution view for each shipment line:
 * the shipment's number, id, date, status, revision and booked quantity, with its unit. Each
 * private field is tagged with the column it maps to. Each property just returns its field, so
 * nothing in the class changes a value once it is set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("shared.qvShipmentItemDistribution")]
	public class QvShipmentItemDistribution : VolatileEntity
	{
		[VirtualColumn("ShipmentNumber")]
		private string shipmentNumber = null;

		[VirtualColumn("ShipmentId")]
		private Int32 shipmentId = 0;
		
		[VirtualColumn("EditRevisionNumber")]
		private Nullable<Int32> editRevisionNumber = null;
		
		[VirtualColumn("ShipmentDate")]
		private DateTime shipmentDate = DateTime.MinValue;
		
		[VirtualColumn("BookedQuantity")]
		private decimal bookedQuantity = 0;
		
		[VirtualColumn("ShipmentStatus")]
		private Objects.Shipment.Status shipmentStatus;
		
		[VirtualColumn("UnitOfMeasure")]
		private string unitOfMeasure = null;

        #region Properties
        public String ShipmentNumber
		{
			get
			{
				return this.shipmentNumber;
			}
		}
		
		public Objects.Shipment.Status ShipmentStatus
		{
			get
			{
				return this.shipmentStatus;
			}
		}
		
		public Int32 ShipmentId
		{
			get
			{
				return this.shipmentId;
			}
		}
		
		public DateTime ShipmentDate
		{
			get
			{
				return this.shipmentDate;
			}
		}
		
		public int? EditRevisionNumber
		{
			get
			{
				return this.editRevisionNumber;
			}
		}
		
		public decimal BookedQuantity
		{
			get
			{
				return this.bookedQuantity;
			}
		}
		
		public String UnitOfMeasure
		{
			get
			{
				return this.unitOfMeasure;
			}
		}
		#endregion
	}
}
