/*
 * Maps one receipt of a shipment to stockroom.ShipmentReceiving and drives the receiving workflow
 * for it. Save writes the receipt row, then ReceiveNewLines stores the new received lines and
 * their details and adds their quantities to the shipment's distributions. It also sets the
 * shipment's status, queues the received quantities into stock and updates the shipment. Last, the
 * staged files are moved, and a failure in any of these steps rolls the whole transaction back.
 * ReceiveNewLines reads the receivingDistributions field directly, so lines take part only once
 * that field has been filled, by assigning the property or reading it once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One receipt of a shipment at its destination.
    /// </summary>
    [Table("stockroom.ShipmentReceiving")]
    public class ShipmentReceiving : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ReceivingDate")]
        private DateTime receivingDate;
        /// <summary>
        /// Filled by the ReceivingDistributions setter or lazily by its getter. ReceiveNewLines
        /// reads this field directly, not through the property.
        /// </summary>
        private ShipmentReceivingDistributionCollection receivingDistributions;
        [Column("ReceivingNumber")]
        private int receivingNumber;
        private Shipment shipment;
        [Column("ShipmentId")]
        private int shipmentId;
        [Column("StockRequisitionId")]
        private int stockRequisitionId;

        #endregion

        #region Constructors

        public ShipmentReceiving()
        {
        }

        public ShipmentReceiving(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public DateTime ReceivingDate
        {
            get { return receivingDate; }
            set { receivingDate = value; }
        }

        public ShipmentReceivingDistributionCollection ReceivingDistributions
        {
            get
            {
                // Loads the lines of this receipt only once it has an Id. For a new receipt (Id 0)
                // the getter returns null until a collection is assigned.
                if (receivingDistributions == null && Id != 0)
                {
                    receivingDistributions = new ShipmentReceivingDistributionCollection(ShipmentReceivingDistributionCollection.Filter.ByShipmentReceiving, Id);
                }

                return receivingDistributions;
            }
            set { receivingDistributions = value; }
        }

        public int ReceivingNumber
        {
            get { return receivingNumber; }
            set { receivingNumber = value; }
        }

        public Shipment Shipment
        {
            get
            {
                // Builds the Shipment from shipmentId on first read. Setting ShipmentId afterwards
                // does not replace an object already cached here.
                if (shipment == null && shipmentId != 0)
                {
                    shipment = new Shipment(shipmentId);
                }

                return shipment;
            }
            set
            {
                // A null shipment clears the id to 0, which also stops the getter from rebuilding
                // it.
                shipmentId = value?.Id ?? 0;
                shipment = value;
            }
        }

        public int ShipmentId
        {
            get { return shipmentId; }
            set { shipmentId = value; }
        }

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            // A new receipt (Id 0) needs insert permission; an existing one needs update
            // permission.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceiving_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Inserts when Id is 0, otherwise updates. Because || short-circuits,
                    // ReceiveNewLines runs only after the row write succeeds. A false from either
                    // step rolls back with the edit message.
                    if (!(Id == 0 ? Save() : Update()) || !ReceiveNewLines())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceiving_EditError_Message"));
                        return false;
                    }

                    List<string> fileMessages;
                    // Files staged under the given guid are moved only after all database work
                    // succeeded, and a failed move undoes that work. On failure, the move's own
                    // messages, when present, are reported instead of the generic edit message.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceiving_EditError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Saves the received lines that have no row yet, with their details; books each line's
        /// quantity as received on the shipment's distribution, and marks the shipment partially
        /// or fully received by this receiving; what came is queued into the stock the order is for.
        /// </summary>
        private bool ReceiveNewLines()
        {
            // A separate Shipment instance loaded fresh from ShipmentId, not the cached Shipment
            // property. Both the shipment and its distributions must load, or nothing is received.
            var received = new Shipment(ShipmentId);
            if (!received.Load() || !received.Distributions.Load())
            {
                return false;
            }

            // Captured before SaveNew runs, so it holds the lines that did not exist on entry;
            // these are the lines whose quantities go to the stock queue. With no lines assigned,
            // it is empty.
            var added = receivingDistributions?.Where(line => !line.Exists).ToList() ?? new List<ShipmentReceivingDistribution>();
            // SaveNew receives the lines, a step that stamps each with this receipt's Id, and a
            // callback that takes a line. The callback returns false when the line's shipped
            // distribution is not among the loaded ones. Otherwise it adds the line's quantity to
            // that distribution, updates it, and saves the line's details stamped with the line's
            // Id. For example, a distribution with 4 received and a line of 6 ends at 10.
            bool saved = Shipment.SaveNew(receivingDistributions, line => line.ShipmentReceivingId = Id, line =>
            {
                var distribution = received.Distributions.FirstOrDefault(shipped => shipped.Id == line.ShipmentItemDistributionId);
                if (distribution == null)
                {
                    return false;
                }

                distribution.QuantityReceived += line.Quantity;
                return distribution.Update() && Shipment.SaveNew(line.ShipmentReceivingDistributionDetails, detail => detail.ShipmentReceivingDistributionId = line.Id);
            });

            // Reads the same in-memory distributions the callback just changed. Sent 10 and 5 with
            // received 10 and 3 gives PartiallyReceived. When every received quantity is at or
            // above its sent quantity the result is FullyReceived, and an empty distribution list
            // gives FullyReceived too.
            received.ShipmentStatus = received.Distributions.All(shipped => shipped.QuantityReceived >= shipped.QuantitySent) ? Shipment.Status.FullyReceived : Shipment.Status.PartiallyReceived;
            received.ShipmentReceivingId = Id;
            // Evaluated left to right with short-circuiting, so when saving failed nothing is
            // queued and the shipment is not updated. The line pairing is a deferred Select, so
            // each added line is matched to its distribution only when Enqueue enumerates it.
            return saved && received.Enqueue(StockQueueDocument.InventoryDocumentType.ShipmentReceiving,
                       added.Select(line => Tuple.Create(received.Distributions.First(shipped => shipped.Id == line.ShipmentItemDistributionId), line.Quantity)))
                   && received.Update();
        }

        /// <summary>
        /// Writes only this receipt's own row; unlike Save, it neither receives lines nor moves
        /// files.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceiving_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceiving_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentReceiving_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
