/*
 * Maps one row of the stockroom table that splits a queued stock movement by location section,
 * tying it to a StockQueue row through StockQueueId. Each row carries quantities and booked
 * quantities in two forms with their unit ids, an optional batch and stock item distribution, and
 * event and user details. UserName is mapped as a virtual column beside the stored ones. Unlike
 * StockQueue, every value including Id has a public setter, so a caller fills the object property
 * by property. Create then checks insert rights and saves inside a transaction context, committing
 * on success and rolling back otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The location section and quantity of a queued stock movement.
    /// </summary>
    [Table("stockroom.StockQueueDistribution")]
    public class StockQueueDistribution : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Id is settable here, unlike StockQueue's read-only Id.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("BaseUOMBookedQuantity")]
        private decimal? baseUOMBookedQuantity;
        [Column("BaseUOMQuantity")]
        private decimal? baseUOMQuantity;
        [Column("BaseUnitOfMeasureId")]
        private int? baseUnitOfMeasureId;
        /// <summary>
        /// BookedQuantity and the base-unit booked quantity are separate nullable columns; setting
        /// one leaves the other unchanged.
        /// </summary>
        [Column("BookedQuantity")]
        private decimal? bookedQuantity;
        [Column("DepartmentId")]
        private int? departmentId;
        [Column("EventDate")]
        private DateTime? eventDate;
        [Column("EventId")]
        private int? eventId;
        [Column("EventSystemComment")]
        private string eventSystemComment;
        [Column("EventUserComment")]
        private string eventUserComment;
        [Column("FromItemAccountId")]
        private int? fromItemAccountId;
        /// <summary>
        /// LocationSectionId and StockQueueId are plain ints, so an unset value is stored as 0,
        /// while the nullable columns around them stay null.
        /// </summary>
        [Column("LocationSectionId")]
        private int locationSectionId;
        [Column("Quantity")]
        private decimal? quantity;
        [Column("StockItemBatchId")]
        private int? stockItemBatchId;
        [Column("StockItemDistributionId")]
        private int? stockItemDistributionId;
        [Column("StockQueueId")]
        private int stockQueueId;
        [Column("UnitOfMeasureId")]
        private int? unitOfMeasureId;
        [Column("UserId")]
        private int? userId;
        /// <summary>
        /// Mapped with VirtualColumn rather than Column, unlike every other field here.
        /// </summary>
        [VirtualColumn("UserName")]
        private string userName;

        #endregion

        #region Constructors

        public StockQueueDistribution()
        {
        }

        /// <summary>
        /// Sets only the id; all other values stay at their defaults until assigned.
        /// </summary>
        public StockQueueDistribution(int id)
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

        public decimal? BaseUOMBookedQuantity
        {
            get { return baseUOMBookedQuantity; }
            set { baseUOMBookedQuantity = value; }
        }

        public decimal? BaseUOMQuantity
        {
            get { return baseUOMQuantity; }
            set { baseUOMQuantity = value; }
        }

        public int? BaseUnitOfMeasureId
        {
            get { return baseUnitOfMeasureId; }
            set { baseUnitOfMeasureId = value; }
        }

        public decimal? BookedQuantity
        {
            get { return bookedQuantity; }
            set { bookedQuantity = value; }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public DateTime? EventDate
        {
            get { return eventDate; }
            set { eventDate = value; }
        }

        public int? EventId
        {
            get { return eventId; }
            set { eventId = value; }
        }

        public string EventSystemComment
        {
            get { return eventSystemComment; }
            set { eventSystemComment = value; }
        }

        public string EventUserComment
        {
            get { return eventUserComment; }
            set { eventUserComment = value; }
        }

        public int? FromItemAccountId
        {
            get { return fromItemAccountId; }
            set { fromItemAccountId = value; }
        }

        public int LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public decimal? Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public int? StockItemBatchId
        {
            get { return stockItemBatchId; }
            set { stockItemBatchId = value; }
        }

        public int? StockItemDistributionId
        {
            get { return stockItemDistributionId; }
            set { stockItemDistributionId = value; }
        }

        public int StockQueueId
        {
            get { return stockQueueId; }
            set { stockQueueId = value; }
        }

        public int? UnitOfMeasureId
        {
            get { return unitOfMeasureId; }
            set { unitOfMeasureId = value; }
        }

        public int? UserId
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

        #region Methods

        /// <summary>
        /// Follows the same steps as StockQueue.Create: rights check, Save inside a transaction
        /// context, commit on success, rollback on failure.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Missing insert rights return NoPermissions before a transaction is opened.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save rolls back and returns Error with the add-error message;
                    // nothing is logged on this path.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDistribution_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    // Reached only when Save returned true.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are rolled back and logged, then reported with the same message
                    // as a false Save.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDistribution_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Members take 0, 1 and 2 in order; NoPermissions shares NoPermission's value.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
