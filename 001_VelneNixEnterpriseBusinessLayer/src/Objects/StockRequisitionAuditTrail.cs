/*
 * Records one event in a stock requisition's history as a row of the
 * stockroom.StockRequisitionAuditTrail table, keyed by requisition id plus event order.
 * Constructors stamp each event with its kind, acting user, comments and the current UTC time, and
 * can add a secondary user for two-user events. Fields marked as virtual columns are never
 * assigned in this class and are exposed read-only. The related requisition and users are built
 * lazily from their ids, and the lazily built requisition drives the update and delete permission
 * checks.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	[Table("stockroom.StockRequisitionAuditTrail")]
	public class StockRequisitionAuditTrail : PersistentEntity
	{
		/// <summary>
		/// Both key fields together identify a row: one requisition has many events, told apart by
		/// EventOrder.
		/// </summary>
		[Key]
		[Column("StockRequisitionId")]
		private int stockRequisitionId;
		[Key]
		[Column("EventOrder")]
		private int eventOrder;

		[Column("StockRequisitionEventId")]
		private StockRequisitionEvent stockRequisitionEventId;
		[Column("EventDate")]
		private DateTime eventDate;
		[Column("EventUserComment")]
		private string userComment;
		[Column("EventSystemComment")]
		private string systemComment;
		[Column("TransRefNumber")]
		private string transRefNumber;
		[Column("UserId")]
		private int userId;
		[Column("UserName")]
		private string userName;
		[Column("SecondaryUserId")]
		private int? secondaryUserId;
		[Column("SecondaryUserName")]
		private string secondaryUserName;

		/// <summary>
		/// From here down only getters exist, so callers cannot change these values through this
		/// class.
		/// </summary>
		[VirtualColumn("CreatedOn")]
		private DateTime? requisitionDateCreated;
		[VirtualColumn("Type")]
		private StockRequisition.StockRequisitionType requisitionType;

		[VirtualColumn("StockRequisitionItemId")]
		private int stockrequsitionItemId;
		[VirtualColumn("StockRequisitionItemCode")]
		private string stockrequsitionItemCode;
		[VirtualColumn("StockRequisitionItemName")]
		private string stockRequisitionItemName;
		[VirtualColumn("ItemQty")]
		private decimal qty;
		[VirtualColumn("UnitOfMeasure")]
		private string unitOfMeasure;

		[VirtualColumn("RequisitionNumber")]
		private string requisitionNumber;
		[VirtualColumn("Identifier")]
		private string identifier;
		[VirtualColumn("ExpirationDate")]
		private DateTime? expirationDate;
		[VirtualColumn("ServiceDate")]
		private DateTime? serviceDate;
		[VirtualColumn("Information")]
		private string instanceDescription;
		[VirtualColumn("ItemInstanceInfoId")]
		private int? itemInstanceInfoId;

		[VirtualColumn("ItemAccountId")]
		private int itemAccountId;
		[VirtualColumn("ItemAccountName")]
		private string itemAccountName;
		[VirtualColumn("ItemMaker")]
		private string itemMaker;
		[VirtualColumn("StockRequisitionStatus")]
		private StockRequisition.StockRequisitionStatus stockRequisitionStatus;
		[VirtualColumn("StockRequisitionStockQueueStatus")]
		private StockRequisition.QueueStatus stockRequisitionStockQueueStatus;

		/// <summary>
		/// Caches for the lazily built related objects; each stays null until first read or set.
		/// </summary>
		private StockRequisition stockRequisition;
		private User user;
		private User secondaryUser;

		#region Properties
		public int StockRequisitionId
		{
			get => stockRequisitionId;
			set => stockRequisitionId = value;
		}
		/// <summary>
		/// No constructor or setter assigns eventOrder, so it stays 0 in every object built by
		/// these constructors.
		/// </summary>
		public int EventOrder => this.eventOrder;
		public StockRequisitionEvent StockRequisitionEventId
		{
			get => this.stockRequisitionEventId;
			set => this.stockRequisitionEventId = value;
		}
		public DateTime EventDate
		{
			get => this.eventDate;
			set => this.eventDate = value;
		}
		public string UserComment
		{
			get => this.userComment;
			set => this.userComment = value;
		}
		public string SystemComment
		{
			get => this.systemComment;
			set => this.systemComment = value;
		}
		public string TransRefNumber
		{
			get => this.transRefNumber;
			set => this.transRefNumber = value;
		}
		public int UserId
		{
			get => this.userId;
			set => this.userId = value;
		}
		public string UserName
		{
			get => this.userName;
			set => this.userName = value;
		}
		public int? SecondaryUserId
		{
			get => this.secondaryUserId;
			set => this.secondaryUserId = value;
		}
		public string SecondaryUserName
		{
			get => this.secondaryUserName;
			set => this.secondaryUserName = value;
		}
		public DateTime? RequisitionDateCreated => this.requisitionDateCreated;
		public StockRequisition.StockRequisitionType RequisitionType => this.requisitionType;
		public int StockrequsitionItemId => this.stockrequsitionItemId;
		public string StockrequsitionItemCode => this.stockrequsitionItemCode;
		public string StockrequsitionItemName => this.stockRequisitionItemName;
		public decimal ItemQty => this.qty;
		public string UnitOfMEasure => this.unitOfMeasure;
		public string RequisitionNumber => this.requisitionNumber;
		public string Identifier => this.identifier;
		public DateTime? ExpirationDate => this.expirationDate;
		public DateTime? ServiceDate => this.serviceDate;
		public string InstanceDescription => this.instanceDescription;
		public int? ItemInstanceInfoId => this.itemInstanceInfoId;
		public int ItemAccountId => itemAccountId;
		public string ItemAccountName => itemAccountName;
		public string ItemMaker => itemMaker;
		public StockRequisition.StockRequisitionStatus StockRequisitionStatus => stockRequisitionStatus;
		public StockRequisition.QueueStatus StockRequisitionStockQueueStatus => stockRequisitionStockQueueStatus;
		public StockRequisition StockRequisition
		{
			// Builds the requisition from StockRequisitionId on first read and keeps it. With an
			// id of 0 nothing is built and null is returned. Changing StockRequisitionId
			// afterwards does not refresh an object already cached.
			get { if (this.stockRequisition == null && this.StockRequisitionId != 0) this.stockRequisition = new StockRequisition(this.StockRequisitionId); return this.stockRequisition; }
			// Keeps the id and the cached object in step; value must be non-null because its Id is
			// read first.
			set { this.StockRequisitionId = value.Id; this.stockRequisition = value; }
		}
		public User User
		{
			get { if (this.user == null && (this.userId != 0)) this.user = new User(this.userId); return this.user; }
			set { this.UserId = value.Id; this.user = value; }
		}
		public User SecondaryUser
		{
			// Only a SecondaryUserId that has a value and is non-zero produces a user; null and 0
			// both return null.
			get { if (this.secondaryUser == null && (this.secondaryUserId.HasValue && this.secondaryUserId != 0)) this.secondaryUser = new User(this.secondaryUserId.Value); return this.secondaryUser; }
			// Takes the id from value, so value must be non-null; a null secondary user is
			// expressed through SecondaryUserId = null instead.
			set { this.SecondaryUserId = value.Id; this.secondaryUser = value; }
		}
		#endregion

		#region Constructors
		public StockRequisitionAuditTrail() : base()
		{
			// Starts SystemComment as empty rather than null; the longer constructors overwrite it
			// with their systemComment argument, which also defaults to empty.
			this.SystemComment = string.Empty;
		}

		public StockRequisitionAuditTrail(int stockRequisitionId, StockRequisitionEvent stockRequisitionEventId)
			: this() {
			StockRequisitionId = stockRequisitionId;
			this.stockRequisitionEventId = stockRequisitionEventId;
		}

		/// <summary>
		/// Single-user event: the secondary user is cleared and the transaction reference emptied.
		/// EventDate is taken from DateTime.UtcNow, so it marks the moment of construction, not of
		/// saving.
		/// </summary>
		public StockRequisitionAuditTrail(int requisitionId, int userId, string userName, string comment,
			StockRequisitionEvent stockRequisitionEvent, string systemComment = "") : this(requisitionId, stockRequisitionEvent)
		{
			this.UserId = userId;
			this.UserName = userName;
			this.UserComment = comment;
			this.SecondaryUserId = null;
			this.TransRefNumber = string.Empty;
			this.SystemComment = systemComment;
			this.EventDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Two-user event: forwardedById becomes SecondaryUserId and approverName becomes
		/// SecondaryUserName, while userId and userName stay the primary actor. The other fields
		/// are set as in the single-user constructor.
		/// </summary>
		public StockRequisitionAuditTrail(int requisitionId, int userId, int forwardedById, string userName, string approverName,
			string comment, StockRequisitionEvent stockRequisitionEvent, string systemComment = "") : this(requisitionId, stockRequisitionEvent)
		{
			this.UserId = userId;
			this.UserName = userName;
			this.UserComment = comment;
			this.SecondaryUserName = approverName;
			this.SecondaryUserId = forwardedById;
			this.TransRefNumber = string.Empty;
			this.SystemComment = systemComment;
			this.EventDate = DateTime.UtcNow;
		}
		#endregion

		/// <summary>
		/// Reading StockRequisition here loads it lazily, so the id must be non-zero or a
		/// requisition assigned beforehand. Location2External requisitions always allow updates;
		/// other types allow them only when the current user is a system user.
		/// </summary>
		public override bool CanUpdate()
		{
			if (this.StockRequisition.Type == StockRequisition.StockRequisitionType.Location2External) return true;
			User user = User.CurrentUser as User;
			return user.IsSystem;
		}

		/// <summary>
		/// Same rule as CanUpdate, applied to deletes.
		/// </summary>
		public override bool CanDelete()
		{
			if (this.StockRequisition.Type == StockRequisition.StockRequisitionType.Location2External) return true;
			User user = User.CurrentUser as User;
			return user.IsSystem;
		}

		/// <summary>
		/// Inserts are allowed without any check, so any user can append audit events.
		/// </summary>
		public override bool CanInsert()
		{
			return true;
		}

		/// <summary>
		/// These numbers are mapped through the StockRequisitionEventId column, so existing members
		/// must keep their values. No members exist between 28 and 39, so a new event needs a
		/// number not already used.
		/// </summary>
		public enum StockRequisitionEvent
		{
			Created = 1,
			Updated = 2,
			Forwarded = 3,
			Reviewed = 4,
			Approved = 5,
			Rejected = 6,
			Printed = 7,
			Emailed = 8,
			Cancelled = 9,
			Edited = 10,
			Closed = 11,
			ClosedIncomplete = 12,
			GoodsReceived = 13,
			GoodsReturned = 14,
			PendingChangesApproved = 15,
			PendingChangesRejected = 16,
			Reopened = 17,
			PendingChangesForwarded = 18,
			DocumentUploaded = 19,
			DocumentDownloaded = 20,
			DocumentUpdated = 21,
			DocumentDeleted = 22,
			PendingChangesAuthorised = 23,
			StockRequisitionAuthorised = 24,
			SendWithEmail = 25,
			NotSendWithEmail = 26,
			IncreaseDepartmentBudget = 27,
			GoodsSent = 28,
			GoodsUnbooked = 39,
			NotificationSent = 40,
			PendingChangesCancelled = 41,
			TransferSaved = 42,
		}
	}
}
