/*
 * Presents a business-layer order approval row, tied to the PurchaseRequest report entity, as
 * service-layer properties covering the order, supplier, department, company, delivery and
 * approval step. Raw values such as the status and approval enums, total, threshold and dates sit
 * alongside string companions. Enums go through ToLocalizedString, numbers through
 * ConvertToFormatedNumberAtViewPage, and dates through the CSV date format. Every getter reads
 * Target on each access, and the implicit operators convert between wrapper and business object,
 * mapping null to null.
 */
using System;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.Common.Infrastructure;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  [EntityRelatedTo(ReportEntityType.PurchaseRequest)]
  public class SlQvOrderApproval : SlObject<BusinessLayer.QueryObjects.QvOrderApproval>
  {
    [Invisible]
    public int PurchaseRequestOrderId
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
    /// Status stays a typed enum for code that branches on it; StatusToString gives its localized
    /// text.
    /// </summary>
    [Invisible]
    public BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatus Status
    {
      get { return Target.Status; }
    }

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
    /// The conversion rate is exposed on its own; Total is returned as stored and is not multiplied
    /// by it here.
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

    /// <summary>
    /// DeliveryDate and DateRequested are non-nullable DateTime values taken from Target as they
    /// are.
    /// </summary>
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

    public String Notes
    {
      get { return Target.Notes; }
    }

    public String SupplierNotes
    {
      get { return Target.SupplierNotes; }
    }

    public String ApprovalRuleName
    {
      get { return Target.ApprovalRuleName; }
    }

    /// <summary>
    /// Nullable, so a missing threshold stays null here; only ThresholdToString maps it to text.
    /// </summary>
    [Invisible]
    public Decimal? Threshold
    {
      get { return Target.Threshold; }
    }

    /// <summary>
    /// A null threshold gives an empty string; a value is formatted with the parameterless
    /// ConvertToFormatedNumberAtViewPage overload, not with a unit-price format.
    /// </summary>
    public String ThresholdToString
    {
      get { return Target.Threshold != null ? Target.Threshold.Value.ConvertToFormatedNumberAtViewPage() : String.Empty; }
    }

    public String Department
    {
      get { return Target.Department; }
    }

    public Int32 VersionNumber
    {
      get { return Target.VersionNumber; }
    }

    [Invisible]
    public BusinessLayer.Objects.ApprovalRule.ApprovalProcessType ApprovalType
    {
      get { return Target.ApprovalType; }
    }

    [Invisible]
    public Int32 StepNumber
    {
      get { return Target.StepNumber; }
    }

    /// <summary>
    /// StepNumber and RequiredApprovals get plain ToString text with no localization, while the
    /// enum-typed step fields use ToLocalizedString.
    /// </summary>
    public string StepNumberToString
    {
      get { return Target.StepNumber.ToString(); }
    }

    [Invisible]
    public BusinessLayer.Objects.ApprovalRule.ApprovalRuleType StepType
    {
      get { return Target.StepType; }
    }

    [Invisible]
    public Int32 RequiredApprovals
    {
      get { return Target.RequiredApprovals; }
    }

    public String ApprovedBy
    {
      get { return Target.ApprovedBy; }
    }

    [Invisible]
    public DateTime ApprovedByDate
    {
      get { return Target.ApprovedByDate; }
    }

    /// <summary>
    /// Although it carries the approval status, this returns localized text rather than the
    /// underlying value, and the class exposes no raw property for it.
    /// </summary>
    public String ApprovalStatus
    {
      get { return Target.ApprovalStatus.ToLocalizedString(); }
    }

    public string ApprovalTypeToString
    {
      get { return Target.ApprovalType.ToLocalizedString(); }
    }

    public string StepTypeToString
    {
      get { return Target.StepType.ToLocalizedString(); }
    }

    /// <summary>
    /// Formats RequiredApprovals as a plain integer string; the property name says Approvers while
    /// the source is RequiredApprovals.
    /// </summary>
    public string RequiredApproversToString
    {
      get { return Target.RequiredApprovals.ToString(); }
    }

    /// <summary>
    /// Formats the stored date directly with CsvTableDateFormat, with no UTC-to-time-zone shift,
    /// unlike the audit dates on the item export.
    /// </summary>
    public String ApprovedByDateToString
    {
      get { return Target.ApprovedByDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
    }

    public string StatusToString
    {
      get { return Target.Status.ToLocalizedString(); }
    }

    /// <summary>
    /// Formats Total with the default view-page number format; the currency symbol and code are
    /// separate columns.
    /// </summary>
    public string TotalToString
    {
      get { return Target.Total.ConvertToFormatedNumberAtViewPage(); }
    }

    /// <summary>
    /// Formats the date as stored with CsvTableDateFormat, with no time-zone conversion;
    /// DateRequestedToString below does the same.
    /// </summary>
    public string DeliveryDateToString
    {
      get { return Target.DeliveryDate != null ? Target.DeliveryDate.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; }
    }

    public string DateRequestedToString
    {
      get { return Target.DateRequested != null ? Target.DateRequested.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty; }
    }

    public SlQvOrderApproval()
    { }

    public SlQvOrderApproval(BusinessLayer.QueryObjects.QvOrderApproval qvOrderApproval) : base(qvOrderApproval)
    { }

    /// <summary>
    /// Returns the same Target reference, so the caller and this wrapper share one business object.
    /// </summary>
    public static implicit operator BusinessLayer.QueryObjects.QvOrderApproval(SlQvOrderApproval slqvOrderApproval)
    {
      return slqvOrderApproval == null ? null : slqvOrderApproval.Target;
    }

    /// <summary>
    /// Each conversion of a non-null object allocates a new wrapper.
    /// </summary>
    public static implicit operator SlQvOrderApproval(BusinessLayer.QueryObjects.QvOrderApproval qvOrderApproval)
    {
      return qvOrderApproval == null ? null : new SlQvOrderApproval(qvOrderApproval);
    }
  }
}
