/*
 * Exposes one supplier row of an export as read-only properties, each forwarding to the wrapped
 * business-layer QvSupplierExport held in Target. Raw values such as flags, nullable dates, enums
 * and split address parts carry the Invisible attribute, while string properties alongside them
 * turn those values into text. Dates are converted from UTC to PcStaticProxy.DefaultTimeZone and
 * formatted with the CSV table date format, and flags and statuses go through ToLocalizedString.
 * Implicit operators convert between this wrapper and the business entity in both directions.
 * GetExportableAttributes returns the attribute list of the supplier service object rather than
 * anything computed from this row.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using VelneNix.Enterprise.BusinessLayer.Base;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using BusinessEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using ServiceEntities = VelneNix.Enterprise.ServiceLayer.QueryObjects;
using ServiceEntitiesSupplier = VelneNix.Enterprise.ServiceLayer.Objects.SlSupplier;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Nothing is cached here; every getter reads Target at call time, so each value reflects the
    /// wrapped entity as it is when read. EntityRelatedTo links the type to the Supplier report
    /// entity type.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.Supplier)]
    public class SlQvSupplierExport : SlObject<BusinessEntities.QvSupplierExport>
    {
        #region Properties

        /// <summary>
        /// Id is one of the members marked Invisible, while GeneralLedger and
        /// FederalSunshineReportingClasificationString use InvisibleIf with a named condition
        /// instead.
        /// </summary>
        [Invisible]
        public int Id
        {
            get { return this.Target.Id; }
        }

        public string Name
        {
            get { return this.Target.Name; }
        }

        public string Code
        {
            get { return this.Target.Code; }
        }

        public string Address
        {
            get { return this.Target.Address; }
        }

        [Invisible]
        public CustomAddress CustomAddress
        {
            get { return this.Target.CustomAddress; }
        }

        public string Phone
        {
            get { return this.Target.Phone; }
        }

        public string Email
        {
            get { return this.Target.Email; }
        }

        [Invisible]
        public string Fax
        {
            get { return this.Target.Fax; }
        }

        public string ContactName
        {
            get { return this.Target.ContactName; }
        }

        public string ContactEmail
        {
            get { return this.Target.ContactEmail; }
        }

        public string ContactPhone
        {
            get { return this.Target.ContactPhone; }
        }

        public string Comment
        {
            get { return this.Target.Comment; }
        }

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
        public string AuthorizedBy
        {
            get { return this.Target.AuthorizedBy; }
        }

        [Invisible]
        public string RejectedBy
        {
            get { return this.Target.RejectedBy; }
        }

        public string RejectedComment
        {
            get { return this.Target.RejectedComment; }
        }

        [Invisible]
        public DateTime? AuthorizedDate
        {
            get { return this.Target.AuthorizedDate; }
        }

        [Invisible]
        public DateTime? RejectedDate
        {
            get { return this.Target.RejectedDate; }
        }

        public string TermName
        {
            get { return this.Target.TermName; }
        }

        [Invisible]
        public string ClassificationName
        {
            get { return this.Target.ClassificationName; }
        }

        public string CurrencyName
        {
            get { return this.Target.CurrencyName; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return this.Target.CurrencyThreeLetterCode; }
        }

        /// <summary>
        /// The numeric currency code is Invisible; CurrencyCodeToString further down gives it as
        /// text.
        /// </summary>
        [Invisible]
        public int CurrencyCode
        {
            get { return this.Target.CurrencyCode; }
        }

        public string CurrencySymbol
        {
            get { return this.Target.CurrencySymbol; }
        }

        /// <summary>
        /// Casting between enum types converts by underlying number, so each business-layer value
        /// maps to the service member with the same number, and a number with no such member still
        /// casts without error.
        /// </summary>
        [Invisible]
        public ServiceEntitiesSupplier.FederalSunshineClasification FederalSunshineReportingClasification
        {
            get { return (ServiceEntitiesSupplier.FederalSunshineClasification)this.Target.FederalSunshineReportingClasification; }
        }

        /// <summary>
        /// Same numeric cast as above, into the service approval status enum.
        /// </summary>
        [Invisible]
        public ServiceEntitiesSupplier.StatusOfApproval ApprovalStatus
        {
            get { return (ServiceEntitiesSupplier.StatusOfApproval)this.Target.ApprovalStatus; }
        }

        public string AuthorizedByName
        {
            get { return this.Target.AuthorizedByName; }
        }

        public string RejectedByName
        {
            get { return this.Target.RejectedByName; }
        }

        public string AuthorizedByEmail
        {
            get { return this.Target.AuthorizedByEmail; }
        }

        public string RejectedByEmail
        {
            get { return this.Target.RejectedByEmail; }
        }

        /// <summary>
        /// Whether this column counts as invisible is tied to the named condition, unlike the
        /// members carrying plain Invisible.
        /// </summary>
        [InvisibleIf("IsGlCodeEnabledForSupplier")]
        public string GeneralLedger
        {
            get { return this.Target.GeneralLedger; }
        }

        #region From Base

        public string EditedBy
        {
            get { return Target.EditedBy; }
        }

        #endregion

        #endregion

        #region Extra Properties

        public string SupplierCodeByCompany
        {
            get { return this.Target.SupplierCodeByCompany; }
        }

        /// <summary>
        /// CreatedOn is read as UTC and shifted into the default time zone before formatting. For a
        /// zone five hours behind UTC, 14:00 UTC becomes 09:00, which is then rendered with
        /// CsvTableDateFormat.
        /// </summary>
        public string RequestedDateString
        {
            get
            {
                return
                    TimeZoneInfo
                        .ConvertTimeFromUtc(this.Target.CreatedOn, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
            }
        }

        /// <summary>
        /// Runs the same conversion and format as RequestedDateString, so the two always yield
        /// identical text.
        /// </summary>
        public string CreatedOnToString
        {
            get { return TimeZoneInfo
                        .ConvertTimeFromUtc(this.Target.CreatedOn, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
        }

        public string CreatedByName
        {
            get { return Target.CreatedByName; }
        }

        /// <summary>
        /// ModifiedOn is nullable, and checking HasValue first avoids reading Value when it is
        /// null, which would throw InvalidOperationException. In that case an empty string is
        /// returned instead.
        /// </summary>
        public string ModifiedOnToString
        {
            get
            {
                if (this.Target.ModifiedOn.HasValue)
                    return TimeZoneInfo
                        .ConvertTimeFromUtc(this.Target.ModifiedOn.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        public string ModifiedByName
        {
            get { return Target.ModifiedByName; }
        }

        /// <summary>
        /// Returns CreatedByName, the same value as the CreatedByName property.
        /// </summary>
        public string RequestedBy
        {
            get { return Target.CreatedByName; }
        }

        public string CompanyCode
        {
            get { return Target.CompanyCode; }
        }

        /// <summary>
        /// Localizes the business-layer ApprovalStatus directly, not the cast service enum exposed
        /// by ApprovalStatus.
        /// </summary>
        public string ApprovalStatusToString
        {
            get
            {
                return this.Target.ApprovalStatus.ToLocalizedString();
            }
        }

        /// <summary>
        /// Localized text of the classification; its visibility follows the named condition, while
        /// the raw enum property above carries plain Invisible.
        /// </summary>
        [InvisibleIf("IsSupplierFederalSunshineClasificationEnabled")]
        public string FederalSunshineReportingClasificationString
        {
            get
            {
                return this.Target.FederalSunshineReportingClasification.ToLocalizedString();
            }
        }

        /// <summary>
        /// Same null check and UTC conversion as ModifiedOnToString, giving an empty string when
        /// RejectedDate has no value.
        /// </summary>
        public string RejectedDateToString
        {
            get
            {
                if (this.Target.RejectedDate.HasValue)
                    return TimeZoneInfo
                        .ConvertTimeFromUtc(this.Target.RejectedDate.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        public string AuthorizedDateToString
        {
            get
            {
                if (this.Target.AuthorizedDate.HasValue)
                    return TimeZoneInfo
                        .ConvertTimeFromUtc(this.Target.AuthorizedDate.Value, PcStaticProxy.DefaultTimeZone)
                        .ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// The flags are turned into text through ToLocalizedString, next to the raw bools that are
        /// marked Invisible.
        /// </summary>
        public string IsDeletedToString
        {
            get { return this.Target.IsDeleted.ToLocalizedString(); }
        }

        public string IsActiveToString
        {
            get { return this.Target.IsActive.ToLocalizedString(); }
        }

        /// <summary>
        /// Plain int formatting with no digit grouping.
        /// </summary>
        public string CurrencyCodeToString
        {
            get { return this.Target.CurrencyCode.ToString(); }
        }

        public string RemoveSupplierCodeByCompany
        {
            get
            {
                return Target.RemoveSupplierCodeByCompany;
            }
        }

        /// <summary>
        /// Street, City, State, Zip and Country are all Invisible, while the combined Address above
        /// is not.
        /// </summary>
        [Invisible]
        public string Street
        {
            get { return this.Target.Street; }
        }

        [Invisible]
        public string City
        {
            get { return this.Target.City; }
        }

        [Invisible]
        public string State
        {
            get { return this.Target.State; }
        }

        [Invisible]
        public string Zip
        {
            get { return this.Target.Zip; }
        }

        [Invisible]
        public string Country
        {
            get { return this.Target.Country; }
        }

        /// <summary>
        /// ExpAttribute1 to ExpAttribute10 pass the entity's values through unchanged.
        /// </summary>
        public string ExpAttribute1
        {
            get { return this.Target.ExpAttribute1; }
        }

        public string ExpAttribute2
        {
            get { return this.Target.ExpAttribute2; }
        }

        public string ExpAttribute3
        {
            get { return this.Target.ExpAttribute3; }
        }

        public string ExpAttribute4
        {
            get { return this.Target.ExpAttribute4; }
        }

        public string ExpAttribute5
        {
            get { return this.Target.ExpAttribute5; }
        }

        public string ExpAttribute6
        {
            get { return this.Target.ExpAttribute6; }
        }

        public string ExpAttribute7
        {
            get { return this.Target.ExpAttribute7; }
        }

        public string ExpAttribute8
        {
            get { return this.Target.ExpAttribute8; }
        }

        public string ExpAttribute9
        {
            get { return this.Target.ExpAttribute9; }
        }

        public string ExpAttribute10
        {
            get { return this.Target.ExpAttribute10; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// No entity is passed to the base here, unlike the overload below; the getters read
        /// Target, so they rely on one being set.
        /// </summary>
        public SlQvSupplierExport() { }

        public SlQvSupplierExport(BusinessEntities.QvSupplierExport qvSupplierExport)
            : base(qvSupplierExport) { }

        #endregion

        #region Conversion operators

        /// <summary>
        /// A null wrapper converts to null instead of reading Target on it.
        /// </summary>
        public static implicit operator BusinessEntities.QvSupplierExport(SlQvSupplierExport slqvSupplierExport)
        {
            return slqvSupplierExport == null ? null : slqvSupplierExport.Target;
        }

        /// <summary>
        /// Null stays null; otherwise each conversion builds a new wrapper around the given entity.
        /// </summary>
        public static implicit operator SlQvSupplierExport(BusinessEntities.QvSupplierExport qvSupplierExport)
        {
            return qvSupplierExport == null ? null : new SlQvSupplierExport(qvSupplierExport);
        }

        #endregion

        #region Public Methods

        // Exportable attributes are taken from the supplier service object
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            // A new SlSupplier is built on every call, so the result reads nothing from this
            // export row.
            var supplierServiceObject = new ServiceEntitiesSupplier();
            return supplierServiceObject.GetExportableAttributes();
        }

        #endregion
    }
}
