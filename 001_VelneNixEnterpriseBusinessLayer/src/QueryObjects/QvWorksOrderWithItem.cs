/*
 * Holds one works order row joined with item details, read from the qvWorksOrderWithItem mapping.
 * The first nineteen fields match QvWorksOrder column for column, and item name, item comment,
 * quantity and unit-of-measure symbol follow. Each private field is tied to a column through its
 * VirtualColumn attribute and exposed through a get/set property that stores and returns the value
 * unchanged. Order-level values such as WoNo or Status are held again in every instance, with no
 * link between instances in this class.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.Objects;



namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{

    /// <summary>
    /// No filter, constructor or Load override is declared in this class; only the base entity's
    /// members apply.
    /// </summary>
    [Table("qvWorksOrderWithItem")]
    public class QvWorksOrderWithItem : VolatileEntity
    {
        #region Private members

        /// <summary>
        /// The VirtualColumn name, not the field name, identifies the column, as with WONo backing
        /// woNo.
        /// </summary>
        [VirtualColumn("Id")]
        private int id;      
        [VirtualColumn("WONo")]
        private string woNo;
        [VirtualColumn("DeliveryName")]
        private string deliveryName;
        [VirtualColumn("DeliveryAddress")]
        private string deliveryAddress;
        /// <summary>
        /// Dates are nullable, so callers must test HasValue before reading them.
        /// </summary>
        [VirtualColumn("RequestedDeliveryDate")]
        private DateTime? requestedDeliveryDate;        
        /// <summary>
        /// Status is the WorksOrder.WorksOrderStatus enum and defaults to its 0 member when unset.
        /// </summary>
        [VirtualColumn("Status")]
        private WorksOrder.WorksOrderStatus status;
        [VirtualColumn("RequestedDate")]
        private DateTime? requestedDate;
        [VirtualColumn("AuthorizedDate")]
        private DateTime? authorizedDate;
        [VirtualColumn("RejectedDate")]
        private DateTime? rejectedDate;
        [VirtualColumn("CancelledDate")]
        private DateTime? cancelledDate;        
        [VirtualColumn("CreatedOn")]
        private DateTime? createdOn;
        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;
        [VirtualColumn("RequestedByFullName")]
        private string requestedByFullName;
        /// <summary>
        /// The item columns follow the works order columns shared with QvWorksOrder.
        /// </summary>
        [VirtualColumn("ItemName")]
        private string itemName;
        [VirtualColumn("ItemComment")]
        private string itemComment;
        /// <summary>
        /// Quantity is a nullable decimal, so a missing quantity reads as null, not 0.
        /// </summary>
        [VirtualColumn("Quantity")]
        private decimal? quantity;
        /// <summary>
        /// Holds only the symbol text; this class does no unit conversion.
        /// </summary>
        [VirtualColumn("ItemUOMSymbol")]
        private string itemUOMSymbol;

    #endregion

        /// <summary>
        /// Setters assign without validation, so any value, including negative quantities or null
        /// text, is kept as given.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string WoNo
        {
            get { return woNo; }
            set { woNo = value; }
        }

        public string DeliveryName
        {
            get { return deliveryName; }
            set { deliveryName = value; }
        }

        public string DeliveryAddress
        {
            get { return deliveryAddress; }
            set { deliveryAddress = value; }
        }

        public DateTime? RequestedDeliveryDate
        {
            get { return requestedDeliveryDate; }
            set { requestedDeliveryDate = value; }
        }


        public WorksOrder.WorksOrderStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime? RequestedDate
        {
            get { return requestedDate; }
            set { requestedDate = value; }
        }

        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
            set { authorizedDate = value; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        public DateTime? CancelledDate
        {
            get { return cancelledDate; }
            set { cancelledDate = value; }
        }

        public DateTime? CreatedOn
        {
            get { return createdOn; }
            set { createdOn = value; }
        }

        public DateTime? ModifiedOn
        {
            get { return modifiedOn; }
            set { modifiedOn = value; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public string DepartmentCode
        {
            get { return departmentCode; }
            set { departmentCode = value; }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string CreatedByName
        {
            get { return createdByName; }
            set { createdByName = value; }
        }

        public string ModifiedByName
        {
            get { return modifiedByName; }
            set { modifiedByName = value; }
        }

        public string RequestedByFullName
        {
            get { return requestedByFullName; }
            set { requestedByFullName = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public string ItemComment
        {
            get { return itemComment; }
            set { itemComment = value; }
        }

        /// <summary>
        /// Returns the nullable value as stored, so callers that add quantities must handle null
        /// first.
        /// </summary>
        public decimal? Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public string ItemUOMSymbol
        {
            get { return itemUOMSymbol; }
            set { itemUOMSymbol = value; }
        }

    }



}
