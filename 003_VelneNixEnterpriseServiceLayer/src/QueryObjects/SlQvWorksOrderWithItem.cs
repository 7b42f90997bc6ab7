/*
 * Flattens a works order line and its item into read-only values for the WorksOrderWithItemPdf
 * report entity, as marked by EntityRelatedTo. Text fields pass straight through from
 * QvWorksOrderWithItem, and Status is localized. Each date is converted from UTC into
 * PcStaticProxy.DefaultTimeZone before being formatted with CsvTableDateFormat. There are no
 * setters, so the wrapper cannot change the business object, and the implicit conversions in both
 * directions map null to null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    [EntityRelatedTo(ReportEntityType.WorksOrderWithItemPdf)]
    public class SlQvWorksOrderWithItem : SlObject<QvWorksOrderWithItem>
    {
        #region Presentation properties
        public string WoNo => Target.WoNo;
        public string DeliveryName => Target.DeliveryName;
        public string DeliveryAddress => Target.DeliveryAddress;
        /// <summary>
        /// The null-conditional covers the whole chain, so a missing date returns null rather than
        /// an empty string. A present UTC value is shifted to the default zone first and only then
        /// formatted, so the text shows local time.
        /// </summary>
        public string RequestedDeliveryDate => Target.RequestedDeliveryDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string Status => Target.Status.ToLocalizedString();
        public string RequestedDate => Target.RequestedDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string AuthorizedDate => Target.AuthorizedDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string RejectedDate => Target.RejectedDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string CancelledDate => Target.CancelledDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string CreatedOn => Target.CreatedOn?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string ModifiedOn => Target.ModifiedOn?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
        public string DepartmentName => Target.DepartmentName;
        public string DepartmentCode => Target.DepartmentCode;
        public string CompanyName => Target.CompanyName;
        public string CompanyCode => Target.CompanyCode;
        public string CreatedByName => Target.CreatedByName;
        public string ModifiedByName => Target.ModifiedByName;
        public string RequestedByFullName => Target.RequestedByFullName;
        public string ItemName => Target.ItemName;
        public string ItemComment => Target.ItemComment;
        /// <summary>
        /// Unlike the dates, Quantity stays a nullable decimal with no number formatting, so
        /// formatting is left to whatever consumes it.
        /// </summary>
        public decimal? Quantity => Target.Quantity;
        public string ItemUOMSymbol => Target.ItemUOMSymbol;
        #endregion
        public SlQvWorksOrderWithItem() { }

        public SlQvWorksOrderWithItem(QvWorksOrderWithItem blObject) : base(blObject) { }

        public static implicit operator QvWorksOrderWithItem(SlQvWorksOrderWithItem slObject) => slObject?.Target;

        /// <summary>
        /// Builds a new wrapper for each non-null business object.
        /// </summary>
        public static implicit operator SlQvWorksOrderWithItem(QvWorksOrderWithItem blObject) => blObject is null ? null : new SlQvWorksOrderWithItem(blObject);
    }
}
