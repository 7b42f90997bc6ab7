using static VelneNix.Enterprise.BusinessLayer.Objects.DeliveryLocation;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using System;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvDeliveryLocation' service layer query object instance.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.DeliveryLocations)]

    public class SlQvDeliveryLocation : SlObject<QvDeliveryLocation>
    {
        #region Public Properties

        /// <inheritdoc cref="QvDeliveryLocation.Name" />
        public string Name => Target.Name;

        /// <inheritdoc cref="QvDeliveryLocation.Address" />
        public string Address =>Target.Address;

        /// <inheritdoc cref="QvDeliveryLocation.Phone" />
        public string Phone => Target.Phone;

        /// <inheritdoc cref="QvDeliveryLocation.Type" />
        [Invisible]
        public DeliveryLocationType Type => Target.Type;

        /// <inheritdoc cref="QvDeliveryLocation.Code" />
        [Invisible]
        public string Code => Target.Code;

        /// <inheritdoc cref="QvDeliveryLocation.ManagingDepartmentId" />
        [Invisible]
        public int? ManagingDepartmentId => Target.ManagingDepartmentId;

        /// <inheritdoc cref="QvDeliveryLocation.UseSpecialPermission" />
        [Invisible]
        public bool UseSpecialPermission => Target.UseSpecialPermission;

        /// <inheritdoc cref="QvDeliveryLocation.RequiresOutwardApproval" />
        [Invisible]
        public bool RequiresOutwardApproval => Target.RequiresOutwardApproval;

        /// <inheritdoc cref="QvDeliveryLocation.IsDefaultStockRoomSupplyLocation" />
        [Invisible]
        public bool IsDefaultStockRoomSupplyLocation => Target.IsDefaultStockRoomSupplyLocation;

        /// <inheritdoc cref="QvDeliveryLocation.IsDelete" />
        [Invisible]
        public bool IsDelete => Target.IsDelete;

        /// <inheritdoc cref="QvDeliveryLocation.IsActive" />
        [Invisible]
        public bool IsActive => Target.IsActive;

        /// <inheritdoc cref="QvDeliveryLocation.CreatedOn" />
        [Invisible]
        public DateTime? CreatedOn => Target.CreatedOn;

        /// <inheritdoc cref="QvDeliveryLocation.ModifiedOn" />
        [Invisible]
        public DateTime? ModifiedOn => Target.ModifiedOn;

        /// <inheritdoc cref="QvDeliveryLocation.ModifiedByName" />
        public string ModifiedByName => Target.ModifiedByName;

        /// <inheritdoc cref="QvDeliveryLocation.CreatedByName" />
        public string CreatedByName => Target.CreatedByName;

        /// <inheritdoc cref="QvDeliveryLocation.CompanyName" />
        public string CompanyName => Target.CompanyName;

        #endregion

        #region Special properties

        /// <inheritdoc cref="QvDeliveryLocation.Type" />
        public string TypeToString => Target.Type.ToString();

        /// <inheritdoc cref="QvDeliveryLocation.IsActive" />
        public string IsActiveToString => Target.IsActive.ToLocalizedString();

        /// <inheritdoc cref="QvDeliveryLocation.IsDelete" />
        public string IsDeleteToString => Target.IsDelete.ToLocalizedString();

        /// <inheritdoc cref="QvDeliveryLocation.UseSpecialPermission" />
        public string UseSpecialPermissionToString => Target.UseSpecialPermission.ToLocalizedString();

        /// <inheritdoc cref="QvDeliveryLocation.RequiresOutwardApproval" />
        public string RequiresOutwardApprovalToString => Target.RequiresOutwardApproval.ToLocalizedString();

        /// <inheritdoc cref="QvDeliveryLocation.IsDefaultStockRoomSupplyLocation" />
        public string IsDefaultStockRoomSupplyLocationToString => Target.IsDefaultStockRoomSupplyLocation.ToLocalizedString();

        /// <inheritdoc cref="QvDeliveryLocation.CreatedOn" />
        public string CreatedOnToString => Target.CreatedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.CreatedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        /// <inheritdoc cref="QvDeliveryLocation.ModifiedOn" />
        public string ModifiedOnToString => Target.ModifiedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ModifiedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;

        /// <inheritdoc cref="QvDeliveryLocation.Address" />
        [Invisible]
        public CustomAddress CustomAddress => new CustomAddress(Target.Address);

        /// <inheritdoc cref="QvDeliveryLocation.Street" />
        [Invisible]
        public string Street => Target.Street;

        /// <inheritdoc cref="QvDeliveryLocation.City" />
        [Invisible]
        public string City => Target.City;

        /// <inheritdoc cref="QvDeliveryLocation.State" />
        [Invisible]
        public string State => Target.State;

        /// <inheritdoc cref="QvDeliveryLocation.Zip" />
        [Invisible]
        public string Zip => Target.Zip;

        /// <inheritdoc cref="QvDeliveryLocation.Country" />
        [Invisible]
        public string Country => Target.Country;

        /// <inheritdoc cref="SlDeliveryLocation.CompanyCode" />
        public string CompanyCode => Target.CompanyCode;

        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvDeliveryLocation(QvDeliveryLocation qvDeliveryLocation) : base(qvDeliveryLocation)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvDeliveryLocation" /> instance to the
        /// <see cref="QvDeliveryLocation" /> instance.
        /// </summary>
        public static implicit operator QvDeliveryLocation(SlQvDeliveryLocation slQvDeliveryLocation)
        {
            // Null stays null. Converting back leaves the structured address fields (Street, City,
            // State, Zip, Country) and the single Address string as the record holds them.
            // CustomAddress is built from Address alone, and nothing here keeps it in step with
            // the separate fields.
            return slQvDeliveryLocation?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvDeliveryLocation" /> instance to the
        /// <see cref="SlQvDeliveryLocation" /> instance.
        /// </summary>
        public static implicit operator SlQvDeliveryLocation(QvDeliveryLocation qvDeliveryLocation)
        {
            // A null record yields a null wrapper; otherwise each call allocates a new one, and
            // each read of CustomAddress builds a new CustomAddress. The wrapper has no fields, so
            // every text member is derived on read. TypeToString is the enum member's name rather
            // than localized text, and an undefined numeric value prints as its number. The
            // boolean text members go through ToLocalizedString instead. CreatedOnToString and
            // ModifiedOnToString treat the stored time as UTC and shift it to
            // PcStaticProxy.DefaultTimeZone before formatting with CsvTableDateFormat: at UTC−5,
            // 14:00 prints as 09:00. A null date prints as an empty string. ConvertTimeFromUtc
            // throws ArgumentException for a value whose Kind is Local.
            return qvDeliveryLocation != null ? new SlQvDeliveryLocation(qvDeliveryLocation) : null;
        }

        #endregion
    }
}
