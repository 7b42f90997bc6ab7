/*
 * Stores one approver's decision on a purchase order for one approval rule step, including whom
 * the approver stands in for and the step's threshold and required count. A record is loaded
 * either by id or, when the id is 0, through one of two named lookups chosen by the Filter and
 * arguments given to the constructor. The create and update hooks stamp the date in UTC. The order
 * and the user are built on first read from their id columns and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One approver's decision on a purchase order.
    /// </summary>
    [Table("PurchaseOrderApproval")]
    public class PurchaseOrderApproval : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// These are the names of the stored lookups that Load passes to the base class with its
        /// parameters.
        /// </summary>
        private const string BY_ORDER_STEP_USER_FILTER = "ByOrderStepUser";
        private const string BY_ORDER_USER_INHERIT_PROXY_FILTER = "ByOrderUserInheritProxy";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ApplicationId")]
        private int applicationId;
        [Column("ApprovalRuleStepId")]
        private int approvalRuleStepId;
        [Column("ApprovalType")]
        private ApprovalRule.ApprovalRuleType approvalType;
        /// <summary>
        /// Null when the approver acts for themselves; otherwise the id of the user they stand in
        /// for.
        /// </summary>
        [Column("AsProxyOf")]
        private int? asProxyOf;
        [Column("AsProxyOfEmailId")]
        private string asProxyOfEmailId;
        [VirtualColumn("AsProxyOfFullName")]
        private string asProxyOfFullName;
        [Column("Date")]
        private DateTime date;
        [Column("DepartmentId")]
        private int departmentId;
        [Column("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("InheritApprovePermissions")]
        private bool inheritApprovePermissions;
        [Column("Notes")]
        private string notes;
        [Column("NumberOfRequiredApprovers")]
        private int numberOfRequiredApprovers;
        /// <summary>
        /// This is a cache of the object behind PurchaseRequestOrderId and is not a column itself.
        /// </summary>
        private PurchaseRequestOrder purchaseRequestOrder;
        [Column("PurchaseRequestOrderId")]
        private int purchaseRequestOrderId;
        [Column("Status")]
        private PurchaseOrderApproval.ApprovalStatus status;
        [Column("StepNumber")]
        private int stepNumber;
        [Column("Threshold")]
        private decimal threshold;
        private User user;
        [VirtualColumn("UserEmail")]
        private string userEmail;
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [Column("UserId")]
        private int userId;
        /// <summary>
        /// Used only when the id is 0; they choose the lookup in Load and give its parameters in
        /// order.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public PurchaseOrderApproval()
        {
        }

        public PurchaseOrderApproval(int id)
        {
            this.id = id;
        }

        public PurchaseOrderApproval(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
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

        public ApprovalRule.ApprovalRuleType ApprovalType
        {
            get { return approvalType; }
            set { approvalType = value; }
        }

        public int? AsProxyOf
        {
            get { return asProxyOf; }
            set { asProxyOf = value; }
        }

        public string AsProxyOfEmailId
        {
            get { return asProxyOfEmailId; }
            set { asProxyOfEmailId = value; }
        }

        public string AsProxyOfFullName
        {
            get { return asProxyOfFullName; }
            set { asProxyOfFullName = value; }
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

        public bool InheritApprovePermissions
        {
            get { return inheritApprovePermissions; }
            set { inheritApprovePermissions = value; }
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

        public PurchaseRequestOrder PurchaseRequestOrder
        {
            get
            {
                // The order is built from the id on first read, and no Load call is made here. An
                // id of 0 gives null.
                if (purchaseRequestOrder == null && purchaseRequestOrderId != 0)
                {
                    purchaseRequestOrder = new PurchaseRequestOrder(purchaseRequestOrderId);
                }

                return purchaseRequestOrder;
            }
            set
            {
                // Assigning null sets the id to 0, so later reads return null instead of building
                // an order again.
                purchaseRequestOrderId = value?.Id ?? 0;
                purchaseRequestOrder = value;
            }
        }

        public int PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
            set { purchaseRequestOrderId = value; }
        }

        public PurchaseOrderApproval.ApprovalStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public int StepNumber
        {
            get { return stepNumber; }
            set { stepNumber = value; }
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
                // The same lazy build as PurchaseRequestOrder. Assigning null sets the user id to
                // 0.
                if (user == null && userId != 0)
                {
                    user = new User(userId);
                }

                return user;
            }
            set
            {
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

        #region Methods

        /// <summary>
        /// The date of an approval is when it was last given, forwarded or set aside; one copied
        /// with its date keeps it.
        /// </summary>
        protected override void ApplyCreateChanges()
        {
            // Only an unset date, the DateTime default, is stamped with the current UTC time, so a
            // date given before saving is kept.
            if (date == default(DateTime))
            {
                date = DateTime.UtcNow;
            }
        }

        protected override void ApplyUpdateChanges()
        {
            // Every update stamps the date again, including one that only changes Notes or Status.
            date = DateTime.UtcNow;
        }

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
                // The order, the step, the approver and whom the approver stands in for (Forward).
                case Filter.ByOrderStepUser:
                    // Needs exactly four arguments in this order: order id, step id, user id and
                    // proxy id. Any other count throws.
                    if (args.Length != 4) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ORDER_STEP_USER_FILTER, new KeyValuePair<string, object>("PurchaseRequestOrderId", args[0]),
                        new KeyValuePair<string, object>("ApprovalRuleStepId", args[1]), new KeyValuePair<string, object>("UserId", args[2]),
                        new KeyValuePair<string, object>("AsProxyOf", args[3]));
                // The order and a user among its approvers, or one they stand in for (CanView).
                case Filter.ByOrderUserInheritProxy:
                    // Needs exactly two arguments: the order id and the user id.
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ORDER_USER_INHERIT_PROXY_FILTER, new KeyValuePair<string, object>("PurchaseRequestOrderId", args[0]),
                        new KeyValuePair<string, object>("UserId", args[1]));
            }

            // A filter value with no case loads nothing and reports failure.
            return false;
        }

        #endregion

        /// <summary>
        /// Forwarded has the value 0, so an approval whose status is never set counts as Forwarded.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded,
            Approved,
            Rejected,
            Archived,
            // An approval waiting for its approver's decision is a Forwarded one.
            Undecided = Forwarded,
            Pending = Forwarded
        }

        /// <summary>
        /// ByOrderStepUser has the value 0, so an instance made without a filter and with id 0
        /// takes this lookup in Load.
        /// </summary>
        public enum Filter
        {
            ByOrderStepUser,
            ByOrderUserInheritProxy
        }
    }
}
