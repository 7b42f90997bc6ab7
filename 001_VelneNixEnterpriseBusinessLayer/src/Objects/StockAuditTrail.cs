/*
 * Holds one row of a stock's movement history as a plain data entity: each mapped field stores a
 * column value, and its property reads and writes that value with no checks. The kind of event is
 * held in the nested StockRequisitionEvent enum. The two small enums StockAuditTrailEvent and
 * StockEvent reuse its numbers under other names, so a value cast from one enum to another through
 * its integer keeps the same number. No code in this class loads or saves; that behaviour comes
 * from the PersistentEntity base.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One movement recorded in a stock's history.
    /// </summary>
    [Table("stockroom.StockAuditTrail")]
    public class StockAuditTrail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key. It has no initializer, so it stays zero until the id constructor or the Id
        /// setter assigns it.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("EventDate")]
        private DateTime eventDate;
        [Column("InputQuantity")]
        private decimal inputQuantity;
        /// <summary>
        /// Nullable, so a movement can be recorded with no instance. The same holds for the three
        /// other nullable ids below.
        /// </summary>
        [Column("InstanceId")]
        private int? instanceId;
        [Column("OutputQuantity")]
        private decimal outputQuantity;
        [Column("Quantity")]
        private decimal quantity;
        [Column("RequisitionNumber")]
        private string requisitionNumber;
        [Column("StockItemDistributionIdFor")]
        private int? stockItemDistributionIdFor;
        [Column("StockItemDistributionIdFrom")]
        private int? stockItemDistributionIdFrom;
        /// <summary>
        /// Typed as the nested enum, so a stored number is read back as a StockRequisitionEvent
        /// member. A number with no matching member still fits, since a C# enum accepts any value
        /// of its underlying int.
        /// </summary>
        [Column("StockRequisitionEventId")]
        private StockAuditTrail.StockRequisitionEvent stockRequisitionEventId;
        [Column("StockRequisitionId")]
        private int? stockRequisitionId;
        [Column("SystemComment")]
        private string systemComment;
        [Column("TotalQuantity")]
        private decimal totalQuantity;
        [Column("UserComment")]
        private string userComment;
        [Column("UserId")]
        private int userId;
        /// <summary>
        /// The only field here marked VirtualColumn rather than Column.
        /// </summary>
        [VirtualColumn("UserName")]
        private string userName;

        #endregion

        #region Constructors

        public StockAuditTrail()
        {
        }

        /// <summary>
        /// Sets only the key and leaves every other field at its default, for callers that already
        /// know which row they want.
        /// </summary>
        public StockAuditTrail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime EventDate
        {
            get { return eventDate; }
            set { eventDate = value; }
        }

        public decimal InputQuantity
        {
            get { return inputQuantity; }
            set { inputQuantity = value; }
        }

        public int? InstanceId
        {
            get { return instanceId; }
            set { instanceId = value; }
        }

        public decimal OutputQuantity
        {
            get { return outputQuantity; }
            set { outputQuantity = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public string RequisitionNumber
        {
            get { return requisitionNumber; }
            set { requisitionNumber = value; }
        }

        public int? StockItemDistributionIdFor
        {
            get { return stockItemDistributionIdFor; }
            set { stockItemDistributionIdFor = value; }
        }

        public int? StockItemDistributionIdFrom
        {
            get { return stockItemDistributionIdFrom; }
            set { stockItemDistributionIdFrom = value; }
        }

        public StockAuditTrail.StockRequisitionEvent StockRequisitionEventId
        {
            get { return stockRequisitionEventId; }
            set { stockRequisitionEventId = value; }
        }

        public int? StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        public string SystemComment
        {
            get { return systemComment; }
            set { systemComment = value; }
        }

        public decimal TotalQuantity
        {
            get { return totalQuantity; }
            set { totalQuantity = value; }
        }

        public string UserComment
        {
            get { return userComment; }
            set { userComment = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        #endregion

        /// <summary>
        /// The returns' events under the names their requisitions use; the numbers are the
        /// StockRequisitionEvent ones.
        /// </summary>
        public enum StockAuditTrailEvent
        {
            /// <summary>
            /// Equals 43, the number of StockRequisitionEvent.ReturnFromUser, so casting either
            /// member to int gives the same value.
            /// </summary>
            StockRequisitionReturnFromUser = StockRequisitionEvent.ReturnFromUser
        }

        public enum StockEvent
        {
            /// <summary>
            /// Equals 44, so (StockRequisitionEvent)StockEvent.ReturnFromDepartment yields
            /// StockRequisitionEvent.ReturnFromDepartment.
            /// </summary>
            ReturnFromDepartment = StockRequisitionEvent.ReturnFromDepartment
        }

        public enum StockRequisitionEvent
        {
            /// <summary>
            /// Every number is explicit and there are gaps (no 23, 24, 27, 28, 35, 37 or 39), so
            /// members cannot be assumed consecutive. Renumbering ReturnFromUser or
            /// ReturnFromDepartment would also change the two enums above that copy 43 and 44.
            /// </summary>
            DocumentUploaded = 19,
            DocumentDownloaded = 20,
            DocumentUpdated = 21,
            DocumentDeleted = 22,
            SendWithEmail = 25,
            NotSendWithEmail = 26,
            Added = 29,
            Moved = 30,
            Deleted = 31,
            Booked = 32,
            Unbooked = 33,
            Changed = 34,
            Returned = 36,
            Assigned = 38,
            NotificationSent = 40,
            ReceiveIntoWarehouse = 41,
            WriteOff = 42,
            ReturnFromUser = 43,
            ReturnFromDepartment = 44,
            ShipmentSendingToAnotherWarehouse = 45,
            ShipmentReceivingByWarehouse = 46,
            PurchaseOrderReceiving = 47,
            PurchaseOrderReturn = 48,
            ShipmentSendingToUser = 49,
            ShipmentSendingToDepartment = 50,
            ShipmentReceivingByUser = 51,
            ShipmentReceivingByDepartment = 52,
            PersonalRequisitionApprove = 53,
            PersonalRequisitionCancel = 54,
            DepartmentRequisitionApprove = 55,
            DepartmentRequisitionCancel = 56,
            StorageLocationRequisitionApprove = 57,
            StorageLocationRequisitionCancel = 58,
            Migration = 59,
            /// <summary>
            /// Has no explicit value, so C# gives it 60, one more than Migration. Its value follows
            /// whatever member comes just before it, so adding or renumbering a member above it
            /// changes its number.
            /// </summary>
            RequisitionCancelled
        }
    }
}
