/*
 * Presents one department export row to the service layer as read-only properties, each read from
 * Target on every access with nothing cached. The raw limit, flag, CreatedOn, ModifiedOn and
 * period-type properties carry the Invisible attribute. Matching string properties turn those
 * values into display text: booleans and the period type go through ToLocalizedString, nullable
 * timestamps are shifted from UTC to PcStaticProxy.DefaultTimeZone, and nullable amounts go
 * through ConvertToFormatedNumberAtViewPage, with null becoming an empty string. Implicit
 * operators convert between QvDepartmentExport and this type in both directions and map null to
 * null.
 */
using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using System.Resources;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.WebCommon.Extensions;

using ReportEntityTypeEnum = VelneNix.Enterprise.BusinessLayer.Objects.Report.ReportEntityType;
// This namespace represents additional metadata over businesslayer to the Enterprise project.
namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
	/// <summary>
	/// Tags the class with the DepartmentExport report entity type, linking this property set to
	/// that report kind.
	/// </summary>
	[VelneNix.Enterprise.Common.Infrastructure.EntityRelatedToAttribute(ReportEntityTypeEnum.DepartmentExport)] 
	public class SlQvDepartmentExport : SlObject<QvDepartmentExport>
	{
		#region Properties

		/// <summary>
		/// Plain pass-through properties like this one read the current value from Target each
		/// time, so they reflect any later change to the underlying row.
		/// </summary>
		public Int32 DepartmentId { get { return Target.DepartmentId; } }
		
		public String DepartmentCode { get { return Target.DepartmentCode; } }
		
		public String DepartmentName { get { return Target.DepartmentName; } }
		
		public String CompanyName { get { return Target.CompanyName; } }
		
		public String CompanyCode { get { return Target.CompanyCode; } }
		
		public String CompanyAddress { get { return Target.CompanyAddress; } }
		
		public String CompanyPhone { get { return Target.CompanyPhone; } }
		
		public String CompanyEmail { get { return Target.CompanyEmail; } }
		
		/// <summary>
		/// StartOfFinancialYear is a non-nullable DateTime, so its string form at
		/// StartOfFinancialYearToString never needs a null branch.
		/// </summary>
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime StartOfFinancialYear { get { return Target.StartOfFinancialYear; } }
		
		public String DepartmentLocation { get { return Target.DepartmentLocation; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Boolean IsDelete { get { return Target.IsDelete; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Boolean IsActive { get { return Target.IsActive; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? CreatedOn { get { return Target.CreatedOn; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public DateTime? ModifiedOn { get { return Target.ModifiedOn; } }
		
		public String ModifiedByName { get { return Target.ModifiedByName; } }
		
		public String CreatedByName { get { return Target.CreatedByName; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public FinancialPeriodTypeEnum CurrentFinancialPeriodType { get { return Target.CurrentFinancialPeriodType; } }
		/// <summary>
		/// Localizes the enum from Target rather than reading the Invisible property above; both
		/// return the same value, so the result does not change.
		/// </summary>
		public String CurrentFinancialPeriodTypeToString { get { return Target.CurrentFinancialPeriodType.ToLocalizedString(); } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? AccountLimit { get { return Target.AccountLimit; } }
		
		/// <summary>
		/// The twelve monthly limits follow one pattern: a raw nullable decimal marked Invisible,
		/// plus a MonthlyLimitNNToString companion further down that formats it.
		/// </summary>
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit01 { get { return Target.MonthlyLimit01; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit02 { get { return Target.MonthlyLimit02; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit03 { get { return Target.MonthlyLimit03; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit04 { get { return Target.MonthlyLimit04; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit05 { get { return Target.MonthlyLimit05; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit06 { get { return Target.MonthlyLimit06; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit07 { get { return Target.MonthlyLimit07; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit08 { get { return Target.MonthlyLimit08; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit09 { get { return Target.MonthlyLimit09; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit10 { get { return Target.MonthlyLimit10; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit11 { get { return Target.MonthlyLimit11; } }
		
		[Shared.BusinessLayer.Entities.Metadata.Invisible]
		public Decimal? MonthlyLimit12 { get { return Target.MonthlyLimit12; } }
		

		/// <summary>
		/// The two boolean flags are shown through ToLocalizedString, while the raw IsActive and
		/// IsDelete properties stay Invisible.
		/// </summary>
		public String IsActiveToString { get { return Target.IsActive.ToLocalizedString(); } }
		
		public String IsDeleteToString { get { return Target.IsDelete.ToLocalizedString(); } }
		
		/// <summary>
		/// Unlike CreatedOn and ModifiedOn, this date is not converted from UTC and uses
		/// TableDateFormat rather than CsvTableDateFormat, so it is printed as stored.
		/// </summary>
		public String StartOfFinancialYearToString { get { return Target.StartOfFinancialYear.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat); } }
		
		/// <summary>
		/// A null CreatedOn gives an empty string. Otherwise the value is treated as UTC, shifted
		/// into PcStaticProxy.DefaultTimeZone and formatted with CsvTableDateFormat. For example,
		/// with a default zone of UTC+2, a stored 10:00 is printed as 12:00. The cast to DateTime
		/// is reached only after the null check.
		/// </summary>
		public String CreatedOnToString { get { return Target.CreatedOn != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.CreatedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		/// <summary>
		/// Follows the same null-to-empty and UTC-to-default-zone rule as CreatedOnToString.
		/// </summary>
		public String ModifiedOnToString { get { return Target.ModifiedOn != null ? TimeZoneInfo.ConvertTimeFromUtc((DateTime)Target.ModifiedOn, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; } }
		
		/// <summary>
		/// A null limit yields String.Empty rather than a formatted zero, so a missing limit and a
		/// limit of 0 stay distinguishable in the output.
		/// </summary>
		public String AccountLimitToString { get { return Target.AccountLimit != null ? Target.AccountLimit.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		/// <summary>
		/// Each monthly limit string follows the same rule independently. For example,
		/// MonthlyLimit05 null gives an empty string, while 1500 goes through
		/// ConvertToFormatedNumberAtViewPage.
		/// </summary>
		public String MonthlyLimit01ToString { get { return Target.MonthlyLimit01 != null ? Target.MonthlyLimit01.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit02ToString { get { return Target.MonthlyLimit02 != null ? Target.MonthlyLimit02.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit03ToString { get { return Target.MonthlyLimit03 != null ? Target.MonthlyLimit03.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit04ToString { get { return Target.MonthlyLimit04 != null ? Target.MonthlyLimit04.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit05ToString { get { return Target.MonthlyLimit05 != null ? Target.MonthlyLimit05.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit06ToString { get { return Target.MonthlyLimit06 != null ? Target.MonthlyLimit06.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit07ToString { get { return Target.MonthlyLimit07 != null ? Target.MonthlyLimit07.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit08ToString { get { return Target.MonthlyLimit08 != null ? Target.MonthlyLimit08.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit09ToString { get { return Target.MonthlyLimit09 != null ? Target.MonthlyLimit09.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit10ToString { get { return Target.MonthlyLimit10 != null ? Target.MonthlyLimit10.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit11ToString { get { return Target.MonthlyLimit11 != null ? Target.MonthlyLimit11.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		
		public String MonthlyLimit12ToString { get { return Target.MonthlyLimit12 != null ? Target.MonthlyLimit12.ConvertToFormatedNumberAtViewPage() : String.Empty; } }
		public String MasterDepartmentName { get { return Target.MasterDepartmentName; } }
		public String MasterDepartmentCode { get { return Target.MasterDepartmentCode; } }
		/// <summary>
		/// The financial period bounds are exposed as raw nullable dates with no Invisible
		/// attribute and no string companion, so any formatting is left to the consumer.
		/// </summary>
		public DateTime? StartOfFinancialPeriod { get { return Target.StartOfFinancialPeriod; } }
		public DateTime? EndOfFinancialPeriod { get { return Target.EndOfFinancialPeriod; } }

        /// <summary>
        /// The address object and its separate parts are each read directly from Target and are all
        /// marked Invisible.
        /// </summary>
        [VelneNix.Shared.BusinessLayer.Entities.Metadata.Invisible]
        public VelneNix.Shared.BusinessLayer.Shared.CustomAddress CustomAddress { get { return Target.CustomAddress; } }

        [VelneNix.Shared.BusinessLayer.Entities.Metadata.Invisible]
        public String Street { get { return Target.Street; } }

        [VelneNix.Shared.BusinessLayer.Entities.Metadata.Invisible]
        public String City { get { return Target.City; } }

        [VelneNix.Shared.BusinessLayer.Entities.Metadata.Invisible]
        public String State { get { return Target.State; } }

        [VelneNix.Shared.BusinessLayer.Entities.Metadata.Invisible]
        public String Zip { get { return Target.Zip; } }

        [VelneNix.Shared.BusinessLayer.Entities.Metadata.Invisible]
        public String Country { get { return Target.Country; } }

        #endregion

        #region Constructors, Deconstructors, Conversion Operators, and Methods

        /// <summary>
        /// Hands the query object to the base constructor; the implicit conversion below checks for
        /// null before calling this.
        /// </summary>
        public SlQvDepartmentExport(QvDepartmentExport qvDepartmentExport)
            : base(qvDepartmentExport)
        {
        }

        /// <summary>
        /// Converting back to the query type returns Target; a null wrapper gives null instead of
        /// throwing.
        /// </summary>
        public static implicit operator QvDepartmentExport(SlQvDepartmentExport slQvDepartmentExport)
        {
            return slQvDepartmentExport is null ? null : slQvDepartmentExport.Target;
        }

        /// <summary>
        /// Allows a QvDepartmentExport to be used wherever this type is expected; null stays null,
        /// and any other value gets a new instance on each conversion.
        /// </summary>
        public static implicit operator SlQvDepartmentExport(QvDepartmentExport qvDepartmentExport)
        {
            return qvDepartmentExport is null ? null : new SlQvDepartmentExport(qvDepartmentExport);
        }

        #endregion
    }
}
