/*
 * Holds one read-only row of the stockroom.qvStockRequisitionItemInstanceInfo source. The row ties
 * a stock requisition, through StockRequisitionId, to an item instance with its identifier, batch,
 * distribution, item, maker and unit of measure. The Key field Id and the VirtualColumn fields
 * pair with columns, are never assigned here, and are exposed only through getters. As a result,
 * the object cannot be changed once it is filled.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The instances taken by a stock requisition line.
    /// </summary>
    [Table("stockroom.qvStockRequisitionItemInstanceInfo")]
    public class QvStockRequisitionItemInstanceInfo : VolatileEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("BatchIdentifier")]
        private string batchIdentifier;
        [VirtualColumn("CategoryName")]
        private string categoryName;
        /// <summary>
        /// ExpirationDate and ServiceDate are nullable and read null when the instance has no such
        /// date.
        /// </summary>
        [VirtualColumn("ExpirationDate")]
        private DateTime? expirationDate;
        [VirtualColumn("Identifier")]
        private string identifier;
        /// <summary>
        /// IdentifierId cannot be null, so it reads 0 when unset, whereas the Identifier string
        /// above reads null.
        /// </summary>
        [VirtualColumn("IdentifierId")]
        private int identifierId;
        [VirtualColumn("Information")]
        private string information;
        [VirtualColumn("ItemAccountId")]
        private int itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [VirtualColumn("ItemId")]
        private int itemId;
        /// <summary>
        /// This row names the maker field ItemMaker, where the instance row uses ItemMake. Both are
        /// plain strings that sit beside a nullable MakerId.
        /// </summary>
        [VirtualColumn("ItemMaker")]
        private string itemMaker;
        [VirtualColumn("ItemName")]
        private string itemName;
        [VirtualColumn("MakerId")]
        private int? makerId;
        /// <summary>
        /// Unlike Quantity on the distribution row, this Quantity has no setter, so the amount on
        /// the requisition line can only be read.
        /// </summary>
        [VirtualColumn("Quantity")]
        private decimal quantity;
        [VirtualColumn("ServiceDate")]
        private DateTime? serviceDate;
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

        #endregion

        #region Constructors

        public QvStockRequisitionItemInstanceInfo()
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string BatchIdentifier => batchIdentifier;

        public string CategoryName => categoryName;

        public DateTime? ExpirationDate => expirationDate;

        public string Identifier => identifier;

        public int IdentifierId => identifierId;

        public string Information => information;

        public int ItemAccountId => itemAccountId;

        public string ItemAccountName => itemAccountName;

        public int ItemId => itemId;

        public string ItemMaker => itemMaker;

        public string ItemName => itemName;

        public int? MakerId => makerId;

        public decimal Quantity => quantity;

        public DateTime? ServiceDate => serviceDate;

        public int StockItemBatchId => stockItemBatchId;

        public int StockItemDistributionId => stockItemDistributionId;

        public int StockRequisitionId => stockRequisitionId;

        public string UnitOfMeasure => unitOfMeasure;

        public int UnitOfMeasureId => unitOfMeasureId;

        #endregion
    }
}
