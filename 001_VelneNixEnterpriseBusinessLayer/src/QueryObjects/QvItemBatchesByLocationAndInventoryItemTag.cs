/*
 * Represents one row of the stockroom.qvItemBatchesByLocationAndInventoryItemTag database object:
 * a stock item batch with its received and expiration dates, total, booked and available
 * quantities, a stock requisition id and number, item make and name, location, and a user or
 * department. Each private field carries a VirtualColumn attribute whose column name comes from
 * nameof of its property, so renaming a property also renames the column it maps to. Unlike the
 * invoice query object, every property here has a public setter, so any value can be overwritten
 * after it is read.
 */
using System;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The table name is schema-qualified with stockroom.
    /// </summary>
    [Table("stockroom.qvItemBatchesByLocationAndInventoryItemTag")]
    public class QvItemBatchesByLocationAndInventoryItemTag : VolatileEntity
    {
        #region Properties

        [VirtualColumn(nameof(ReceivedDate))]
        DateTime receivedDate;
        public DateTime ReceivedDate
        {
            get { return receivedDate; }
            set { receivedDate = value; }
        }

        [VirtualColumn(nameof(TotalQuantity))]
        decimal totalQuantity;
        public decimal TotalQuantity
        {
            get { return totalQuantity; }
            set { totalQuantity = value; }
        }

        [VirtualColumn(nameof(BookedQuantity))]
        decimal bookedQuantity;
        public decimal BookedQuantity
        {
            get { return bookedQuantity; }
            set { bookedQuantity = value; }
        }

        /// <summary>
        /// The three quantities are stored independently, and their setters do not keep them
        /// consistent: setting BookedQuantity, for example, leaves AvailableQuantity unchanged.
        /// </summary>
        [VirtualColumn(nameof(AvailableQuantity))]
        decimal availableQuantity;
        public decimal AvailableQuantity
        {
            get { return availableQuantity; }
            set { availableQuantity = value; }
        }

        /// <summary>
        /// BatchExpirationDate is nullable, so a batch without an expiry date is allowed, while
        /// ReceivedDate is a non-nullable DateTime that defaults to DateTime.MinValue.
        /// </summary>
        [VirtualColumn(nameof(BatchExpirationDate))]
        DateTime? batchExpirationDate;
        public DateTime? BatchExpirationDate
        {
            get { return batchExpirationDate; }
            set { batchExpirationDate = value; }
        }

        [VirtualColumn(nameof(StockRequisitionId))]
        int stockRequisitionId;
        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        [VirtualColumn(nameof(RequisitionNumber))]
        string requisitionNumber;
        public string RequisitionNumber
        {
            get { return requisitionNumber; }
            set { requisitionNumber = value; }
        }

        [VirtualColumn(nameof(StockItemBatchId))]
        int stockItemBatchId;
        public int StockItemBatchId
        {
            get { return stockItemBatchId; }
            set { stockItemBatchId = value; }
        }

        [VirtualColumn(nameof(ItemMake))]
        string itemMake;
        public string ItemMake
        {
            get { return itemMake; }
            set { itemMake = value; }
        }

        [VirtualColumn(nameof(ItemName))]
        string itemName;
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        [VirtualColumn(nameof(LocationName))]
        string locationName;
        public string LocationName
        {
            get { return locationName; }
            set { locationName = value; }
        }

        [VirtualColumn(nameof(UserOrDepartmentName))]
        string userOrDepartmentName;
        public string UserOrDepartmentName
        {
            get { return userOrDepartmentName; }
            set { userOrDepartmentName = value; }
        }

        /// <summary>
        /// StockUserId and StockDepartmentId are both nullable and are not checked against each
        /// other, so a row may hold a user id, a department id, both, or neither.
        /// </summary>
        [VirtualColumn(nameof(StockUserId))]
        int? stockUserId;
        public int? StockUserId
        {
            get { return stockUserId; }
            set { stockUserId = value; }
        }

        [VirtualColumn(nameof(StockDepartmentId))]
        int? stockDepartmentId;
        public int? StockDepartmentId
        {
            get { return stockDepartmentId; }
            set { stockDepartmentId = value; }
        }

        #endregion
    }
}
