/*
 * Represents one line of a works order as a persistent row that also serves as a container for
 * extra attributes. Stored columns hold the quantity, unit, item and rejection details. Many
 * VirtualColumn fields are exposed through getter-only properties that nothing in this class
 * writes. Attributes exist only while the container definition registered for the runtime type
 * name is active, and LoadAttributes fills them. Reject marks the line as rejected, calls Update,
 * and turns the outcome into a result code, adding a localized message on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One line of a works order.
    /// </summary>
    [Table("WorksOrderItem")]
    public class WorksOrderItem : PersistentEntity, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Created lazily by the Attributes getter; stays null while the container definition is
        /// inactive.
        /// </summary>
        private ShAttributeCollection attributes;
        [Column("Comment")]
        private string comment;
        [Column("ConnectedToPOItem")]
        private bool? connectedToPOItem;
        [Column("CurrentWorksOrderId")]
        private int? currentWorksOrderId;
        private WorksOrder currentWorksOrder;
        [VirtualColumn("DepartmentNameCodeCompanyCode")]
        private string departmentNameCodeCompanyCode;
        [VirtualColumn("FullName")]
        private string fullName;
        [Column("IsAuthorized")]
        private bool isAuthorized;
        [Column("IsRejected")]
        private bool isRejected;
        [Column("ItemId")]
        private int? itemId;
        [VirtualColumn("ItemName")]
        private string itemName;
        [VirtualColumn("Price")]
        private decimal? price;
        [VirtualColumn("PurchaseOrderNumber")]
        private string purchaseOrderNumber;
        [Column("Quantity")]
        private decimal quantity;
        [Column("QuantityReceived")]
        private decimal? quantityReceived;
        /// <summary>
        /// Callers can only read this value; this class never derives it from Quantity and
        /// QuantityReceived.
        /// </summary>
        [VirtualColumn("QuantityRemaining")]
        private decimal quantityRemaining;
        [Column("RejectedById")]
        private int? rejectedById;
        [Column("RejectedDate")]
        private DateTime? rejectedDate;
        [VirtualColumn("RequestedByFullName")]
        private string requestedByFullName;
        [VirtualColumn("RequestedDeliveryDate")]
        private DateTime? requestedDeliveryDate;
        /// <summary>
        /// Typed with the WorksOrder status enum and exposed read-only.
        /// </summary>
        [VirtualColumn("Status")]
        private WorksOrder.WorksOrderStatus status;
        [VirtualColumn("SupplierName")]
        private string supplierName;
        [Column("UnitOfMeasureId")]
        private int unitOfMeasureId;
        [VirtualColumn("UnitOfMeasureSymbol")]
        private string unitOfMeasureSymbol;
        [Column("WorksOrderId")]
        private int worksOrderId;
        [VirtualColumn("WorksOrderNumber")]
        private string worksOrderNumber;

        #endregion

        #region Constructors

        public WorksOrderItem()
        {
        }

        public WorksOrderItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    // Once built, the collection stays cached even if the definition later becomes
                    // inactive. default(int?) passes null as the second argument.
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        /// <summary>
        /// Does nothing when Attributes is null, that is, when the container definition is
        /// inactive; otherwise loadValues is forwarded to the collection's Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public bool? ConnectedToPOItem
        {
            get { return connectedToPOItem; }
            set { connectedToPOItem = value; }
        }

        /// <summary>
        /// Looked up on every access by the runtime type's full name, so a subclass resolves to its
        /// own registration rather than to this class's.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public WorksOrder CurrentWorksOrder
        {
            get
            {
                // A null or 0 id gives null; otherwise a WorksOrder with that id is built once and
                // cached.
                if (currentWorksOrder == null && currentWorksOrderId.HasValue && currentWorksOrderId.Value != 0)
                {
                    currentWorksOrder = new WorksOrder(currentWorksOrderId.Value);
                }

                return currentWorksOrder;
            }
            set
            {
                // Assigning null clears both the id and the cache; assigning an object stores its
                // Id.
                currentWorksOrderId = value?.Id;
                currentWorksOrder = value;
            }
        }

        public string DepartmentNameCodeCompanyCode => departmentNameCodeCompanyCode;

        public string FullName => fullName;

        public bool IsAuthorized
        {
            get { return isAuthorized; }
            set { isAuthorized = value; }
        }

        public bool IsRejected
        {
            get { return isRejected; }
            set { isRejected = value; }
        }

        public int? ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public decimal? Price => price;

        public string PurchaseOrderNumber => purchaseOrderNumber;

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public decimal? QuantityReceived
        {
            get { return quantityReceived; }
            set { quantityReceived = value; }
        }

        public decimal QuantityRemaining => quantityRemaining;

        public int? RejectedById
        {
            get { return rejectedById; }
            set { rejectedById = value; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        public string RequestedByFullName => requestedByFullName;

        public DateTime? RequestedDeliveryDate => requestedDeliveryDate;

        public WorksOrder.WorksOrderStatus Status => status;

        public string SupplierName => supplierName;

        public int UnitOfMeasureId
        {
            get { return unitOfMeasureId; }
            set { unitOfMeasureId = value; }
        }

        public string UnitOfMeasureSymbol => unitOfMeasureSymbol;

        public int WorksOrderId
        {
            get { return worksOrderId; }
            set { worksOrderId = value; }
        }

        public string WorksOrderNumber => worksOrderNumber;

        #endregion

        #region Methods

        /// <summary>
        /// Always hands back a fresh list through validationMessages. It is empty on Success and
        /// holds one localized message on Error. The comments are carried as AuditMessage into the
        /// update.
        /// </summary>
        public RejectValidationResult Reject(out List<string> validationMessages, string comments)
        {
            validationMessages = new List<string>();

            // These values are set before Update runs and stay on the object even when the update
            // returns false or throws.
            IsRejected = true;
            RejectedById = User.CurrentUser.Id;
            // Uses UtcNow, so RejectedDate is in UTC.
            RejectedDate = DateTime.UtcNow;
            AuditMessage = comments;

            try
            {
                // A false result from Update and an exception both fall through to the Error path
                // below. An exception is logged and not rethrown.
                if (Update())
                {
                    return RejectValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            // Looks up the message in the WorksOrder section under the key
            // WorksOrderItem_RejectError_Message.
            validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrderItem_RejectError_Message"));
            return RejectValidationResult.Error;
        }

        #endregion

        public enum RejectValidationResult
        {
            Success,
            Error
        }
    }
}
