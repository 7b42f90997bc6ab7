/*
 * Holds one works order row read from the qvWorksOrder mapping. The row covers order number,
 * delivery details, status, request, authorization, rejection and cancellation dates, creation and
 * modification times and names, department, company and requester. Each private field is tied to a
 * column by its VirtualColumn attribute and exposed through a get/set property that stores and
 * returns the value unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.Objects;



namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// QvWorksOrderWithItem declares the same nineteen columns as this class and adds four item
    /// columns.
    /// </summary>
    [Table("qvWorksOrder")]
    public class QvWorksOrder : VolatileEntity
    {

        #region Private members

        /// <summary>
        /// The name in VirtualColumn, not the field name, identifies the column; WONo, for
        /// instance, backs woNo.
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
        /// The date fields are nullable, so a date with no value reads as null and callers must
        /// check HasValue before using .Value.
        /// </summary>
        [VirtualColumn("RequestedDeliveryDate")]
        private DateTime? requestedDeliveryDate;
 
        /// <summary>
        /// Status is held as the WorksOrder.WorksOrderStatus enum, not as a raw number.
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

        #endregion

        /// <summary>
        /// Setters assign without validation or range checks.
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

      
        /// <summary>
        /// Status is not nullable, so an unset value is the enum's default, the member with value
        /// 0.
        /// </summary>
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

        /// <summary>
        /// CreatedOn and ModifiedOn are nullable like the other dates, so a row can report no
        /// creation or modification time.
        /// </summary>
        public DateTime? CreatedOn
        {
            get { return createdOn; }
            set { createdOn = value; }
        }

        public DateTime? ModifiedOn
        {
            get { return modifiedOn; }
            set { modifiedOn= value; }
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

        /// <summary>
        /// Holds the requester's full name as text, separate from CreatedByName.
        /// </summary>
        public string RequestedByFullName
        {
            get { return requestedByFullName; }
            set { requestedByFullName = value; }
        }

    }



   


}
