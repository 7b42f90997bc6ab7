/*
 * Wraps a business-layer StockQueueInstanceTransactionLog that ties one stock item instance to a
 * parent stock queue transaction log. The link is made by the StockQueueTransactionLogId and
 * StockItemInstanceInfoId ids, and the entry also holds the creator, a validity flag and error
 * details. Every property forwards to Target. Only Create is supported: it maps the business
 * result through EnumMap.ByName, while Update and Archive throw NotSupportedException.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockQueueInstanceTransactionLog : SlObject<StockQueueInstanceTransactionLog>
    {
        public int Id
        {
            get { return Target.Id; }
        }

        /// <summary>
        /// Holds only the parent log's id, not a loaded SlStockQueueTransactionLog, so callers must
        /// look up the parent separately.
        /// </summary>
        public int StockQueueTransactionLogId {
            get => Target.StockQueueTransactionLogId;
            set => Target.StockQueueTransactionLogId = value;
        }

        public int StockItemInstanceInfoId {
            get => Target.StockItemInstanceInfoId;
            set => Target.StockItemInstanceInfoId = value;
        }

        /// <summary>
        /// Validity flag kept alongside the error fields below; this wrapper sets and reads them
        /// independently.
        /// </summary>
        public bool IsValid {
            get => Target.IsValid;
            set => Target.IsValid = value;
        }

        public System.DateTime CreatedOn {
            get => Target.CreatedOn;
            set => Target.CreatedOn = value;
        }

        public int CreatedBy {
            get => Target.CreatedBy;
            set => Target.CreatedBy = value;
        }

        /// <summary>
        /// Error code, message and parameters are stored as given, and no formatting or lookup
        /// happens here.
        /// </summary>
        public InventoryJobErrorCode ErrorCode {
            get => Target.ErrorCode;
            set => Target.ErrorCode = value;
        }
        public string ErrorMessage {
            get => Target.ErrorMessage;
            set => Target.ErrorMessage = value;
        }
        public string ErrorParameters {
            get => Target.ErrorParameters;
            set => Target.ErrorParameters = value;
        }


        public SlStockQueueInstanceTransactionLog()
        {
        }

        public SlStockQueueInstanceTransactionLog(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Public, so an existing business entry can be wrapped directly as well as through the
        /// implicit conversion.
        /// </summary>
        public SlStockQueueInstanceTransactionLog(StockQueueInstanceTransactionLog stockQueueInstanceTransactionLog)
            : base(stockQueueInstanceTransactionLog)
        {
        }

        /// <summary>
        /// Validation messages come back through the out parameter, and the business result is
        /// mapped into the local ValidationResult.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Throws NotSupportedException without returning, as Archive does below.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            throw new System.NotSupportedException();
        }

        public static implicit operator StockQueueInstanceTransactionLog(SlStockQueueInstanceTransactionLog slObject)
        {
            return (slObject == null ? null : slObject.Target);
        }

        /// <summary>
        /// Null converts to null; otherwise each call allocates a new wrapper.
        /// </summary>
        public static implicit operator SlStockQueueInstanceTransactionLog(StockQueueInstanceTransactionLog blObject)
        {
            return (blObject == null ? null : new SlStockQueueInstanceTransactionLog(blObject));
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
    }
}
