/*
 * Wraps a ReportSharedWithUser entity that links a report id to a user id and carries the user's
 * full name alongside. Creating, updating and archiving are delegated to the business object, and
 * its result is cast by number into ValidationResult. Each of these raises its audit notification
 * only when the result is Success. Conversions to and from the business type map null to null and
 * otherwise wrap or unwrap Target.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlReportSharedWithUser : SlAuditBase<ReportSharedWithUser>, ISinglePrimaryKeyEntity
    {
        #region Constructors

        public SlReportSharedWithUser()
        {
        }

        public SlReportSharedWithUser(int id)
            : base(id)
        {
        }

        protected internal SlReportSharedWithUser(ReportSharedWithUser reportSharedWithUser)
            : base(reportSharedWithUser)
        {
        }

        #endregion

        #region Methods

        public static implicit operator ReportSharedWithUser(SlReportSharedWithUser reportSharedWithUser)
        {
            return (null == reportSharedWithUser) ? null : reportSharedWithUser.Target;
        }

        public static implicit operator SlReportSharedWithUser(ReportSharedWithUser reportSharedWithUser)
        {
            return (null == reportSharedWithUser) ? null : new SlReportSharedWithUser(reportSharedWithUser);
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            // The cast is positional, so a business result of 3 becomes Success and triggers
            // NotifyOnCreate, while 1 (NameNotUnique) returns without notifying.
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnCreate();

            return result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnUpdate();

            return result;
        }

        /// <summary>
        /// On success this raises NotifyOnArchive; any other result returns with no notification.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnArchive();

            return result;
        }

        #endregion

        #region Enums

        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        [Required]
        public int ReportId
        {
            get { return Target.ReportId; }
            set { Target.ReportId = value; }
        }

        /// <summary>
        /// Required cannot reject 0 on a non-nullable int, so an unset user id still passes this
        /// check.
        /// </summary>
        [Required]
        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        /// <summary>
        /// Has no validation attribute, so the full name may be null or any length; nothing here
        /// derives it from UserId.
        /// </summary>
        public string UserFullName
        {
            get { return Target.UserFullName; }
            set { Target.UserFullName = value; }
        }

        #endregion
    }
}
