/*
 * Wraps a business-layer StockRequisitionAuditTrail entry that records one event on a stock
 * requisition, along with the acting user and an optional secondary user. The writable properties
 * pass straight through to Target. A long run of read-only properties exposes requisition and item
 * details held on the entry, casting stored numbers to SlStockRequisition enums. A new entry is
 * built from a requisition id and an event, then persisted through Save, which hands the work to
 * the entity.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockRequisitionAuditTrail : SlObject<StockRequisitionAuditTrail>
    {
        /// <summary>
        /// Only Created and the last five members have explicit numbers; the rest count up from 1,
        /// so Updated is 2 and StockRequisitionAuthorised is 24. Inserting a member anywhere in
        /// that implicit run shifts every later number and pushes StockRequisitionAuthorised to 25,
        /// the same value as SendWithEmail.
        /// </summary>
        public enum StockRequisitionEvent
        {
            Created = 1,
            Updated,
            Forwarded,
            Reviewed,
            Approved,
            Rejected,
            Printed,
            Emailed,
            Cancelled,
            Edited,
            Closed,
            ClosedIncomplete,
            GoodsReceived,
            GoodsReturned,
            PendingChangesApproved,
            PendingChangesRejected,
            Reopened,
            PendingChangesForwarded,
            DocumentUploaded,
            DocumentDownloaded,
            DocumentUpdated,
            DocumentDeleted,
            PendingChangesAuthorised,
            StockRequisitionAuthorised,
            SendWithEmail = 25,
            NotSendWithEmail = 26,
            IncreaseDepartmentBudget = 27,
            GoodsSent = 28,
            NotificationSent = 40
        }

        #region Properties

        public int StockRequisitionId
        {
            get { return Target.StockRequisitionId; }
            set { Target.StockRequisitionId = value; }
        }

        /// <summary>
        /// Has no setter here; the value comes only from the entity.
        /// </summary>
        public int EventOrder => Target.EventOrder;

        public SlStockRequisitionAuditTrail.StockRequisitionEvent Event
        {
            // The getter goes through EnumMap.ByName, whereas the setter casts the number into
            // StockRequisitionAuditTrail.StockRequisitionEvent.
            get { return EnumMap.ByName<StockRequisitionEvent>(Target.StockRequisitionEventId); }
            set { Target.StockRequisitionEventId = (StockRequisitionAuditTrail.StockRequisitionEvent)value; }
        }

        public DateTime EventDate
        {
            get { return Target.EventDate; }
            set { Target.EventDate = value; }
        }

        public string UserComment
        {
            get { return Target.UserComment; }
            set { Target.UserComment = value; }
        }

        public string SystemComment
        {
            get { return Target.SystemComment; }
            set { Target.SystemComment = value; }
        }

        public string TransRefNumber
        {
            get { return Target.TransRefNumber; }
            set { Target.TransRefNumber = value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public string UserName
        {
            get { return Target.UserName; }
            set { Target.UserName = value; }
        }

        public int? SeccondaryUserId
        {
            get { return Target.SecondaryUserId; }
            set { Target.SecondaryUserId = value; }
        }

        public string SeccondaryUserName
        {
            get { return Target.SecondaryUserName; }
            set { Target.SecondaryUserName = value; }
        }

        /// <summary>
        /// From here to StockRequisitionStockQueueStatus, every property is read-only and only
        /// reflects what Target holds.
        /// </summary>
        public DateTime? RequisitionDateCreated => Target.RequisitionDateCreated; 

        public int StockrequsitionItemId => Target.StockrequsitionItemId;

        public string StockrequsitionItemCode => Target.StockrequsitionItemCode;

        public string StockrequsitionItemName => Target.StockrequsitionItemName;

        public decimal ItemQty => Target.ItemQty;

        public string UnitOfMeasure => Target.UnitOfMEasure;

        /// <summary>
        /// Numeric cast from the entity's value. A number with no matching
        /// SlStockRequisition.StockRequisitionType member still converts, giving an unnamed enum
        /// value rather than an error.
        /// </summary>
        public SlStockRequisition.StockRequisitionType RequisitionType => (SlStockRequisition.StockRequisitionType)Target.RequisitionType;

        public string RequisitionNumber => Target.RequisitionNumber;

        public string Identifier => Target.Identifier;

        public DateTime? ExpirationDate => Target.ExpirationDate;

        public DateTime? ServiceDate => Target.ServiceDate;

        public string InstanceDescription => Target.InstanceDescription;

        public int? ItemInstanceInfoId => Target.ItemInstanceInfoId;

        public int ItemAccountId => Target.ItemAccountId;

        public string ItemAccountName => Target.ItemAccountName;

        public string ItemMaker => Target.ItemMaker;

        public SlStockRequisition.StockRequisitionStatus StockRequisitionStatus => (SlStockRequisition.StockRequisitionStatus)Target.StockRequisitionStatus;

        public SlStockRequisition.QueueStatus StockRequisitionStockQueueStatus => (SlStockRequisition.QueueStatus)Target.StockRequisitionStockQueueStatus;



        #endregion

        #region Property Links

        public SlStockRequisition StockRequisition
        {
            // The getter casts the entity's linked requisition to SlStockRequisition, and the
            // setter assigns the wrapper straight back onto the entity.
            get { return (SlStockRequisition)Target.StockRequisition; }
            set { Target.StockRequisition = value; }
        }

        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = value; }
        }

        public SlUser SecondaryUser
        {
            get { return (SlUser)Target.SecondaryUser; }
            set { Target.SecondaryUser = value; }
        }
        #endregion




        #region Constructors

        public SlStockRequisitionAuditTrail()
        {
        }

        /// <summary>
        /// Creates a fresh entity for the given requisition and event and stores it in targetEntity
        /// directly, instead of passing it to a base constructor. The event is cast by number into
        /// the business enum.
        /// </summary>
        public SlStockRequisitionAuditTrail(int stockRequisitionId, SlStockRequisitionAuditTrail.StockRequisitionEvent stockRequisitionEventId)
        {
            targetEntity = new StockRequisitionAuditTrail(stockRequisitionId, (StockRequisitionAuditTrail.StockRequisitionEvent)stockRequisitionEventId);
        }

        /// <summary>
        /// Wraps an existing entry; the implicit conversion from StockRequisitionAuditTrail uses
        /// this constructor.
        /// </summary>
        protected internal SlStockRequisitionAuditTrail(StockRequisitionAuditTrail auditTrail) : base(auditTrail)
        {

        }

        #endregion

        #region Conversion Operators

        public static implicit operator StockRequisitionAuditTrail(SlStockRequisitionAuditTrail slAuditTrail)
        {
            // A null wrapper yields a null entity.
            return slAuditTrail?.Target;
        }

        public static implicit operator SlStockRequisitionAuditTrail(StockRequisitionAuditTrail auditTrail)
        {
            // A null entity yields null rather than an empty wrapper; otherwise every conversion
            // builds a new wrapper.
            return auditTrail == null ? null : new SlStockRequisitionAuditTrail(auditTrail);
        }

        #endregion

        #region CRUD

        /// <summary>
        /// Returns the entity's own Save result unchanged, with no checks added in this layer.
        /// </summary>
        public bool Save()
        {
            return Target.Save();
        }

        #endregion
    }
}
