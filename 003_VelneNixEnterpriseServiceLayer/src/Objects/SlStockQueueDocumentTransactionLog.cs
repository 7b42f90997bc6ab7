/*
 * Wraps a business-layer StockQueueDocumentTransactionLog as a record of a stock queue document.
 * It notes the linked object, its document type and action, which group it belongs to, who created
 * it, and any error. Every property forwards to Target. Document type and queue action are exposed
 * as plain ints rather than the enums used by SlStockQueueDocument, so callers supply the numeric
 * values themselves. Only Create is supported; Update and Archive throw NotSupportedException.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockQueueDocumentTransactionLog : SlObject<StockQueueDocumentTransactionLog>
    {
        public int Id => Target.Id;

        public EntityType ObjectType { get => Target.ObjectType;
            set => Target.ObjectType = value; }

        public int ObjectId { get => Target.ObjectId;
            set => Target.ObjectId = value; }

        /// <summary>
        /// A raw int; nothing here checks that it matches a member of an InventoryDocumentType
        /// enum.
        /// </summary>
        public int InventoryDocumentType { get => Target.InventoryDocumentType;
            set => Target.InventoryDocumentType = value; }

        /// <summary>
        /// Not nullable here, unlike GroupGID on SlStockQueueDocument, so every log entry carries a
        /// group Guid.
        /// </summary>
        public System.Guid GroupGID { get => Target.GroupGID;
            set => Target.GroupGID = value; }

        public bool IsMainDocument { get => Target.IsMainDocument;
            set => Target.IsMainDocument = value; }

        public int StockQueueAction { get => Target.StockQueueAction;
            set => Target.StockQueueAction = value; }

        /// <summary>
        /// Together with ErrorCode, ErrorMessage and ErrorParameters below, this describes the
        /// outcome; the wrapper only stores these values and applies no rule between them.
        /// </summary>
        public bool IsValid { get => Target.IsValid;
            set => Target.IsValid = value; }

        public int CreatedBy { get => Target.CreatedBy;
            set => Target.CreatedBy = value; }

        public System.DateTime CreatedOn { get => Target.CreatedOn;
            set => Target.CreatedOn = value; }

        public InventoryJobErrorCode ErrorCode { get => Target.ErrorCode;
            set => Target.ErrorCode = value; }
        public string ErrorMessage { get => Target.ErrorMessage;
            set => Target.ErrorMessage = value; }
        public string ErrorParameters { get => Target.ErrorParameters;
            set => Target.ErrorParameters = value; }

        public SlStockQueueDocumentTransactionLog()
        {
        }

        public SlStockQueueDocumentTransactionLog(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Public, so an existing business log entry can be wrapped directly.
        /// </summary>
        public SlStockQueueDocumentTransactionLog(StockQueueDocumentTransactionLog stockQueueDocumentTransactionLog)
            : base(stockQueueDocumentTransactionLog)
        {
        }

        /// <summary>
        /// The business result is mapped into the local enum through EnumMap.ByName, and validation
        /// messages pass through the out parameter.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Update and Archive both throw NotSupportedException, so log entries can only be created
        /// through this wrapper.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }

        public static implicit operator StockQueueDocumentTransactionLog(SlStockQueueDocumentTransactionLog slObject)
        {
            return (slObject == null ? null : slObject.Target);
        }

        /// <summary>
        /// Returns null for null input; otherwise each call allocates a new wrapper.
        /// </summary>
        public static implicit operator SlStockQueueDocumentTransactionLog(StockQueueDocumentTransactionLog blObject)
        {
            return (blObject == null ? null : new SlStockQueueDocumentTransactionLog(blObject));
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
    }
}
