using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A shipment of stock between locations, with its packages and receipts.
    /// </summary>
    [Table("stockroom.Shipment")]
    public class Shipment : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        private const string BY_SHIPMENT_TRACK_NUMBER_FILTER = "ByShipmentTrackNumber";
        private const string IN_CREATION_BY_STOCK_REQUISITION_FILTER = "InCreationByStockRequisition";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Comments")]
        private string comments;
        private ShipmentItemDistributionCollection distributions;
        [Column("EditByUserId")]
        private int? editByUserId;
        [Column("EditParentId")]
        private int? editParentId;
        [Column("EditRevisionNumber")]
        private int? editRevisionNumber;
        [Column("PickupDate")]
        private DateTime? pickupDate;
        [Column("RequestorFullName")]
        private string requestorFullName;
        [Column("ServiceDescription")]
        private string serviceDescription;
        [Column("ShipmentDate")]
        private DateTime? shipmentDate;
        [Column("ShipmentNumber")]
        private string shipmentNumber;
        private ShipmentPackageCollection shipmentPackages;
        [Column("ShipmentProvider")]
        private Shipment.ShipmentDeliveryProvider shipmentProvider;
        private ShipmentReceivingCollection shipmentReceives;
        [Column("ShipmentReceivingId")]
        private int? shipmentReceivingId;
        [Column("ShipmentStatus")]
        private Shipment.Status shipmentStatus;
        [Column("ShipmentTrackNumber")]
        private string shipmentTrackNumber;
        [Column("ShipmentTrackingData")]
        private string shipmentTrackingData;
        [Column("ShipmentTypeDescription")]
        private string shipmentTypeDescription;
        [Column("ShipperNumber")]
        private string shipperNumber;
        [Column("StockQueueStatus")]
        private StockRequisition.QueueStatus stockQueueStatus;
        [Column("StockRequisitionId")]
        private int stockRequisitionId;
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Shipment()
        {
        }

        public Shipment(int id)
        {
            this.id = id;
        }

        public Shipment(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public ShipmentItemDistributionCollection Distributions
        {
            get
            {
                if (distributions == null && Id != 0)
                {
                    distributions = new ShipmentItemDistributionCollection(ShipmentItemDistributionCollection.Filter.ByShipment, Id, null);
                }

                return distributions;
            }
            set { distributions = value; }
        }

        public int? EditByUserId
        {
            get { return editByUserId; }
            set { editByUserId = value; }
        }

        public int? EditParentId
        {
            get { return editParentId; }
            set { editParentId = value; }
        }

        public int? EditRevisionNumber
        {
            get { return editRevisionNumber; }
            set { editRevisionNumber = value; }
        }

        public DateTime? PickupDate
        {
            get { return pickupDate; }
            set { pickupDate = value; }
        }

        public string RequestorFullName
        {
            get { return requestorFullName; }
            set { requestorFullName = value; }
        }

        public string ServiceDescription
        {
            get { return serviceDescription; }
            set { serviceDescription = value; }
        }

        public DateTime? ShipmentDate
        {
            get { return shipmentDate; }
            set { shipmentDate = value; }
        }

        public string ShipmentNumber
        {
            get { return shipmentNumber; }
            set { shipmentNumber = value; }
        }

        public ShipmentPackageCollection ShipmentPackages
        {
            get
            {
                if (shipmentPackages == null && Id != 0)
                {
                    shipmentPackages = new ShipmentPackageCollection(ShipmentPackageCollection.Filter.ByShipment, Id);
                }

                return shipmentPackages;
            }
            set { shipmentPackages = value; }
        }

        public Shipment.ShipmentDeliveryProvider ShipmentProvider
        {
            get { return shipmentProvider; }
            set { shipmentProvider = value; }
        }

        public ShipmentReceivingCollection ShipmentReceives
        {
            get
            {
                if (shipmentReceives == null && Id != 0)
                {
                    shipmentReceives = new ShipmentReceivingCollection(ShipmentReceivingCollection.Filter.ByShipment, Id);
                }

                return shipmentReceives;
            }
            set { shipmentReceives = value; }
        }

        public int? ShipmentReceivingId
        {
            get { return shipmentReceivingId; }
            set { shipmentReceivingId = value; }
        }

        public Shipment.Status ShipmentStatus
        {
            get { return shipmentStatus; }
            set { shipmentStatus = value; }
        }

        public string ShipmentTrackNumber
        {
            get { return shipmentTrackNumber; }
            set { shipmentTrackNumber = value; }
        }

        public string ShipmentTrackingData
        {
            get { return shipmentTrackingData; }
            set { shipmentTrackingData = value; }
        }

        public string ShipmentTypeDescription
        {
            get { return shipmentTypeDescription; }
            set { shipmentTypeDescription = value; }
        }

        public string ShipperNumber
        {
            get { return shipperNumber; }
            set { shipperNumber = value; }
        }

        public StockRequisition.QueueStatus StockQueueStatus
        {
            get { return stockQueueStatus; }
            set { stockQueueStatus = value; }
        }

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByShipmentTrackNumber:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_SHIPMENT_TRACK_NUMBER_FILTER, new KeyValuePair<string, object>("ShipmentTrackNumber", args[0]));
                case Filter.InCreationByStockRequisition:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(IN_CREATION_BY_STOCK_REQUISITION_FILTER, new KeyValuePair<string, object>("StockRequisition", args[0]));
            }

            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            ShipmentStatus = Status.Historic;
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public bool CanEditReceiveShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public bool CanEditSendShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public bool CanViewReceiveShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public bool CanViewShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!IsShipmentTrackNumberUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_ShipmentTrackNumberNotUnique_Message"));
                return ValidationResult.ShipmentTrackNumberNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save() || !SaveNewLines())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Queues the release of everything this shipment booked for the order: one unbook
        /// movement per order line, under a queue document that shares the order's group id.
        /// </summary>
        public bool PostOrderCancelUnbookEnqueue(ref List<string> validationMessages, UnitOfMeasureCollection unitOfMeasures, StockRequisition order, Guid? groupGid)
        {
            var document = new StockQueueDocument
            {
                DocumentType = StockQueueDocument.InventoryDocumentType.ShipmentBookUnbook,
                StockQueueAction = StockQueue.StockQueueAction.ShipmentUnBook,
                ObjectId = Id,
                ObjectType = EntityType.Shipment,
                GroupGID = groupGid,
                IsMainDocument = false
            };

            if (!document.Save())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                return false;
            }

            foreach (StockRequisitionItem item in order.RequisitionItems)
            {
                UnitOfMeasure unitOfMeasure = unitOfMeasures.FirstOrDefault(unit => unit.Id == item.UnitOfMeasureId);
                using (var queue = new StockQueue(StockQueue.StockQueueAction.ShipmentUnBook, order.RequisitionForStockId, order.RequisitionFromStockId, item.ItemId.Value, item.Quantity,
                    unitOfMeasure?.Id, unitOfMeasure == null ? item.Quantity : item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure?.Id, item.Id)
                {
                    StockQueueDocumentId = document.Id,
                    ObjectLineItemId = item.Id,
                    StockRequisitionItemId = item.Id,
                    StockRequisitionId = order.Id
                })
                {
                    if (!queue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// No other shipment goes under this track number.
        /// </summary>
        private bool IsShipmentTrackNumberUnique()
        {
            var other = new Shipment(Filter.ByShipmentTrackNumber, ShipmentTrackNumber);
            return !other.Load() || other.Id == Id;
        }

        /// <summary>
        /// Saves what was added to the shipment and has no row yet: its distributions with their
        /// details, its packages with their activities.
        /// </summary>
        private bool SaveNewLines()
        {
            return SaveNew(distributions, distribution => distribution.ShipmentId = Id,
                       distribution => SaveNew(distribution.ShipmentDistributionDetails, detail => detail.ShipmentItemDistributionId = distribution.Id))
                   && SaveNew(shipmentPackages, package => package.ShipmentId = Id,
                       package => SaveNew(package.ShipmentPackageActivities, activity => activity.ShipmentPackageId = package.Id));
        }

        /// <summary>
        /// Saves the lines that have no row yet, each made the parent's first, then their own lines.
        /// </summary>
        internal static bool SaveNew<T>(IEnumerable<T> lines, Action<T> belong, Func<T, bool> saveOwnLines = null) where T : PersistentEntity
        {
            return lines == null || lines.Where(line => !line.Exists).ToList()
                       .All(line => { belong(line); return line.Save() && (saveOwnLines == null || saveOwnLines(line)); });
        }

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!(Id == 0 ? Save() : Update()) || !SaveNewLines())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                        return false;
                    }

                    List<string> fileMessages;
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
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                    return false;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!IsShipmentTrackNumberUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_ShipmentTrackNumberNotUnique_Message"));
                return ValidationResult.ShipmentTrackNumberNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update() || !SaveNewLines())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            ByShipmentTrackNumber,
            InCreationByStockRequisition
        }

        public enum ShipmentDeliveryProvider
        {
            None,
            UPS,
            FedEx
        }

        public enum Status
        {
            InCreation = 1,
            Sent = 2,
            PartiallyReceived = 3,
            FullyReceived = 4,
            Historic = 5,
            None
        }

        public enum ValidationResult
        {
            NoPermission,
            ShipmentTrackNumberNotUnique,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
