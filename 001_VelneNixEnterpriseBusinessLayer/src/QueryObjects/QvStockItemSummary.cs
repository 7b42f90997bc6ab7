/*
 * Represents one read-only stock summary row from the stockroom.qvStockItemSummary view, keyed by
 * item, location and item account. It carries booked, actual, requested and sent quantities, stock
 * thresholds and alert flags. A caller builds it with the three key values and calls Load, which
 * adds the current user's id to those keys as named parameters. CanView and CanUpdate then decide
 * access from the current user's stock-instance permissions and this row's LocationId, so their
 * answers depend on the key having been set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Permission;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("stockroom.qvStockItemSummary")]
	public class QvStockItemSummary : VolatileEntity
	{
		/// <summary>
		/// Parameter names passed to Load. The last three match the VirtualColumn names of the key
		/// fields, while UserId has no matching column in this class.
		/// </summary>
		private const string USER_ID = "UserId";
		private const string ITEM_ID = "ItemId";
		private const string LOCATION_ID = "LocationId";
		private const string ITEM_ACCOUNT_ID = "ItemAccountId";

		/// <summary>
		/// This Key attribute applies to itemId below, because the region directive is not a
		/// member. Together with the two Key fields that follow, it forms a three-part key.
		/// </summary>
		[Key]
		#region Columns
		[VirtualColumn("ItemId")]
		private int itemId = 0;

		[Key]
		[VirtualColumn("LocationId")]
		private int locationId = 0;
		
		[Key]
		[VirtualColumn("ItemAccountId")]
		private int itemAccountId = 0;
		
		[VirtualColumn("BookedQuantity")]
		private decimal bookedQuantity = 0;
		
		[VirtualColumn("BookedQuantitySum")]
		private decimal bookedQuantitySum = 0;
		
		[VirtualColumn("ActualQuantity")]
		private decimal actualQuantity = 0;
		
		[VirtualColumn("ActualQuantitySum")]
		private decimal actualQuantitySum = 0;
		
		[VirtualColumn("Quantity")]
		private decimal quantity = 0;
		
		[VirtualColumn("QuantitySum")]
		private decimal quantitySum = 0;
		
		[VirtualColumn("RequestedByQuantity")]
		private decimal requestedByQuantity = 0;
		
		[VirtualColumn("RequestedByQuantitySum")]
		private decimal requestedByQuantitySum = 0;
		
		[VirtualColumn("RequestedFromQuantity")]
		private decimal requestedFromQuantity = 0;
		
		[VirtualColumn("RequestedFromQuantitySum")]
		private decimal requestedFromQuantitySum = 0;

		[VirtualColumn("SentToQuantitySum")]
		private decimal sentToQuantitySum = 0;

		[VirtualColumn("LocationName")]
		private string locationName = null;
		
		[VirtualColumn("ItemAccountName")]
		private string itemAccountName = null;
		
		[VirtualColumn("IsIdentifierRequired")]
		private bool isIdentifierRequired = false;
		
		[VirtualColumn("IsExpirationDateRequired")]
		private bool isExpirationDateRequired = false;
		
		[VirtualColumn("IsServiceDateRequired")]
		private bool isServiceDateRequired = false;
		
		[VirtualColumn("ItemMake")]
		private string itemMake = null;
		
		[VirtualColumn("ItemName")]
		private string itemName = null;
		
		[VirtualColumn("CategoryName")]
		private string categoryName = null;
		
		[VirtualColumn("ItemCode")]
		private string itemCode = null;
		
		[VirtualColumn("IsStorageLocation")]
		private bool isStorageLocation = false;
		
		[VirtualColumn("BaseUOMSentTo")]
		private decimal baseUOMSentTo = 0;
		
		[VirtualColumn("MinQty")]
		private decimal? minimumQuantity = null;
		
		[VirtualColumn("MaxQty")]
		private decimal? maximumQuantity = null;
		
		[VirtualColumn("PointOfReorderQty")]
		private decimal? pointOfReorderQuantity = null;
		
		[VirtualColumn("NotificationFlag")]
		private string notificationFlag = null;
		
		[VirtualColumn("BackorderFlag")]
		private bool backorderFlag = false;
		
		[VirtualColumn("MinimumFlag")]
		private bool minimumFlag = false;
		
		[VirtualColumn("DowntrendFlag")]
		private bool downtrendFlag = false;
		
		[VirtualColumn("MaximumFlag")]
		private bool maximumFlag = false;
		
		[VirtualColumn("PointOfReorderFlag")]
		private bool pointOfReorderFlag = false;

		[VirtualColumn("UnitOfMeasure")]
		private string unitOfMeasure = null;
		#endregion

		#region Properties
		public Int32 ItemId
		{
			get
			{
				return this.itemId;
			}
		}
		
		public Int32 LocationId
		{
			get
			{
				return this.locationId;
			}
		}
		
		public Int32 ItemAccountId
		{
			get
			{
				return this.itemAccountId;
			}
		}
		
		public decimal BookedQuantity
		{
			get
			{
				return this.bookedQuantity;
			}
		}
		
		public decimal ActualQuantity
		{
			get
			{
				return this.actualQuantity;
			}
		}
		
		public decimal Quantity
		{
			get
			{
				return this.quantity;
			}
		}
		
		public decimal RequestedByQuantity
		{
			get
			{
				return this.requestedByQuantity;
			}
		}
		
		public decimal RequestedFromQuantity
		{
			get
			{
				return this.requestedFromQuantity;
			}
		}
		
		public String LocationName
		{
			get
			{
				return this.locationName;
			}
		}
		
		public string ItemAccountName
		{
			get
			{
				return this.itemAccountName;
			}
		}
		
		public bool IsIdentifierRequired
		{
			get
			{
				return this.isIdentifierRequired;
			}
		}

		public bool IsExpirationDateRequired
		{
			get
			{
				return this.isExpirationDateRequired;
			}
		}
		
		public bool IsServiceDateRequired
		{
			get
			{
				return this.isServiceDateRequired;
			}
		}
		
		public String ItemMake
		{
			get
			{
				return this.itemMake;
			}
		}
		
		public String ItemName
		{
			get
			{
				return this.itemName;
			}
		}
		
		public String CategoryName
		{
			get
			{
				return this.categoryName;
			}
		}
		
		public String ItemCode
		{
			get
			{
				return this.itemCode;
			}
		}
		
		public bool IsStorageLocation
		{
			get
			{
				return this.isStorageLocation;
			}
		}
		
		public decimal ActualQuantitySum
		{
			get
			{
				return this.actualQuantitySum;
			}
		}
		
		public decimal QuantitySum
		{
			get
			{
				return this.quantitySum;
			}
		}
		
		public decimal RequestedByQuantitySum
		{
			get
			{
				return this.requestedByQuantitySum;
			}
		}
		
		public decimal RequestedFromQuantitySum
		{
			get
			{
				return this.requestedFromQuantitySum;
			}
		}
		
		public decimal SentToQuantitySum
		{
			get
			{
				return this.sentToQuantitySum;
			}
		}

		public decimal BaseUOMSentTo
		{
			get
			{
				return this.baseUOMSentTo;
			}
		}
		
		public decimal? MinimumQuantity
		{
			get
			{
				return this.minimumQuantity;
			}
		}
		
		public decimal? MaximumQuantity
		{
			get
			{
				return this.maximumQuantity;
			}
		}
		
		public decimal? PointOfReorderQuantity
		{
			get
			{
				return this.pointOfReorderQuantity;
			}
		}
		
		public string NotificationFlag
		{
			get
			{
				return this.notificationFlag;
			}
		}
		
		public bool BackorderFlag
		{
			get
			{
				return this.backorderFlag;
			}
		}
		
		public bool MinimumFlag
		{
			get
			{
				return this.minimumFlag;
			}
		}
		
		public bool DowntrendFlag
		{
			get
			{
				return this.downtrendFlag;
			}
		}
		
		public bool MaximumFlag
		{
			get
			{
				return this.maximumFlag;
			}
		}
		
		public bool PointOfReorderFlag
		{
			get
			{
				return this.pointOfReorderFlag;
			}
		}
		
		public string UnitOfMeasure
		{
			get
			{
				return this.unitOfMeasure;
			}
		}

		#endregion
		
		/// <summary>
		/// Leaves all three keys at 0, so Load on such an instance queries with ItemId, LocationId
		/// and ItemAccountId of 0.
		/// </summary>
		public QvStockItemSummary()
		{
		}
		
		/// <summary>
		/// Numbered 1 to 5 in the order Min, BackOrder, Downtrend, Max, PointOfReorder. The names
		/// pair with MinimumFlag, BackorderFlag, DowntrendFlag, MaximumFlag and PointOfReorderFlag.
		/// </summary>
		public enum NotificationTypeEnum
		{
			Min = 1, BackOrder = 2, Downtrend = 3, Max = 4, PointOfReorder = 5
		}
		
		/// <summary>
		/// Sets only the key fields; every other column keeps its field default of 0, null or false
		/// here.
		/// </summary>
		public QvStockItemSummary(int itemId, int locationId, int itemAccountId)
		{
			this.itemId = itemId;
			this.locationId = locationId;
			this.itemAccountId = itemAccountId;
		}

		#region CRUD operations
		/// <summary>
		/// Passes string.Empty plus four named values to the base Load overload: the current user's
		/// id from StaticProxy.UserManager, then the three key fields as they stand. The key fields
		/// have no setters, so a specific row needs the three-argument constructor. For example,
		/// new QvStockItemSummary(12, 3, 7).Load() sends UserId, ItemId 12, LocationId 3 and
		/// ItemAccountId 7.
		/// </summary>
		public override bool Load()
		{
			return this.Load(string.Empty,
			                 new KeyValuePair<string, object>(USER_ID, StaticProxy.UserManager.CurrentUser.Id),
			                 new KeyValuePair<string, object>(ITEM_ID, itemId),
			                 new KeyValuePair<string, object>(LOCATION_ID, locationId),
			                 new KeyValuePair<string, object>(ITEM_ACCOUNT_ID, itemAccountId));
		}
		#endregion

		#region Security Handling
		/// <summary>
		/// Grants view when any check passes, tried in this order: a system user; view permission
		/// on all stock instances; own-scope view permission when this row's LocationId equals the
		/// user's LocationId; or a per-location view permission record for this LocationId. The ||
		/// stops at the first true. For example, a user at location 3 with only own-scope
		/// permission can view a row at location 3, but can view a row at location 8 only if a
		/// location permission for 8 exists.
		/// </summary>
		public bool CanView()
		{
			User currentUser = User.CurrentUser as User;
			if (currentUser.IsSystem ||
				currentUser.HasViewPermission(PermissionObjectType.StockInstance, PermissionAccessType.All) ||
				(this.LocationId == currentUser.LocationId && currentUser.HasViewPermission(PermissionObjectType.StockInstance, PermissionAccessType.Own)) ||
				currentUser.GetUserPermissionLocationByPermissionAndLocation(PermissionOperation.View, PermissionObjectType.StockInstance, this.LocationId) != null)
				return true;
			else
				return false;
		}
		
		/// <summary>
		/// Mirrors CanView with edit permissions: a system user, edit on all stock instances,
		/// own-scope edit at the user's own location, or an Edit location permission for this row's
		/// LocationId.
		/// </summary>
		public override bool CanUpdate()
		{
			User currentUser = User.CurrentUser as User;
			if (currentUser.IsSystem ||
				currentUser.HasEditPermission(PermissionObjectType.StockInstance, PermissionAccessType.All) ||
				(this.LocationId == currentUser.LocationId && currentUser.HasEditPermission(PermissionObjectType.StockInstance, PermissionAccessType.Own)) ||
			    currentUser.GetUserPermissionLocationByPermissionAndLocation(PermissionOperation.Edit, PermissionObjectType.StockInstance, this.LocationId) != null)
				return true;
			else
				return false;
		}
		#endregion
	}
}
