/*
 * Maps one received quantity of a shipped distribution to stockroom.ShipmentReceivingDistribution.
 * It links the receipt it belongs to with the shipped distribution it draws from. Each link is
 * kept both as an id column and as an object built from that id on first read, and the details
 * collection is built only once the row has an Id. Update wraps the single row write in a
 * permission-checked transaction and reports the outcome through ValidationResult and a message
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The quantity of a shipped batch received.
    /// </summary>
    [Table("stockroom.ShipmentReceivingDistribution")]
    public class ShipmentReceivingDistribution : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Decimal amount that ShipmentReceiving.ReceiveNewLines adds to the shipped distribution's
        /// QuantityReceived and queues into stock.
        /// </summary>
        [Column("Quantity")]
        private decimal quantity;
        private ShipmentItemDistribution shipmentItemDistribution;
        [Column("ShipmentItemDistributionId")]
        private int shipmentItemDistributionId;
        private ShipmentReceiving shipmentReceiving;
        private ShipmentReceivingDistributionDetailCollection shipmentReceivingDistributionDetails;
        [Column("ShipmentReceivingId")]
        private int shipmentReceivingId;

        #endregion

        #region Constructors

        public ShipmentReceivingDistribution()
        {
        }

        public ShipmentReceivingDistribution(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public ShipmentItemDistribution ShipmentItemDistribution
        {
            get
            {
                // The object is created from the id only when none is cached and the id is
                // nonzero. Assigning ShipmentItemDistributionId later leaves a cached object
                // unchanged.
                if (shipmentItemDistribution == null && shipmentItemDistributionId != 0)
                {
                    shipmentItemDistribution = new ShipmentItemDistribution(shipmentItemDistributionId);
                }

                return shipmentItemDistribution;
            }
            set
            {
                // Null sets the id to 0. The id is what the row stores and what ShipmentReceiving
                // matches against the shipment's loaded distributions.
                shipmentItemDistributionId = value?.Id ?? 0;
                shipmentItemDistribution = value;
            }
        }

        public int ShipmentItemDistributionId
        {
            get { return shipmentItemDistributionId; }
            set { shipmentItemDistributionId = value; }
        }

        public ShipmentReceiving ShipmentReceiving
        {
            get
            {
                if (shipmentReceiving == null && shipmentReceivingId != 0)
                {
                    shipmentReceiving = new ShipmentReceiving(shipmentReceivingId);
                }

                return shipmentReceiving;
            }
            set
            {
                // Keeps the stored link in step with the object; null clears it to 0.
                shipmentReceivingId = value?.Id ?? 0;
                shipmentReceiving = value;
            }
        }

        public ShipmentReceivingDistributionDetailCollection ShipmentReceivingDistributionDetails
        {
            get
            {
                // For a line with Id 0 this returns the assigned collection or null.
                // ReceiveNewLines reads this property after the line has been saved and passes it
                // to SaveNew.
                if (shipmentReceivingDistributionDetails == null && Id != 0)
                {
                    shipmentReceivingDistributionDetails = new ShipmentReceivingDistributionDetailCollection(ShipmentReceivingDistributionDetailCollection.Filter.ByShipmentReceivingDistribution, Id);
                }

                return shipmentReceivingDistributionDetails;
            }
            set { shipmentReceivingDistributionDetails = value; }
        }

        public int ShipmentReceivingId
        {
            get { return shipmentReceivingId; }
            set { shipmentReceivingId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rewrites only this row. A Quantity changed here is not added to the shipped
        /// distribution; that happens only in ShipmentReceiving.ReceiveNewLines.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceivingDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceivingDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceivingDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions aliases NoPermission (0); Error is 1 and Success is 2.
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
