/*
 * Holds one approval record for a fleet assignment as a persistent entity, with each mapped field
 * tied by its attribute to a column of the stockroom.FleetAssignmentApproval table. Most
 * properties pass straight through to their fields. FleetAssignment and User each pair an unmapped
 * object cache with a mapped integer id: reading builds the object from the id on first use, and
 * assigning an object rewrites the id. The nested ApprovalStatus enum supplies the values held in
 * Status.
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
    /// One approver's decision on a fleet assignment.
    /// </summary>
    [Table("stockroom.FleetAssignmentApproval")]
    public class FleetAssignmentApproval : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key. Only the int constructor assigns it, because Id has no setter, so an
        /// instance made with the parameterless constructor reports 0.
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
        /// Nullable, unlike the other integer ids here, so a missing value stays distinct from 0.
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
        /// <summary>
        /// Unmapped cache behind the FleetAssignment property. The persisted link is
        /// fleetAssignmentId below, and only the FleetAssignment setter keeps the two in step.
        /// </summary>
        private FleetAssignment fleetAssignment;
        [Column("FleetAssignmentId")]
        private int fleetAssignmentId;
        [Column("InheritApprovePermissions")]
        private bool inheritApprovePermissions;
        [Column("Notes")]
        private string notes;
        [Column("NumberOfRequiredApprovers")]
        private int numberOfRequiredApprovers;
        [Column("Status")]
        private FleetAssignmentApproval.ApprovalStatus status;
        [Column("StepNumber")]
        private int stepNumber;
        [Column("Threshold")]
        private decimal threshold;
        /// <summary>
        /// Unmapped cache behind the User property, paired with userId in the same way that
        /// fleetAssignment is paired with fleetAssignmentId.
        /// </summary>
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
        /// Leaves every field at its default, so Id is 0, Status is Forwarded, and both navigation
        /// getters return null until an id is set.
        /// </summary>
        public FleetAssignmentApproval()
        {
        }

        public FleetAssignmentApproval(int id)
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

        public FleetAssignment FleetAssignment
        {
            // Builds the object from the stored id the first time it is read and caches it, so
            // later reads return the same instance. With an id of 0 nothing is built and null
            // comes back.
            get
            {
                if (fleetAssignment == null && fleetAssignmentId != 0)
                {
                    fleetAssignment = new FleetAssignment(fleetAssignmentId);
                }

                return fleetAssignment;
            }
            set
            {
                // Copies the key from the given object, with null mapping to 0, so a cleared link
                // reads back as null. For example, assigning an assignment whose Id is 42 sets
                // fleetAssignmentId to 42.
                fleetAssignmentId = value?.Id ?? 0;
                fleetAssignment = value;
            }
        }

        /// <summary>
        /// Writes only the id and leaves any cached object in place, so if FleetAssignment was
        /// already read it keeps returning the earlier instance after this id changes.
        /// </summary>
        public int FleetAssignmentId
        {
            get { return fleetAssignmentId; }
            set { fleetAssignmentId = value; }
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

        public FleetAssignmentApproval.ApprovalStatus Status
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
            // Follows the same lazy pattern as FleetAssignment: it builds a User from userId on
            // the first read when that id is nonzero, and otherwise returns the cache or null.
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
                // Null maps the id to 0; otherwise the object's Id is copied so the stored column
                // matches the assigned user.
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

        /// <summary>
        /// As with FleetAssignmentId, changing this id does not clear a User that is already
        /// cached.
        /// </summary>
        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        /// <summary>
        /// Explicit values pin each name to its number, so reordering the members leaves stored
        /// statuses unchanged in meaning. Because Forwarded is 0, it is the status of a newly
        /// constructed instance.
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
