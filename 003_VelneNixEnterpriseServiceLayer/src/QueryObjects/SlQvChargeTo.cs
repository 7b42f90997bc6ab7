using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvChargeTo' service layer query object instance.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ChargesTo)]
    public class SlQvChargeTo : SlObject<QvChargeTo>
    {
        #region Public Properties

        /// <inheritdoc cref="QvChargeTo.ChargeName" />
        public string ChargeName => Target.ChargeName;

        /// <inheritdoc cref="QvChargeTo.ChargeDescription" />
        public string ChargeDescription => Target.ChargeDescription;

        /// <inheritdoc cref="QvChargeTo.DeliveryLocationName" />
        public string DeliveryLocationName => Target.DeliveryLocationName;

        /// <inheritdoc cref="QvChargeTo.CompanyName" />
        public string CompanyName => Target.CompanyName;

        /// <summary>
        /// Raw nullable amount, marked Invisible. TotalExpenditureWithCurrencyToString is its text
        /// form and gives an empty string for null rather than a formatted zero.
        /// </summary>
        [Invisible]
        /// <inheritdoc cref="QvChargeTo.TotalExpenditureWithCurrency" />
        public decimal? TotalExpenditureWithCurrency => Target.TotalExpenditureWithCurrency;

        /// <summary>
        /// Same pairing as the total: MonthlyExpenditureWithCurrencyToString is the text form and
        /// is empty when no value is present.
        /// </summary>
        [Invisible]
        /// <inheritdoc cref="QvChargeTo.MonthlyExpenditureWithCurrency" />
        public decimal? MonthlyExpenditureWithCurrency => Target.MonthlyExpenditureWithCurrency;

        /// <summary>
        /// Raw flag, marked Invisible. IsDeleteToString carries the localized text for it.
        /// </summary>
        [Invisible]
        /// <inheritdoc cref="QvChargeTo.IsDelete" />
        public bool IsDelete => Target.IsDelete;

        /// <inheritdoc cref="QvChargeTo.IsActive" />
        [Invisible]
        public bool IsActive => Target.IsActive;

        /// <inheritdoc cref="QvChargeTo.CreatedOn" />
        [Invisible]
        public DateTime? CreatedOn => Target.CreatedOn;

        /// <inheritdoc cref="QvChargeTo.ModifiedOn" />
        [Invisible]
        public DateTime? ModifiedOn => Target.ModifiedOn;

        /// <inheritdoc cref="QvChargeTo.ModifiedByName" />
        public string ModifiedByName => Target.ModifiedByName;

        /// <inheritdoc cref="QvChargeTo.CreatedByName" />
        public string CreatedByName => Target.CreatedByName;

        #endregion

        #region View logic

        /// <inheritdoc cref="QvChargeTo.TotalExpenditureWithCurrency" />
        public string TotalExpenditureWithCurrencyToString =>
            Target.TotalExpenditureWithCurrency.HasValue
                ? Target.TotalExpenditureWithCurrency.ConvertToFormatedNumberAtViewPage()
                : string.Empty;

        /// <inheritdoc cref="QvChargeTo.MonthlyExpenditureWithCurrency" />
        public string MonthlyExpenditureWithCurrencyToString =>
            Target.MonthlyExpenditureWithCurrency.HasValue
                ? Target.MonthlyExpenditureWithCurrency.ConvertToFormatedNumberAtViewPage()
                : string.Empty;

        /// <inheritdoc cref="QvChargeTo.IsActive" />
        public string IsActiveToString => Target.IsActive.ToLocalizedString();

        /// <inheritdoc cref="QvChargeTo.IsDelete" />
        public string IsDeleteToString => Target.IsDelete.ToLocalizedString();

        /// <inheritdoc cref="QvChargeTo.CreatedOn" />
        public string CreatedOnToString => Target.CreatedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.CreatedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        /// <inheritdoc cref="QvChargeTo.ModifiedOn" />
        public string ModifiedOnToString => Target.ModifiedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ModifiedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        /// <inheritdoc cref="QvChargeTo.CompanyCode" />
        public string CompanyCode => Target.CompanyCode;

        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvChargeTo(QvChargeTo qvChargeTo) : base(qvChargeTo)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvChargeTo" /> instance to the
        /// <see cref="QvChargeTo" /> instance.
        /// </summary>
        public static implicit operator QvChargeTo(SlQvChargeTo slQvChargeTo)
        {
            // Null stays null; a non-null wrapper yields whatever its Target holds.
            return slQvChargeTo?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvChargeTo" /> instance to the
        /// <see cref="SlQvChargeTo" /> instance.
        /// </summary>
        public static implicit operator SlQvChargeTo(QvChargeTo qvChargeTo)
        {
            // Null in, null out. This class keeps no fields, so every text property is worked out
            // from the record on each read. CreatedOnToString takes the stored time as UTC and
            // shifts it to PcStaticProxy.DefaultTimeZone, so 08:00 UTC in a zone at UTC+2 prints
            // as 10:00 in CsvTableDateFormat. ConvertTimeFromUtc throws ArgumentException when the
            // value's Kind is Local.
            return qvChargeTo != null ? new SlQvChargeTo(qvChargeTo) : null;
        }

        #endregion
    }
}
