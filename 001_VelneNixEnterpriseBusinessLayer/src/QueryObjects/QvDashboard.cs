using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Represents the dashboard.
    /// </summary>
    [Table("shared.qvDashboard")]
    public class QvDashboard
        : VolatileEntity
    {
        #region Attributes
        /// <summary>
        /// The field names drop the word Count, but the attribute strings keep it; the attribute
        /// string, not the field name, is what must match the view.
        /// </summary>
        [VirtualColumn("PCMyWaitingForApprovalCount")]
        private int pcMyWaitingForApproval;
        [VirtualColumn("PCOtherWaitingForApprovalCount")]
        private int pcOtherWaitingForApproval;
        [VirtualColumn("PCPastDueCount")]
        private int pcPastDue;
        [VirtualColumn("SRMyWaitingForApprovalCount")]
        private int srMyWaitingForApproval;
        [VirtualColumn("SROtherWaitingForApprovalCount")]
        private int srOtherWaitingForApproval;
        [VirtualColumn("SRPastDueCount")]
        private int srPastDue;
        /// <summary>
        /// SRNotSent has only one count, with no matching My and Other pair like the approval
        /// counts.
        /// </summary>
        [VirtualColumn("SRNotSentCount")]
        private int srNotSent;
        /// <summary>
        /// AA and FA rows have approval counts only, with no past due count like PC and SR.
        /// </summary>
        [VirtualColumn("AAMyWaitingForApprovalCount")]
        private int aaMyWaitingForApproval;
        [VirtualColumn("AAOtherWaitingForApprovalCount")]
        private int aaOtherWaitingForApproval;
        [VirtualColumn("FAMyWaitingForApprovalCount")]
        private int faMyWaitingForApproval;
        [VirtualColumn("FAOtherWaitingForApprovalCount")]
        private int faOtherWaitingForApproval;
        /// <summary>
        /// The CPUser fields describe a single user, so the view is expected to return one row per
        /// dashboard load.
        /// </summary>
        [VirtualColumn("CPUserFullName")]
        private string cpUserFullName;
        [VirtualColumn("CPUserSupervisor")]
        private string cpUserSupervisor;
        [VirtualColumn("CPUserTitle")]
        private string cpUserTitle;
        [VirtualColumn("CPUserLocation")]
        private string cpUserLocation;
        [VirtualColumn("CPUserDepartment")]
        private string cpUserDepartment;
        /// <summary>
        /// Nullable, so a user row with no modified date loads as null instead of a default date.
        /// </summary>
        [VirtualColumn("CPUserModifiedOn")]
        private DateTime? cpUserModifiedOn;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Gets the PC my waiting for approval.
        /// </summary>
        public int PCMyWaitingForApproval { get { return this.pcMyWaitingForApproval; } }
        /// <summary>
        /// Gets the PC other waiting for approval.
        /// </summary>
        public int PCOtherWaitingForApproval { get { return this.pcOtherWaitingForApproval; } }
        /// <summary>
        /// Gets the PC past due count.
        /// </summary>
        public int PCPastDue { get { return this.pcPastDue; } }
        /// <summary>
        /// Gets the SR my waiting for approval.
        /// </summary>
        public int SRMyWaitingForApproval { get { return this.srMyWaitingForApproval; } }
        /// <summary>
        /// Gets the SR other waiting for approval.
        /// </summary>
        public int SROtherWaitingForApproval { get { return this.srOtherWaitingForApproval; } }
        /// <summary>
        /// Gets the SR past due.
        /// </summary>
        public int SRPastDue { get { return this.srPastDue; } }
        /// <summary>
        /// Gets the SR not sent.
        /// </summary>
        public int SRNotSent { get { return this.srNotSent; } }
        /// <summary>
        /// Gets the AA my waiting for approval.
        /// </summary>
        public int AAMyWaitingForApproval { get { return this.aaMyWaitingForApproval; } }
        /// <summary>
        /// Gets the AA other waiting for approval.
        /// </summary>
        public int AAOtherWaitingForApproval { get { return this.aaOtherWaitingForApproval; } }
        /// <summary>
        /// Gets the FA my waiting for approval.
        /// </summary>
        public int FAMyWaitingForApproval { get { return this.faMyWaitingForApproval; } }
        /// <summary>
        /// Gets the FA other waiting for approval.
        /// </summary>
        public int FAOtherWaitingForApproval { get { return this.faOtherWaitingForApproval; } }
        /// <summary>
        /// Gets the current user full name.
        /// </summary>
        public string CPUserFullName { get { return this.cpUserFullName; } }
        /// <summary>
        /// Gets the current user supervisor.
        /// </summary>
        public string CPUserSupervisor { get { return this.cpUserSupervisor; } }
        /// <summary>
        /// Gets the current user title.
        /// </summary>
        public string CPUserTitle { get { return this.cpUserTitle; } }
        /// <summary>
        /// Gets the current user location.
        /// </summary>
        public string CPUserLocation { get { return this.cpUserLocation; } }
        /// <summary>
        /// Gets the current user department.
        /// </summary>
        public string CPUserDepartment { get { return this.cpUserDepartment; } }
        /// <summary>
        /// Gets the current user modified on.
        /// </summary>
        public DateTime? CPUserModifiedOn { get { return this.cpUserModifiedOn; } }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// The dashboard is built empty and then filled from shared.qvDashboard; there is no filter
        /// here, so any narrowing to the current user must come from the view itself.
        /// </summary>
        public QvDashboard()
            : base()
        { }
        #endregion Constructors
    }
}
