using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Object Business Layer: 'Enterprise.BusinessLayer.Objects.FleetImportApproval'
    /// </summary>
    public class SlFleetImportApproval : SlObject<FleetImportApproval>, ISinglePrimaryKeyEntity
    {
        #region Properties

        #region Primitives

        /// <summary>
        /// Maintains 'id' field value.
        /// <para>Implements <seealso cref="FleetImportApproval.Id"/>.</para>
        /// </summary>
        public int Id
        {
            // No setter; the key is read from the entity.
            get { return Target.Id; }
        }

        /// <summary>
        /// Maintains 'import_id' field value.
        /// <para>Implements <seealso cref="FleetImportApproval.FleetImportId"/>.</para>
        /// </summary>
        public int FleetImportId
        {
            get { return Target.FleetImportId; }
            set { Target.FleetImportId = value; }
        }

        /// <summary>
        /// Maintains 'user_id' field value.
        /// <para>Implements <seealso cref="FleetImportApproval.UserId"/>.</para>
        /// </summary>
        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        /// <summary>
        /// Maintains 'import_approval_date' field value.
        /// <para>Implements <seealso cref="FleetImportApproval.Date"/>.</para>
        /// </summary>
        public DateTime Date
        {
            get { return Target.Date; }
            set { Target.Date = value; }
        }

        /// <summary>
        /// Maintains 'import_approval_notes' field value.
        /// <para>Implements <seealso cref="FleetImportApproval.Notes"/>.</para>
        /// </summary>
        public string Notes
        {
            get { return Target.Notes; }
            set { Target.Notes = value; }
        }

        /// <summary>
        /// Maintains 'import_approval_type' field value.
        /// <para>Implements <seealso cref="FleetImportApproval.ApprovalType"/>.</para>
        /// </summary>
        public SlApprovalRule.ApprovalRuleType ApprovalType
        {
            // Same enum as the approvalRuleType argument of
            // SlFleetImport.GetNumberOfApproversForApprovalTypeLeft.
            get { return (SlApprovalRule.ApprovalRuleType)Target.ApprovalType; }
            set { Target.ApprovalType = (ApprovalRule.ApprovalRuleType)value; }
        }

        /// <summary>
        /// Get value representing the full name of the user who signed the common importation approval.
        /// <para>Implements <seealso cref="FleetImportApproval.UserFullName"/>.</para>
        /// </summary>
        public string UserFullName
        {
            // The full name comes from the entity as it is, not formatted here as the name
            // properties on SlFleetImport are.
            get { return Target.UserFullName; }
        }

        /// <summary>
        /// Get value representing the email address of the user.
        /// <para>Inteface implementation <seealso cref="FleetImportApproval.UserEmail"/>.</para>
        /// </summary>
        public string UserEmail
        {
            get { return Target.UserEmail; }
        }

        #endregion

        #region Associations

        /// <summary>
        /// Maintains related (selected) Common Importation object.
        /// <para>Inteface implementation <seealso cref="FleetImportApproval.FleetImport"/>.</para>
        /// </summary>
        public SlFleetImport FleetImport
        {
            get { return Target.FleetImport; }
            set { Target.FleetImport = value; }
        }

        /// <summary>
        /// Maintains related (selected) User object.
        /// <para>Inteface implementation <seealso cref="FleetImportApproval.User"/>.</para>
        /// </summary>
        public SlUser User
        {
            get { return Target.User; }
            set { Target.User = value; }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public SlFleetImportApproval() : base() { }

        /// <summary>
        /// Initializes this instance with known primary key.
        /// </summary>
        /// <param name="id">Primary key.</param>
        public SlFleetImportApproval(int id) : base(id) { }

        /// <summary>
        /// Initializes this instance with target object.
        /// </summary>
        /// <param name="approval">Target object.</param>
        protected internal SlFleetImportApproval(FleetImportApproval approval) : base(approval) { }

        #endregion

        #region Type Casting

        public static implicit operator FleetImportApproval(SlFleetImportApproval slApproval)
        {
            // A null wrapper converts to a null entity instead of throwing.
            return slApproval?.Target;
        }

        public static implicit operator SlFleetImportApproval(FleetImportApproval approval)
        {
            // A null entity converts to null. Any other creates a new wrapper on each conversion,
            // so two conversions of one approval give distinct objects.
            return approval != null ? new SlFleetImportApproval(approval) : null;
        }

        #endregion
    }
}
