/*
 * Presents a works order row for export with every date already rendered as text. Most dates are
 * converted from UTC to PcStaticProxy.DefaultTimeZone and then formatted with the configured CSV
 * table date format. ModifiedOn is formatted without conversion. Status becomes its localized
 * text, and the remaining name and code fields forward to the wrapped Target unchanged.
 */
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BlObject = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvWorksOrder;
    
    [EntityRelatedTo(ReportEntityType.WorksOrders)]
    public class SlQvWorksOrder : SlObject<BlObject>
    {
        public string WoNo => Target.WoNo;

        public string DeliveryName => Target.DeliveryName;

        public string DeliveryAddress => Target.DeliveryAddress;

        /// <summary>
        /// When the date is missing, the null-conditional chain returns null, not an empty string,
        /// and skips both the conversion and the formatting.
        /// </summary>
        public string RequestedDeliveryDate => 
            Target.RequestedDeliveryDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        /// <summary>
        /// Computed on each read from Target.Status through ToLocalizedString. Nothing is cached in
        /// this wrapper.
        /// </summary>
        public string Status => Target.Status.ToLocalizedString();

        public string RequestedDate => 
            Target.RequestedDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string AuthorizedDate => 
            Target.AuthorizedDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string RejectedDate => 
            Target.RejectedDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string CancelledDate => 
            Target.CancelledDate?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string CreatedOn => 
            Target.CreatedOn?.ConvertFromUtc(PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        /// <summary>
        /// Unlike the other dates, no time-zone conversion is applied, so the stored value is
        /// printed as is.
        /// </summary>
        [Invisible]
        public string ModifiedOn => 
            Target.ModifiedOn?.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

        public string DepartmentName => Target.DepartmentName;

        public string DepartmentCode => Target.DepartmentCode;

        public string CompanyName => Target.CompanyName;

        public string CompanyCode => Target.CompanyCode;

        public string CreatedByName => Target.CreatedByName;

        [Invisible]
        public string ModifiedByName => Target.ModifiedByName;

        public string RequestedByFullName => Target.RequestedByFullName;


        /// <inheritdoc />
        public SlQvWorksOrder()
        {
        }
        
        /// <inheritdoc />
        public SlQvWorksOrder(BlObject blObject) : base(blObject)
        {
        }

        public static implicit operator BlObject(SlQvWorksOrder slObject) => slObject?.Target;

        /// <summary>
        /// Null maps to null, and any other business object gets a new wrapper on each conversion.
        /// The reverse operator likewise turns a null wrapper into null.
        /// </summary>
        public static implicit operator SlQvWorksOrder(BlObject blObject) => blObject == null ? null : new SlQvWorksOrder(blObject);
    }
}
