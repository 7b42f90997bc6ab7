/*
 * Exposes one read-only row of the stockroom.qvStockRequisitionItem view: a requisition's number,
 * id, revision and requested date, plus the quantity with its unit. Each field names its column
 * through VirtualColumn, and each property only returns its field, so no code in the class alters
 * a value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("stockroom.qvStockRequisitionItem")]
	public class QvStockRequisitionItem : VolatileEntity
	{
		[VirtualColumn("RequisitionNumber")]
		private string requisitionNumber = null;

		[VirtualColumn("StockRequisitionId")]
		private Int32 stockRequisitionId = 0;
		
		/// <summary>
		/// Nullable, so a requisition without a revision reads null rather than 0.
		/// </summary>
		[VirtualColumn("EditRevisionNumber")]
		private Nullable<Int32> editRevisionNumber = null;
		
		/// <summary>
		/// Reads DateTime.MinValue until a row fills it.
		/// </summary>
		[VirtualColumn("RequestedDate")]
		private DateTime requestedDate = DateTime.MinValue;
		
		[VirtualColumn("Quantity")]
		private decimal quantity = 0;
		
		[VirtualColumn("UnitOfMeasure")]
		private string unitOfMeasure = null;

        #region Properties
        public String RequisitionNumber
		{
			get
			{
				return this.requisitionNumber;
			}
		}
		
		public Int32 StockRequisitionId
		{
			get
			{
				return this.stockRequisitionId;
			}
		}

		public Int32? EditRevisionNumber
		{
			get
			{
				return this.editRevisionNumber;
			}
		}

		public DateTime RequestedDate
		{
			get
			{
				return this.requestedDate;
			}
		}
		
		public decimal Quantity
		{
			get
			{
				return this.quantity;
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
