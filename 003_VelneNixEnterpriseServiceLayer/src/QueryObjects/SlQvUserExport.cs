using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;


namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
	/// <summary>
	/// Ties this export type to the user report entity, so reports on users can resolve their rows
	/// through it.
	/// </summary>
	[EntityRelatedTo(Enterprise.BusinessLayer.Objects.Report.ReportEntityType.User)]
	public class SlQvUserExport: SlObject<QvUserExport>
	{
		public string Email
		{
			get { return Target.Email; }
			set { Target.Email = value; }
		}

		/// <summary>
		/// Read-only: the name parts below are settable, but this combined value is taken from the
		/// record as it is.
		/// </summary>
		public string FullName => Target.FullName;

		public string FirstName
		{
			get { return Target.FirstName; }
			set { Target.FirstName = value; }
		}

		public string MiddleName
		{
			get { return Target.MiddleName; }
			set { Target.MiddleName = value; }
		}

		public string LastName
		{
			get { return Target.LastName; }
			set { Target.LastName = value; }
		}

		/// <summary>
		/// Department, company and group come from the record and cannot be set through this type.
		/// </summary>
		public string DepartmentName => Target.DepartmentName;
		public string DepartmentCode => Target.DepartmentCode;
		public string CompanyCode => Target.CompanyCode;
		public string GroupName => Target.GroupName;

		public string OffPhone
		{
			get { return Target.OffPhone; }
			set { Target.OffPhone = value; }
		}

		public string Comment
		{
			get { return Target.Comment; }
			set { Target.Comment = value; }
		}

		public string Location
		{
			get { return Target.Location; }
			set { Target.Location = value; }
		}

		/// <summary>
		/// 	<para>A value indicating the last date that the current <see cref="!:Password" /> was set.</para>
		/// </summary>
		[Invisible]
		public DateTime? PasswordDate
		{
			get { return Target.PasswordDate; }
			set { Target.PasswordDate = value; }
		}

		/// <summary>
		/// 	<para>A value indicating whether the user has been locked as the consequence of MaxLoginAttempt reached.</para>
		/// </summary>
		[Invisible]
		public bool IsLocked
		{
			get { return Target.IsLocked; }
			set { Target.IsLocked = value; }
		}

		/// <summary>
		/// 	<para>A value indicating the date of the first login in the system.</para>
		/// </summary>
		[Invisible]
		public DateTime? FirstLoginDate
		{
			get { return Target.FirstLoginDate; }
			set { Target.FirstLoginDate = value; }
		}

		/// <summary>
		/// Unlike the other dates, this one is shifted to the default time zone on read and carries
		/// no Invisible mark.
		/// </summary>
		public DateTime? LastLoginDate
		{
			get
			{
				// Null stays null. Any other stored value is treated as UTC and shifted to the
				// system's default time zone. ConvertTimeFromUtc throws if the value's Kind is
				// Local, and treats Unspecified as UTC.
				return Target.LastLoginDate != null
						   ? (DateTime?) TimeZoneInfo.ConvertTimeFromUtc(Target.LastLoginDate ?? Convert.ToDateTime("01/01/1900"), Shared.PcStaticProxy.DefaultTimeZone)
						   : null;
			}
			// The setter writes the value as given, with no conversion back from the default time
			// zone.
			set { Target.LastLoginDate = value; }
		}

		/// <summary>
		/// 	<para>A value indicating whether the user is active or not.</para>
		/// </summary>
		[Invisible]
		public bool IsActive
		{
			get { return Target.IsActive; }
			set { Target.IsActive = value; }
		}

		/// <summary>
		/// 	<para>A value indicating whether the user is deleted or not. DEPRECATED.</para>
		/// </summary>
		[Invisible]
		public bool IsDeleted
		{
			get { return Target.IsDeleted; }
			set { Target.IsDeleted = value; }
		}

		/// <summary>
		/// 	<para>A value indicating whether the user is outside of the office.</para>
		/// </summary>
		[Invisible]
		public bool OutOfTheOffice
		{
			get { return Target.OutOfTheOffice; }
			set { Target.OutOfTheOffice = value; }
		}

		/// <summary>
		///     <para>The date from which the <see cref="OutOfTheOffice" /> flag is sent.</para>
		/// </summary>
		[Invisible]
		public DateTime? OutOfTheOfficeFrom
		{
			get { return Target.OutOfTheOfficeFrom; }
			set { Target.OutOfTheOfficeFrom = value; }
		}

		/// <summary>
		///     <para>The date to which the <see cref="OutOfTheOffice" /> flag is sent.</para>
		/// </summary>
		[Invisible]
		public DateTime? OutOfTheOfficeTo
		{
			get { return Target.OutOfTheOfficeTo; }
			set { Target.OutOfTheOfficeTo = value; }
		}

		/// <summary>
		/// Proxy, supervisor and title details are read-only values taken from the record.
		/// </summary>
		public string ProxyFullName => Target.ProxyFullName;
		public string ProxyEmail => Target.ProxyEmail;
		public string SupervisorFullName => Target.SupervisorFullName;
		public string TitleName => Target.TitleName;

		/// <summary>
		/// Stored as an identifier string and written through unchanged. The date members here
		/// shift to the system default zone, not to this one.
		/// </summary>
		public string TimeZoneId
		{
			get { return Target.TimeZoneId; }
			set { Target.TimeZoneId = value; }
		}

		/// <summary>
		/// Kept as the record's nullable number; no language lookup is done here.
		/// </summary>
		[Invisible]
		public int? Language
		{
			get { return Target.Language; }
			set { Target.Language = value; }
		}

		/// <summary>
		/// Raw limit values stay numeric and read-only here. Their exported text comes from the
		/// ToString members below.
		/// </summary>
		[Invisible] public decimal TransactionLimit => Target.TransactionLimit;
		[Invisible] public decimal PeriodicLimit => Target.PeriodicLimit;
		[Invisible] public decimal? LowerLimit => Target.LowerLimit;
		/// <summary>
		/// Uses the archive reason type declared on SlUser, so both classes share one set of
		/// values.
		/// </summary>
		[Invisible] public SlUser.ArchiveReason ReasonForArchiving { get => (SlUser.ArchiveReason)Target.ReasonForArchiving; set => Target.ReasonForArchiving = (BusinessLayer.Objects.User.ArchiveReason)value; }

		/// <summary>
		/// Text forms of the limits for export. The raw decimals above are marked Invisible and
		/// these are not.
		/// </summary>
		public string PeriodicLimitToString => Target.PeriodicLimit.ConvertToFormatedNumberAtViewPage();
		public string TransactionLimitToString => Target.TransactionLimit.ConvertToFormatedNumberAtViewPage();

		/// <summary>
		/// LowerLimit is nullable, unlike the other two limits, and is formatted by the same
		/// extension.
		/// </summary>
		public string LowerLimitToString => Target.LowerLimit.ConvertToFormatedNumberAtViewPage();

		/// <summary>
		/// CreatedOn is not nullable, so this always yields text. It is shifted from UTC to the
		/// default time zone and then formatted with the CSV table date format. For example, 12:00
		/// UTC in a zone at UTC+2 becomes 14:00 before formatting.
		/// </summary>
		public string CreatedOnToString => TimeZoneInfo.ConvertTimeFromUtc(Target.CreatedOn, Shared.PcStaticProxy.DefaultTimeZone)
														.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);

		public string CreatedByName => Target.CreatedByName;

		/// <summary>
		/// A missing ModifiedOn gives an empty string rather than null, so the exported cell is
		/// blank. A present value is shifted and formatted the same way as CreatedOnToString.
		/// </summary>
		public string ModifiedOnToString => Target.ModifiedOn != null
												? TimeZoneInfo.ConvertTimeFromUtc(Target.ModifiedOn.Value, Shared.PcStaticProxy.DefaultTimeZone)
															  .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat)
												: String.Empty;

		public string ModifiedByName => Target.ModifiedByName;

		public string ExpAttribute1 => Target.ExpAttribute1;
		public string ExpAttribute2 => Target.ExpAttribute2;
		public string ExpAttribute3 => Target.ExpAttribute3;
		public string ExpAttribute4 => Target.ExpAttribute4;
		public string ExpAttribute5 => Target.ExpAttribute5;
		public string ExpAttribute6 => Target.ExpAttribute6;
		public string ExpAttribute7 => Target.ExpAttribute7;
		public string ExpAttribute8 => Target.ExpAttribute8;
		public string ExpAttribute9 => Target.ExpAttribute9;
		public string ExpAttribute10 => Target.ExpAttribute10;

		/// <summary>
		/// Each boolean right is exported as localized text rather than as a bool, which makes
		/// these members read-only strings.
		/// </summary>
		public string HasAddPermissionForUser => Target.HasAddPermissionForUser.ToLocalizedString();
		public string HasEditPermissionForUser => Target.HasEditPermissionForUser.ToLocalizedString();
		public string HasViewPermissionForUser => Target.HasViewPermissionForUser.ToLocalizedString();
		public string HasAddPermissionForRole => Target.HasAddPermissionForRole.ToLocalizedString();
		public string HasEditPermissionForRole => Target.HasEditPermissionForRole.ToLocalizedString();
		public string HasViewPermissionForRole => Target.HasViewPermissionForRole.ToLocalizedString();
		public string HasAddPermissionForDepartment => Target.HasAddPermissionForDepartment.ToLocalizedString();
		public string HasEditPermissionForDepartment => Target.HasEditPermissionForDepartment.ToLocalizedString();
		public string HasViewPermissionForDepartment => Target.HasViewPermissionForDepartment.ToLocalizedString();
		public string HasAddPermissionForSupplier => Target.HasAddPermissionForSupplier.ToLocalizedString();
		public string HasEditPermissionForSupplier => Target.HasEditPermissionForSupplier.ToLocalizedString();
		public string HasViewPermissionForSupplier => Target.HasViewPermissionForSupplier.ToLocalizedString();
		public string HasApprovePermissionForSupplier => Target.HasApprovePermissionForSupplier.ToLocalizedString();
		public string HasAddPermissionForItem => Target.HasAddPermissionForItem.ToLocalizedString();
		public string HasEditPermissionForItem => Target.HasEditPermissionForItem.ToLocalizedString();
		public string HasViewPermissionForItem => Target.HasViewPermissionForItem.ToLocalizedString();
		public string HasAddPermissionForPR => Target.HasAddPermissionForPR.ToLocalizedString();
		public string HasEditPermissionForPR => Target.HasEditPermissionForPR.ToLocalizedString();
		public string HasViewPermissionForPR => Target.HasViewPermissionForPR.ToLocalizedString();
		public string HasAddPermissionForPO => Target.HasAddPermissionForPO.ToLocalizedString();
		public string HasEditPermissionForPO => Target.HasEditPermissionForPO.ToLocalizedString();
		public string HasViewPermissionForPO => Target.HasViewPermissionForPO.ToLocalizedString();
		public string HasAddPermissionForDelivery => Target.HasAddPermissionForDelivery.ToLocalizedString();
		public string HasEditPermissionForDelivery => Target.HasEditPermissionForDelivery.ToLocalizedString();
		public string HasViewPermissionForDelivery => Target.HasViewPermissionForDelivery.ToLocalizedString();
		public string HasAddPermissionForCurrency => Target.HasAddPermissionForCurrency.ToLocalizedString();
		public string HasEditPermissionForCurrency => Target.HasEditPermissionForCurrency.ToLocalizedString();
		public string HasViewPermissionForCurrency => Target.HasViewPermissionForCurrency.ToLocalizedString();
		public string HasAddPermissionForChargeTo => Target.HasAddPermissionForChargeTo.ToLocalizedString();
		public string HasEditPermissionForChargeTo => Target.HasEditPermissionForChargeTo.ToLocalizedString();
		public string HasViewPermissionForChargeTo => Target.HasViewPermissionForChargeTo.ToLocalizedString();
		public string HasAddPermissionForCompany => Target.HasAddPermissionForCompany.ToLocalizedString();
		public string HasEditPermissionForCompany => Target.HasEditPermissionForCompany.ToLocalizedString();
		public string HasViewPermissionForCompany => Target.HasViewPermissionForCompany.ToLocalizedString();
		public string HasAddPermissionForTax => Target.HasAddPermissionForTax.ToLocalizedString();
		public string HasEditPermissionForTax => Target.HasEditPermissionForTax.ToLocalizedString();
		public string HasViewPermissionForTax => Target.HasViewPermissionForTax.ToLocalizedString();
		public string HasAddPermissionForTerm => Target.HasAddPermissionForTerm.ToLocalizedString();
		public string HasEditPermissionForTerm => Target.HasEditPermissionForTerm.ToLocalizedString();
		public string HasViewPermissionForTerm => Target.HasViewPermissionForTerm.ToLocalizedString();
		public string HasAddPermissionForGLCode => Target.HasAddPermissionForGLCode.ToLocalizedString();
		public string HasEditPermissionForGLCode => Target.HasEditPermissionForGLCode.ToLocalizedString();
		public string HasViewPermissionForGLCode => Target.HasViewPermissionForGLCode.ToLocalizedString();
		public string HasAddPermissionForCategory => Target.HasAddPermissionForCategory.ToLocalizedString();
		public string HasEditPermissionForCategory => Target.HasEditPermissionForCategory.ToLocalizedString();
		public string HasViewPermissionForCategory => Target.HasViewPermissionForCategory.ToLocalizedString();
		public string HasAddPermissionForUserTitle => Target.HasAddPermissionForUserTitle.ToLocalizedString();
		public string HasEditPermissionForUserTitle => Target.HasEditPermissionForUserTitle.ToLocalizedString();
		public string HasViewPermissionForUserTitle => Target.HasViewPermissionForUserTitle.ToLocalizedString();
		public string HasAddPermissionForUnitOfMeasure => Target.HasAddPermissionForUnitOfMeasure.ToLocalizedString();
		public string HasEditPermissionForUnitOfMeasure => Target.HasEditPermissionForUnitOfMeasure.ToLocalizedString();
		public string HasViewPermissionForUnitOfMeasure => Target.HasViewPermissionForUnitOfMeasure.ToLocalizedString();
		public string HasAddPermissionForItemMaker => Target.HasAddPermissionForItemMaker.ToLocalizedString();
		public string HasEditPermissionForItemMaker => Target.HasEditPermissionForItemMaker.ToLocalizedString();
		public string HasViewPermissionForItemMaker => Target.HasViewPermissionForItemMaker.ToLocalizedString();
		public string HasAddPermissionForUnitOfMeasureType => Target.HasAddPermissionForUnitOfMeasureType.ToLocalizedString();
		public string HasEditPermissionForUnitOfMeasureType => Target.HasEditPermissionForUnitOfMeasureType.ToLocalizedString();
		public string HasViewPermissionForUnitOfMeasureType => Target.HasViewPermissionForUnitOfMeasureType.ToLocalizedString();
		public string HasAddPermissionForAdvanceReport => Target.HasAddPermissionForAdvanceReport.ToLocalizedString();
		public string HasEditPermissionForAdvanceReport => Target.HasEditPermissionForAdvanceReport.ToLocalizedString();
		public string HasViewPermissionForAdvanceReport => Target.HasViewPermissionForAdvanceReport.ToLocalizedString();
		public string HasUserFreeTextPermissionForSupplier => Target.HasUserFreeTextPermissionForSupplier.ToLocalizedString();
		public string HasUserFreeTextPermissionForDeliveryLocation => Target.HasUserFreeTextPermissionForDeliveryLocation.ToLocalizedString();
		public string HasUserFreeTextPermissionForItem => Target.HasUserFreeTextPermissionForItem.ToLocalizedString();
		public string HasAdministerVelneNixRights => Target.HasAdministerVelneNixRights.ToLocalizedString();
		/// <summary>
		/// Category and location rights are already strings on the record and pass through
		/// unchanged.
		/// </summary>
		public string UserPermissionForCategories => Target.UserPermissionForCategories;
		public string UserPermissionForLocations => Target.UserPermissionForLocations;
		public string PurchaseOrderViewOwnPermission => Target.PurchaseOrderViewOwnPermission.ToLocalizedString();
		public string PurchaseOrderViewAllPermission => Target.PurchaseOrderViewAllPermission.ToLocalizedString();
		/// <summary>
		/// SpecificSubset members pass through as the record's own strings. Only the Own and All
		/// flags beside them are converted to localized text.
		/// </summary>
		public string PurchaseOrderViewSpecificSubset => Target.PurchaseOrderViewSpecificSubset;
		public string PurchaseOrderEditOwnPermission => Target.PurchaseOrderEditOwnPermission.ToLocalizedString();
		public string PurchaseOrderEditAllPermission => Target.PurchaseOrderEditAllPermission.ToLocalizedString();
		public string PurchaseOrderEditSpecificSubset => Target.PurchaseOrderEditSpecificSubset;
		public string PurchaseOrderBehalfOwnPermission => Target.PurchaseOrderBehalfOwnPermission.ToLocalizedString();
		public string PurchaseOrderBehalfAllPermission => Target.PurchaseOrderBehalfAllPermission.ToLocalizedString();
		public string PurchaseOrderBehalfSpecificSubset => Target.PurchaseOrderBehalfSpecificSubset;
		public string PurchaseOrderCancelOwnPermission => Target.PurchaseOrderCancelOwnPermission.ToLocalizedString();
		public string PurchaseOrderCancelAllPermission => Target.PurchaseOrderCancelAllPermission.ToLocalizedString();
		public string PurchaseOrderCancelSpecificSubset => Target.PurchaseOrderCancelSpecificSubset;
		public string PurchaseOrderCompleteInvoicingOwnPermission => Target.PurchaseOrderCompleteInvoicingOwnPermission.ToLocalizedString();
		public string PurchaseOrderCompleteInvoicingAllPermission => Target.PurchaseOrderCompleteInvoicingAllPermission.ToLocalizedString();
		public string PurchaseOrderCompleteInvoicingSpecificSubset => Target.PurchaseOrderCompleteInvoicingSpecificSubset;
		/// <summary>
		/// Approval has only an Own flag here, with no All flag or subset.
		/// </summary>
		public string PurchaseOrderApproveOwnPermission => Target.PurchaseOrderApproveOwnPermission.ToLocalizedString();
		public string PurchaseOrderGoodsReceivedOwnPermission => Target.PurchaseOrderGoodsReceivedOwnPermission.ToLocalizedString();
		public string PurchaseOrderGoodsReceivedAllPermission => Target.PurchaseOrderGoodsReceivedAllPermission.ToLocalizedString();
		public string PurchaseOrderGoodsReceivedSpecificSubset => Target.PurchaseOrderGoodsReceivedSpecificSubset;
		public string InvoiceViewOwnPermission => Target.InvoiceViewOwnPermission.ToLocalizedString();
		public string InvoiceViewAllPermission => Target.InvoiceViewAllPermission.ToLocalizedString();
		public string InvoiceViewSpecificSubset => Target.InvoiceViewSpecificSubset;
		public string InvoiceEditOwnPermission => Target.InvoiceEditOwnPermission.ToLocalizedString();
		public string InvoiceEditAllPermission => Target.InvoiceEditAllPermission.ToLocalizedString();
		public string InvoiceEditSpecificSubset => Target.InvoiceEditSpecificSubset;
		public string InvoiceApproveOwnPermission => Target.InvoiceApproveOwnPermission.ToLocalizedString();
		public string InvoiceApproveAllPermission => Target.InvoiceApproveAllPermission.ToLocalizedString();
		public string InvoiceApproveSpecificSubset => Target.InvoiceApproveSpecificSubset;
		/// <summary>
		/// Invoice document and non-PO invoice rights have All flags and subsets but no Own flags.
		/// </summary>
		public string InvoiceDocumentAllPermission => Target.InvoiceDocumentAllPermission.ToLocalizedString();
		public string InvoiceDocumentSpecificSubset => Target.InvoiceDocumentSpecificSubset;
		public string NonPOInvoiceEditAllPermission => Target.NonPOInvoiceEditAllPermission.ToLocalizedString();
		public string NonPOInvoiceEditSpecificSubset => Target.NonPOInvoiceEditSpecificSubset;
		public string NonPOInvoiceApproveAllPermission => Target.NonPOInvoiceApproveAllPermission.ToLocalizedString();
		public string NonPOInvoiceApproveSpecificSubset => Target.NonPOInvoiceApproveSpecificSubset;

		/// <summary>
		/// Read-only key of the wrapped record.
		/// </summary>
		public int Id => Target.Id;

		/// <summary>
		/// Passes nothing to the base, so the wrapped record is not set by this constructor.
		/// </summary>
		public SlQvUserExport()
		{
		}

		/// <summary>
		/// Wraps the given record; the conversion operators below use this constructor.
		/// </summary>
		public SlQvUserExport(QvUserExport qvUserExport) : base(qvUserExport)
		{
		}

		/// <summary>
		/// Linked data is loaded by the wrapped record itself; this type adds no loading of its
		/// own.
		/// </summary>
		public override void LoadLinkedData()
		{
			Target.LoadLinkedData();
		}
		
		/// <summary>
		/// Builds a fresh SlUser and returns its list, so the exportable set is the same for every
		/// record and does not depend on this record's values.
		/// </summary>
		public IEnumerable<ShSlAttribute> GetExportableAttributes()
		{
			var user = new SlUser();
			return user.GetExportableAttributes();
		}

		/// <summary>
		/// Null maps to null. Otherwise this returns the wrapped record itself, not a copy.
		/// </summary>
		public static implicit operator QvUserExport(SlQvUserExport slQvUserExport)
		{
			return slQvUserExport?.Target;
		}

		/// <summary>
		/// Null maps to null. Any other record gets a new wrapper on each conversion, so converting
		/// the same record twice gives two distinct instances sharing one target.
		/// </summary>
		public static implicit operator SlQvUserExport(QvUserExport qvUserExport)
		{
			return qvUserExport == null ? null : new SlQvUserExport(qvUserExport);
		}
	}
}
