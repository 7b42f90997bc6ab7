/*
 * Maps one row of the stockroom table that attaches an identified stock item instance to a queued
 * movement's location-section row, through StockQueueDistributionId and StockItemInstanceInfoId,
 * with a system comment. The caller sets the properties, and Create inserts the row with the same
 * rights check, transaction, commit and rollback steps as StockQueueDistribution.Create.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One identified instance of a queued stock movement.
    /// </summary>
    [Table("stockroom.StockQueueDistributionDetails")]
    public class StockQueueDistributionDetails : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("EventSystemComment")]
        private string eventSystemComment;
        /// <summary>
        /// Both link ids are non-nullable, so an unset one is stored as 0.
        /// </summary>
        [Column("StockItemInstanceInfoId")]
        private int stockItemInstanceInfoId;
        [Column("StockQueueDistributionId")]
        private int stockQueueDistributionId;

        #endregion

        #region Constructors

        public StockQueueDistributionDetails()
        {
        }

        /// <summary>
        /// Sets only the id; the link ids and comment stay at their defaults until assigned.
        /// </summary>
        public StockQueueDistributionDetails(int id)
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

        public string EventSystemComment
        {
            get { return eventSystemComment; }
            set { eventSystemComment = value; }
        }

        public int StockItemInstanceInfoId
        {
            get { return stockItemInstanceInfoId; }
            set { stockItemInstanceInfoId = value; }
        }

        public int StockQueueDistributionId
        {
            get { return stockQueueDistributionId; }
            set { stockQueueDistributionId = value; }
        }

        #endregion

        #region Methods

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // No insert rights return NoPermissions without opening a transaction.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDistributionDetails_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Save runs between opening the transaction context and committing; a false
                    // result rolls back and returns Error.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDistributionDetails_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions roll back, are logged, and return the same add-error message as a
                    // false Save.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDistributionDetails_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions is an alias of NoPermission, value 0.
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
