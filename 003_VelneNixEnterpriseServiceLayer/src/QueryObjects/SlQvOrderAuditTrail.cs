/*
 * Wraps one row of the order audit trail query as a read-only view, so each property reads
 * straight from the wrapped query object on every access. Raw values such as the status, the total
 * and the dates sit beside string versions built from them. The string versions format dates with
 * the configured CSV table date format. The authorized, rejected and cancelled dates are first
 * converted from UTC to the default time zone. Implicit conversions let callers pass either the
 * wrapper or the query object where the other is expected, with null mapping to null in both
 * directions.
 */
using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Every getter dereferences Target, which is the QvOrderAuditTrail handed to the base
    /// constructor, so any read throws NullReferenceException if no object is wrapped.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.ReportOrderAuditTrail)]
    public class SlQvOrderAuditTrail : SlObject<QvOrderAuditTrail>
    {
        #region Attributes

        [Invisible]
        public Int32 PurchaseRequestOrderId
        {
            get { return Target.PurchaseRequestOrderId; }
        }

        public String OrderNumber
        {
            get { return Target.OrderNumber; }
        }

        public String RequisitionNumber
        {
            get { return Target.RequisitionNumber; }
        }

        /// <summary>
        /// Kept as the raw enum; StatusToString below supplies the text form.
        /// </summary>
        [Invisible]
        public PurchaseOrderStatus Status
        {
            get { return Target.Status; }
        }

        /// <summary>
        /// Raw decimal total; TotalToString below applies the view-page number formatting.
        /// </summary>
        [Invisible]
        public Decimal Total
        {
            get { return Target.Total; }
        }

        public String CurrencySymbol
        {
            get { return Target.CurrencySymbol; }
        }

        public String CurrencyThreeLetterCode
        {
            get { return Target.CurrencyThreeLetterCode; }
        }

        /// <summary>
        /// Exposed only as a raw value; unlike Total, this class gives it no formatted counterpart.
        /// </summary>
        [Invisible]
        public Decimal CurrencyConvRate
        {
            get { return Target.CurrencyConvRate; }
        }

        public String CurrencyName
        {
            get { return Target.CurrencyName; }
        }

        public String SupplierName
        {
            get { return Target.SupplierName; }
        }

        public String SupplierCode
        {
            get { return Target.SupplierCode; }
        }

        public String SupplierPhone
        {
            get { return Target.SupplierPhone; }
        }

        public String SupplierAddress
        {
            get { return Target.SupplierAddress; }
        }

        public String SupplierEmail
        {
            get { return Target.SupplierEmail; }
        }

        public String SupplierContactName
        {
            get { return Target.SupplierContactName; }
        }

        public String SupplierContactEmail
        {
            get { return Target.SupplierContactEmail; }
        }

        public String SupplierContactPhone
        {
            get { return Target.SupplierContactPhone; }
        }

        public String SupplierComment
        {
            get { return Target.SupplierComment; }
        }

        public String SupplierFAO
        {
            get { return Target.SupplierFAO; }
        }

        public String DepartmentName
        {
            get { return Target.DepartmentName; }
        }

        public String DepartmentLocation
        {
            get { return Target.DepartmentLocation; }
        }

        public String DepartmentCode
        {
            get { return Target.DepartmentCode; }
        }

        public String CompanyCode
        {
            get { return Target.CompanyCode; }
        }

        public String CompanyName
        {
            get { return Target.CompanyName; }
        }

        public String CompanyAddress
        {
            get { return Target.CompanyAddress; }
        }

        public String CompanyPhone
        {
            get { return Target.CompanyPhone; }
        }

        public String CompanyEmail
        {
            get { return Target.CompanyEmail; }
        }

        public String TermName
        {
            get { return Target.TermName; }
        }

        public String DeliveryName
        {
            get { return Target.DeliveryName; }
        }

        public String DeliveryAddress
        {
            get { return Target.DeliveryAddress; }
        }

        public String DeliveryPhone
        {
            get { return Target.DeliveryPhone; }
        }

        public String DeliveryPaidBy
        {
            get { return Target.DeliveryPaidBy; }
        }

        [Invisible]
        public DateTime DeliveryDate
        {
            get { return Target.DeliveryDate; }
        }

        [Invisible]
        public DateTime DateRequested
        {
            get { return Target.DateRequested; }
        }

        public String RequestedBy
        {
            get { return Target.RequestedBy; }
        }

        /// <summary>
        /// Nullable, unlike DeliveryDate and DateRequested, so its ToString counterpart must handle
        /// null and returns String.Empty for it.
        /// </summary>
        [Invisible]
        public DateTime? DateAuthorized
        {
            get { return Target.DateAuthorized; }
        }

        public String AuthorizedBy
        {
            get { return Target.AuthorizedBy; }
        }

        [Invisible]
        public DateTime? DateRejected
        {
            get { return Target.DateRejected; }
        }

        public String RejectedBy
        {
            get { return Target.RejectedBy; }
        }

        [Invisible]
        public DateTime? DateCancelled
        {
            get { return Target.DateCancelled; }
        }

        public String CancelledBy
        {
            get { return Target.CancelledBy; }
        }

        public String ForwardTo
        {
            get { return Target.ForwardTo; }
        }

        public String Notes
        {
            get { return Target.Notes; }
        }

        public String SupplierNotes
        {
            get { return Target.SupplierNotes; }
        }

        /// <summary>
        /// Derived from Target.Status on each read through the ToLocalizedString extension, so it
        /// follows Status without separate state.
        /// </summary>
        public String StatusToString
        {
            get { return Target.Status.ToLocalizedString(); }
        }

        /// <summary>
        /// Same source value as Total, passed through ConvertToFormatedNumberAtViewPage for
        /// display.
        /// </summary>
        public String TotalToString
        {
            get { return Target.Total.ConvertToFormatedNumberAtViewPage(); }
        }

        /*Events*/
        public String EventSystemComment
        {
            get { return Target.EventSystemComment; }
        }

        public String EventUserComment
        {
            get { return Target.EventUserComment; }
        }

        /// <summary>
        /// Raw event timestamp; EventDateToString formats it without any time-zone conversion.
        /// </summary>
        [Invisible]
        public DateTime EventDate
        {
            get { return Target.EventDate; }
        }

        public String EventName
        {
            get { return Target.EventName; }
        }


        #endregion

        #region ToStringProperties

        /// <summary>
        /// EventDate, DeliveryDate and DateRequested are formatted exactly as stored, with no UTC
        /// conversion, unlike the three nullable dates further down.
        /// </summary>
        public String EventDateToString
        {
            get { return Target.EventDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
        }

        public String DeliveryDateToString
        {
            get { return Target.DeliveryDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
        }

        public String DateRequestedToString
        {
            get { return Target.DateRequested.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
        }

        /// <summary>
        /// Null yields String.Empty; otherwise the value is treated as UTC and shifted to
        /// PcStaticProxy.DefaultTimeZone before formatting. TimeZoneInfo.ConvertTimeFromUtc throws
        /// ArgumentException for a DateTime whose Kind is Local, so stored values must be UTC or
        /// Unspecified. The rejected and cancelled versions below follow the same pattern.
        /// </summary>
        public String DateAuthorizedToString
        {
            get { return Target.DateAuthorized != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateAuthorized.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; }
        }

        public String DateRejectedToString
        {
            get { return Target.DateRejected != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateRejected.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; }
        }

        public String DateCancelledToString
        {
            get { return Target.DateCancelled != null ? TimeZoneInfo.ConvertTimeFromUtc(Target.DateCancelled.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the wrapper without a target, so property reads depend on the base class having
        /// set Target.
        /// </summary>
        public SlQvOrderAuditTrail() { }

        public SlQvOrderAuditTrail(QvOrderAuditTrail qvOrderAuditTrail) : base(qvOrderAuditTrail) { }


        #endregion

        #region Implicit Conversions

        /// <summary>
        /// Unwraps to the underlying query object; a null wrapper converts to null instead of
        /// throwing.
        /// </summary>
        public static implicit operator QvOrderAuditTrail(SlQvOrderAuditTrail slqvOrderAuditTrail)
        {
            return slqvOrderAuditTrail == null ? null : slqvOrderAuditTrail.Target;
        }

        /// <summary>
        /// Builds a new wrapper on each conversion, so two conversions of the same object give
        /// distinct wrappers over one target; a null source gives null.
        /// </summary>
        public static implicit operator SlQvOrderAuditTrail(QvOrderAuditTrail qvOrderAuditTrail)
        {
            return qvOrderAuditTrail == null ? null : new SlQvOrderAuditTrail(qvOrderAuditTrail);
        }

        #endregion
    }
}
