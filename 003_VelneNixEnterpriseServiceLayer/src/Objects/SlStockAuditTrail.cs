/*
 * Exposes a stock audit-trail record to the service layer by wrapping a business-layer
 * StockAuditTrail held in Target. Every property reads and writes straight through to that object,
 * so the wrapper keeps no state of its own. The implicit operators convert in both directions and
 * pass null through as null. A static helper uses reflection over the nested StockRequisitionEvent
 * enum to list the events tagged with QtyTransactionEvent, so tagging or untagging an enum member
 * is what changes that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockAuditTrail : SlObject<StockAuditTrail>
    {
        #region properties

        /// <summary>
        /// Unlike the read-only Id of the other wrappers here, this Id can also be written through
        /// to Target.
        /// </summary>
        public int Id { get => Target.Id; set => Target.Id = value; }

        public StockRequisitionEvent Event
        {
            // Reading maps through EnumMap.ByName, while writing is a plain numeric cast to the
            // business enum. A value only survives a round trip if the service and business enums
            // agree on both member names and numbers.
            get => EnumMap.ByName<StockRequisitionEvent>(Target.StockRequisitionEventId);
            set => Target.StockRequisitionEventId = (StockAuditTrail.StockRequisitionEvent)value;
        }

        /// <summary>
        /// Nullable ids pass straight through, so null on the business object stays null here and
        /// null written here is stored as null.
        /// </summary>
        public int? StockRequisitionId
        {
            get => Target.StockRequisitionId;
            set => Target.StockRequisitionId = value;
        }

        public int? StockItemDistributionIdFor
        {
            get => Target.StockItemDistributionIdFor;
            set => Target.StockItemDistributionIdFor = value;
        }

        public int? StockItemDistributionIdFrom
        {
            get => Target.StockItemDistributionIdFrom;
            set => Target.StockItemDistributionIdFrom = value;
        }

        public decimal Quantity
        {
            get => Target.Quantity;
            set => Target.Quantity = value;
        }

        public int? InstanceId
        {
            get => Target.InstanceId;
            set => Target.InstanceId = value;
        }

        /// <summary>
        /// Event Date
        /// </summary>
        public DateTime EventDate
        {
            get => Target.EventDate;
            set => Target.EventDate = value;
        }

        /// <summary>
        /// Comment
        /// </summary>
        public string UserComment
        {
            get => Target.UserComment;
            set => Target.UserComment = value;
        }

        public string SystemComment
        {
            get => Target.SystemComment;
            set => Target.SystemComment = value;
        }

        public int UserId
        {
            get => Target.UserId;
            set => Target.UserId = value;
        }

        public string UserName
        {
            get => Target.UserName;
            set => Target.UserName = value;
        }

        public decimal InputQuantity
        {
            get => Target.InputQuantity;
            set => Target.InputQuantity = value;
        }

        public decimal OutputQuantity
        {
            get => Target.OutputQuantity;
            set => Target.OutputQuantity = value;
        }

        public decimal TotalQuantity
        {
            get => Target.TotalQuantity;
            set => Target.TotalQuantity = value;
        }

        public string RequisitionNumber
        {
            get => Target.RequisitionNumber;
            set => Target.RequisitionNumber = value;
        }

        #endregion properties

        #region constructors

        public SlStockAuditTrail()
        {
        }

        /// <summary>
        /// Code outside this assembly and its subclasses wraps an existing business object through
        /// the implicit conversion below rather than calling this constructor.
        /// </summary>
        protected internal SlStockAuditTrail(StockAuditTrail auditTrail)
            : base(auditTrail)
        {

        }

        #endregion

        #region operators

        public static implicit operator StockAuditTrail(SlStockAuditTrail slAuditTrail)
        {
            // Unwrapping a null wrapper yields null instead of throwing.
            return slAuditTrail?.Target;
        }

        public static implicit operator SlStockAuditTrail(StockAuditTrail auditTrail)
        {
            // Each conversion builds a new wrapper around the given business object, and null
            // stays null.
            return auditTrail == null ? null : new SlStockAuditTrail(auditTrail);
        }

        #endregion

        /// <summary>
        /// Builds a fresh list on each call by walking every enum value, looking up the member of
        /// the same name, and keeping it only if it carries QtyTransactionEventAttribute. Enum
        /// values come back ordered by number, so with the current members the result holds 21
        /// events. It starts with Added (29), Returned (36) and ReceiveIntoWarehouse (41), and ends
        /// with Migration (59).
        /// </summary>
        public static List<StockRequisitionEvent> GetQtyTransactionEventsOnly()
        {
            var returnValue = new List<StockRequisitionEvent>();
            var enumType = typeof (StockRequisitionEvent);
            var values = enumType.GetEnumValues(); // get values from Enum
            foreach (StockRequisitionEvent item in values)
            {
                // ToString yields the member name because every member has a distinct value, and
                // First takes the single field that GetMember returns for that name.
                var str = enumType.GetMember(item.ToString()).First();

                var attr =
                    str.GetCustomAttribute<QtyTransactionEventAttribute>();
                if (attr != null)
                {
                    returnValue.Add(item);
                }
            }
            return returnValue;
        }

        #region subtypes

        /// <summary>
        /// These numbers must match the business-layer StockAuditTrail.StockRequisitionEvent,
        /// because the Event setter casts by value rather than by name. When adding a member, give
        /// it the same name and number on both sides.
        /// </summary>
        public enum StockRequisitionEvent
        {
            DocumentUploaded = 19,
            DocumentDownloaded = 20,
            DocumentUpdated = 21,
            DocumentDeleted = 22,
            SendWithEmail = 25,
            NotSendWithEmail = 26,
            [QtyTransactionEvent]
            Added = 29,
            Moved = 30,
            Deleted = 31,
            Booked = 32,
            Unbooked = 33,
            Changed = 34,
            [QtyTransactionEvent]
            Returned = 36,
            Assigned = 38,
            NotificationSent = 40,
            [QtyTransactionEvent]
            ReceiveIntoWarehouse = 41,
            [QtyTransactionEvent]
            WriteOff = 42,
            [QtyTransactionEvent]
            ReturnFromUser = 43,
            [QtyTransactionEvent]
            ReturnFromDepartment = 44,
            [QtyTransactionEvent]
            ShipmentSendingToAnotherWarehouse = 45,
            [QtyTransactionEvent]
            ShipmentReceivingByWarehouse = 46,
            [QtyTransactionEvent]
            PurchaseOrderReceiving = 47,
            [QtyTransactionEvent]
            PurchaseOrderReturn = 48,
            [QtyTransactionEvent]
            ShipmentSendingToUser = 49,
            [QtyTransactionEvent]
            ShipmentSendingToDepartment = 50,
            [QtyTransactionEvent]
            ShipmentReceivingByUser = 51,
            [QtyTransactionEvent]
            ShipmentReceivingByDepartment = 52,
            [QtyTransactionEvent]
            PersonalRequisitionApprove = 53,
            [QtyTransactionEvent]
            PersonalRequisitionCancel = 54,
            [QtyTransactionEvent]
            DepartmentRequisitionApprove = 55,
            [QtyTransactionEvent]
            DepartmentRequisitionCancel = 56,
            [QtyTransactionEvent]
            StorageLocationRequisitionApprove = 57,
            [QtyTransactionEvent]
            StorageLocationRequisitionCancel = 58,
            [QtyTransactionEvent]
            Migration = 59,
        }

        #endregion

    }
}
