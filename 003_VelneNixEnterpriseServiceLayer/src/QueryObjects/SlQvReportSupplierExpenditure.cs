/*
 * Presents one supplier's expenditure report row to the service layer by reading every value
 * through the wrapped QvReportSupplierExpenditure held in the SlObject base as Target, so the
 * wrapper keeps no state of its own. The raw decimals are a total plus twelve numbered monthly
 * expenditure slots and twelve numbered monthly invoiced slots. The expenditure slots also have
 * formatted string versions tagged with DynamicMonthDisplayName offsets. Two list properties
 * gather the monthly slots in reverse slot order for JSON. Implicit conversions let callers pass
 * either the wrapper or the wrapped row, mapping null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Each property reads Target on every access, so values follow later changes to the wrapped
    /// row rather than a snapshot taken at construction.
    /// </summary>
    public class SlQvReportSupplierExpenditure : SlObject<QvReportSupplierExpenditure>
    {
        /// <summary>
        /// No member of this class has a setter, so the wrapper never changes the row; edits have
        /// to go to the Target object itself.
        /// </summary>
        [Invisible]
        public int SupplierId => base.Target.SupplierId;
        /// <summary>
        /// SupplierName is the only raw value here left without [Invisible].
        /// </summary>
        public string SupplierName => base.Target.SupplierName;
        [Invisible]
        public decimal TotalExpenditure => base.Target.TotalExpenditure;
        /// <summary>
        /// The slots are positional: the attribute offsets further down pair slot 01 with 0 and
        /// slot 12 with -11, and both JSON lists depend on this same 01 to 12 numbering.
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure01 => base.Target.MonthlyExpenditure01;
        [Invisible]
        public decimal MonthlyExpenditure02 => base.Target.MonthlyExpenditure02;
        [Invisible]
        public decimal MonthlyExpenditure03 => base.Target.MonthlyExpenditure03;
        [Invisible]
        public decimal MonthlyExpenditure04 => base.Target.MonthlyExpenditure04;
        [Invisible]
        public decimal MonthlyExpenditure05 => base.Target.MonthlyExpenditure05;
        [Invisible]
        public decimal MonthlyExpenditure06 => base.Target.MonthlyExpenditure06;
        [Invisible]
        public decimal MonthlyExpenditure07 => base.Target.MonthlyExpenditure07;
        [Invisible]
        public decimal MonthlyExpenditure08 => base.Target.MonthlyExpenditure08;
        [Invisible]
        public decimal MonthlyExpenditure09 => base.Target.MonthlyExpenditure09;
        [Invisible]
        public decimal MonthlyExpenditure10 => base.Target.MonthlyExpenditure10;
        [Invisible]
        public decimal MonthlyExpenditure11 => base.Target.MonthlyExpenditure11;
        [Invisible]
        public decimal MonthlyExpenditure12 => base.Target.MonthlyExpenditure12;
	
	    /// <summary>
	    /// The invoiced slots use the same 01 to 12 numbering as the expenditure slots but have no
	    /// formatted string counterparts here, so callers reach them only as raw decimals or
	    /// through MonthlyInvoicedForJson.
	    /// </summary>
	    [Invisible]
	    public decimal MonthlyInvoiced01 => base.Target.MonthlyInvoiced01;
	    [Invisible]
	    public decimal MonthlyInvoiced02 => base.Target.MonthlyInvoiced02;
	    [Invisible]
	    public decimal MonthlyInvoiced03 => base.Target.MonthlyInvoiced03;
	    [Invisible]
	    public decimal MonthlyInvoiced04 => base.Target.MonthlyInvoiced04;
	    [Invisible]
	    public decimal MonthlyInvoiced05 => base.Target.MonthlyInvoiced05;
	    [Invisible]
	    public decimal MonthlyInvoiced06 => base.Target.MonthlyInvoiced06;
	    [Invisible]
	    public decimal MonthlyInvoiced07 => base.Target.MonthlyInvoiced07;
	    [Invisible]
	    public decimal MonthlyInvoiced08 => base.Target.MonthlyInvoiced08;
	    [Invisible]
	    public decimal MonthlyInvoiced09 => base.Target.MonthlyInvoiced09;
	    [Invisible]
	    public decimal MonthlyInvoiced10 => base.Target.MonthlyInvoiced10;
	    [Invisible]
	    public decimal MonthlyInvoiced11 => base.Target.MonthlyInvoiced11;
	    [Invisible]
	    public decimal MonthlyInvoiced12 => base.Target.MonthlyInvoiced12;
	
	    /// <summary>
	    /// The ToString properties use ConvertToFormatedNumberAtViewPage, while the JSON lists
	    /// below use ConvertToFormatedNumber, so displayed text and charted numbers come from two
	    /// different formatting helpers.
	    /// </summary>
	    public string TotalExpenditureToString => base.Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage();
	
	    /// <summary>
	    /// CurrentMonthSubstruction drops by one per slot, from 0 on slot 01 to -11 on slot 12;
	    /// adding or reordering a slot means keeping this sequence and the JSON list order in step.
	    /// </summary>
	    [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
	    public string MonthlyExpenditure01ToString => base.Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage();
	    [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
	    public string MonthlyExpenditure02ToString => base.Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage();
	    [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
	    public string MonthlyExpenditure03ToString => base.Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString => base.Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString => base.Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString => base.Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString => base.Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString => base.Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString => base.Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString => base.Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString => base.Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage();
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString => base.Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage();
	
	    /// <summary>
	    /// Builds a new list of twelve values on each get, ordered from slot 12 down to slot 01,
	    /// which by the attribute offsets above runs from -11 to 0.
	    /// </summary>
	    [Invisible]
	    public List<decimal> MonthlyExpendituresForJson
	    {
	        get
	        {
	            // Worked order: res[0] holds MonthlyExpenditure12 and res[11] holds
	            // MonthlyExpenditure01.
	            List<decimal> res = new List<decimal>();
	            // Each value is formatted to text and parsed back, so the list carries whatever
	            // rounding ConvertToFormatedNumber applies; decimal.Parse reads with the current
	            // culture and throws if the text is null or not a number in that culture.
	            res.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
	            return res;
	        }
	    }
	
	    /// <summary>
	    /// Uses the same reversed order and format-then-parse round trip as
	    /// MonthlyExpendituresForJson, so index i of both lists refers to the same numbered slot.
	    /// </summary>
	    [Invisible]
	    public List<decimal> MonthlyInvoicedForJson
	    {
	        get
	        {
	            List<decimal> res = new List<decimal>();
	            res.Add(decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber()));
	            res.Add(decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber()));
	            return res;
	        }
	    }
	
	
	    /// <summary>
	    /// Target must be set before any property is read, since every property dereferences it.
	    /// </summary>
	    public SlQvReportSupplierExpenditure() { }
		
		/// <summary>
		/// Hands the row to the SlObject base; the properties reach it again through base.Target.
		/// </summary>
		public SlQvReportSupplierExpenditure(QvReportSupplierExpenditure qvReportSupplierExpenditure)
			: base(qvReportSupplierExpenditure)
		{
            
		}

		public static implicit operator QvReportSupplierExpenditure(SlQvReportSupplierExpenditure slQvReportSupplierExpenditure)
		{
			// A null wrapper converts to null instead of throwing; otherwise the row held as
			// Target comes back.
			return slQvReportSupplierExpenditure == null ? null : slQvReportSupplierExpenditure.Target;
		}

		public static implicit operator SlQvReportSupplierExpenditure(QvReportSupplierExpenditure qvReportSupplierExpenditure)
		{
			// Each conversion creates a new wrapper, so converting the same row twice gives two
			// distinct wrappers over it; null stays null.
			return qvReportSupplierExpenditure == null ? null : new SlQvReportSupplierExpenditure(qvReportSupplierExpenditure);
		}
    }
}
