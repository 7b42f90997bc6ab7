/*
 * Represents one identified instance of an item within a shipment item distribution and writes
 * changes to it under a permission check and a transaction. ShipmentItemDistributionId ties each
 * detail to its parent distribution, which loads these rows through its filtered collection. The
 * instance information is loaded lazily by id, and its setter keeps that id in step with the
 * object. Update is the only write method here, and it follows the same permission, commit and
 * rollback sequence as the parent entity.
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
    /// One identified instance of a shipped item.
    /// </summary>
    [Table("stockroom.ShipmentItemDistributionDetail")]
    public class ShipmentItemDistributionDetail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Every VirtualColumn field here is exposed through a getter only; outside code can set
        /// identifier, serviceDate, expiryDate and information only through the four-argument
        /// constructor.
        /// </summary>
        [VirtualColumn("Booked")]
        private bool booked;
        [VirtualColumn("ExpiryDate")]
        private DateTime? expiryDate;
        [VirtualColumn("Identifier")]
        private string identifier;
        [VirtualColumn("Information")]
        private string information;
        [Column("IsShipped")]
        private bool isShipped;
        [Column("LocationSectionId")]
        private int? locationSectionId;
        [VirtualColumn("OperatorUserId")]
        private int? operatorUserId;
        [VirtualColumn("OwnerDepartmentId")]
        private int? ownerDepartmentId;
        [VirtualColumn("ServiceDate")]
        private DateTime? serviceDate;
        [Column("ShipmentItemDistributionId")]
        private int shipmentItemDistributionId;
        [Column("StockItemBatchId")]
        private int? stockItemBatchId;
        /// <summary>
        /// Cached instance information. It has no column attribute, and only
        /// stockItemInstanceInfoId is mapped.
        /// </summary>
        private StockItemInstanceInfo stockItemInstanceInfo;
        [Column("StockItemInstanceInfoId")]
        private int stockItemInstanceInfoId;

        #endregion

        #region Constructors

        public ShipmentItemDistributionDetail()
        {
        }

        public ShipmentItemDistributionDetail(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Fills only the descriptive values. Id and StockItemInstanceInfoId stay 0, so
        /// StockItemInstanceInfo returns null until it is assigned.
        /// </summary>
        public ShipmentItemDistributionDetail(string identifier, DateTime? serviceDate, DateTime? expiryDate, string information)
        {
            this.identifier = identifier;
            this.serviceDate = serviceDate;
            this.expiryDate = expiryDate;
            this.information = information;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool Booked => booked;

        public DateTime? ExpiryDate => expiryDate;

        public string Identifier => identifier;

        public string Information => information;

        public bool IsShipped
        {
            get { return isShipped; }
            set { isShipped = value; }
        }

        public int? LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public int? OperatorUserId => operatorUserId;

        public int? OwnerDepartmentId => ownerDepartmentId;

        public DateTime? ServiceDate => serviceDate;

        public int ShipmentItemDistributionId
        {
            get { return shipmentItemDistributionId; }
            set { shipmentItemDistributionId = value; }
        }

        public int? StockItemBatchId
        {
            get { return stockItemBatchId; }
            set { stockItemBatchId = value; }
        }

        public StockItemInstanceInfo StockItemInstanceInfo
        {
            get
            {
                // Builds the object from the stored id on the first read and caches it. Id 0 means
                // there is nothing to load, and null is returned.
                if (stockItemInstanceInfo == null && stockItemInstanceInfoId != 0)
                {
                    stockItemInstanceInfo = new StockItemInstanceInfo(stockItemInstanceInfoId);
                }

                return stockItemInstanceInfo;
            }
            set
            {
                // Keeps the mapped id in step with the object. For example, assigning an object
                // whose Id is 7 stores 7, and assigning null stores 0.
                stockItemInstanceInfoId = value?.Id ?? 0;
                stockItemInstanceInfo = value;
            }
        }

        /// <summary>
        /// Setting the id here leaves any cached StockItemInstanceInfo in place, so the getter
        /// keeps returning that cached object until it is replaced through the object setter.
        /// </summary>
        public int StockItemInstanceInfoId
        {
            get { return stockItemInstanceInfoId; }
            set { stockItemInstanceInfoId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Needs the update permission, then runs the base's parameterless Update in a transaction.
        /// It commits on success. It rolls back and returns Error on a false result or an
        /// exception, which it logs instead of throwing.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistributionDetail_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistributionDetail_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistributionDetail_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions shares value 0 with NoPermission; Error is 1 and Success is 2.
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
