/*
 * Wraps one row of the top suppliers not-invoiced expenditure report. The amount, supplier id,
 * name, code and IsOther flag read and write through to
 * QvReportTopSuppliersNotInvoicedExpenditure. The wrapper adds a formatted amount and a display
 * name that combines name and code. Implicit conversions map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvReportTopSuppliersNotInvoicedExpenditure : SlObject<QvReportTopSuppliersNotInvoicedExpenditure>
    {
        #region Presentation properties

	public decimal ExpenditureLastMonth
	{
		get => Target.ExpenditureLastMonth;
		set => Target.ExpenditureLastMonth = value;
	}

	public string ExpenditureLastMonthToString => Target.ExpenditureLastMonth.ConvertToFormatedNumber();

	public int? SupplierId
	{
		get => Target.SupplierId;
		set => Target.SupplierId = value;
	}

	public string SupplierName
	{
		get => Target.SupplierName;
		set => Target.SupplierName = value;
	}

	public string SupplierCode
	{
		get => Target.SupplierCode;
		set => Target.SupplierCode = value;
	}

	public bool IsOther
	{
		get => Target.IsOther;
		set => Target.IsOther = value;
	}

	/// <summary>
	/// Rows that are not Other read as name then code in parentheses: SupplierName "Supplier A"
	/// with SupplierCode "S01" gives "Supplier A (S01)". A null code still leaves empty
	/// parentheses, as in "Supplier A ()", and SupplierId plays no part in the text.
	/// </summary>
	public string FormattedName => IsOther ? StaticProxy.Local.GetString("Report", "ExpenditureReport_Other_Text") : $"{SupplierName} ({SupplierCode})";

        #endregion

        public SlQvReportTopSuppliersNotInvoicedExpenditure()
        {
        }

        public SlQvReportTopSuppliersNotInvoicedExpenditure(QvReportTopSuppliersNotInvoicedExpenditure qvReport) : base(qvReport)
        {
        }

        public static implicit operator QvReportTopSuppliersNotInvoicedExpenditure(SlQvReportTopSuppliersNotInvoicedExpenditure slQvReport)
        {
            return slQvReport?.Target;
        }

        public static implicit operator SlQvReportTopSuppliersNotInvoicedExpenditure(QvReportTopSuppliersNotInvoicedExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopSuppliersNotInvoicedExpenditure(qvReport);
        }
    }
}
