/*
 * Wraps a ShipmentItemDistribution business object through the audit base and forwards its
 * shipment, quantity, location, transfer, item and batch fields to Target. AvailableQuantity,
 * ReceivedDate and the batch details have no setter, and besides wrapping an entity, the
 * four-value constructor is the way to give them values from this layer. Create, Update and
 * Archive pass Target's messages back and convert its result with EnumMap.ByName, while Delete
 * returns Target's bool. Detail lines are read through a wrapped collection that reloads only on
 * request. They are added through methods that first create the collection when it is null.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.Common;
using VelneNix.Enterprise.ServiceLayer.Base;
using static VelneNix.Enterprise.BusinessLayer.Objects.ShipmentItemDistribution;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public partial class SlShipmentItemDistribution : SlAuditBase<ShipmentItemDistribution>
    {
        #region Attributes

        public int Id
        {
            get
            {
                return Target.Id;
            }
        }
        public int ShipmentId
        {
            get
            {
                return Target.ShipmentId;
            }
            set
            {
                Target.ShipmentId = value;
            }
        }
        public int StockRequisitionItemId
        {
            get
            {
                return Target.StockRequisitionItemId;
            }
            set
            {
                Target.StockRequisitionItemId = value;
            }
        }
        public int StockItemDistributionId
        {
            get
            {
                return Target.StockItemDistributionId;
            }
            set
            {
                Target.StockItemDistributionId = value;
            }
        }
        /// <summary>
        /// QuantitySent and QuantityReceived are separate stored values; nothing here compares them
        /// or limits received to sent.
        /// </summary>
        public decimal QuantitySent
        {
            get
            {
                return Target.QuantitySent;
            }
            set
            {
                Target.QuantitySent = value;
            }
        }
        public decimal QuantityReceived
        {
            get
            {
                return Target.QuantityReceived;
            }
            set
            {
                Target.QuantityReceived = value;
            }
        }
        /// <summary>
        /// Setting IsShipped changes only the flag and does not touch the quantities or
        /// TransferDate.
        /// </summary>
        public bool IsShipped
        {
            get
            {
                return Target.IsShipped;
            }
            set
            {
                Target.IsShipped = value;
            }
        }
        public int LocationSectionId
        {
            get
            {
                return Target.LocationSectionId;
            }
            set
            {
                Target.LocationSectionId = value;
            }
        }
        public string TransferNumber
        {
            get
            {
                return Target.TransferNumber;
            }
            set
            {
                Target.TransferNumber = value;
            }
        }
        /// <summary>
        /// This date is non-nullable, unlike BatchExpirationDate, so every distribution carries
        /// some transfer date.
        /// </summary>
        public DateTime TransferDate
        {
            get
            {
                return Target.TransferDate;
            }
            set
            {
                Target.TransferDate = value;
            }
        }
        public string ItemName
        {
            get
            {
                return Target.ItemName;
            }
            set
            {
                Target.ItemName = value;
            }
        }
        public string ItemCode
        {
            get
            {
                return Target.ItemCode;
            }
            set
            {
                Target.ItemCode = value;
            }
        }

        public bool ItemHasIdentifier
        {
            get
            {
                return Target.ItemHasIdentifier;
            }
            set
            {
                Target.ItemHasIdentifier = value;
            }
        }
        public bool ItemHasExpirationDate
        {
            get
            {
                return Target.ItemHasExpirationDate;
            }
            set
            {
                Target.ItemHasExpirationDate = value;
            }
        }

        public bool ItemHasServiceDate
        {
            get
            {
                return Target.ItemHasServiceDate;
            }
            set
            {
                Target.ItemHasServiceDate = value;
            }
        }

        public string LocationSectionName
        {
            get
            {
                return Target.LocationSectionName;
            }
            set
            {
                Target.LocationSectionName = value;
            }
        }

        /// <summary>
        /// The batch id is nullable, so a distribution may have no batch. BatchIdentifier and
        /// BatchExpirationDate are read-only and are not looked up from this id here.
        /// </summary>
        public int? StockItemBatchId
        {
            get
            {
                return Target.StockItemBatchId;
            }
            set
            {
                Target.StockItemBatchId = value;
            }
        }

        public int ItemAccountId
        {
            get
            {
                return Target.ItemAccountId;
            }
            set
            {
                Target.ItemAccountId = value;
            }
        }

        /// <summary>
        /// From here through ReceivedDate every value is get-only.
        /// </summary>
        public string ItemAccountName
        {
            get
            {
                return Target.ItemAccountName;
            }
        }
        public decimal AvailableQuantity
        {
            get
            {
                return Target.AvailableQuantity;
            }
        }
        public string BatchIdentifier
        {
            get
            {
                return Target.BatchIdentifier;
            }
        }

        public DateTime? BatchExpirationDate
        {
            get
            {
                return Target.BatchExpirationDate;
            }
        }

        public DateTime ReceivedDate
        {
            get
            {
                return Target.ReceivedDate;
            }
        }

        #endregion

        #region Get Multiple Shipment Item Distribution Details

        /// <summary>
        /// This follows the same pattern as the receiving details. Load runs only for a saved
        /// record, with Id not 0, when reload is true. All branches wrap the same
        /// Target.ShipmentDistributionDetails, whatever Load returns.
        /// </summary>
        public IEnumerable<SlShipmentItemDistributionDetail> GetShipmentItemDistributionDetails(bool reload = false)
        {
            if (Target.Id == 0)
                return SlShipmentItemDistributionDetailCollection.FillList(Target.ShipmentDistributionDetails);
            if (!reload)
                return SlShipmentItemDistributionDetailCollection.FillList(Target.ShipmentDistributionDetails);
            if (Target.ShipmentDistributionDetails.Load())
                return SlShipmentItemDistributionDetailCollection.FillList(Target.ShipmentDistributionDetails);
            return SlShipmentItemDistributionDetailCollection.FillList(Target.ShipmentDistributionDetails);
        }

        /// <summary>
        /// Creates an empty collection first when Target has none, then lets AddItems add the
        /// items, passing clear through unchanged.
        /// </summary>
        public void AddShipmentItemDistributionDetails(IEnumerable<SlShipmentItemDistributionDetail> items, bool clear = false)
        {
            if (Target.ShipmentDistributionDetails == null) Target.ShipmentDistributionDetails = new ShipmentItemDistributionDetailCollection();
            SlShipmentItemDistributionDetailCollection.AddItems(Target.ShipmentDistributionDetails, items, clear);
        }

        /// <summary>
        /// This is the single-item version, and the same null check runs first so that Add is never
        /// called on a missing collection.
        /// </summary>
        public void AddShipmentItemDistributionDetail(SlShipmentItemDistributionDetail item)
        {
            if (Target.ShipmentDistributionDetails == null) Target.ShipmentDistributionDetails = new ShipmentItemDistributionDetailCollection();
            Target.ShipmentDistributionDetails.Add(item);
        }

        #endregion

        #region Constructors
        public SlShipmentItemDistribution() { }
        public SlShipmentItemDistribution(int id) : base(id) { }

        /// <summary>
        /// This constructor is public here, so any caller can wrap an existing entity, and the
        /// implicit operator below also uses it.
        /// </summary>
        public SlShipmentItemDistribution(ShipmentItemDistribution ShipmentItemDistribution) : base(ShipmentItemDistribution)
        {

        }

        /// <summary>
        /// Filter is passed to the business constructor uncast along with args, and the result is
        /// assigned to targetEntity after the parameterless base constructor runs.
        /// </summary>
        public SlShipmentItemDistribution(Filter filter, params object[] args)
        {
            targetEntity = new ShipmentItemDistribution(filter, args);
        }
        /// <summary>
        /// Builds an entity from a received date, an optional expiration date, a batch identifier
        /// and an available quantity, matching in name and type the four read-only properties
        /// above.
        /// </summary>
        public SlShipmentItemDistribution(DateTime receivedDate, DateTime? batchExpirationDate, string batchIdentifier, decimal availableQuantity)
        {
            targetEntity = new ShipmentItemDistribution(receivedDate, batchExpirationDate, batchIdentifier, availableQuantity);

        }



        #endregion

        #region Business Methods
        /// <summary>
        /// The out messages are whatever Target.Create assigns, and its result is converted by
        /// EnumMap.ByName into the ValidationResult declared at the end of this class.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Update and Archive follow the same path as Create; unlike SlNotificationChannel, no
        /// notification or static reset follows a success here.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

        /// <summary>
        /// Returns Target.Delete's bool directly, with no validation messages.
        /// </summary>
        public bool Delete()
        {
            return Target.Delete();
        }


        public static implicit operator ShipmentItemDistribution(SlShipmentItemDistribution slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built around the entity.
        /// </summary>
        public static implicit operator SlShipmentItemDistribution(ShipmentItemDistribution blObject)
        {
            return blObject == null ? null : new SlShipmentItemDistribution(blObject);
        }
        #endregion

        #region Enums
        /// <summary>
        /// This member is spelled NoPermission, singular, while SlNotificationChannel's enum uses
        /// NoPermissions, so code moving results between the two cannot assume identical member
        /// names.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
        #endregion
    }
}
