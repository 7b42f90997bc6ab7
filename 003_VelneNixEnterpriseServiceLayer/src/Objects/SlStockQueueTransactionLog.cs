/*
 * Wraps a business-layer StockQueueTransactionLog, the per-line record of a stock queue movement.
 * It records the stock and item, the quantities involved together with running totals, the source
 * object and its line item, the document type and queue action, and any error. Every property
 * forwards to Target without calculation, so totals and quantities hold whatever the business
 * object or caller puts in them. Some descriptive fields, such as CreatedByName, UOMName,
 * DocumentName and EditRevisionNumber, are read-only here and come only from the business object.
 * Only Create is supported; Update and Archive throw NotSupportedException.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockQueueTransactionLog : SlObject<StockQueueTransactionLog> 
    {
        public int Id
        {
            get { return Target.Id; }
        }

        public int StockId
        {
            get { return Target.StockId; }
            set { Target.StockId = value; }
        }

        public int StockItemId
        {
            get { return Target.StockItemId; }
            set { Target.StockItemId = value; }
        }

        /// <summary>
        /// Quantity, BookedQuantity, RequestedFromQuantity and RequestedByQuantity are the amounts
        /// for this entry, while the Total properties that follow hold the matching running
        /// figures; the wrapper does not derive one from the other.
        /// </summary>
        public decimal Quantity
        {
            get { return Target.Quantity; }
            set { Target.Quantity = value; }
        }

        public decimal BookedQuantity
        {
            get { return Target.BookedQuantity; }
            set { Target.BookedQuantity = value; }
        }

        public decimal RequestedFromQuantity
        {
            get { return Target.RequestedFromQuantity; }
            set { Target.RequestedFromQuantity = value; }
        }

        public decimal RequestedByQuantity
        {
            get { return Target.RequestedByQuantity; }
            set { Target.RequestedByQuantity = value; }
        }

        /// <summary>
        /// Totals are stored as given; nothing here adds Quantity into QuantityTotal or checks the
        /// two against each other.
        /// </summary>
        public decimal QuantityTotal
        {
            get { return Target.QuantityTotal; }
            set { Target.QuantityTotal = value; }
        }

        public decimal BookedTotal
        {
            get { return Target.BookedTotal; }
            set { Target.BookedTotal = value; }
        }

        public decimal RequestedByTotal
        {
            get { return Target.RequestedByTotal; }
            set { Target.RequestedByTotal = value; }
        }

        public decimal RequestedFromTotal
        {
            get { return Target.RequestedFromTotal; }
            set { Target.RequestedFromTotal = value; }
        }

        /// <summary>
        /// The sent-to pair is nullable, unlike the other quantities, so an entry with no sending
        /// step can leave both unset.
        /// </summary>
        public decimal? SentToQuantity
        {
            get { return Target.SentToQuantity; }
            set { Target.SentToQuantity = value; }
        }

        public decimal? SentToTotal
        {
            get { return Target.SentToTotal; }
            set { Target.SentToTotal = value; }
        }

        public EntityType ObjectType
        {
            get { return Target.ObjectType; }
            set { Target.ObjectType = value; }
        }

        /// <summary>
        /// ObjectId and ObjectLineItemid identify the source object and its line, together with
        /// ObjectType above; ObjectLineItemid keeps its lower-case "id" as spelled on the business
        /// object.
        /// </summary>
        public int ObjectId
        {
            get { return Target.ObjectId; }
            set { Target.ObjectId = value; }
        }

        public int ObjectLineItemid
        {
            get { return Target.ObjectLineItemid; }
            set { Target.ObjectLineItemid = value; }
        }

        public int StockItemDistributionId
        {
            get { return Target.StockItemDistributionId; }
            set { Target.StockItemDistributionId = value; }
        }

        /// <summary>
        /// Uses the business-layer StockQueueDocument.InventoryDocumentType directly, so no numeric
        /// cast happens here, unlike SlStockQueueDocument.DocumentType.
        /// </summary>
        public StockQueueDocument.InventoryDocumentType DocumentType
        {
            get { return Target.DocumentType; }
            set { Target.DocumentType = value; }
        }

        public StockQueue.StockQueueAction StockQueueAction
        {
            get { return Target.StockQueueAction; }
            set { Target.StockQueueAction = value; }
        }

        public bool IsValid
        {
            get { return Target.IsValid; }
            set { Target.IsValid = value; }
        }

        public int CreatedBy
        {
            get { return Target.CreatedBy; }
            set { Target.CreatedBy = value; }
        }

        /// <summary>
        /// The base unit of measure id; the matching UOMName below is read-only and comes from the
        /// business object.
        /// </summary>
        public int BaseUOMId
        {
            get { return Target.BaseUOMId; }
            set { Target.BaseUOMId = value; }
        }

        public System.DateTime CreatedOn
        {
            get { return Target.CreatedOn; }
            set { Target.CreatedOn = value; }
        }

        public string ErrorMessage
        {
            get { return Target.ErrorMessage; }
            set { Target.ErrorMessage = value; }
        }

        /// <summary>
        /// DistributionTotal and BookedDistributionTotal are plain stored decimals tied to
        /// StockItemDistributionId above.
        /// </summary>
        public decimal DistributionTotal
        {
            get { return Target.DistributionTotal; }
            set { Target.DistributionTotal = value; }
        }

        public decimal BookedDistributionTotal
        {
            get { return Target.BookedDistributionTotal; }
            set { Target.BookedDistributionTotal = value; }
        }

        /// <summary>
        /// CreatedByName, UOMName, DocumentName and EditRevisionNumber have no setters, so values
        /// assigned here cannot change them.
        /// </summary>
        public string CreatedByName
        {
            get { return Target.CreatedByName; }
        }

        public string UOMName
        {
            get { return Target.UOMName; }
        }

        public string DocumentName
        {
            get { return Target.DocumentName; }
        }

        public int EditRevisionNumber
        {
            get { return Target.EditRevisionNumber; }
        }

        /// <summary>
        /// Links this line to its SlStockQueueDocumentTransactionLog by id only.
        /// </summary>
        public int StockQueueDocumentTransactionLogId {
            get => Target.StockQueueDocumentTransactionLogId;
            set => Target.StockQueueDocumentTransactionLogId = value;
        }

        /// <summary>
        /// ErrorCode, ErrorParameters and ErrorMessage above are kept as separate fields and are
        /// not combined by this wrapper.
        /// </summary>
        public InventoryJobErrorCode ErrorCode {
            get => Target.ErrorCode;
            set => Target.ErrorCode = value;
        }

        public string ErrorParameters {
            get => Target.ErrorParameters;
            set => Target.ErrorParameters = value;
        }

        /// <summary>
        /// Another object id stored as given; this wrapper applies no rule to it relative to
        /// ObjectId.
        /// </summary>
        public int ReferredObjectId {
            get => Target.ReferredObjectId;
            set => Target.ReferredObjectId = value;
        }

        /// <summary>
        /// A flag forwarded unchanged to Target.
        /// </summary>
        public bool FromAdjustment
        {
            get
            {
                return Target.FromAdjustment;
            }
            set
            {
                Target.FromAdjustment = value;
            }
        }

        public SlStockQueueTransactionLog()
        {
        }

        public SlStockQueueTransactionLog(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Public, so an existing business log line can be wrapped directly.
        /// </summary>
        public SlStockQueueTransactionLog(StockQueueTransactionLog stockQueueTransactionLog)
            : base(stockQueueTransactionLog)
        {
        }

        /// <summary>
        /// Validation messages pass through unchanged, and the business result is mapped into the
        /// local enum through EnumMap.ByName.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Update and Archive both throw NotSupportedException, so a log line once created cannot
        /// be changed or archived through this wrapper.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }

        public static implicit operator StockQueueTransactionLog(SlStockQueueTransactionLog slObject)
        {
            return (slObject == null ? null : slObject.Target);
        }

        /// <summary>
        /// Null input gives null; otherwise each call allocates a new wrapper.
        /// </summary>
        public static implicit operator SlStockQueueTransactionLog(StockQueueTransactionLog blObject)
        {
            return (blObject == null ? null : new SlStockQueueTransactionLog(blObject));
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
    }
}
