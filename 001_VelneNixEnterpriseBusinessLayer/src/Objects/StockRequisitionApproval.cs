/*
 * Holds one approver's decision on one step of a stock requisition. It is mapped to the
 * stockroom.StockRequisitionApproval table through the Column and VirtualColumn attributes on its
 * private fields. Most properties pass straight through to those fields. The requisition and user
 * links keep an id field and an object field in step, and build the object from the id the first
 * time it is read. An instance is made either with an id, which Load reads by primary key, or with
 * a Filter and its arguments, which Load turns into a named lookup with named parameters; a
 * nonzero id always wins over the filter.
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
    /// One approver's decision on a stock requisition.
    /// </summary>
    [Table("stockroom.StockRequisitionApproval")]
    public class StockRequisitionApproval : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Lookup names that Load passes on, one for each Filter member, together with the
        /// parameters of the matching case.
        /// </summary>
        private const string BY_ORDER_USER_INHERIT_PROXY_FILTER = "ByOrderUserInheritProxy";
        private const string BY_REQUISITION_STEP_USER_FILTER = "ByRequisitionStepUser";

        #endregion

        #region Fields

        /// <summary>
        /// Primary key. Zero means the id is not known yet, and Load then goes by the filter
        /// instead.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("ApplicationId")]
        private int applicationId;
        [Column("ApprovalRuleStepId")]
        private int approvalRuleStepId;
        [Column("ApprovalType")]
        private ApprovalRule.ApprovalRuleType approvalType;
        /// <summary>
        /// Nullable, unlike userId, so an approval can carry no proxy at all.
        /// </summary>
        [Column("AsProxyOf")]
        private int? asProxyOf;
        [Column("AsProxyOfEmailId")]
        private string asProxyOfEmailId;
        [VirtualColumn("AsProxyOfFullName")]
        private string asProxyOfFullName;
        /// <summary>
        /// When the decision was made: now, for one made here without a date.
        /// </summary>
        [Column("Date")]
        private DateTime date = DateTime.UtcNow;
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
        [Column("Status")]
        private StockRequisitionApproval.ApprovalStatus status;
        [Column("StepNumber")]
        private int stepNumber;
        /// <summary>
        /// Cached requisition object. stockRequisitionId holds the stored link, and this field is
        /// filled from it on demand.
        /// </summary>
        private StockRequisition stockRequisition;
        [Column("StockRequisitionId")]
        private int stockRequisitionId;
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
        /// Set only by the filter constructor and read only by Load, with no column of its own.
        /// Left unset it holds 0, which is ByOrderUserInheritProxy.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public StockRequisitionApproval()
        {
        }

        public StockRequisitionApproval(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Only records the lookup for a later Load. Nothing is read here, and args are not counted
        /// until Load runs.
        /// </summary>
        public StockRequisitionApproval(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only: the id comes from the constructor or from loading, never from a setter.
        /// </summary>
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

        public StockRequisitionApproval.ApprovalStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public int StepNumber
        {
            get { return stepNumber; }
            set { stepNumber = value; }
        }

        public StockRequisition StockRequisition
        {
            get
            {
                // Built from the id the first time it is read and then kept. While the id is 0 the
                // getter returns null.
                if (stockRequisition == null && stockRequisitionId != 0)
                {
                    stockRequisition = new StockRequisition(stockRequisitionId);
                }

                return stockRequisition;
            }
            set
            {
                // Keeps the id in step with the object, so a null requisition sets the id to 0.
                // Setting StockRequisitionId on its own leaves any cached object here as it was.
                stockRequisitionId = value?.Id ?? 0;
                stockRequisition = value;
            }
        }

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        public decimal Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        /// <summary>
        /// Same pattern as StockRequisition: a user object is built from userId on first read, and
        /// the getter returns null while userId is 0.
        /// </summary>
        public User User
        {
            get
            {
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
        /// Returns what the base load returns, or false when the filter matches neither case. A
        /// wrong argument count throws instead of returning false.
        /// </summary>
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
                case Filter.ByOrderUserInheritProxy:
                    // ByOrderUserInheritProxy takes exactly one argument, passed as the
                    // OrderUserInheritProxy parameter; any other count throws.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ORDER_USER_INHERIT_PROXY_FILTER, new KeyValuePair<string, object>("OrderUserInheritProxy", args[0]));
                case Filter.ByRequisitionStepUser:
                    // The requisition, the step, the user and the one the user stands in for (or null).
                    if (args.Length != 4) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Arguments are matched by position, so the order must be requisition id, rule
                    // step id, user id, proxy. For example, new
                    // StockRequisitionApproval(Filter.ByRequisitionStepUser, 12, 3, 45, null)
                    // loads user 45's approval on step 3 of requisition 12, given as no one's
                    // proxy.
                    return Load(BY_REQUISITION_STEP_USER_FILTER, new KeyValuePair<string, object>("StockRequisitionId", args[0]),
                        new KeyValuePair<string, object>("ApprovalRuleStepId", args[1]), new KeyValuePair<string, object>("UserId", args[2]),
                        new KeyValuePair<string, object>("AsProxyOf", args[3]));
            }

            // Reached only for a filter value outside the two named members, such as one cast from
            // an int.
            return false;
        }

        #endregion

        /// <summary>
        /// A new instance holds 0 in status, so it starts as Forwarded.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded = 0,
            Approved = 1,
            Rejected = 2,
            Archived = 3,
            // An approval waiting for its approver's decision is a Forwarded one.
            Pending = Forwarded,
            /// <summary>
            /// N and None are further names for 0. All four names share one value, so a stored 0
            /// cannot say which was meant, and a comparison with any of them matches the same
            /// approvals.
            /// </summary>
            N = Forwarded,
            None = Forwarded
        }

        /// <summary>
        /// Chooses the lookup Load runs when no id is set. Load checks a separate argument count
        /// for each member.
        /// </summary>
        public enum Filter
        {
            ByOrderUserInheritProxy,
            ByRequisitionStepUser
        }
    }
}
