/*
 * Wraps an EmailAuditTrailAttachment business object, which carries an email audit trail id, a
 * document id, a file name and an archived flag, for service-layer callers. Properties pass
 * straight through to Target, and Save and Update delegate to it. Implicit operators convert
 * between the wrapper and the business object, and the filter constructor stores a filter and its
 * arguments on Target.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlEmailAuditTrailAttachment : SlAuditBase<EmailAuditTrailAttachment>, ISinglePrimaryKeyEntity
    {
        #region Public properties


        public Int32 Id => Target.Id;

        public Int32 EmailAuditTrailId
        {
            get => Target.EmailAuditTrailId;
            set => Target.EmailAuditTrailId = value;
        }

        public Int32 DocumentId
        {
            get => Target.DocumentId;
            set => Target.DocumentId = value;
        }

        public String FileName
        {
            get => Target.FileName;
            set => Target.FileName = value;
        }

        public Boolean IsArchived
        {
            get => Target.IsArchived;
            set => Target.IsArchived = value;
        }

        #endregion Public properties

        #region Filter properties

        public EmailAuditTrailAttachment.FilterEnum Filter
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

        public SlEmailAuditTrailAttachment()
        {
        }

        public SlEmailAuditTrailAttachment(Int32 id) : base(id)
        {
        }

        protected internal SlEmailAuditTrailAttachment(EmailAuditTrailAttachment EmailAuditTrailAttachment) : base(EmailAuditTrailAttachment)
        {
        }

        /// <summary>
        /// The base runs its parameterless constructor before Filter and Args are written through
        /// to Target. Calling this with only a filter yields an empty Args array.
        /// </summary>
        public SlEmailAuditTrailAttachment(EmailAuditTrailAttachment.FilterEnum filter, params Object[] args)
        {
            Filter = filter;
            Args = args;
        }

        #endregion Contructors

        #region Public methods

        public SlEmailAuditTrailAttachment.ValidationResult Save(out List<String> validationMessages)
        {
            // Unlike the wrappers that cast by number, this one hands the result to
            // EnumMap.ByName, typed to this class's ValidationResult. The messages are taken
            // straight from Target.Save.
            return EnumMap.ByName<ValidationResult>(Target.Save(out validationMessages));
        }

        public SlEmailAuditTrailAttachment.ValidationResult Update(out List<String> validationMessages)
        {
            // Uses the same EnumMap.ByName conversion as Save, applied to the result of
            // Target.Update.
            return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
        }

        #endregion Public methods

        #region Overloaded operators

        public static implicit operator EmailAuditTrailAttachment(SlEmailAuditTrailAttachment emailAuditTrailAttachment)
        {
            // Null maps to null; otherwise the caller gets the wrapped business object itself.
            return emailAuditTrailAttachment == null ? null : emailAuditTrailAttachment.Target;
        }

        public static implicit operator SlEmailAuditTrailAttachment(EmailAuditTrailAttachment EmailAuditTrailAttachment)
        {
            // A non-null business object is wrapped in a new instance through the protected
            // internal constructor.
            return EmailAuditTrailAttachment == null ? null : new SlEmailAuditTrailAttachment(EmailAuditTrailAttachment);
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
