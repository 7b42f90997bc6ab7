/*
 * Holds one read-only row of the stockroom.qvStockItemInstanceInfo source. The row is a single
 * stock item instance with its batch, item, location, owner department, operator and user details.
 * It also carries flags for booking, shipping and activity, and for which dates or identifiers the
 * item requires. The Key field Id and the VirtualColumn fields pair with columns, are never
 * assigned here, and are exposed only through getters. CanUpdateStock and CanViewStock check the
 * current user's rights over stock instances. They read no field of the row, so every instance
 * gives the same answer for the same user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Stock item instances with their item, location, owner and operator.
    /// </summary>
    [Table("stockroom.qvStockItemInstanceInfo")]
    public class QvStockItemInstanceInfo : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Id is the row's key. StockItemDistributionId and StockItemBatchId, further down, link
        /// the instance to a distribution and a batch as plain ints, so an unset link reads 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [VirtualColumn("BatchIdentifier")]
        private string batchIdentifier;
        [VirtualColumn("Booked")]
        private bool booked;
        [VirtualColumn("CategoryName")]
        private string categoryName;
        [VirtualColumn("Code")]
        private string code;
        [VirtualColumn("DepartmentId")]
        private int? departmentId;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("Description")]
        private string description;
        /// <summary>
        /// ExpirationDate and ServiceDate are nullable, and the IsExpirationDateRequired and
        /// IsServiceDateRequired flags are stored as separate fields. Nothing in this class checks
        /// that a required date is actually present.
        /// </summary>
        [VirtualColumn("ExpirationDate")]
        private DateTime? expirationDate;
        [VirtualColumn("Identifier")]
        private string identifier;
        [VirtualColumn("Information")]
        private string information;
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;
        [VirtualColumn("IsExpirationDateRequired")]
        private bool isExpirationDateRequired;
        [VirtualColumn("IsIdentifierRequired")]
        private bool isIdentifierRequired;
        /// <summary>
        /// IsOperatorAvailable and IsOwnerAvailable are read from their own columns. They are not
        /// computed here from OperatorUserId or OwnerDepartmentId.
        /// </summary>
        [VirtualColumn("IsOperatorAvailable")]
        private bool isOperatorAvailable;
        [VirtualColumn("IsOwnerAvailable")]
        private bool isOwnerAvailable;
        [VirtualColumn("IsServiceDateRequired")]
        private bool isServiceDateRequired;
        [VirtualColumn("IsShipped")]
        private bool isShipped;
        [VirtualColumn("IsStorageLocation")]
        private bool isStorageLocation;
        [VirtualColumn("ItemAccountId")]
        private int itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [VirtualColumn("ItemId")]
        private int itemId;
        [VirtualColumn("ItemMake")]
        private string itemMake;
        [VirtualColumn("ItemName")]
        private string itemName;
        /// <summary>
        /// LocationId is nullable here, unlike in the distribution row, so an instance can carry no
        /// location. LocationSectionId stays a plain int.
        /// </summary>
        [VirtualColumn("LocationId")]
        private int? locationId;
        [VirtualColumn("LocationName")]
        private string locationName;
        [VirtualColumn("LocationSectionId")]
        private int locationSectionId;
        [VirtualColumn("MakerId")]
        private int? makerId;
        [VirtualColumn("OperatorUserFullName")]
        private string operatorUserFullName;
        [VirtualColumn("OperatorUserId")]
        private int? operatorUserId;
        [VirtualColumn("OwnerDepartmentId")]
        private int? ownerDepartmentId;
        [VirtualColumn("OwnerDepartmentName")]
        private string ownerDepartmentName;
        /// <summary>
        /// ReceivedDate is non-nullable, so it reads DateTime.MinValue until the row is filled.
        /// </summary>
        [VirtualColumn("ReceivedDate")]
        private DateTime receivedDate;
        [VirtualColumn("RequisitionNumber")]
        private string requisitionNumber;
        [VirtualColumn("ServiceDate")]
        private DateTime? serviceDate;
        [VirtualColumn("StockId")]
        private int stockId;
        [VirtualColumn("StockItemBatchId")]
        private int stockItemBatchId;
        [VirtualColumn("StockItemDistributionId")]
        private int stockItemDistributionId;
        [VirtualColumn("StockRequisitionId")]
        private int stockRequisitionId;
        [VirtualColumn("UnitOfMeasure")]
        private string unitOfMeasure;
        [VirtualColumn("UnitOfMeasureId")]
        private int unitOfMeasureId;
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [VirtualColumn("UserId")]
        private int? userId;

        #endregion

        #region Constructors

        public QvStockItemInstanceInfo()
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string BatchIdentifier => batchIdentifier;

        public bool Booked => booked;

        public string CategoryName => categoryName;

        public string Code => code;

        public int? DepartmentId => departmentId;

        public string DepartmentName => departmentName;

        public string Description => description;

        public DateTime? ExpirationDate => expirationDate;

        public string Identifier => identifier;

        public string Information => information;

        public bool IsActive => isActive;

        public bool IsDeleted => isDeleted;

        public bool IsExpirationDateRequired => isExpirationDateRequired;

        public bool IsIdentifierRequired => isIdentifierRequired;

        public bool IsOperatorAvailable => isOperatorAvailable;

        public bool IsOwnerAvailable => isOwnerAvailable;

        public bool IsServiceDateRequired => isServiceDateRequired;

        public bool IsShipped => isShipped;

        public bool IsStorageLocation => isStorageLocation;

        public int ItemAccountId => itemAccountId;

        public string ItemAccountName => itemAccountName;

        public int ItemId => itemId;

        public string ItemMake => itemMake;

        public string ItemName => itemName;

        public int? LocationId => locationId;

        public string LocationName => locationName;

        public int LocationSectionId => locationSectionId;

        public int? MakerId => makerId;

        public string OperatorUserFullName => operatorUserFullName;

        public int? OperatorUserId => operatorUserId;

        public int? OwnerDepartmentId => ownerDepartmentId;

        public string OwnerDepartmentName => ownerDepartmentName;

        public DateTime ReceivedDate => receivedDate;

        public string RequisitionNumber => requisitionNumber;

        public DateTime? ServiceDate => serviceDate;

        public int StockId => stockId;

        public int StockItemBatchId => stockItemBatchId;

        public int StockItemDistributionId => stockItemDistributionId;

        public int StockRequisitionId => stockRequisitionId;

        public string UnitOfMeasure => unitOfMeasure;

        public int UnitOfMeasureId => unitOfMeasureId;

        public string UserFullName => userFullName;

        public int? UserId => userId;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the current user and returns true at once for a system user, because || skips the
        /// permission call. Otherwise it asks HasEditPermission for StockInstance objects with All
        /// access. User.CurrentUser must be a User instance: a null makes the IsSystem read throw a
        /// NullReferenceException, and any other type makes the cast throw an InvalidCastException.
        /// </summary>
        public bool CanUpdateStock()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All);
        }

        /// <summary>
        /// Same check as CanUpdateStock, with HasViewPermission in place of HasEditPermission. The
        /// system-user short cut and the current-user precondition are the same.
        /// </summary>
        public bool CanViewStock()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All);
        }

        #endregion
    }
}
