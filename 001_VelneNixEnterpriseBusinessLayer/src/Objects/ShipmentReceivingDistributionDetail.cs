/*
 * Maps one identified received instance to stockroom.ShipmentReceivingDistributionDetail, tying a
 * shipped detail to the received line it arrived on. Both links are held as an id column plus an
 * object built from that id on first read, and setting the object rewrites the id.
 * ShipmentReceiving.ReceiveNewLines stamps ShipmentReceivingDistributionId with the saved line's
 * Id when it saves these details. Update rewrites an existing row under a permission check inside
 * its own transaction.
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
    /// One identified instance received from a shipment.
    /// </summary>
    [Table("stockroom.ShipmentReceivingDistributionDetail")]
    public class ShipmentReceivingDistributionDetail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Read-only key, given only through the int constructor; it is 0 for an instance built
        /// without one.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        private ShipmentItemDistributionDetail shipmentItemDistributionDetail;
        [Column("ShipmentItemDistributionDetailId")]
        private int shipmentItemDistributionDetailId;
        private ShipmentReceivingDistribution shipmentReceivingDistribution;
        [Column("ShipmentReceivingDistributionId")]
        private int shipmentReceivingDistributionId;

        #endregion

        #region Constructors

        public ShipmentReceivingDistributionDetail()
        {
        }

        public ShipmentReceivingDistributionDetail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public ShipmentItemDistributionDetail ShipmentItemDistributionDetail
        {
            get
            {
                // Built only when nothing is cached and the id is nonzero. Later changes to
                // ShipmentItemDistributionDetailId do not replace an object already held here.
                if (shipmentItemDistributionDetail == null && shipmentItemDistributionDetailId != 0)
                {
                    shipmentItemDistributionDetail = new ShipmentItemDistributionDetail(shipmentItemDistributionDetailId);
                }

                return shipmentItemDistributionDetail;
            }
            set
            {
                shipmentItemDistributionDetailId = value?.Id ?? 0;
                shipmentItemDistributionDetail = value;
            }
        }

        public int ShipmentItemDistributionDetailId
        {
            get { return shipmentItemDistributionDetailId; }
            set { shipmentItemDistributionDetailId = value; }
        }

        public ShipmentReceivingDistribution ShipmentReceivingDistribution
        {
            get
            {
                if (shipmentReceivingDistribution == null && shipmentReceivingDistributionId != 0)
                {
                    shipmentReceivingDistribution = new ShipmentReceivingDistribution(shipmentReceivingDistributionId);
                }

                return shipmentReceivingDistribution;
            }
            set
            {
                // Setting the parent object also sets the stored id, 0 for null. ReceiveNewLines
                // sets the id property directly instead.
                shipmentReceivingDistributionId = value?.Id ?? 0;
                shipmentReceivingDistribution = value;
            }
        }

        public int ShipmentReceivingDistributionId
        {
            get { return shipmentReceivingDistributionId; }
            set { shipmentReceivingDistributionId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rolls back and returns Error with the edit message when the write returns false or
        /// throws. Exceptions are logged, not rethrown.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceivingDistributionDetail_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceivingDistributionDetail_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceivingDistributionDetail_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermission and NoPermissions share the value 0, so either name matches a permission
        /// failure.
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
