/*
 * Wraps the business-layer StockQueue, an entry that records an action moving a quantity of an
 * item between two stocks, optionally tied to a stock queue document. Entries can only be created.
 * Update and Archive throw NotSupportedException. Implicit conversions work both ways, and results
 * are converted with EnumMap.ByName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlStockQueue : SlAuditBase<StockQueue>
	{
		public int Id => Target.Id;

		/// <summary>
		/// The getter converts the entity's action with EnumMap.ByName, but the setter casts by
		/// number. Writing therefore depends on each StockQueueAction value matching the entity
		/// enum's number for the same member.
		/// </summary>
		[Required]
		public SlStockQueue.StockQueueAction Action
		{
			get { return EnumMap.ByName<StockQueueAction>(Target.Action); }
			set { Target.Action = (StockQueue.StockQueueAction)value ; }
		}

		[Required]
		public int ToStockId
		{
			get { return Target.ToStockId; }
			set { Target.ToStockId = value ; }
		}

		[Required]
		public int FromStockId
		{
			get { return Target.FromStockId; }
			set { Target.FromStockId = value ; }
		}

		/// <summary>
		/// Stored in Target.ItemId, which the entity calls ItemId.
		/// </summary>
		[Required]
		public int SupplierItemId
		{
			get { return Target.ItemId; }
			set { Target.ItemId = value ; }
		}

		/// <summary>
		/// The Range attribute is checked only when data-annotation validation runs. The setter
		/// stores any decimal, including negative values.
		/// </summary>
		[Required, Range(0, 2147483647)]
		public decimal Quantity
		{
			get { return Target.Quantity; }
			set { Target.Quantity = value ; }
		}

		public int? StockQueueDocumentId
		{
			get { return Target.StockQueueDocumentId; }
			set { Target.StockQueueDocumentId = value ; }
		}

		public enum ValidationResult
		{
			NoPermission = 0,
			Error = 1,
			Success = 2
		}

		/// <summary>
		/// The numbers must stay aligned with StockQueue.StockQueueAction because the Action setter
		/// casts by value.
		/// </summary>
		public enum StockQueueAction
		{
			ReferencePoint = 0,
			PersonalRequisitionApprove = 1,
			PersonalRequisitionCancel = 2,
			PersonalRequisitionPendingApprove = 3,
			DepartmentRequisitionApprove = 4,
			DepartmentRequisitionCancel = 5,
			DepartmentRequisitionPendingApprove = 6,
			StorageLocationRequisitionApprove = 7,
			StorageLocationRequisitionCancel = 8,
			StorageLocationRequisitionPendingApprove = 9,
			PurchaseOrderReceive = 10,
			PurchaseOrderReturn = 11,
			ReceiveIntoStorageLocationApprove = 12,
			WriteOffApprove = 13,
			ReturnForUserApprove = 14,
			ReturnForDepartmentApprove = 15,
			ShipmentBook = 16,
			ShipmentUnBook = 17,
			ShipmentSending = 18,
			MoveShipmentReceive = 19,
			PersonalShipmentReceive = 20,
			DepartmentShipmentReceive = 21,
			ShipmentSendingWithAutoReceive = 22
		}


		public SlStockQueue() : base()
		{
		}

		public SlStockQueue(int id): base(id)
		{
        }

		public SlStockQueue(StockQueue stockQueue) : base(stockQueue)
		{
		}

		/// <summary>
		/// Creation is the only supported write. The entity's result and messages are returned as
		/// converted.
		/// </summary>
		public SlStockQueue.ValidationResult Create(out List<string> validationMessages)
		{
			return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
		}

        /// <summary>
        /// Always throws, so a queue entry cannot be changed through this wrapper once created.
        /// Archive below behaves the same way.
        /// </summary>
        public SlStockQueue.ValidationResult Update(out List<string> validationMessages)
        {
            throw new NotSupportedException();
        }

        public SlStockQueue.ValidationResult Archive(out List<string> validationMessages)
        {
            throw new NotSupportedException();
        }

		public static implicit operator StockQueue(SlStockQueue slObject)
		{
            if ((object)slObject == null)
                return null;

            return slObject.Target ;
        }

		/// <summary>
		/// A null entity converts to null, and any other entity gets a new wrapper.
		/// </summary>
		public static implicit operator SlStockQueue(StockQueue blObject)
		{
            if ((object)blObject == null)
                return null;

            return new SlStockQueue(blObject) ;
        }
	}
}
