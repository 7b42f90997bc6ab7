using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using System;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvGeneralLedger' service layer query object instance.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.GeneralLedger)]
    public class SlQvGeneralLedger : SlObject<QvGeneralLedger>
    {
        #region Public Properties

        /// <inheritdoc cref="QvGeneralLedger.Code" />
        public string Code => Target.Code;

        /// <inheritdoc cref="QvGeneralLedger.Description" />
        public string Description => Target.Description;

        /// <inheritdoc cref="QvGeneralLedger.CompanyName" />
        public string CompanyName => Target.CompanyName;

        /// <inheritdoc cref="QvGeneralLedger.CompanyCode" />
        public string CompanyCode => Target.CompanyCode;

        /// <inheritdoc cref="QvGeneralLedger.IsDelete" />
        [Invisible]
        public bool IsDelete => Target.IsDelete;

        /// <inheritdoc cref="QvGeneralLedger.IsActive" />
        [Invisible]
        public bool IsActive => Target.IsActive;

        /// <inheritdoc cref="QvGeneralLedger.CreatedOn" />
        [Invisible]
        public DateTime? CreatedOn => Target.CreatedOn;

        /// <inheritdoc cref="QvGeneralLedger.ModifiedOn" />
        [Invisible]
        public DateTime? ModifiedOn => Target.ModifiedOn;

        /// <inheritdoc cref="QvGeneralLedger.ModifiedByName" />
        public string ModifiedByName => Target.ModifiedByName;

        /// <inheritdoc cref="QvGeneralLedger.CreatedByName" />
        public string CreatedByName => Target.CreatedByName;

        #endregion

        #region Special Properties

        /// <inheritdoc cref="QvGeneralLedger.IsActive" />
        public string IsActiveToString => Target.IsActive.ToLocalizedString();

        /// <inheritdoc cref="QvGeneralLedger.IsDelete" />
        public string IsDeleteToString => Target.IsDelete.ToLocalizedString();

        /// <inheritdoc cref="QvGeneralLedger.CreatedOn" />
        public string CreatedOnToString => Target.CreatedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.CreatedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        /// <inheritdoc cref="QvGeneralLedger.ModifiedOn" />
        public string ModifiedOnToString => Target.ModifiedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ModifiedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvGeneralLedger(QvGeneralLedger qvGeneralLedger) : base(qvGeneralLedger)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvGeneralLedger" /> instance to the
        /// <see cref="QvGeneralLedger" /> instance.
        /// </summary>
        public static implicit operator QvGeneralLedger(SlQvGeneralLedger slQvGeneralLedger)
        {
            // Null stays null; otherwise the record behind the wrapper is returned.
            return slQvGeneralLedger?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvGeneralLedger" /> instance to the
        /// <see cref="SlQvGeneralLedger" /> instance.
        /// </summary>
        public static implicit operator SlQvGeneralLedger(QvGeneralLedger qvGeneralLedger)
        {
            // Null in, null out; each call builds a new wrapper. The class has no fields, so
            // IsActiveToString, IsDeleteToString and the date strings are derived on every read.
            // Dates are stored in UTC, converted to PcStaticProxy.DefaultTimeZone, then formatted
            // with CsvTableDateFormat: 02:30 UTC in a zone at UTC−3 becomes 23:30 on the day before.
            // A null date prints as an empty string. ConvertTimeFromUtc throws ArgumentException for
            // a value whose Kind is Local.
            return qvGeneralLedger != null ? new SlQvGeneralLedger(qvGeneralLedger) : null;
        }

        #endregion
    }
}
