/*
 * Wraps a QvApprovalRule business object as a read-only service-layer view. Every property reads
 * through Target of the SlObject base, and the integer codes on that object are cast to the nested
 * enums. Instances come from the constructor that takes a QvApprovalRule or from the implicit
 * conversion. They convert back implicitly to the wrapped object, so callers can pass either type
 * where the other is expected.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvApprovalRule : SlObject<QvApprovalRule>
    {
        #region Enum
        /// <summary>
        /// Numbering starts at 1, so a zero coming from the business object casts to a StatusOfRule
        /// value with no named member rather than failing.
        /// </summary>
        public enum StatusOfRule
        {
            NotFinished = 1,
            Current = 2,
            Archived = 3,
            All = 4
        };

        public enum Application
        {
            VelneNix = 1,
            StockRoom = 2,
            AssetManager = 3,
            FleetManager = 4,
            Shared = 5
        }

        public enum ApprovalProcessType
        {
            Manual = 1,
            Automatic = 2
        }

        public enum ApprovalRuleObject
        {
            PurchaseOrder = 1,
            Supplier = 2,
            Department = 3,
            StockRequisition = 4,
            AssetAssignment = 5,
            FleetAssignment = 6
        }

        /// <summary>
        /// Unlike the other enums here, Filter starts at 0, so ByLimit is also the value of
        /// default(Filter).
        /// </summary>
        public enum Filter
        {
            ByLimit = 0,
            ByThreshold = 1
        }

        /// <summary>
        /// NoPermissions is 0 and so is the value of an uninitialised ValidationResult.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions = 0,
            Error = 1,
            Success = 2,
            ZeroThresholdExist = 3,
            NewVersion = 4
        };

        #endregion


        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        public Application ApplicationId
        {
            // The cast from the stored integer is unchecked: C# accepts any int here, so a code
            // outside 1 to 5 yields an Application value that matches no member instead of
            // throwing.
            get { return (Application)Target.ApplicationId; }
        }

        public string Name
        {
            get { return Target.Name; }
        }

        public int? EditParentRuleId
        {
            get { return Target.EditParentRuleId; }
        }

        public int? DepartmentId
        {
            get { return Target.DepartmentId; }
        }

        public decimal Threshold
        {
            get { return Target.Threshold; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
        }

        public bool IsDelete
        {
            get { return Target.IsDelete; }
        }

        public int? EditByUserId
        {
            get { return Target.EditByUserId; }
        }

        public int EditRevisionNumber
        {
            get { return Target.EditRevisionNumber; }
        }

        public StatusOfRule Status
        {
            // Uses the same unchecked cast as ApplicationId; for example, a stored Status of 3
            // reads as Archived.
            get { return (StatusOfRule)Target.Status; }
        }

        public string DepartmentName
        {
            get { return Target.DepartmentName; }
        }

        public int NumberOfRequiredApprovers
        {
            get { return Target.NumberOfRequiredApprovers; }
        }

        public int? EditChildRuleId
        {
            get { return Target.EditChildRuleId; }
        }

        public ApprovalProcessType ProcessType
        {
            get { return (ApprovalProcessType)Target.ProcessType; }
        }

        public int LastEditRevisionNumber
        {
            get { return Target.LastEditRevisionNumber; }
        }

        public bool NewVersionDialogPopup
        {
            get { return Target.NewVersionDialogPopup; }
        }

        public bool NewVersionConfirmed
        {
            get { return Target.NewVersionConfirmed; }
        }

        public bool IsNewVersion
        {
            get { return Target.IsNewVersion; }
        }

        public ApprovalRuleObject ApprovalRuleObjectId
        {
            get { return (ApprovalRuleObject)Target.ApprovalRuleObjectId; }
        }

        public string DepartmentCode
        {
            get { return Target.DepartmentCode; }
        }

        public string CompanyCode
        {
            get { return Target.CompanyCode; }
        }

        /// <summary>
        /// Shares the StatusOfRule enum with Status, so the same integer codes apply to both.
        /// </summary>
        public StatusOfRule NewVersionStatus
        {
            get { return (StatusOfRule)Target.NewVersionStatus; }
        }

        public string DeafultName
        {
            get { return Target.DeafultName; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Target to whatever the base parameterless constructor sets up.
        /// </summary>
        public SlQvApprovalRule() { }

        public SlQvApprovalRule(QvApprovalRule approvalRule) : base(approvalRule) { }

        #endregion

        #region Convert Operators

        /// <summary>
        /// Because of the null-conditional, a null wrapper converts to null without an exception.
        /// </summary>
        public static implicit operator QvApprovalRule(SlQvApprovalRule slApprovalRule)
        {
            return slApprovalRule?.Target;
        }

        /// <summary>
        /// Builds a new wrapper on each conversion, so converting the same QvApprovalRule twice
        /// gives two wrappers that are not reference-equal; null stays null.
        /// </summary>
        public static implicit operator SlQvApprovalRule(QvApprovalRule approvalRule)
        {
            return approvalRule == null ? null : new SlQvApprovalRule(approvalRule);
        }
        #endregion

    }
}
