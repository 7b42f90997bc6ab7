/*
 * Holds one read-only row of the stockroom.qvStockItemDistribution source. The row is a stock item
 * distribution joined with its item, batch, location, department, maker, requisition and user
 * details. Each private field carries the column name it pairs with: the key column Id through Key
 * and Column, all the others through VirtualColumn. Each field is exposed by a same-named
 * property. No field is assigned in this class, so every field keeps its C# default (0, false,
 * null, DateTime.MinValue) until it is filled from the row. Quantity is the only member with a
 * setter; every other value can only be read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Stock item distributions with their item and location.
    /// </summary>
    [Table("stockroom.qvStockItemDistribution")]
    public class QvStockItemDistribution : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Id is the only field marked Key and Column, so it is what identifies the row; every
        /// other field maps through VirtualColumn instead.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The quantities are non-nullable decimals, so they cannot read null and hold 0 when
        /// unset. AvailableQuantity, BookedQuantity and Quantity are kept apart from the BaseUOM
        /// fields, and nothing here converts between them.
        /// </summary>
        [VirtualColumn("AvailableQuantity")]
        private decimal availableQuantity;
        [VirtualColumn("BaseUOMBookedQuantity")]
        private decimal baseUOMBookedQuantity;
        [VirtualColumn("BaseUOMId")]
        private int baseUOMId;
        [VirtualColumn("BaseUOMQuantity")]
        private decimal baseUOMQuantity;
        [VirtualColumn("BatchComment")]
        private string batchComment;
        /// <summary>
        /// The batch dates are nullable, so a batch without an expiration or service date reads
        /// null. ReceivedDate is different: it is a plain DateTime and falls back to
        /// DateTime.MinValue.
        /// </summary>
        [VirtualColumn("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [VirtualColumn("BatchIdentifier")]
        private string batchIdentifier;
        [VirtualColumn("BatchQuantity")]
        private decimal batchQuantity;
        [VirtualColumn("BatchServiceDate")]
        private DateTime? batchServiceDate;
        [VirtualColumn("BookedQuantity")]
        private decimal bookedQuantity;
        [VirtualColumn("CategoryName")]
        private string categoryName;
        /// <summary>
        /// DepartmentId, MakerId and UserId are the only nullable ids in this row. The other ids
        /// are plain int, so they cannot show a missing link as null and read 0 when unset.
        /// </summary>
        [VirtualColumn("DepartmentId")]
        private int? departmentId;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("ExternalStockRequisitionItemId")]
        private int externalStockRequisitionItemId;
        /// <summary>
        /// InitalDiscount and InitalUnitPrice are nullable decimals, so callers must tell a null
        /// apart from a zero price or a zero discount.
        /// </summary>
        [VirtualColumn("InitalDiscount")]
        private decimal? initalDiscount;
        [VirtualColumn("InitalUnitPrice")]
        private decimal? initalUnitPrice;
        [VirtualColumn("IsIdentifierRequired")]
        private bool isIdentifierRequired;
        [VirtualColumn("IsStockable")]
        private bool isStockable;
        [VirtualColumn("ItemAccountId")]
        private int itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [VirtualColumn("ItemDescription")]
        private string itemDescription;
        [VirtualColumn("ItemId")]
        private int itemId;
        [VirtualColumn("ItemName")]
        private string itemName;
        [VirtualColumn("LocationId")]
        private int locationId;
        [VirtualColumn("LocationName")]
        private string locationName;
        [VirtualColumn("LocationSectionId")]
        private int locationSectionId;
        [VirtualColumn("MakerId")]
        private int? makerId;
        [VirtualColumn("MakerName")]
        private string makerName;
        [VirtualColumn("Quantity")]
        private decimal quantity;
        [VirtualColumn("ReceivedDate")]
        private DateTime receivedDate;
        [VirtualColumn("RequisitionNumber")]
        private string requisitionNumber;
        [VirtualColumn("StockId")]
        private int stockId;
        [VirtualColumn("StockItemBatchId")]
        private int stockItemBatchId;
        [VirtualColumn("StockItemBatchParentId")]
        private int stockItemBatchParentId;
        [VirtualColumn("StockItemDistributionParentId")]
        private int stockItemDistributionParentId;
        [VirtualColumn("StockItemId")]
        private int stockItemId;
        [VirtualColumn("StockRequisitionId")]
        private int stockRequisitionId;
        [VirtualColumn("StockRequisitionItemId")]
        private int stockRequisitionItemId;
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

        /// <summary>
        /// The public parameterless constructor does no work, so an object can be created before
        /// any field holds data.
        /// </summary>
        public QvStockItemDistribution()
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public decimal AvailableQuantity => availableQuantity;

        public decimal BaseUOMBookedQuantity => baseUOMBookedQuantity;

        public int BaseUOMId => baseUOMId;

        public decimal BaseUOMQuantity => baseUOMQuantity;

        public string BatchComment => batchComment;

        public DateTime? BatchExpirationDate => batchExpirationDate;

        public string BatchIdentifier => batchIdentifier;

        public decimal BatchQuantity => batchQuantity;

        public DateTime? BatchServiceDate => batchServiceDate;

        public decimal BookedQuantity => bookedQuantity;

        public string CategoryName => categoryName;

        public int? DepartmentId => departmentId;

        public string DepartmentName => departmentName;

        public int ExternalStockRequisitionItemId => externalStockRequisitionItemId;

        public decimal? InitalDiscount => initalDiscount;

        public decimal? InitalUnitPrice => initalUnitPrice;

        public bool IsIdentifierRequired => isIdentifierRequired;

        public bool IsStockable => isStockable;

        public int ItemAccountId => itemAccountId;

        public string ItemAccountName => itemAccountName;

        public string ItemDescription => itemDescription;

        public int ItemId => itemId;

        public string ItemName => itemName;

        public int LocationId => locationId;

        public string LocationName => locationName;

        public int LocationSectionId => locationSectionId;

        public int? MakerId => makerId;

        public string MakerName => makerName;

        /// <summary>
        /// The setter stores any decimal as given, including zero or a negative amount, without
        /// validation. It does not touch BaseUOMQuantity, AvailableQuantity or BookedQuantity, so
        /// those can differ from Quantity once it is changed.
        /// </summary>
        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public DateTime ReceivedDate => receivedDate;

        public string RequisitionNumber => requisitionNumber;

        public int StockId => stockId;

        /// <summary>
        /// StockItemBatchId, StockItemBatchParentId and StockItemDistributionParentId are plain
        /// ints, so an absent parent cannot be null and reads as 0.
        /// </summary>
        public int StockItemBatchId => stockItemBatchId;

        public int StockItemBatchParentId => stockItemBatchParentId;

        public int StockItemDistributionParentId => stockItemDistributionParentId;

        public int StockItemId => stockItemId;

        public int StockRequisitionId => stockRequisitionId;

        public int StockRequisitionItemId => stockRequisitionItemId;

        public string UnitOfMeasure => unitOfMeasure;

        public int UnitOfMeasureId => unitOfMeasureId;

        public string UserFullName => userFullName;

        public int? UserId => userId;

        #endregion
    }
}
