/*
 * Exposes one supplier item price audit trail row as read-only properties that forward to the
 * wrapped business-layer QvSupplierItemPriceAuditTrailExport in Target. A per-instance decimal
 * format, picked from configuration at construction, drives the text form of the item price. Flags
 * get localized text properties, and a nullable distribution size becomes an empty string when
 * missing. Several properties rename their source member, so the exposed name does not always
 * match the entity's. Implicit operators convert between wrapper and entity, keeping null as null.
 */
using System.Web.Mvc;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BusinessEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using ServiceEntities = VelneNix.Enterprise.ServiceLayer.QueryObjects;

    /// <summary>
    /// EntityRelatedTo links the type to the SupplierItemHistory report entity type; every getter
    /// reads Target at call time.
    /// </summary>
    [VelneNix.Enterprise.Common.Infrastructure.EntityRelatedTo(BusinessLayer.Objects.Report.ReportEntityType.SupplierItemHistory)]
    public class SlQvSupplierItemPriceAuditTrailExport : SlObject<BusinessEntities.QvSupplierItemPriceAuditTrailExport>
    {
        #region Private variables

        /// <summary>
        /// Set once per instance at construction. The unit price format is used unless it is null
        /// or empty, in which case the general decimal format applies, so an empty
        /// UnitPriceDecimalFormat makes prices follow DecimalFormat. A configuration change made
        /// after construction does not reach an existing instance.
        /// </summary>
        private string decimalFormat = string.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ?
            ShConfigurationManager.Instance.Formatting.DecimalFormat :
            ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

        #endregion
        #region Properties

        [Invisible]
        public int Id
        {
            get { return this.Target.Id; }
        }

        public string Name
        {
            get { return this.Target.Name; }
        }

        public string Description
        {
            get { return this.Target.Description; }
        }

        /// <summary>
        /// The raw bools from here down are Invisible; their text forms appear as the ToString
        /// properties further below.
        /// </summary>
        [Invisible]
        public bool IsActive
        {
            get { return this.Target.IsActive; }
        }

        [Invisible]
        public bool IsDeleted
        {
            get { return this.Target.IsDeleted; }
        }

        [Invisible]
        public bool SageImported
        {
            get { return this.Target.SageImported; }
        }

        [Invisible]
        public bool UseAssigneeLocation
        {
            get { return this.Target.UseAssigneeLocation; }
        }

        public string CategoryName
        {
            get { return this.Target.CategoryName; }
        }

        /// <summary>
        /// Exposed as ItemCategoryCode but read from the entity's CategoryCode.
        /// </summary>
        public string ItemCategoryCode
        {
            get { return this.Target.CategoryCode; }
        }

        public string MasterCategoryName
        {
            get { return this.Target.MasterCategoryName; }
        }

        public string MasterCategoryCode
        {
            get { return this.Target.MasterCategoryCode; }
        }

        public string GeneralLedgerDescription
        {
            get { return this.Target.GeneralLedgerDescription; }
        }

        public string MakerName
        {
            get { return this.Target.MakerName; }
        }

        public string GLCodeName
        {
            get { return this.Target.GLCodeName; }
        }

        public string SupplierName
        {
            get { return this.Target.SupplierName; }
        }

        /// <summary>
        /// Reads SupplierDefaultCode, not a member named SupplierCode.
        /// </summary>
        public string SupplierCode
        {
            get { return this.Target.SupplierDefaultCode; }
        }

        public string SupplierAddress
        {
            get { return this.Target.SupplierAddress; }
        }

        public string SupplierPhone
        {
            get { return this.Target.SupplierPhone; }
        }

        public string SupplierEmail
        {
            get { return this.Target.SupplierEmail; }
        }

        [Invisible]
        public string SupplierFax
        {
            get { return this.Target.SupplierFax; }
        }

        public string SupplierContactName
        {
            get { return this.Target.SupplierContactName; }
        }

        public string SupplierContactEmail
        {
            get { return this.Target.SupplierContactEmail; }
        }

        public string SupplierContactPhone
        {
            get { return this.Target.SupplierContactPhone; }
        }

        public string SupplierComment
        {
            get { return this.Target.SupplierComment; }
        }

        /// <summary>
        /// Nullable and marked Invisible.
        /// </summary>
        [Invisible]
        public int? SupplierCurrencyCode
        {
            get { return this.Target.SupplierCurrencyCode; }
        }

        public string CurrencySymbol
        {
            get { return this.Target.CurrencySymbol; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return this.Target.CurrencyThreeLetterCode; }
        }

        public string CurrencyName
        {
            get { return this.Target.CurrencyName; }
        }

        public string SupplierItemCode
        {
            get { return this.Target.SupplierItemCode; }
        }

        public string SupplierItemDescription
        {
            get { return this.Target.SupplierItemDescription; }
        }

        public string TaxCode
        {
            get { return this.Target.TaxCode; }
        }
        
        /// <summary>
        /// The raw price is Invisible; SupplierItemPriceToString gives the formatted text.
        /// </summary>
        [Invisible]
        public decimal SupplierItemPrice
        {
            get { return this.Target.SupplierItemPrice; }
        }

        public string SupplierItemUnitOfMeasure
        {
            // Renamed from the entity's SupplierItemUOM.
            get { return this.Target.SupplierItemUOM; }
        }

        [Invisible]
        public int? SupplierItemDistributionSize
        {
            get { return this.Target.SupplierItemDistributionSize; }
        }

        /// <summary>
        /// A null distribution size gives an empty string rather than throwing on Value; a size of
        /// 12 gives "12".
        /// </summary>
        [Invisible]
        public string SupplierItemDistributionSizeToString
        {
            get { return this.Target.SupplierItemDistributionSize.HasValue ? this.Target.SupplierItemDistributionSize.Value.ToString() : string.Empty; }
        }

        [Invisible]
        public bool IsPurchasable
        {
            get { return this.Target.IsPurchasable; }
        }

        [Invisible]
        public bool IsStockable
        {
            get { return this.Target.IsStockable; }
        }

        [Invisible]
        public bool IsAsset
        {
            get { return this.Target.IsAsset; }
        }

        [Invisible]
        public bool IsVehicle
        {
            get { return this.Target.IsVehicle; }
        }

        /// <summary>
        /// The localized strings for purchasable, stockable, asset, vehicle and assignee location
        /// are Invisible, while those for active and deleted are not.
        /// </summary>
        [Invisible]
        public string IsPurchasableToString
        {
            get { return Target.IsPurchasable.ToLocalizedString(); }
        }

        [Invisible]
        public string IsStockableToString
        {
            get { return Target.IsStockable.ToLocalizedString(); }
        }

        [Invisible]
        public string IsAssetToString
        {
            get { return Target.IsAsset.ToLocalizedString(); }
        }

        [Invisible]
        public string IsVehicleToString
        {
            get { return Target.IsVehicle.ToLocalizedString(); }
        }

        public string IsActiveToString
        {
            get { return Target.IsActive.ToLocalizedString(); }
        }

        public string IsDeletedToString
        {
            get { return Target.IsDeleted.ToLocalizedString(); }
        }

        [Invisible]
        public string UseAssigneeLocationToString
        {
            get { return Target.UseAssigneeLocation.ToLocalizedString(); }
        }

        /// <summary>
        /// Formats the price through ConvertToFormatedNumberAtViewPage, using the decimalFormat
        /// chosen at construction.
        /// </summary>
        public string SupplierItemPriceToString
        {
            get { return this.Target.SupplierItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat); }
        }
        #endregion

        #region Extra Properties

        public string RemoveDetailsPerSupplier
        {
            get { return this.Target.RemoveDetailsPerSupplier; }
        }

        public string CompanyCode
        {
            get { return Target.CompanyCode; }
        }

        public string CreatedByName
        {
            get { return this.Target.CreatedByName; }
        }

        /// <summary>
        /// The raw timestamp is Invisible; CreatedOnToString below gives its text form.
        /// </summary>
        [Invisible]
        public System.DateTime CreatedOn
        {
            get { return this.Target.CreatedOn; }
        }

        public string CreatedOnToString
        {
            get
            {
                // Formats CreatedOn as stored, with no time zone conversion, using
                // TableDateFormat.
                return this.Target.CreatedOn.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// No entity is passed to the base here, unlike the overload below.
        /// </summary>
        public SlQvSupplierItemPriceAuditTrailExport() { }

        public SlQvSupplierItemPriceAuditTrailExport(BusinessEntities.QvSupplierItemPriceAuditTrailExport qvSupplierItemAuditTrailExport)
            : base(qvSupplierItemAuditTrailExport) { }

        #endregion

        #region Conversion operators

        /// <summary>
        /// A null wrapper converts to null instead of reading Target on it.
        /// </summary>
        public static implicit operator BusinessEntities.QvSupplierItemPriceAuditTrailExport(SlQvSupplierItemPriceAuditTrailExport slqvSupplierItemAuditTrailExport)
        {
            return slqvSupplierItemAuditTrailExport == null ? null : slqvSupplierItemAuditTrailExport.Target;
        }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built around the entity on each conversion.
        /// </summary>
        public static implicit operator SlQvSupplierItemPriceAuditTrailExport(BusinessEntities.QvSupplierItemPriceAuditTrailExport qvSupplierItemAuditTrailExport)
        {
            return qvSupplierItemAuditTrailExport == null ? null : new SlQvSupplierItemPriceAuditTrailExport(qvSupplierItemAuditTrailExport);
        }

        #endregion

    }
}
