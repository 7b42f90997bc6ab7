/*
 * Wraps a ReportFilter entity that names a filter property on a report and gives it an optional
 * default value. Create, Update and Archive each call the business object, cast its result by
 * number into this class's ValidationResult, and on Success raise the matching create, update or
 * archive notification from the audit base. Failed calls raise nothing and pass the business
 * object's messages back through the out list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlReportFilter : SlAuditBase<ReportFilter>, ISinglePrimaryKeyEntity
    {
        #region Constructors

        public SlReportFilter()
        {
        }

        public SlReportFilter(int id)
            : base(id)
        {
        }

        protected internal SlReportFilter(ReportFilter filter)
            : base(filter)
        {
        }

        #endregion

        #region Methods

        public static implicit operator ReportFilter(SlReportFilter reportFilter)
        {
            return (null == reportFilter) ? null : reportFilter.Target;
        }

        public static implicit operator SlReportFilter(ReportFilter reportFilter)
        {
            return (null == reportFilter) ? null : new SlReportFilter(reportFilter);
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            // The mapping is positional: NoPermissions 0, NameNotUnique 1, Error 2, Success 3, so
            // the business enum must keep that order.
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
        /// On success this raises NotifyOnArchive, unlike SlGroupLimitByDepartment, which reports
        /// archiving as an update.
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

        /// <summary>
        /// Required cannot reject 0 on a non-nullable int, so an unset report id still passes this
        /// check.
        /// </summary>
        [Required]
        public int ReportId
        {
            get { return Target.ReportId; }
            set { Target.ReportId = value; }
        }

        /// <summary>
        /// Validation requires a name of at most 100 characters; DefaultValue below has the same
        /// length cap but may be null.
        /// </summary>
        [Required]
        [StringLength(100)]
        public string FilterPropertyName
        {
            get { return Target.FilterPropertyName; }
            set { Target.FilterPropertyName = value; }
        }

        [StringLength(100)]
        public string DefaultValue
        {
            get { return Target.DefaultValue; }
            set { Target.DefaultValue = value; }
        }

        #endregion
    }
}
