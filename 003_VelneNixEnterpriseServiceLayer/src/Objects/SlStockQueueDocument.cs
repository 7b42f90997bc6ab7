/*
 * Wraps a business-layer StockQueueDocument, forwarding every property to Target and converting
 * the document-type enum between the two layers. Only creation is supported: Create hands the work
 * to the business object and maps its result through EnumMap.ByName, while Update and Archive
 * throw NotSupportedException. Implicit conversions in both directions let callers pass either the
 * wrapper or the business object where the other is expected.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockQueueDocument : SlObject<StockQueueDocument>
    {
        #region Properties
        public int Id
        {
            get { return Target.Id; }
        }

        public System.DateTime CreatedOn
        {
            get { return Target.CreatedOn; }
            set { Target.CreatedOn = value; }
        }

        public string CreatedByName
        {
            get { return Target.CreatedByName; }
            set { Target.CreatedByName = value; }
        }

        /// <summary>
        /// ObjectId, GroupGID and ObjectType are nullable, so a document can exist without a linked
        /// object or group.
        /// </summary>
        public int? ObjectId
        {
            get { return Target.ObjectId; }
            set { Target.ObjectId = value; }
        }

        public System.Guid? GroupGID
        {
            get { return Target.GroupGID; }
            set { Target.GroupGID = value; }
        }

        public EntityType? ObjectType
        {
            get { return Target.ObjectType; }
            set { Target.ObjectType = value; }
        }

        /// <summary>
        /// Both directions cast by numeric value, so the twelve local members must stay in the same
        /// order as StockQueueDocument.InventoryDocumentType; for example, PurchaseOrderReceive is
        /// 3 and maps to whichever business member has value 3.
        /// </summary>
        public InventoryDocumentType DocumentType
        {
            get { return (InventoryDocumentType)Target.DocumentType; }
            set { Target.DocumentType = (StockQueueDocument.InventoryDocumentType)value; }
        }

        public bool IsMainDocument
        {
            get { return Target.IsMainDocument; }
            set { Target.IsMainDocument = value; }
        }

        /// <summary>
        /// The getter casts the stored value to StockQueue.StockQueueAction, while the setter
        /// assigns it without a cast.
        /// </summary>
        public StockQueue.StockQueueAction StockQueueAction
        {
            get { return (StockQueue.StockQueueAction)Target.StockQueueAction; }
            set { Target.StockQueueAction = value; }
        }
        #endregion

        #region Ctors
        public SlStockQueueDocument()
        {
        }

        public SlStockQueueDocument(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Public, so callers can wrap an existing StockQueueDocument directly as well as through
        /// the implicit conversion.
        /// </summary>
        public SlStockQueueDocument(StockQueueDocument stockQueueDocument)
            : base(stockQueueDocument)
        {
        }
        #endregion

        #region Methods

        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }
     

        /// <summary>
        /// Always throws NotSupportedException, so the out parameter is never assigned and no
        /// result is returned.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }
     

        /// <summary>
        /// Throws like Update, so a stored document cannot be archived through this wrapper.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }
        #endregion  

        public static implicit operator StockQueueDocument(SlStockQueueDocument slObject)
        {
            return (slObject == null ? null : slObject.Target);
        }

        /// <summary>
        /// Returns null for null input; otherwise each call allocates a new wrapper.
        /// </summary>
        public static implicit operator SlStockQueueDocument(StockQueueDocument blObject)
        {
            return (blObject == null ? null : new SlStockQueueDocument(blObject));
        }

        public enum InventoryDocumentType
        {
            DepartmentRequisition,
            MoveStockRequisition,
            PersonalRequisition,
            PurchaseOrderReceive,
            PurchaseOrderReturn,
            ReceiveIntoWarehouse,
            ReturnForDepartment,
            ReturnForUser,
            ShipmentBookUnbook,
            ShipmentReceiving,
            ShipmentSending,
            WriteOff
        }

        /// <summary>
        /// Create returns one of these three outcomes; Update and Archive never produce one.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
    }
}
