/*
 * Wraps a QvReportChargeToExpenditureByDepartment row, giving read-only access to charge,
 * department and company fields, a total and twelve monthly decimals, each read from the inherited
 * Target on every call. The total and each month have a raw decimal marked Invisible and a text
 * version from ConvertToFormatedNumberAtViewPage. The monthly texts carry a month offset from 0
 * for slot 01 down to -11 for slot 12. Unlike the category wrapper, there is no list form of the
 * monthly values. Implicit conversions map between wrapper and row, turning null into null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using QvReportChargeToExpenditureByDepartment = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvReportChargeToExpenditureByDepartment;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Links this wrapper to ReportEntityType.PurchaseInvoiceChargeToExpediture, while the category
    /// wrapper uses PurchaseInvoiceCategoryExpenditure, so the two classes carry different entity
    /// types despite their similar shape.
    /// </summary>
    [EntityRelatedTo(VelneNix.Enterprise.BusinessLayer.Objects.Report.ReportEntityType.PurchaseInvoiceChargeToExpediture)]
    public class SlQvReportChargeToExpenditureByDepartment : SlObject<QvReportChargeToExpenditureByDepartment>
    {
        #region Properties

        /// <summary>
        /// Id Department
        /// </summary>
        [Invisible]
        public int DepartmentId { get { return Target.DepartmentId; } }

        /// <summary>
        /// Of the charge fields, only ChargeId is marked Invisible; ChargeName and Description are
        /// not.
        /// </summary>
        public string ChargeName { get { return Target.ChargeName; } }

        public string Description { get { return Target.Description; } }

        /// <summary>
        /// Charge Id
        /// </summary>
        [Invisible]
        public int ChargeId { get { return Target.ChargeId; } }

        /// <summary>
        /// DepartmentName and DepartmentCode are plain pass-throughs with no attribute, unlike
        /// DepartmentId.
        /// </summary>
        public string DepartmentName { get { return Target.DepartmentName; } }

        public string DepartmentCode { get { return Target.DepartmentCode; } }

        /// <summary>
        /// DepartmentLocation is marked Invisible here, while the category wrapper leaves its
        /// DepartmentLocation unmarked. Changing this mark affects only this class.
        /// </summary>
        [Invisible]
        public string DepartmentLocation { get { return Target.DepartmentLocation; } }

        /// <summary>
        /// Company ID
        /// </summary>
        [Invisible]
        public int Companyid { get { return Target.Companyid; } }

        /// <summary>
        /// CompanyName and DepartmentCompanyName are passed through from the row as two separate
        /// fields. This wrapper neither combines nor compares them.
        /// </summary>
        public string CompanyName { get { return Target.CompanyName; } }

        public string DepartmentCompanyName { get { return Target.DepartmentCompanyName; } }

        [Invisible]
        public decimal TotalExpenditure { get { return Target.TotalExpenditure; } }

        /// <summary>
        /// Reads Target.TotalExpenditure directly and formats it on every read, so it always
        /// reflects the same row value as TotalExpenditure. Note that this class uses the suffix
        /// String, while the category wrapper uses ToString.
        /// </summary>
        public string TotalExpenditureString { get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Monthly Expenditure 01
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure01 { get { return Target.MonthlyExpenditure01; } }

        /// <summary>
        /// Monthly Expenditure 02
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure02 { get { return Target.MonthlyExpenditure02; } }

        /// <summary>
        /// Monthly Expenditure 03
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure03 { get { return Target.MonthlyExpenditure03; } }

        /// <summary>
        /// Monthly Expenditure 04
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure04 { get { return Target.MonthlyExpenditure04; } }

        /// <summary>
        /// Monthly Expenditure 05
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure05 { get { return Target.MonthlyExpenditure05; } }

        /// <summary>
        /// Monthly Expenditure 06
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure06 { get { return Target.MonthlyExpenditure06; } }

        /// <summary>
        /// Monthly Expenditure 07
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure07 { get { return Target.MonthlyExpenditure07; } }

        /// <summary>
        /// Monthly Expenditure 08
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure08 { get { return Target.MonthlyExpenditure08; } }

        /// <summary>
        /// Monthly Expenditure 09
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure09 { get { return Target.MonthlyExpenditure09; } }

        /// <summary>
        /// Monthly Expenditure 10
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure10 { get { return Target.MonthlyExpenditure10; } }

        /// <summary>
        /// Monthly Expenditure 11
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure11 { get { return Target.MonthlyExpenditure11; } }

        /// <summary>
        /// Monthly Expenditure 12
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure12 { get { return Target.MonthlyExpenditure12; } }

        /// <summary>
        /// Slot N gets offset 1 - N. Slot 01 is 0, slot 06 is -5 and slot 12 is -11, matching the
        /// category wrapper slot for slot.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01String { get { return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02String { get { return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03String { get { return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04String { get { return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Slot 05 gives 1 - 5 = -4.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05String { get { return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06String { get { return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07String { get { return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08String { get { return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Slot 09 gives 1 - 9 = -8.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09String { get { return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10String { get { return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); } }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11String { get { return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); } }

        /// <summary>
        /// Last slot, offset -11, ending the descent that started at 0 for slot 01.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12String { get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); } }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Target as SlObject's parameterless constructor sets it. Every getter dereferences
        /// Target, so it must be assigned before any property is read.
        /// </summary>
        public SlQvReportChargeToExpenditureByDepartment() { }

        /// <summary>
        /// Hands the row to SlObject, and all getters then read it back as Target.
        /// </summary>
        public SlQvReportChargeToExpenditureByDepartment(QvReportChargeToExpenditureByDepartment qvReportItemExpenditure)
            : base(qvReportItemExpenditure)
        {
        }

        #endregion

        #region Implicit Conversions

        /// <summary>
        /// Returns the wrapped row itself. A null wrapper gives null instead of failing on reading
        /// Target.
        /// </summary>
        public static implicit operator QvReportChargeToExpenditureByDepartment(SlQvReportChargeToExpenditureByDepartment slQvReportItemExpenditureByCompany)
        {
            return slQvReportItemExpenditureByCompany == null ? null : slQvReportItemExpenditureByCompany.Target;
        }

        /// <summary>
        /// Creates a new wrapper per conversion, so the same row converted twice gives two distinct
        /// instances. A null row gives null.
        /// </summary>
        public static implicit operator SlQvReportChargeToExpenditureByDepartment(QvReportChargeToExpenditureByDepartment qvReportItemExpenditureByCompany)
        {
            return qvReportItemExpenditureByCompany == null ? null : new SlQvReportChargeToExpenditureByDepartment(qvReportItemExpenditureByCompany);
        }

        #endregion
    }
}
