/*
 * Holds one row of the SupplierApproval table: one approver's decision at one step of a supplier's
 * approval, with its status, date, notes, threshold and proxy details. Each private field carries
 * the column it maps to, and most public properties just read and write those fields. The Supplier
 * and User properties keep an id field and an object field in step, building the object from the
 * id on first read when none is cached. StepType, UserEmail and UserFullName are marked
 * VirtualColumn rather than Column, and StepType has no setter here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One approver's decision on a supplier.
    /// </summary>
    [Table("SupplierApproval")]
    public class SupplierApproval : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Marked as the key, it can only be given through the id constructor, so an instance made
        /// with the parameterless one keeps 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("ApplicationId")]
        private int applicationId;
        [Column("ApprovalRuleStepId")]
        private int approvalRuleStepId;
        /// <summary>
        /// Nullable, unlike the other ids here, so a row can carry no proxy at all.
        /// </summary>
        [Column("AsProxyOf")]
        private int? asProxyOf;
        [Column("Date")]
        private DateTime date;
        [Column("DepartmentId")]
        private int departmentId;
        [Column("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("Notes")]
        private string notes;
        [Column("NumberOfRequiredApprovers")]
        private int numberOfRequiredApprovers;
        [Column("ProxyUserFullName")]
        private string proxyUserFullName;
        [Column("Status")]
        private SupplierApproval.ApprovalStatus status;
        [Column("StepNumber")]
        private int stepNumber;
        /// <summary>
        /// StepType is filled only through this field, because the StepType property has no setter.
        /// </summary>
        [VirtualColumn("StepType")]
        private ApprovalRule.ApprovalRuleType stepType;
        /// <summary>
        /// Cache for the Supplier property with no column attribute of its own; supplierId holds
        /// the mapped value.
        /// </summary>
        private Supplier supplier;
        [Column("SupplierId")]
        private int supplierId;
        [Column("Threshold")]
        private decimal threshold;
        private User user;
        [VirtualColumn("UserEmail")]
        private string userEmail;
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [Column("UserId")]
        private int userId;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its default, so Id is 0 and Supplier and User read as null until
        /// their ids are set.
        /// </summary>
        public SupplierApproval()
        {
        }

        /// <summary>
        /// Wraps an existing key, and the other fields stay at their defaults until set.
        /// </summary>
        public SupplierApproval(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int ApplicationId
        {
            get { return applicationId; }
            set { applicationId = value; }
        }

        public int ApprovalRuleStepId
        {
            get { return approvalRuleStepId; }
            set { approvalRuleStepId = value; }
        }

        public int? AsProxyOf
        {
            get { return asProxyOf; }
            set { asProxyOf = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public int EditRevisionNumber
        {
            get { return editRevisionNumber; }
            set { editRevisionNumber = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public int NumberOfRequiredApprovers
        {
            get { return numberOfRequiredApprovers; }
            set { numberOfRequiredApprovers = value; }
        }

        public string ProxyUserFullName
        {
            get { return proxyUserFullName; }
            set { proxyUserFullName = value; }
        }

        public SupplierApproval.ApprovalStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public int StepNumber
        {
            get { return stepNumber; }
            set { stepNumber = value; }
        }

        public ApprovalRule.ApprovalRuleType StepType => stepType;

        public Supplier Supplier
        {
            get
            {
                // Creates the Supplier from supplierId on first read and keeps it, so later reads
                // return the same object; with supplierId 0, as on a new record, the getter
                // returns null.
                if (supplier == null && supplierId != 0)
                {
                    supplier = new Supplier(supplierId);
                }

                return supplier;
            }
            set
            {
                // Keeps the id in step with the object, and assigning null resets supplierId to 0.
                // Setting SupplierId alone changes only the id and leaves an already cached
                // Supplier in place.
                supplierId = value?.Id ?? 0;
                supplier = value;
            }
        }

        public int SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public decimal Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        public User User
        {
            get
            {
                // Same pattern as Supplier: a User is built from userId once and cached, and
                // userId 0 gives null.
                if (user == null && userId != 0)
                {
                    user = new User(userId);
                }

                return user;
            }
            set
            {
                // Assigning null clears userId to 0 along with the cached User.
                userId = value?.Id ?? 0;
                user = value;
            }
        }

        public string UserEmail
        {
            get { return userEmail; }
            set { userEmail = value; }
        }

        public string UserFullName
        {
            get { return userFullName; }
            set { userFullName = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        /// <summary>
        /// Values are given explicitly, so reordering members keeps each number; Forwarded is 0 and
        /// is therefore the status of a new record.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded = 0,
            Approved = 1,
            Rejected = 2,
            Archived = 3
        }
    }
}
