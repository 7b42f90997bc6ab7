/*
 * Exposes a report-favourite record as a service-layer audit object. Its ReportId and UserId, both
 * marked Required, write through to the wrapped business record. Create, Update and Delete forward
 * to the business object and cast its result to the local ValidationResult by integer value. They
 * raise an audit notification only when that result is Success, so a failed call never notifies.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
	using VelneNix.Shared.BusinessLayer.Interfaces;
	using VelneNix.Shared.ServiceLayer.Base;
    using BlReportFavorite = VelneNix.Enterprise.BusinessLayer.Objects.ReportFavorite;

    public class SlReportFavorite : SlAuditBase<BlReportFavorite>, ISinglePrimaryKeyEntity
    {
        #region SlReportFavorite Public Properties

		public int Id
        {
            get
            {
                return this.Target.Id;
            }
        }

        [Required]
        public int ReportId
        {
            get
            {
                return this.Target.ReportId;
            }
            set
            {
                this.Target.ReportId = value;
            }
        }

        [Required]
        public int UserId
        {
            get
            {
                return this.Target.UserId;
            }
            set
            {
                this.Target.UserId = value;
            }
        }

        #endregion SlReportFavorite Public Properties

        #region SlReportFavorite Constructors

        public SlReportFavorite() : base()
        {
        }

        public SlReportFavorite(int id) : base(id)
        {
        }

        public SlReportFavorite(BlReportFavorite reportfavorite) : base(reportfavorite)
        {
        }

        #endregion SlReportFavorite Constructors

        #region SlReportFavorite Operators

        public static implicit operator BlReportFavorite(SlReportFavorite reportfavorite)
        {
            return reportfavorite == null ? null : reportfavorite.Target;
        }

        public static implicit operator SlReportFavorite(BlReportFavorite reportfavorite)
        {
            // Null stays null; otherwise a new wrapper is created around the given business object
            // on every conversion.
            return reportfavorite == null ? null : new SlReportFavorite(reportfavorite);
        }

        #endregion SlReportFavorite Operators

        #region SlReportFavorite Public Functions

        public ValidationResult Create(out List<string> validationMessages)
        {
            // The cast keeps the integer value, so NoPermissions 0, NameNotUnique 1, Error 2 and
            // Success 3 must line up with the business layer's result values.
            ValidationResult result = (ValidationResult)this.Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                this.NotifyOnCreate();

            return result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)this.Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                this.NotifyOnUpdate();

            return result;
        }

        public ValidationResult Delete(out List<string> validationMessages)
        {
            // A successful delete raises NotifyOnUpdate, the same notification Update uses. Any
            // other result returns without notifying, leaving validationMessages as the business
            // layer filled it.
            ValidationResult result = (ValidationResult)this.Target.Delete(out validationMessages);

            if (result == ValidationResult.Success)
                this.NotifyOnUpdate();

            return result;
        }

        #endregion SlReportFavorite Public Functions

        #region SlReportFavorite Public Enumerators

        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success
        }

        #endregion SlReportFavorite Public Enumerators
    }
}
