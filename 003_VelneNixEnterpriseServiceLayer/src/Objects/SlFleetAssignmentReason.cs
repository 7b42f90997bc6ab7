/*
 * Wraps a fleet assignment reason, a named entry tied to an assignment type that can be created or
 * archived. Properties forward to the wrapped business object supplied by SlAuditBase. Create and
 * Archive pass their work and validation messages straight through, converting the business result
 * to ValidationResult by number.
 */
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.WebCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region SlFleetAssignmentReason

    public class SlFleetAssignmentReason : SlAuditBase<VelneNix.Enterprise.BusinessLayer.Objects.FleetAssignmentReason>
    {
        #region Enums

        /// <summary>
        /// Matched by number to the business result in Create and Archive: a business result of 1
        /// comes back as NameNotUnique and 2 as Success.
        /// </summary>
        public enum ValidationResult
        {
            Error = 0,
            NameNotUnique = 1,
            Success = 2
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        /// <summary>
        /// Under DataAnnotations validation, Required rejects a null, empty or whitespace-only Name
        /// by default.
        /// </summary>
        [Required]
        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        /// <summary>
        /// Converted by number between SlFleetAssignment.FleetAssignmentType and
        /// FleetAssignment.FleetAssignmentType, so both enums must keep the same values.
        /// </summary>
        public SlFleetAssignment.FleetAssignmentType Type
        {
            get { return (SlFleetAssignment.FleetAssignmentType)Target.Type; }
            set { Target.Type = (FleetAssignment.FleetAssignmentType)value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        #endregion

        #region Constructors

        public SlFleetAssignmentReason()
            : base()
        {
        }

        public SlFleetAssignmentReason(int id) 
            : base(id)
        {
        }

        /// <summary>
        /// Public, unlike the protected internal entity constructors of the other wrappers, so
        /// callers outside the assembly can wrap an existing business object.
        /// </summary>
        public SlFleetAssignmentReason(VelneNix.Enterprise.BusinessLayer.Objects.FleetAssignmentReason blObject)
            : base(blObject)
        {
        }

        /// <summary>
        /// Creates a new Fleet Assignment Reason
        /// </summary>
        /// <returns>Result of operation</returns>
        public ValidationResult Create(out List<string> validationMessages)
        {
            // validationMessages comes straight from the business call. Its contents on success
            // are whatever Target.Create leaves there.
            return (ValidationResult)Target.Create(out validationMessages);
        }

        /// <summary>
        /// Archives a Fleet Assignment Reason. In other words it marks as deleted.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Archive(out validationMessages);
        }

        #endregion

        #region Operators

        public static implicit operator VelneNix.Enterprise.BusinessLayer.Objects.FleetAssignmentReason(SlFleetAssignmentReason slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built on every conversion.
        /// </summary>
        public static implicit operator SlFleetAssignmentReason(VelneNix.Enterprise.BusinessLayer.Objects.FleetAssignmentReason blObject)
        {
            return blObject == null ? null : new SlFleetAssignmentReason(blObject);
        }
        #endregion
    }

    #endregion
}
