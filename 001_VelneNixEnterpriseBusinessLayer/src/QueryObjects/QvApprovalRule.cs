using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Logging;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	/// <summary>
	/// Read-only view of an approval rule: every mapped value has only a getter, so the fields are
	/// set only when the entity is materialized.
	/// </summary>
	[Table("QvApprovalRule")]
	public class QvApprovalRule
		: VolatileEntity
	{
		#region Nested types

		/// <summary>
		/// Defines the application that the approval rule is used for.
		/// </summary>
		public enum Application
		{
			/// <summary>
			/// Stored in the ApplicationId column, so existing rows depend on these numeric values
			/// staying the same.
			/// </summary>
			VelneNix = 1,
			StockRoom = 2,
			AssetManager = 3,
			FleetManager = 4,
			Shared = 5
		}

		/// <summary>
		/// 1=NotFinished: Approval rules that are not Finished (the approval process is not licensed).
		/// 2=Current: Approval rules that are Finished (the respective approval process can be used),
		/// 3=Archived: Approval Rules that are Finished but were edited. All previous versions of them are stored here, 
		/// 4=All: Displays all the approval rules that you have not deleted
		/// </summary>
		public enum StatusOfRule
		{
			NotFinished = 1,
			Current = 2,
			Archived = 3,
			All = 4
		}

		/// <summary>
		/// By Limit: Filter approval rules based on the limit.
		/// By Threshold: Filter approval rules based on the threshold.
		/// </summary>
		/// <remarks>This is used only on Application = Shared</remarks>
		public enum Filter
		{
			/// <summary>
			/// These members carry no explicit values, so ByLimit is 0 and ByThreshold is 1;
			/// inserting a member before them shifts both.
			/// </summary>
			ByLimit,
			ByThreshold
		}

		/// <summary>
		/// 1=Manual: Select between multiple approval rules.
		/// 2=Automatic: Select only one applicable approval rule.
		/// </summary>
		public enum ApprovalProcessType
		{ 
			Manual = 1,
			Automatic = 2
		}

		/// <summary>
		/// Define the object to which the approval rule applies.
		/// </summary>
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
		/// The constants defined here must be mapped to the following table:
		/// VELNENIX.VALIDATION_ERRORS_MESSAGES
		/// </summary>
		public enum ValidationResult
		{
			/// <summary>
			/// The numeric values are the keys into the validation message table, so renumbering or
			/// reordering these members changes which message is shown.
			/// </summary>
			NoPermissions = 0,
			Error = 1,
			Success = 2,
			ZeroThresholdExist = 3,
			NewVersion = 4
		}

		#endregion
		#region Fields

		[Key,
		 Column("RuleID")]
		private int id;

		[Column("ApplicationId")]
		private Application applicationId;

		[Column("Name")]
		private string name;

		[Column("DepartmentId")]
		private int? departmentId;

		/// <summary>
		/// A threshold of zero is reported by the ZeroThresholdExist validation code.
		/// </summary>
		[Column("Threshold")]
		private decimal threshold;

		[Column("IsActive")]
		private bool isActive;

		[Column("IsDelete")]
		private bool isDelete;

		/// <summary>
		/// Points from an edited revision back to the rule it was derived from; null when the rule
		/// is not an edit of another rule.
		/// </summary>
		[Column("EditParentRuleID")]
		private int? editParentRuleId;

		[Column("EditByUserID")]
		private int? editByUserId;

		[Column("EditRevisionNumber")]
		private int editRevisionNumber;

		[Column("Status")]
		private StatusOfRule status;

		[Column("ProcessType")]
		private ApprovalProcessType processType;

		[Column("ObjectId")]
		private ApprovalRuleObject objectId;

		/// <summary>
		/// Virtual columns are filled from the query result alongside the table columns, so these
		/// values exist only when the rule was loaded through a query that returns them.
		/// </summary>
		[VirtualColumn("Department_Name")]
		private string departmentName;

		[VirtualColumn("NumberOfRequiredApprovers")]
		private int numberOfRequiredApprovers;

		[VirtualColumn("EditChildRuleId")]
		private int? editChildRuleId;

		[VirtualColumn("LastEditRevisionNumber")]
		private int lastEditRevisionNumber;

		[VirtualColumn("Department_Code")]
		private string departmentCode;

		[VirtualColumn("Company_Code")]
		private string companyCode;
		#endregion
		#region Relationships

		private User editByUser;

		private User createdByUser;

		private Department department;

		private ApprovalRuleStep approvalRuleStep;
		#endregion

		/// <summary>
		/// These values have no column mapping and are never assigned within this class, so they
		/// keep their defaults (false, 0 and null) unless set elsewhere.
		/// </summary>
		private bool newVersionDialogPopup;
		private bool newVersionConfirmed;
		private bool isNewVersion;
		private StatusOfRule newVersionStatus;
		private Filter filter;
		private object[] args;

		#region Properties

		public int Id
		{
			get { return id; }
		}

		public Application ApplicationId
		{
			get { return applicationId; }
		}

		public string Name
		{
			get { return name; }
		}

		public int? EditParentRuleId 
        {
			get { return editParentRuleId; }
		}

		public int? DepartmentId
		{
			get { return departmentId; }
		}

		public decimal Threshold
		{
			get { return threshold; }
		}

		public bool IsActive
		{
			get { return isActive; }
		}

		public bool IsDelete
		{
			get { return isDelete; }
		}

		public int? EditByUserId
		{
			get { return editByUserId; }
		}

		public int EditRevisionNumber
		{
			get 
			{ 
				// A stored revision of 0 is read as 1 and written back to the field, so the first
				// read changes the value later reads see; a rule that was never revised therefore
				// reports revision 1.
				if (editRevisionNumber == 0) editRevisionNumber = 1;
				return editRevisionNumber; 
			}
		}

		public StatusOfRule Status
		{
			get { return status; }
		}

		public string DepartmentName
		{
			get { return departmentName; }
		}

		public int NumberOfRequiredApprovers
		{
			get { return numberOfRequiredApprovers; }
		}

		public int? EditChildRuleId
		{
			get { return editChildRuleId; }
		}

		public ApprovalProcessType ProcessType
		{
			get { return processType; }
		}

		public int LastEditRevisionNumber
		{
			get { return lastEditRevisionNumber; }
		}

		public bool NewVersionDialogPopup
		{
			get { return newVersionDialogPopup; }
		}

		public bool NewVersionConfirmed
		{
			get { return newVersionConfirmed; }
		}

		public bool IsNewVersion
		{
			get { return isNewVersion; }
		}

		public ApprovalRuleObject ApprovalRuleObjectId
		{
			get { return objectId;}
		}

		public string DepartmentCode
		{
			get { return departmentCode; }
		}

		public string CompanyCode
		{
			get { return companyCode; }
		}

		public StatusOfRule NewVersionStatus
		{
			get { return newVersionStatus; }
		}

		/// <summary>
		/// The name is looked up anew on every read, so it follows the current localization rather
		/// than any stored rule name.
		/// </summary>
		public string DeafultName
		{
			get 
			{ 
				return StaticProxy.Local.GetString(
					"Admin",
					"SimpleApprovalRule_DefaultName");
			}
		}
		#endregion

		#region Database Manipulation

		public QvApprovalRule() { }
		#endregion

	}
}
