/*
 * Wraps a business-layer FleetAssignment, reached through Target, as a service-layer object, and
 * exposes its fields as properties. Most of these pass straight through, casting between this
 * class's enums and the business enums by underlying number. The workflow methods (Approve,
 * Forward, Reject, Cancel, ReturnItems and ReturnAllItems) first call the matching Target method.
 * Then, depending on its result, they send emails through EmailProxy or create notifications,
 * usually aimed at the requester's address. Child lists (approvals, items, audit trails,
 * revisions) are read through Get* methods with an optional reload and written through Add*
 * methods. The two implicit operators let the wrapper and the business object stand in for each
 * other.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
using StorageManagers = VelneNix.Shared.StorageManagers;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Base.EntityType;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Every member reads or writes the wrapped FleetAssignment that SlAuditBase exposes as Target.
    /// The filter constructor sets that object directly through targetEntity instead of through a
    /// base constructor.
    /// </summary>
    public class SlFleetAssignment : SlAuditBase<FleetAssignment>, ISinglePrimaryKeyEntity
    {
        #region Fields
        /// <summary>
        /// Composite format with two placeholders, filled in order by whatever String.Format call
        /// uses it.
        /// </summary>
        public const string ASSIGNMENT_VIEW_URL = "{0}/FleetAssignment/View/{1}";
        /// <summary>
        /// Composite format with three placeholders; the constant "5" sits between the second and
        /// third argument.
        /// </summary>
        public const string ASSIGNMENT_QUICKACTION_URL = "{0}/Login/ActionLogin/{1}/5/{2}";
        public const string DEPARTMENT_INCREASEBUDGET_URL = "{0}/Administration/Department/{1}";

        /// <summary>
        /// Joins two values with a single space, so "first" and "last" give "first last".
        /// </summary>
        private const string FULL_NAME_FORMAT = "{0} {1}";
        #endregion

        #region Properties     
        /// <MetaDataID>{44e66167-28f5-4baf-8361-cca42d03e35e}</MetaDataID>
        public int Id
        {
            get
            {
                // Read-only. The Get* methods below treat an Id of 0 as an assignment that has not
                // been stored yet.
                return Target.Id;
            }

        }

        /// <MetaDataID>{4be92661-7afc-4f24-a07e-7e5c579f1a63}</MetaDataID>
        public string AssignmentNumber
        {
            get
            {
                return Target.AssignmentNumber;
            }


        }

        /// <MetaDataID>{04a2e618-d1e6-4436-98d5-26fd6c8af2ba}</MetaDataID>
        public string GroupNumber
        {
            get
            {
                return Target.GroupNumber;
            }


        }

        /// <MetaDataID>{f973a26f-293b-430a-864b-b3be4737c1bf}</MetaDataID>
        public FleetAssignmentStatus Status
        {
            get
            {
                // The cast maps by underlying number, so the members of FleetAssignmentStatus
                // below must keep the same numbers as the business enum. For example, Unsent is 4
                // and Closed is 7 on both sides.
                return (FleetAssignmentStatus)Target.Status;
            }

            set
            {
                // The setter casts back by number, so a value with no matching business member is
                // still stored as that number.
                Target.Status = (FleetAssignment.FleetAssignmentStatus)value;
            }
        }

        /// <MetaDataID>{3ebf9201-5072-4c57-880c-35b0d9672829}</MetaDataID>
        public FleetAssignmentType Type
        {
            get
            {
                // Maps by number to the business type enum: Assignment is 1 and Return is 2.
                return (FleetAssignmentType)Target.Type;
            }

            set
            {
                Target.Type = (FleetAssignment.FleetAssignmentType)value;
            }
        }

        /// <MetaDataID>{de862e9b-5dfa-47c2-959b-0f01e6a84a00}</MetaDataID>
        public int ReasonId
        {
            get
            {
                return Target.ReasonId;
            }

            set
            {
                Target.ReasonId = value;
            }
        }

        /// <MetaDataID>{6efbb2a8-e5af-460c-9334-1fb771aa913c}</MetaDataID>
        public string ReasonComment
        {
            get
            {
                return Target.ReasonComment;
            }

            set
            {
                Target.ReasonComment = value;
            }
        }

        /// <MetaDataID>{da866792-c497-424e-9d6c-1581c3fb3ab9}</MetaDataID>
        public int? DepartmentId
        {
            get
            {
                return Target.DepartmentId;
            }

            set
            {
                Target.DepartmentId = value;
            }
        }

        /// <MetaDataID>{3872a830-310e-4201-884d-e91af7fd25b3}</MetaDataID>
        public int? AssignedForId
        {
            get
            {
                return Target.AssignedForId;
            }

            set
            {
                Target.AssignedForId = value;
            }
        }

        /// <MetaDataID>{9180f608-05ff-45c7-8e27-ab3de33a0087}</MetaDataID>
        public int? CompanyId
        {
            get
            {
                return Target.CompanyId;
            }

            set
            {
                Target.CompanyId = value;
            }
        }

        /// <MetaDataID>{1d52877c-02b3-4e05-ae20-fea082ce95df}</MetaDataID>
        public string CompanyCode
        {
            get
            {
                return Target.CompanyCode;
            }

            set
            {
                Target.CompanyCode = value;
            }
        }

        /// <MetaDataID>{c150becf-4db0-4ea7-a730-770f8b101007}</MetaDataID>
        public int? DeliveryLocationId
        {
            get
            {
                return Target.DeliveryLocationId;
            }

            set
            {
                Target.DeliveryLocationId = value;
            }
        }

        /// <MetaDataID>{1bf9f14a-6b8e-44a4-b984-920158f0009c}</MetaDataID>
        [StringLength(50)]
        public string DeliveryName
        {
            get
            {
                return Target.DeliveryName;
            }

            // The setter stores any length. The 50-character limit in the StringLength attribute
            // is only checked by a DataAnnotations validator that reads it.
            set
            {
                Target.DeliveryName = value;
            }
        }

        /// <MetaDataID>{89995882-b83c-48b3-94b8-9cffb6430beb}</MetaDataID>
        [Required]
        public DateTime DeliveryDate
        {
            get
            {
                return Target.DeliveryDate;
            }

            set
            {
                Target.DeliveryDate = value;
            }
        }



        /// <MetaDataID>{9315eae4-c2aa-4afa-aba1-0236c0b58b72}</MetaDataID>
        public int? SupplyLocationId
        {
            get
            {
                return Target.SupplyLocationId;
            }
            set
            {
                Target.SupplyLocationId = value;
            }
        }

        /// <MetaDataID>{4c66cdf8-f25e-4c07-ae74-5747aef398bd}</MetaDataID>
        public int RequestedById
        {
            get
            {
                return Target.RequestedById;
            }

            set
            {
                Target.RequestedById = value;
            }
        }

        /// <MetaDataID>{46d6dc60-8fbd-4667-8b52-895a75420fd8}</MetaDataID>
        public string RequestedFirstName
        {
            get
            {
                return Target.RequestedFirstName;
            }


        }

        /// <MetaDataID>{b85f04d2-d4a8-4f7c-a36a-baa0adf622b1}</MetaDataID>
        public string RequestedLastName
        {
            get
            {
                return Target.RequestedLastName;
            }


        }

        /// <MetaDataID>{db8706b2-8a62-4f60-9a0b-aec9f53bded8}</MetaDataID>
        public string RequestedByFullName
        {
            get
            {
                return Target.RequestedByFullName;
            }


        }

        /// <MetaDataID>{807bddd3-4659-40f3-9548-30a40eaf8cdb}</MetaDataID>
        public string RequestedEmail
        {
            get
            {
                return Target.RequestedEmail;
            }


        }

        /// <MetaDataID>{bafdba26-c3f0-4879-83b5-7f4384b08255}</MetaDataID>
        public DateTime RequestedDate
        {
            get
            {
                // Read-only here; it can only be changed through the business object.
                return Target.RequestedDate;
            }
        }

        /// <MetaDataID>{21605241-7ff6-4628-a5aa-459a934cbfaa}</MetaDataID>
        public int? AuthorizedById
        {
            get
            {
                return Target.AuthorizedById;
            }

            set
            {
                Target.AuthorizedById = value;
            }
        }

        /// <MetaDataID>{13d80214-a08c-43ed-8848-5a54e2d71d3a}</MetaDataID>
        public string AuthorizedFirstName
        {
            get
            {
                return Target.AuthorizedFirstName;
            }


        }

        /// <MetaDataID>{a72c819f-0685-4c7b-a22d-33422a003f9d}</MetaDataID>
        public string AuthorizedLastName
        {
            get
            {
                return Target.AuthorizedLastName;
            }


        }

        /// <MetaDataID>{407b0ccc-41d6-42e7-ad88-ac5a59d55ba8}</MetaDataID>
        public string AuthorizedByFullName
        {
            get
            {
                return Target.AuthorizedByFullName;
            }


        }

        /// <MetaDataID>{27d2afaf-6752-43ab-84dc-acb02a26e7ce}</MetaDataID>
        public string AuthorizedEmail
        {
            get
            {
                return Target.AuthorizedEmail;
            }


        }

        /// <MetaDataID>{704dca74-18d2-451b-bdf3-0306f0213e27}</MetaDataID>
        public DateTime? AuthorizedDate
        {
            get
            {
                return Target.AuthorizedDate;
            }

        }

        /// <MetaDataID>{041d7c4a-2921-45c7-92ff-7a5fac5255ae}</MetaDataID>
        public int? ForwardToId
        {
            get
            {
                return Target.ForwardToId;
            }

            set
            {
                Target.ForwardToId = value;
            }
        }

        /// <MetaDataID>{953aa083-3880-4ee6-bfa8-2c47c24292b4}</MetaDataID>
        public string ForwardToFirstName
        {
            get
            {
                return Target.ForwardToFirstName;
            }


        }

        /// <MetaDataID>{98a21a2c-933e-48b4-9130-dc107333e4e9}</MetaDataID>
        public string ForwardToLastName
        {
            get
            {
                return Target.ForwardToLastName;
            }


        }

        /// <MetaDataID>{15068c51-977f-435d-9c49-23c87e35f07d}</MetaDataID>
        public string ForwardToFullName
        {
            get
            {
                return Target.ForwardToFullName;
            }


        }

        /// <MetaDataID>{d0e022ec-22a4-4051-b1cb-85b69129c518}</MetaDataID>
        public string ForwardToEmail
        {
            get
            {
                return Target.ForwardToEmail;
            }


        }

        /// <MetaDataID>{d48f3966-5eff-40d9-996e-891d63adf67f}</MetaDataID>
        public int? RejectedById
        {
            get
            {
                return Target.RejectedById;
            }

            set
            {
                Target.RejectedById = value;
            }
        }

        /// <MetaDataID>{d51aeafd-824e-4b7f-9c5d-d3cefa044ad7}</MetaDataID>
        public string RejectedByFirstName
        {
            get
            {
                return Target.RejectedByFirstName;
            }


        }

        /// <MetaDataID>{f2245ec1-d3b9-49b9-9fd9-f2bb56859b8f}</MetaDataID>
        public string RejectedByLastName
        {
            get
            {
                return Target.RejectedByLastName;
            }


        }

        /// <MetaDataID>{3d0f2a79-8a95-4391-a0ce-0f97ff6b158c}</MetaDataID>
        public string RejectedByFullName
        {
            get
            {
                return Target.RejectedByFullName;
            }


        }

        /// <MetaDataID>{082a13ff-b40e-4d9a-b108-b7f39a80aa3a}</MetaDataID>
        public string RejectedByEmail
        {
            get
            {
                return Target.RejectedByEmail;
            }


        }

        /// <MetaDataID>{118353ca-8294-4fc2-a761-e135dbb26f35}</MetaDataID>
        public DateTime? RejectedDate
        {
            get
            {
                return Target.RejectedDate;
            }

        }

        /// <MetaDataID>{e0b2b26b-8d15-4df9-98e0-bfd2eb98ea69}</MetaDataID>
        public int? CancelledById
        {
            get
            {
                return Target.CancelledById;
            }

            set
            {
                Target.CancelledById = value;
            }
        }

        /// <MetaDataID>{c7c1165a-20de-493a-add6-6a076839de6a}</MetaDataID>
        public string CancelledFirstName
        {
            get
            {
                return Target.CancelledFirstName;
            }


        }

        /// <MetaDataID>{bdf03ec6-f990-4d05-bc33-e665087608b6}</MetaDataID>
        public string CancelledLastName
        {
            get
            {
                return Target.CancelledLastName;
            }


        }

        /// <MetaDataID>{df09cb01-3d03-4f93-9727-7ccaa2f343b2}</MetaDataID>
        public string CancelledByFullName
        {
            get
            {
                return Target.CancelledByFullName;
            }


        }

        /// <MetaDataID>{3780df47-2b40-451a-9485-f5cbac9b0b7f}</MetaDataID>
        public string CancelledEmail
        {
            get
            {
                return Target.CancelledEmail;
            }


        }

        /// <MetaDataID>{a7a616f0-3be0-4709-abaa-4a9086fb794f}</MetaDataID>
        public DateTime? CancelledDate
        {
            get
            {
                return Target.CancelledDate;
            }

        }

        /// <MetaDataID>{0e3e3e3f-d31a-4015-99f8-352871ba8015}</MetaDataID>
        public int? EditById
        {
            get
            {
                return Target.EditById;
            }

            set
            {
                Target.EditById = value;
            }
        }

        /// <MetaDataID>{96b3431b-a38d-4bd4-831a-f84efdb2adb3}</MetaDataID>
        public int? EditPendingChangeId
        {
            get
            {
                return Target.EditPendingChangeId;
            }

            set
            {
                Target.EditPendingChangeId = value;
            }
        }

        /// <MetaDataID>{9a26fc41-e095-45fc-a71d-6ed614fb7695}</MetaDataID>
        public int? EditParentId
        {
            get
            {
                return Target.EditParentId;
            }

            set
            {
                Target.EditParentId = value;
            }
        }

        /// <MetaDataID>{8e56a65c-9e8f-4886-bad5-7b7aef9ccd26}</MetaDataID>
        public int EditRevisionNumber
        {
            get
            {
                return Target.EditRevisionNumber;
            }

            set
            {
                Target.EditRevisionNumber = value;
            }
        }

        /// <MetaDataID>{fa0a5d4b-a0a4-41d9-a8a3-091da29e2edc}</MetaDataID>
        public string EditComment
        {
            get
            {
                return Target.EditComment;
            }

            set
            {
                Target.EditComment = value;
            }
        }

        /// <MetaDataID>{6f3c12db-56f6-4955-bfe7-5e70e781dbdc}</MetaDataID>
        public FleetAssignmentEditStatus EditStatus
        {
            get
            {
                // Like Status, this maps by number: Current 1, Pending 2, Historic 3, Rejected 4.
                return (FleetAssignmentEditStatus)Target.EditStatus;
            }


            set
            {
                Target.EditStatus = (FleetAssignment.FleetAssignmentEditStatus)value;
            }
        }

        /// <MetaDataID>{bd5ed23f-782f-4ed4-961e-eb3fe873bb7c}</MetaDataID>
        public string Comments
        {
            get
            {
                return Target.Comments;
            }

            set
            {
                Target.Comments = value;
            }
        }
        /// <MetaDataID>{1075f3d3-a32f-4940-86fc-02bc19f5fb36}</MetaDataID>
        public bool IsDeleted
        {
            get
            {
                return Target.IsDeleted;
            }
        }
        /// <MetaDataID>{85b55e95-ceff-428e-ac60-f0cfedc4c4bf}</MetaDataID>
        public bool IsOpened
        {
            get
            {
                return Target.IsOpened;
            }


        }

        /// <MetaDataID>{208bf6f4-b183-4f87-a555-ee396523e2a1}</MetaDataID>
        public bool IsClosed
        {
            get
            {
                return Target.IsClosed;
            }


        }

        /// <MetaDataID>{96fb51f9-f1d5-42d1-9d25-921b85ff5f63}</MetaDataID>
        public string DepartmentName
        {
            get
            {
                return Target.DepartmentName;
            }


        }

        /// <MetaDataID>{952753fe-a7b6-4a3d-870f-dca0e0f5f9c5}</MetaDataID>
        public string AssignedForName
        {
            get
            {
                return Target.AssignedForName;
            }


        }

        /// <MetaDataID>{d83991d9-8d54-454c-b29e-4657767e0b5e}</MetaDataID>
        public string DeliveryLocationName
        {
            get
            {
                return Target.DeliveryLocationName;
            }

            set
            {
                Target.DeliveryLocationName = value;
            }
        }

        /// <MetaDataID>{03a00fbd-b090-46aa-95e1-f0af72355120}</MetaDataID>
        public string SupplyLocationName
        {
            get
            {
                return Target.SupplyLocationName;
            }
            set
            {
                Target.SupplyLocationName = value;
            }
        }

        /// <MetaDataID>{43ecb7f2-baa9-4503-bf44-fd9924edb430}</MetaDataID>
        public decimal TotalQuantityOrdered
        {
            get
            {
                return Target.TotalQuantityOrdered;
            }

        }

        /// <MetaDataID>{c7d07de4-9a01-4347-b996-59911f089423}</MetaDataID>
        public decimal TotalQuantitySent
        {
            get
            {
                return Target.TotalQuantitySent;
            }

        }

        /// <MetaDataID>{c33fbd35-ee8d-41b8-8189-35a99327d462}</MetaDataID>
        public decimal TotalQuantityReceived
        {
            get
            {
                return Target.TotalQuantityReceived;
            }

        }
        /// <MetaDataID>{b5be5f1e-09bb-452e-b977-2bc12b0295da}</MetaDataID>
        public AssigneeType TypeOfAssignee
        {
            get
            {
                // Read-only, cast by number, so a stored 1 reads as User and 2 as Department.
                return (AssigneeType)Target.TypeOfAssignee;
            }

        }
        /// <MetaDataID>{eec2c52f-7559-4037-9ee5-b34b5ce97f33}</MetaDataID>
        public int? CurrentApprovalRuleStepId
        {
            get
            {
                return Target.CurrentApprovalRuleStepId;
            }
            set
            {
                Target.CurrentApprovalRuleStepId = value;
            }
        }

        /// <MetaDataID>{6b2c325d-fc32-4e1d-9275-94b03b1e24d4}</MetaDataID>
        public SlApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
                // The cast turns the business-layer step into the service wrapper.
                // NumberOfStepsLeft, NumberOfApproversLeft and GetSpecificApprovers all read
                // through this getter.
                return (SlApprovalRuleStep)Target.CurrentApprovalRuleStep;
            }
            set
            {
                Target.CurrentApprovalRuleStep = value;
            }
        }

        /// <MetaDataID>{29f5caee-b4d2-46a7-958d-18bccdd45c66}</MetaDataID>
        public bool IsAutomaticForward
        {
            get
            {
                return Target.IsAutomaticForward;
            }
            set
            {
                Target.IsAutomaticForward = value;
            }

        }
        /// <MetaDataID>{bb8dbaf9-a5de-46ab-a393-b53ded242369}</MetaDataID>
        public void AddForwardForApproval(FleetAssignmentApproval item)
        {
            // Creates the collection on first use. Forward later loops over this same collection
            // after a successful Target.Forward, sending one request email per entry.
            if (Target.ForwardForApprovals == null)
                Target.ForwardForApprovals = new FleetAssignmentApprovalCollection();
            Target.ForwardForApprovals.Add(item);
        }
        /// <MetaDataID>{4b8ee536-1f27-49cf-9b61-3ce2c22efeb7}</MetaDataID>
        public int NumberOfStepsLeft
        {
            get
            {
                // Without a current step there are no steps left, so the property gives 0.
                if (CurrentApprovalRuleStep != null)
                {
                    var approvalRule = CurrentApprovalRuleStep.ApprovalRule;
                    // The rule is loaded before its steps are read, so the step list comes from
                    // stored data.
                    approvalRule.Load();
                    // The cast needs GetApprovalRuleSteps to return an actual List at run time;
                    // any other IEnumerable throws InvalidCastException.
                    var steps = (List<SlApprovalRuleStep>)approvalRule.GetApprovalRuleSteps(true);
                    int index = steps.FindIndex(m => m.Id == CurrentApprovalRuleStep.Id);
                    // Counts the current step and all steps after it. With 4 steps and the current
                    // one at index 1, the result is 4 - 1 = 3. If the current Id is not in the
                    // list, FindIndex gives -1 and the result becomes Count + 1.
                    return steps.Count() - index;
                }
                else
                    return 0;
            }
        }
        /// <MetaDataID>{c03c8ec6-9df9-4724-a3ac-bed90cbbb84a}</MetaDataID>
        public int NumberOfApproversLeft
        {
            get
            {
                // Passes reload true, so each read of this property loads the approvals again.
                var approvals = GetApprovals(true);
                int number = 0;
                // Subtracts the approvals that are both Approved and tied to the current step from
                // the step's required number. With 3 required and 1 such approval, the result is
                // 2. If GetApprovals returns null, the full required number is used.
                if (CurrentApprovalRuleStep != null && approvals != null)
                    number = CurrentApprovalRuleStep.NumberOfRequiredApprovers - approvals.Where(model => model.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && model.Status == SlFleetAssignmentApproval.ApprovalStatus.Approved).Count();
                else if (CurrentApprovalRuleStep != null)
                    number = CurrentApprovalRuleStep.NumberOfRequiredApprovers;
                // The result never goes below 1. Zero or negative, including the case with no
                // current step, becomes 1.
                return number > 0 ? number : 1;
            }
        }

        /// <MetaDataID>{1f997acd-a68c-4b17-bc02-aa024d81ac3b}</MetaDataID>
        public SlUser RequestedBy
        {
            get
            {
                // RequestedBy and the user, department, company, location and reason properties
                // after it hand the related object to and from Target with no extra logic.
                return Target.RequestedBy;
            }
            set
            {
                Target.RequestedBy = value;
            }
        }

        /// <MetaDataID>{bbd25b0e-84ae-4c48-bcbf-4d162d597e8c}</MetaDataID>
        public SlUser AuthorizedBy
        {
            get
            {
                return Target.AuthorizedBy;
            }
            set
            {
                Target.AuthorizedBy = value;
            }
        }

        /// <MetaDataID>{54f31d54-bced-4650-91c9-0c4ed097c4ed}</MetaDataID>
        public SlUser ForwardTo
        {
            get
            {
                return Target.ForwardTo;
            }
            set
            {
                Target.ForwardTo = value;
            }
        }

        /// <MetaDataID>{603634b5-c317-4375-bf56-ac23cf8a0ab6}</MetaDataID>
        public SlUser RejectedBy
        {
            get
            {
                return Target.RejectedBy;
            }
            set
            {
                Target.RejectedBy = value;
            }
        }

        /// <MetaDataID>{bcdcab9f-b53d-4d8b-bcf8-1c0c55e6adf7}</MetaDataID>
        public SlUser CancelledBy
        {
            get
            {
                return Target.CancelledBy;
            }
            set
            {
                Target.CancelledBy = value;
            }
        }

        /// <MetaDataID>{cdff5764-b55d-414a-a6ec-7b93d22312c9}</MetaDataID>
        public SlDepartment Department
        {
            get
            {
                return Target.Department;
            }
            set
            {
                Target.Department = value;
            }
        }

        /// <MetaDataID>{6f2496ec-bc3f-4892-bad7-0ae40e3db0fd}</MetaDataID>
        public SlUser AssignedFor
        {
            get
            {
                return Target.AssignedFor;
            }
            set
            {
                Target.AssignedFor = value;
            }
        }

        /// <MetaDataID>{925a8111-df0b-45c8-baef-628ab24f26ba}</MetaDataID>
        public SlCompany Company
        {
            get
            {
                return Target.Company;
            }
            set
            {
                Target.Company = value;
            }
        }

        /// <MetaDataID>{96248800-a8cf-40eb-97c6-453f01fb28a6}</MetaDataID>
        public SlDeliveryLocation DeliveryLocation
        {
            get
            {
                return Target.DeliveryLocation;
            }
            set
            {
                Target.DeliveryLocation = value;
            }
        }



        /// <MetaDataID>{9e4c34ac-d4d8-4c7f-9a65-971111f629b0}</MetaDataID>
        public SlDeliveryLocation SupplyLocation
        {
            get
            {
                return Target.SupplyLocation;
            }
            set
            {
                Target.SupplyLocation = value;
            }
        }

        /// <MetaDataID>{ddc6de42-50f4-437d-b6d1-660176b4899f}</MetaDataID>
        public SlFleetAssignmentReason Reason
        {
            get
            {
                return Target.Reason;
            }
            set
            {
                Target.Reason = value;
            }
        }

        /// <MetaDataID>{2a8bb2fb-3af5-464a-aba4-bc006d75076b}</MetaDataID>
        public bool IsLastApprovalInStep
        {
            get
            {
                return Target.IsLastApprovalInStep;
            }
            set
            {
                Target.IsLastApprovalInStep = value;
            }
        }

        /// <MetaDataID>{0d45c30b-634b-48a7-9b21-8b2c966f9332}</MetaDataID>
        public IEnumerable<SlFleetAssignmentApproval> GetApprovals(bool reload = false)
        {
            // An unsaved assignment (Id 0) gives null rather than an empty list. Without reload,
            // the approvals already in memory are wrapped. With reload, the list is wrapped only
            // if Load returns true; otherwise the result is null, so callers must check for null.
            if (Target.Id == 0)
                return null;
            else if (!reload)
                return SlFleetAssignmentApprovalCollection.FillList(Target.Approvals);
            else if (Target.Approvals.Load())
                return SlFleetAssignmentApprovalCollection.FillList(Target.Approvals);
            else
                return null;
        }
        /// <MetaDataID>{1906120e-940f-4e0a-b6d4-e2d5a49267e0}</MetaDataID>
        public void AddApprovals(IEnumerable<SlFleetAssignmentApproval> items, bool clear = false)
        {
            // Passes Target.Approvals to AddItems as it is, without the null check that
            // AddApproval does. When clear is true, AddItems gets the flag to clear the list
            // first.
            SlFleetAssignmentApprovalCollection.AddItems(Target.Approvals, items, clear);
        }

        /// <MetaDataID>{c53faccd-4532-4d6e-a576-e172219ae22d}</MetaDataID>
        public void AddApproval(SlFleetAssignmentApproval item)
        {
            // Creates the collection on first use, so an approval can be added before any load.
            if (Target.Approvals == null)
                Target.Approvals = new FleetAssignmentApprovalCollection();
            Target.Approvals.Add(item);
        }

        /// <MetaDataID>{ccbd27ad-7e98-4037-a873-4be48dc1179b}</MetaDataID>
        public IEnumerable<SlFleetAssignmentItem> GetAssignmentItems(bool reload = false)
        {
            // Unlike the other Get* methods, every branch wraps Target.AssignmentItems, so no
            // branch returns null. An unsaved assignment returns the items added in memory, and a
            // failed Load still returns the current contents.
            if (Target.Id == 0)
                return SlFleetAssignmentItemCollection.FillList(Target.AssignmentItems);
            else if (!reload)
                return SlFleetAssignmentItemCollection.FillList(Target.AssignmentItems);
            else if (Target.AssignmentItems.Load())
                return SlFleetAssignmentItemCollection.FillList(Target.AssignmentItems);
            else
                return SlFleetAssignmentItemCollection.FillList(Target.AssignmentItems);


        }

        /// <MetaDataID>{25806d01-eec9-44b4-b8d6-71c1df1385d9}</MetaDataID>
        public void AddAssignmentItems(IEnumerable<SlFleetAssignmentItem> items, bool clear = false)
        {
            // Creates the collection first, so AddItems always gets a non-null collection here.
            if (Target.AssignmentItems == null)
                Target.AssignmentItems = new FleetAssignmentItemCollection();
            SlFleetAssignmentItemCollection.AddItems(Target.AssignmentItems, items, clear);
        }

        /// <MetaDataID>{04a204c1-7a79-4b20-bb55-601c027ede41}</MetaDataID>
        public void AddAssignmentItem(SlFleetAssignmentItem item)
        {
            if (Target.AssignmentItems == null)
                Target.AssignmentItems = new FleetAssignmentItemCollection();
            Target.AssignmentItems.Add(item);
        }

        /// <MetaDataID>{050ec914-4abf-45fd-a88d-6d46b0930634}</MetaDataID>
        public IEnumerable<SlFleetAssignmentAuditTrail> GetAuditTrails(bool reload = false)
        {
            // Same pattern as GetApprovals: null for an unsaved assignment or a failed reload,
            // otherwise the wrapped audit trails.
            if (Target.Id == 0)
                return null;
            else if (!reload)
                return SlFleetAssignmentAuditTrailCollection.FillList(Target.AuditTrails);
            else if (Target.AuditTrails.Load())
                return SlFleetAssignmentAuditTrailCollection.FillList(Target.AuditTrails);
            else
                return null;
        }

        /// <MetaDataID>{c5f86993-b8c9-4be9-8fe3-f02adac897c7}</MetaDataID>
        public void AddAuditTrails(IEnumerable<SlFleetAssignmentAuditTrail> items, bool clear = false)
        {
            // Like AddApprovals, this passes Target.AuditTrails to AddItems without creating it
            // first.
            SlFleetAssignmentAuditTrailCollection.AddItems(Target.AuditTrails, items, clear);
        }

        /// <MetaDataID>{2c7c2a5f-05e4-42ce-81c2-dc8a4738e286}</MetaDataID>
        public void AddAuditTrail(SlFleetAssignmentAuditTrail item)
        {
            if (Target.AuditTrails == null)
                Target.AuditTrails = new FleetAssignmentAuditTrailCollection();
            Target.AuditTrails.Add(item);
        }

        /// <MetaDataID>{c1e27c86-b5d4-4c24-a6b8-0975336219b8}</MetaDataID>
        public IEnumerable<SlFleetAssignment> GetRevisions(bool reload = false)
        {
            // Same pattern as GetApprovals: null for Id 0 or a failed reload. Each revision is
            // wrapped as another SlFleetAssignment.
            if (Target.Id == 0)
                return null;
            else if (!reload)
                return SlFleetAssignmentCollection.FillList(Target.Revisions);
            else if (Target.Revisions.Load())
                return SlFleetAssignmentCollection.FillList(Target.Revisions);
            else
                return null;
        }

        /// <MetaDataID>{c413aa5f-2aad-48fb-906d-ab4114b05b1f}</MetaDataID>
        public void AddRevisions(IEnumerable<SlFleetAssignment> items, bool clear = false)
        {
            // Passes Target.Revisions to AddItems as it is; AddRevision is the one that creates
            // the collection when it is null.
            SlFleetAssignmentCollection.AddItems(Target.Revisions, items, clear);
        }

        /// <MetaDataID>{ecbb208f-9f4a-449d-be7d-317e449edfc2}</MetaDataID>
        public void AddRevision(SlFleetAssignment item)
        {
            if (Target.Revisions == null)
                Target.Revisions = new FleetAssignmentCollection();
            Target.Revisions.Add(item);
        }


        /// <MetaDataID>{98a99aef-e9f0-439c-86ea-86aae73a6e42}</MetaDataID>
        public SlFleetAssignment PendingChange
        {
            get
            {
                // Read-only. Edits of the pending change and of the parent go through the business
                // object.
                return Target.PendingChange;
            }

        }

        /// <MetaDataID>{0029fc2d-e841-4627-8c6a-7c9a7c52bd6d}</MetaDataID>
        public SlFleetAssignment ParentAssignment
        {
            get
            {
                return Target.ParentAssignment;
            }

        }
        #endregion

        #region Methods
        /// <MetaDataID>{7c9978d4-2957-4941-94bc-ea5ef850b10c}</MetaDataID>
        public IEnumerable<SlUser> GetApprovers()
        {
            // Returns null for an unsaved assignment, because the filter needs a stored Id.
            if (base.Target.Id != 0)
            {
                SlObjectCollectionDescriptor descriptor = new SlObjectCollectionDescriptor();
                // The descriptor asks for page 1, sorted ascending by the
                // first-name-plus-last-name expression, with RowsPerPage -1 passed through to the
                // loader.
                descriptor.OrderDirection = DbObject.OrderByDirection.Asc;
                descriptor.PageNumber = 1;
                descriptor.RowsPerPage = -1;
                descriptor.OrderBy = "UM.user_firstname+UM.user_lastname";
                // The filter gets this assignment's Id and a step Id. That is the current step
                // when one is set, otherwise the step from Target.GetNextApprovalRuleStep. In that
                // second case the call must return a step, because .Id is read from it directly.
                return SlUserCollection.Load(descriptor, SlUserCollection.Filter.FleetAssignmentApprovers, Id, CurrentApprovalRuleStepId != null ? CurrentApprovalRuleStepId : Target.GetNextApprovalRuleStep().Id);
            }
            else
                return null;
        }

        /// <MetaDataID>{3887da43-9477-4c87-9dc0-418be4775047}</MetaDataID>
        public IEnumerable<SlUser> GetAllApprovers()
        {
            if (base.Target.Id != 0)
            {
                // Same sort and paging as GetApprovers, but the filter gets only the assignment Id
                // and no step.
                return SlUserCollection.Load(new SlObjectCollectionDescriptor { OrderDirection = DbObject.OrderByDirection.Asc, PageNumber = 1, RowsPerPage = -1, OrderBy = "UM.user_firstname+UM.user_lastname" }, SlUserCollection.Filter.FleetAssignmentAllApprovers, Id);
            }
            else
                return null;
        }

        /// <MetaDataID>{2d344136-586a-4d50-8348-f6c7f78f85c8}</MetaDataID>
        public IEnumerable<SlUser> GetSpecificApprovers(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            // Capital rules map to the CapitalExpenditureApprove permission and every other rule
            // type to SpecialFinanceApprove. With no Id check, this needs a current approval step,
            // because CurrentApprovalRuleStep.Id is read directly.
            return SlUserCollection.Load(new SlObjectCollectionDescriptor { OrderDirection = DbObject.OrderByDirection.Asc, PageNumber = 1, RowsPerPage = -1, OrderBy = "UM.user_firstname+UM.user_lastname" }, SlUserCollection.Filter.FleetAssignmentSpecificApprovers, Id, approvalRuleType == SlApprovalRule.ApprovalRuleType.Capital ? Permission.PermissionObjectType.CapitalExpenditureApprove : Permission.PermissionObjectType.SpecialFinanceApprove, CurrentApprovalRuleStep.Id);
        }

        /// <MetaDataID>{dfbf4f71-bb46-4b32-9c46-59fa0ab31ed8}</MetaDataID>
        public IEnumerable<SlUser> GetAllSpecificApprovers(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            // Passes the rule type as its integer value instead of mapping it to a permission.
            return SlUserCollection.Load(new SlObjectCollectionDescriptor { OrderDirection = DbObject.OrderByDirection.Asc, PageNumber = 1, RowsPerPage = -1, OrderBy = "UM.user_firstname+UM.user_lastname" }, SlUserCollection.Filter.FleetAssignmentAllSpecificApprovers, Id, (int)approvalRuleType);
        }

        /// <MetaDataID>{f21d7780-335f-4df8-b443-2e6808b74c9a}</MetaDataID>
        public bool EmailNotificationsEnabled
        {
            get
            {
                // Read from the global client configuration on every access, so it is the same for
                // every assignment.
                return ShConfigurationManager.Instance.ClientApp.EmailNotificationsEnabled;
            }

        }

        /// <MetaDataID>{a03dcf02-ed96-4578-8fcd-717be66c2bb2}</MetaDataID>
        public bool AddAttachment(string filename, out List<string> validationMessages)
        {
            // Sends the business layer true (add) together with the configured maximum attachment
            // size. Any result other than Success gives false, with the reasons in
            // validationMessages.
            return Target.ChangeAttachmentStatus(filename, true, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == StorageManagers.Enums.FileMoveValidationResult.Success;
        }

        /// <MetaDataID>{f127762c-64b6-4845-a2d2-c198fb6a7cba}</MetaDataID>
        public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
            // Same call as AddAttachment with false for removal, still checked against the
            // configured size limit.
            return Target.ChangeAttachmentStatus(filename, false, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == StorageManagers.Enums.FileMoveValidationResult.Success;
        }

        /// <MetaDataID>{211c0063-fe8f-4e4a-b8b8-4cca3a31c504}</MetaDataID>
        public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
            // The path is whatever Target.DownloadFile sets; the bool is true only for a Success
            // result.
            return Target.DownloadFile(filename, out path, out validationMessages) == StorageManagers.Enums.FileDownloadValidationResult.Success;
        }

        /// <MetaDataID>{64ecc212-71f9-416b-9691-b5472bd4dee3}</MetaDataID>
        public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
            // True only when the business delete reports Success; otherwise the messages explain
            // why.
            return Target.DeleteFile(filename, out validationMessages) == StorageManagers.Enums.FileDeleteValidationResult.Success;
        }

        /// <MetaDataID>{94789953-d766-4589-ab42-7419f06287a3}</MetaDataID>
        public bool UploadDocument(StorageManagers.Base.FileMetadata file, out List<string> validationMessages)
        {
            var result = Target.UploadFile(file, out validationMessages);
            // Every other upload validation result counts as failure.
            return result == StorageManagers.Enums.FileUploadValidationResult.Success;
        }
        /// <MetaDataID>{226ac845-16c0-41dd-883f-d7f0fa2da7c3}</MetaDataID>
        public SlFleetAssignment()
        {
        }
        /// <MetaDataID>{a25dbb0d-2eab-47a2-8fdc-a94f8a61daef}</MetaDataID>
        public SlFleetAssignment(int id)
             : base(id)
        {
        }
        /// <MetaDataID>{3dec3485-e510-4fc0-a02a-1ae0e0e999b0}</MetaDataID>
        protected internal SlFleetAssignment(FleetAssignment assignment)
             : base(assignment)
        {

        }
        /// <MetaDataID>{7653dfff-ee29-4ec4-8aaf-509021e355a6}</MetaDataID>
        public SlFleetAssignment(Filter filter, params object[] args)
        {
            // Casts the service Filter to the business Filter by number: ByFleetAssignmentNumber
            // is 0 and ByPurchaseOrder is 1. The args go through unchanged for the business
            // constructor to use.
            targetEntity = new FleetAssignment((FleetAssignment.Filter)filter, args);
        }
        /// <MetaDataID>{5dd272ce-8fd4-414e-8313-03b717022990}</MetaDataID>
        public bool Save(out List<string> validationMessages, Guid guid = default(Guid))
        {
            // A guid left at its default, Guid.Empty, is passed on unchanged.
            return Target.Save(out validationMessages, guid);
        }
        /// <MetaDataID>{e0d0ebb2-4e6b-4bb4-9737-3ef4b07c5825}</MetaDataID>
        public bool Update(out List<string> validationMessages)
        {
            return Target.Update(out validationMessages);
        }

        /// <MetaDataID>{08bf3d80-9d52-4698-9d5c-df362a2f74fe}</MetaDataID>
        public bool SetToSent(bool changestatus)
        {
            return Target.SetToSent(changestatus);
        }

        /// <MetaDataID>{094a0e47-1013-4c71-8050-4a897e2818b8}</MetaDataID>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            // The cast maps by number from the business approval result. Approve, Authorize or
            // Success can only be told apart if both enums keep the same order.
            var result = (ApproveValidationResult)Target.Approve(out validationMessages);
            // Must run before the return: it rewrites Approve and Authorize to Success and sends
            // the matching email.
            HandleApprovalResult(ref result);
            return (ApproveValidationResult)result;
        }

        /// <MetaDataID>{f89eff5c-7d37-4453-8b9d-7af1f642b501}</MetaDataID>
        private void HandleApprovalResult(ref ApproveValidationResult result)
        {
            // Approve and Authorize both become Success. Approve sends its email only when email
            // notifications are enabled; Authorize always sends its email, whatever the setting.
            if (result == ApproveValidationResult.Approve)
            {
                result = ApproveValidationResult.Success;
                // The requester is a direct recipient only if their email differs from the current
                // user's (case-sensitive) and IsValidUser accepts their Id. Otherwise the To list
                // is null and only the BCC list built for the approval event is passed.
                if (this.EmailNotificationsEnabled)
                    EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentApproval, Target.Id, Target.RequestedEmail != SlUser.CurrentUser.Email && this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null, GetUserBccEmailList(SlPermission.PermissionObjectType.FleetAssignmentInstance, EmailNotificationEvent.FleetAssignmentApproval));
            }
            else if (result == ApproveValidationResult.Authorize)
            {
                result = ApproveValidationResult.Success;
                // This compares the requester with the authorising user's email, not the current
                // user's, so an authoriser who is also the requester gets no direct copy. The BCC
                // list is built for the authorisation event.
                EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentAuthorisation, Target.Id, Target.RequestedEmail != Target.AuthorizedEmail && this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null, GetUserBccEmailList(SlPermission.PermissionObjectType.FleetAssignmentInstance, EmailNotificationEvent.FleetAssignmentAuthorisation));
            }
        }

        /// <MetaDataID>{c6247076-6eb7-4548-a214-d48dcc0355ad}</MetaDataID>
        private List<string> GetUserBccEmailList(SlPermission.PermissionObjectType objectType, EmailNotificationEvent? eventName = null)
        {
            // A BccRights record with Id 0 means the current user has no BCC settings, and the
            // method returns null instead of an empty list.
            var details = SlUser.CurrentUser.BccRights.Id != 0 ? SlUser.CurrentUser.BccRights.GetDetails() : null;
            // Keeps rows for the given object type whose EventId matches the event, is 0 or is
            // null. For FleetAssignmentApproval (45), rows with 45, 0 or null stay and a row with
            // 43 is dropped. With no event given, only the 0 and null rows match.
            return details != null
                    ? (from SlUserBccEmailDetail x in details
                       .Where(x => x.ObjectType == (int)objectType && (x.EventId == (int?)eventName || x.EventId == 0 || x.EventId == null))
                       select x.Email).ToList() : null;
        }

        /// <MetaDataID>{c243a254-fc61-42d8-8542-5f3ac7196d45}</MetaDataID>
        public bool HasItemsWithControlTag(SlItemControlTag.TagType itemControlTag)
        {
            // The tag enum is cast to the business ControlTag.TagType by number.
            return Target.HasItemsWithControlTag((ControlTag.TagType)itemControlTag);
        }

        /// <MetaDataID>{b4c0564c-c7c1-4123-ba09-c67fc8fdc4bf}</MetaDataID>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment, SlApprovalRule.ApprovalRuleType approvalType)
        {
            // Emails are sent only after the business forward has run; the messages come only from
            // Target.
            var result = Target.Forward(out validationMessages, comment);
            if (result == (FleetAssignment.ForwardValidationResult)ForwardValidationResult.Success)
            {
                // Once the forward succeeds, each approver record gets a request email whatever
                // EmailNotificationsEnabled says. The collection must be non-null at this point.
                foreach (FleetAssignmentApproval entity in Target.ForwardForApprovals)
                {
                    SlFleetAssignmentApproval approval = (SlFleetAssignmentApproval)entity;
                    // As for orders, the proxy's full name goes as asProxyOf and the approver's
                    // own email as forwardedTo.
                    EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentRequest
                        , Target.Id, new List<string> { approval.UserEmail }
                        , asProxyOf: approval.AsProxyOfFullName
                        , comments: comment
                        , forwardedTo: approval.UserEmail);
                }

                // Send Email to the user who made the initial requisition
                if (this.EmailNotificationsEnabled && Target.RequestedEmail != SlUser.CurrentUser.Email)
                {
                    // The To list is null when IsValidUser rejects the requester. This comparison
                    // is case-sensitive, unlike the one in the error branch below.
                    EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentRequestNotify
                        , Target.Id
                        , this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null);
                }
            }

            if (result == (FleetAssignment.ForwardValidationResult)ForwardValidationResult.RequiredListedApproversError)
            {
                // The automatic-approval error email ignores EmailNotificationsEnabled and
                // compares emails case-insensitively. Both RequestedEmail and the current user's
                // email must be non-null, or ToUpper throws.
                if (Target.RequestedEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
                {
                    EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentAutomaticApprovalError
                        , Target.Id, this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null);
                }
            }

            // Cast back by number, which works because both enums use 0, 1 and 2 for Success,
            // Error and RequiredListedApproversError.
            return (ForwardValidationResult)result;
        }

        /// <MetaDataID>{95556c0f-e536-4e7a-877b-0e84cbc2f0b6}</MetaDataID>
        public bool SendOutOfTheOfficeNotification(out List<string> validationMessages)
        {
            // The list starts empty, so callers get an empty list, not null, when nothing fails.
            validationMessages = new List<string>();
            // Starts true, so if the requester is the current user (compared case-insensitively)
            // no email is tried and the method returns true.
            bool isEmailSend = true;
            if (Target.RequestedEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
            {
                // Send Email to the user who made the initial requisition
                isEmailSend = EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentApprovalOutOfTheOfficeError
                    , Target.Id, this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null);
            }

            // Only a failed send adds the localised error message and makes the result false.
            if (!isEmailSend)
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "EmailIsNotSent_Error_Message"));

            return isEmailSend;

        }

        /// <MetaDataID>{7aee221c-ee41-4db8-9f90-84c00742f0a6}</MetaDataID>
        public Dictionary<int, ReceiveGoodsChangeValidationCondition> ReturnItems(IEnumerable<SlFleetAssignmentItem> itemsToReturn, string comment)
        {
            // Keyed by int, with key 0 used for a failure of the whole operation.
            Dictionary<int, ReceiveGoodsChangeValidationCondition> result = new Dictionary<int, ReceiveGoodsChangeValidationCondition>();
            SlNotification notification = new SlNotification();
            // Validate
            if (result.Count == 0)
            {
                // The dictionary was just created, so this block is always entered. Each service
                // item is cast to its business FleetAssignmentItem before the business return
                // runs. A false result produces {0: UnhandledException}.
                if (!Target.ReturnItems(itemsToReturn.Select(i => (FleetAssignmentItem)i).ToList(), comment))
                    result.Add(0, ReceiveGoodsChangeValidationCondition.UnhandledException);
                // Email
                else if (!this.EmailNotificationsEnabled && Target.RequestedEmail == SlUser.CurrentUser.Email)
                    return result;
                else if (SlUser.CurrentUser.Id != RequestedById)
                {
                    // Send notification (email + inside)
                    List<string> users = this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                    // No notification is sent when the current user is the requester (by Id).
                    // Notifications are sent when the Ids differ, even with email notifications
                    // off, unless the emails match with notifications off. The users list is null
                    // when IsValidUser rejects the requester.
                    notification.HanldeStandardExNotifications(users, (int)Notification.NotificationTypes.GoodsReturned, Target.Id, ObjectType.FleetAssignment, AssignmentNumber, comment, 0);

                    // The in-app notification records are built from the list before it is
                    // narrowed for email below.
                    Notification.CreateForListOfUsers(users, Notification.NotificationTypes.GoodsReturned, Target.Id, ObjectType.FleetAssignment, comment, AssignmentNumber);

                    // Narrows the recipients to those whose channel settings allow email for
                    // GoodsReturned; the narrowed list replaces users.
                    users = NotificationChannel.UsersToEmail(users, Notification.NotificationTypes.GoodsReturned);

                    // The email goes out as GoodsReceivedEmail.EmailType.GoodsReceived to the
                    // narrowed list.
                    EmailProxy.SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType.GoodsReceived, Target.Id, users);
                }
            }

            // An empty dictionary means the return succeeded, whether or not anything was sent.
            return result;
        }

        /// <MetaDataID>{36d249fa-11ea-47d4-8ff9-d5a5394607ca}</MetaDataID>
        public bool ReturnAllItems(string comment)
        {
            SlNotification notification = new SlNotification();
            // The business return runs first; notifications follow only when it returns true.
            bool result = Target.ReturnAllItems(comment);
            if (result)
            {
                // Send notification (email + inside)
                if (!this.EmailNotificationsEnabled && Target.RequestedEmail == SlUser.CurrentUser.Email)
                    return result;
                else if (SlUser.CurrentUser.Id != RequestedById)
                {
                    // Same recipient rules and notification order as ReturnItems: full list for
                    // the in-app notification, then the email-filtered list for the goods email.
                    List<string> users = this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                    notification.HanldeStandardExNotifications(users, (int)Notification.NotificationTypes.GoodsReturned, Target.Id, ObjectType.FleetAssignment, AssignmentNumber, comment, 0);

                    Notification.CreateForListOfUsers(users, Notification.NotificationTypes.GoodsReturned, Target.Id, ObjectType.FleetAssignment, comment, AssignmentNumber);

                    users = NotificationChannel.UsersToEmail(users, Notification.NotificationTypes.GoodsReturned);

                    EmailProxy.SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType.GoodsReceived, Target.Id, users);
                }
            }

            return result;
        }

        /// <MetaDataID>{ec9cb275-a160-4478-a1bd-439fee3e1994}</MetaDataID>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            // On Success the requester gets the rejection email unless they are the rejecting user
            // (case-sensitive email match) or fail IsValidUser. The comments go in as the eighth
            // positional argument.
            var result = Target.Reject(out validationMessages, comments);
            if (result == (FleetAssignment.ApproveValidationResult)ApproveValidationResult.Success)
                EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentRejection, Target.Id, Target.RequestedEmail != Target.RejectedByEmail && this.IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null, null, null, null, null, comments);

            return (ApproveValidationResult)result;
        }

        /// <MetaDataID>{f2b4effa-9109-42e6-9b7c-c13666f78e9a}</MetaDataID>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            // The cancellation email needs both a successful cancel and a current user who is not
            // the requester by Id. It ignores EmailNotificationsEnabled.
            bool result = Target.Cancel(reasonForCancelling, out validationMessages);
            if (result)
                if (SlUser.CurrentUser.Id != RequestedById)
                {
                    // Even then, the To list is null when the requester's email equals the
                    // canceller's or IsValidUser rejects the requester.
                    EmailProxy.SendFleetAssignmentEmail(FleetAssignmentEmail.EmailType.FleetAssignmentCancellation, Target.Id
                        , Target.RequestedEmail != Target.CancelledEmail && this.IsValidUser(Target.RequestedById)
                        ? new List<string> { Target.RequestedEmail } : null);
                }
            return result;
        }

        /// <MetaDataID>{8771fb76-46f6-4e2a-8ddc-cdea7c92226c}</MetaDataID>
        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            return Target.Edit(reasonForEditing, out validationMessages);
        }

        /// <MetaDataID>{230959a6-2e90-4563-a2c3-fd167c0cb17b}</MetaDataID>
        public bool IsValidUser(int userID)
        {
            // Ids of 0 or below give false without a load. Any other Id costs a user load on every
            // call, and each email-sending method above calls this.
            if (userID > 0)
            {
                SlUser user = new SlUser(userID);
                user.Load();
                return user.IsValidUser;
            }
            return false;
        }

        /// <MetaDataID>{9779adbf-694e-415f-b037-2f0274f13251}</MetaDataID>
        public bool SplitRecipients(string emailaddress, string emailToCompareWith)
        {

            // Plain string equality, which is ordinal and case-sensitive; two nulls count as
            // equal.
            return (emailaddress == emailToCompareWith) ? true : false;
        }

        /// <MetaDataID>{d30a87f5-b996-480b-921e-d7d2a7214503}</MetaDataID>
        public bool ImportItems(out List<string> validationMessages)
        {
            return Target.ImportItems(out validationMessages);
        }

        /// <MetaDataID>{d1d6771f-7225-436c-969e-b36c0f1ff2ef}</MetaDataID>
        public SlApprovalRuleStep GetNextApprovalRuleStep(SlApprovalRuleStep currentStep)
        {
            // The step passed in goes straight to the business method.
            return Target.GetNextApprovalRuleStep(currentStep);
        }

        /// <MetaDataID>{51de7e26-c216-4364-9023-7c1066072790}</MetaDataID>
        public static implicit operator FleetAssignment(SlFleetAssignment slAssignment)
        {
            // Null maps to null; otherwise the wrapped business object is handed back.
            return slAssignment == null ? null : slAssignment.Target;
        }

        /// <MetaDataID>{2916c59a-38fa-4a52-9da6-8920f55fbf19}</MetaDataID>
        public static implicit operator SlFleetAssignment(FleetAssignment assignment)
        {
            // Each conversion builds a new wrapper through the protected internal constructor, so
            // two conversions give two different wrapper references.
            return assignment == null ? null : new SlFleetAssignment(assignment);
        }

        /// <MetaDataID>{a5122f81-a370-47e9-92e9-b4d6b037ae50}</MetaDataID>
        public bool CanEdit()
        {
            // This and the other Can* checks are decided entirely by Target.
            return Target.CanEdit();
        }

        /// <MetaDataID>{3416cd0a-f7b6-45b5-8283-ea0fbc79206e}</MetaDataID>
        public bool CanDuplicate()
        {
            return Target.CanDuplicate();
        }

        /// <MetaDataID>{61ce212c-b9d7-44a3-bc89-754dcb16a87a}</MetaDataID>
        public bool CanCancel()
        {
            return Target.CanCancel();
        }

        /// <MetaDataID>{8138338d-b670-4992-bd75-cadea8fa44ec}</MetaDataID>
        public bool CanApprove()
        {
            return Target.CanApprove();
        }

        /// <MetaDataID>{d9cbdd82-b857-43c7-a3ff-886cfd007c22}</MetaDataID>
        public bool CanApproveSpecific(SlApprovalRule.ApprovalRuleType itemControlTag)
        {
            // Despite its name, the parameter is an approval rule type, cast by number to
            // ApprovalRule.ApprovalRuleType.
            return Target.CanApproveSpecific((ApprovalRule.ApprovalRuleType)itemControlTag);
        }

        /// <MetaDataID>{ff8fd713-5755-4324-b50f-4c3ceb62a745}</MetaDataID>
        public bool CanView()
        {
            return Target.CanView();
        }
        #endregion

        #region Enums
        /// <summary>
        /// Approve and Authorize come from the business layer and are rewritten to Success by
        /// HandleApprovalResult, so neither reaches the caller.
        /// </summary>
        public enum ApproveValidationResult
        {
            /// <summary>
            /// Numbered 0 to 6 in declaration order. The casts in Approve and Reject map by number,
            /// so reordering or inserting members changes which business result each one matches.
            /// </summary>
            AlreadyApproved,
            StatusNotCorrect,
            HasNoApprovalRights,
            Success,
            Approve,
            Authorize,
            Error
        }
        public enum AssigneeType
        {
            /// <summary>
            /// Must match the stored assignee numbers, because TypeOfAssignee casts Target's value
            /// directly.
            /// </summary>
            User = 1,
            Department = 2
        }
        /// <MetaDataID>{cb948533-9abe-4f50-a549-9ecdb34eb83f}</MetaDataID>
        public enum EmailNotificationEvent
        {
            /// <summary>
            /// GetUserBccEmailList passes these as int? and compares them with EventId. A stored 0,
            /// the All value here, matches every event.
            /// </summary>
            All = 0,
            FleetAssignmentApproval = 45,
            FleetAssignmentAuthorisation = 43
        }

        /// <MetaDataID>{1b04f56f-de03-44cb-ae08-11ad7832b1fb}</MetaDataID>
        public enum Filter
        {
            /// <summary>
            /// Mapped by number (0 and 1) to the business Filter in the filter constructor.
            /// </summary>
            ByFleetAssignmentNumber,
            ByPurchaseOrder
        }

        /// <MetaDataID>{36b5197f-b9a2-46f4-92dd-43ec5b488925}</MetaDataID>
        public enum FleetAssignmentEditStatus
        {
            /// <summary>
            /// Read and written through EditStatus by number, so 1 to 4 must match the business
            /// edit status.
            /// </summary>
            [Description("AA is the most recently edited. It will appear in searches.")]
            /// <MetaDataID>{ef168dad-6b35-483d-adaa-9de4c87b8bc5}</MetaDataID>
            Current = 1,
            [Description("AA has changed, but not yet accepted. It will NOT appear in searches, only visible vis the revision history.")]
            /// <MetaDataID>{29a902a1-a8f5-4813-8ba5-5612851db602}</MetaDataID>
            Pending = 2,
            [Description("AA has been replaced by a later edit. It will NOT appear in searches, only visible vis the revision history.")]
            /// <MetaDataID>{cea6ae49-25ee-45a5-96b7-3a4b3f300fdc}</MetaDataID>
            Historic = 3,
            [Description("Pending AA has been rejected.")]
            /// <MetaDataID>{00603097-a7bc-4363-9bf5-591313c09f5c}</MetaDataID>
            Rejected = 4
        }

        /// <MetaDataID>{8f474f48-7e50-43cc-9331-72cdc64f84dc}</MetaDataID>
        public enum FleetAssignmentReasonType
        {
            [Description("This is reason for personal assignments")]
            AssignPersonal = 1,
            [Description("This is reason for return of malfunctioning items")]
            ReturnMalfunction = 2,
            [Description("This is reason for return of expired items")]
            ReturnExpiration = 3,
            [Description("This is reason for return of items in case of discharge")]
            ReturnDischarge = 4,
            [Description("This is reason for return in case of reassignement")]
            ReturnReassign = 5
        }

        /// <MetaDataID>{ef224b7d-622b-4374-9e9f-33e4d6b33b33}</MetaDataID>
        public enum FleetAssignmentStatus
        {
            /// <summary>
            /// Numbers run 1, 2, 3, then 4 and 5; 6 is skipped and Closed restarts at 7, so
            /// ClosedIncomplete is 8, Cancelled 9 and Historic 10. The Status property casts by
            /// these numbers.
            /// </summary>
            [Description("Fleet Assignment that has not been authorized.")]
            /// <MetaDataID>{fdf56b21-496d-4fe6-bc55-f88b58610a7f}</MetaDataID>
            FleetAssignment = 1,
            [Description("Fleet Assignment that has been rejected by an authorising user.")]
            /// <MetaDataID>{94807a3f-f3f8-44ff-8f8c-cd0fff75635d}</MetaDataID>
            RejectedFleetAssignment,
            [Description("Forwarded Fleet Assignment.")]
            /// <MetaDataID>{5868e398-9677-472a-b2af-d0333c68263c}</MetaDataID>
            Forwarded,
            [Description("Authorised SR which has not been sent.")]
            /// <MetaDataID>{026bb981-1e91-426e-b5c1-b17d3d5e9c88}</MetaDataID>
            Unsent = 4,
            [Description("Authorised SR, which has been sent to the supplier but for which no goods have yet been received")]
            /// <MetaDataID>{d9fb959d-8bc7-49a7-bef7-4e88ddb36092}</MetaDataID>
            Sent,
            [Description("All requested goods have been received.")]
            /// <MetaDataID>{853e9d84-b2d9-45bb-8c83-64aba043a110}</MetaDataID>
            Closed = 7,
            [Description("All requested goods have not been received but the user wants to mark the requistion as closed nonetheless")]
            /// <MetaDataID>{61995f74-8c93-45cd-bdb8-c7905bc4c04f}</MetaDataID>
            ClosedIncomplete,
            [Description("Requistions which have been cancelled.")]
            /// <MetaDataID>{2f0391df-28e7-4337-b23e-4a7228d55003}</MetaDataID>
            Cancelled,
            [Description("Requistions that have been replaced by an edited requistion.")]
            /// <MetaDataID>{5f1e203a-f8c9-45ec-ba6d-a07c04c544b0}</MetaDataID>
            Historic
        }
        /// <MetaDataID>{b0955da5-3fb3-4402-90db-b81d1cb41067}</MetaDataID>
        public enum FleetAssignmentStatusGroup
        {
            /// <summary>
            /// Numbered 1 to 8 in declaration order from the explicit Open = 1.
            /// </summary>
            Open = 1,
            WaitingForApproval,
            Approved,
            EditedNotApproved,
            Closed,
            Cancelled,
            Rejected,
            Partial
        }
        /// <MetaDataID>{f1e894cb-cc46-4f6f-aa37-ad90d81e6db2}</MetaDataID>
        public enum FleetAssignmentType
        {
            /// <summary>
            /// Return gets 2 implicitly; the Type property maps both values by number.
            /// </summary>
            [Description("Assignment of vehicle")]
            Assignment = 1,
            [Description("Return of vehicle")]
            Return
        }

        /// <MetaDataID>{0f378dd3-7dce-4589-ae95-da8b203ac529}</MetaDataID>
        public enum ForwardValidationResult
        {
            /// <summary>
            /// Explicit 0 to 2, matching the business result that Forward casts from and back to.
            /// </summary>
            Success = 0,
            Error = 1,
            RequiredListedApproversError = 2
        }

        /// <MetaDataID>{c48ec3da-6644-4993-8b90-2454534c41c4}</MetaDataID>
        public enum ReceiveGoodsChangeValidationCondition
        {
            /// <summary>
            /// Numbered 0 to 5. ReturnItems only ever reports UnhandledException, under key 0.
            /// </summary>
            AtLeastOneValueRequired,
            ItemQuantityMissing,
            ItemQuantityInvalid,
            ItemQuantityNegative,
            QuantityTooLarge,
            UnhandledException
        }
        #endregion
    }
}
