/*
 * Exposes an EmailAuditTrail business object to the service layer, with each property passing
 * straight through to the wrapped Target. Save and Update delegate to Target and translate its
 * result into this class's own ValidationResult. Implicit operators convert between the wrapper
 * and the business object, and the filter constructor writes a filter and its arguments onto
 * Target.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlEmailAuditTrail : SlAuditBase<EmailAuditTrail>, ISinglePrimaryKeyEntity
    {
        #region Public properties


        public Int32 Id => Target.Id;

        public Guid UniqueIdentifier
        {
            get => Target.UniqueIdentifier;
            set => Target.UniqueIdentifier = value;
        }

        public Int32 EntityId
        {
            get => Target.EntityId;
            set => Target.EntityId = value;
        }

        public Int32 EntityTypeId
        {
            get => Target.EntityTypeId;
            set => Target.EntityTypeId = value;
        }

        public DateTime DateTime
        {
            get => Target.DateTime;
            set => Target.DateTime = value;
        }

        public String From
        {
            get => Target.From;
            set => Target.From = value;
        }

        public String To
        {
            get => Target.To;
            set => Target.To = value;
        }

        public String Subject
        {
            get => Target.Subject;
            set => Target.Subject = value;
        }

        public Boolean IsSupplierEmail
        {
            get => Target.IsSupplierEmail;
            set => Target.IsSupplierEmail = value;
        }

        #endregion Public properties

        #region Filter properties

        /// <summary>
        /// Filter and Args sit on Target beside the entity fields and are set together by the
        /// filter constructor below.
        /// </summary>
        public EmailAuditTrail.FilterEnum Filter
        {
            get => Target.Filter;
            set => Target.Filter = value;
        }

        public Object[] Args
        {
            get => Target.Args;
            set => Target.Args = value;
        }

        #endregion Filter properties

        #region Contructors

        public SlEmailAuditTrail()
        {
        }

        public SlEmailAuditTrail(Int32 id) : base(id)
        {
        }        

        protected internal SlEmailAuditTrail(EmailAuditTrail emailAuditTrail) : base(emailAuditTrail)
        {
        }

        /// <summary>
        /// The parameterless base constructor runs first, then both values are written through to
        /// Target. With no extra arguments, Args becomes an empty array, while an explicit null
        /// leaves it null.
        /// </summary>
        public SlEmailAuditTrail(EmailAuditTrail.FilterEnum filter, params Object[] args)
        {
            Filter = filter;
            Args = args;
        }

        #endregion Contructors

        #region Public methods

        public SlEmailAuditTrail.ValidationResult Save(out List<String> validationMessages)
        {
            // The result is cast by number, so 0, 1 and 2 from Target.Save become NoPermission,
            // Error and Success, and this enum must keep those values. The validation messages
            // come straight from Target.
            return (ValidationResult)Target.Save(out validationMessages);
        }

        public SlEmailAuditTrail.ValidationResult Update(out List<String> validationMessages)
        {
            // Uses the same numeric mapping as Save, and the messages list is whatever
            // Target.Update fills in.
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion Public methods

        #region Overloaded operators

        public static implicit operator EmailAuditTrail(SlEmailAuditTrail slEmailAuditTrail)
        {
            // Null stays null; otherwise the wrapped business object itself is returned, not a new
            // object.
            return slEmailAuditTrail == null ? null : slEmailAuditTrail.Target;
        }

        public static implicit operator SlEmailAuditTrail(EmailAuditTrail EmailAuditTrail)
        {
            // Each conversion builds a new wrapper through the protected internal constructor.
            return EmailAuditTrail == null ? null : new SlEmailAuditTrail(EmailAuditTrail);
        }

        #endregion Overloaded operators

        #region Enums

        public enum ValidationResult
        {
            NoPermission,

            Error,

            Success
        }

        #endregion
    }
}
