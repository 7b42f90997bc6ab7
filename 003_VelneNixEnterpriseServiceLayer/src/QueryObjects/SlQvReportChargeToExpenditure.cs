/*
 * Wraps a charge-to-expenditure report row (QvReportChargeToExpenditure) as a service-layer
 * object. Its read-only properties all read from the wrapped Target. Each monthly expenditure
 * figure appears three ways: as a raw decimal marked [Invisible], as a formatted string tagged
 * with a month offset, and as an entry in a decimal list for JSON. GraphLabel and GraphValue build
 * a chart label from the charge name and company code, plus a formatted total. The two implicit
 * operators let a row and its wrapper stand in for each other, with null mapping to null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System.Collections.Generic;
using System.ComponentModel;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The key column names "ChargeName" and "CompanyCode" and the value name "TotalExpenditure"
    /// match property names of this class. Keep these strings in step if any of those properties is
    /// renamed.
    /// </summary>
    [ReportGraphKeyAndValueColumns(new string[] { "ChargeName", "CompanyCode" }, new string[] { "TotalExpenditure" })]
    [EntityRelatedTo(entityType: ReportEntityType.Charge)]
    public class SlQvReportChargeToExpenditure : SlObject<QvReportChargeToExpenditure>
    {
        [Invisible]
        public int Id
        {
            get { return Target.Id; }
        }

        [GraphLabel]
        public string GraphLabel
        {
            get
            {
                // Traces: no name and no code give an empty label, and name "Freight" with no code
                // gives just "Freight". Name "Freight" with code "C1" gives "Freight (C1)", and
                // code "C1" with an empty name reaches the last line and gives " (C1)" with a
                // leading space.
                if (string.IsNullOrEmpty(this.CompanyCode) && string.IsNullOrEmpty(ChargeName))
                {
                    return string.Empty;
                }
                else if (string.IsNullOrEmpty(this.CompanyCode))
                {
                    return this.ChargeName;
                }
                // Reached only when CompanyCode is non-empty; ChargeName may still be null or
                // empty here and is then written as nothing before the space.
                return $"{this.ChargeName} ({this.CompanyCode})";
            }
        }

        public string ChargeName
        {
            get { return Target.ChargeName; }
        }

        public string Description
        {
            get { return Target.Description; }
        }

        public string DeliveryLocationName
        {
            get { return Target.DeliveryLocationName; }
        }

        // The raw total is marked [Invisible]. GraphValue and TotalExpenditureToString both expose
        // the same amount as text through the same formatting extension, so they always return
        // identical strings.
        [Invisible]
        public decimal TotalExpenditure
        {
            get { return Target.TotalExpenditure; }
        }

        [GraphValue]
        public string GraphValue
        {
            get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        // Twelve raw monthly amounts in slots 01 to 12, each a direct read of the matching Target
        // field. The *ToString properties below pair each slot with a month offset, and
        // MonthlyExpendituresForJson reads all twelve again.
        [Invisible]
        public decimal MonthlyExpenditure01
        {
            get { return Target.MonthlyExpenditure01; }
        }

        [Invisible]
        public decimal MonthlyExpenditure02
        {
            get { return Target.MonthlyExpenditure02; }
        }

        [Invisible]
        public decimal MonthlyExpenditure03
        {
            get { return Target.MonthlyExpenditure03; }
        }

        [Invisible]
        public decimal MonthlyExpenditure04
        {
            get { return Target.MonthlyExpenditure04; }
        }

        [Invisible]
        public decimal MonthlyExpenditure05
        {
            get { return Target.MonthlyExpenditure05; }
        }

        [Invisible]
        public decimal MonthlyExpenditure06
        {
            get { return Target.MonthlyExpenditure06; }
        }

        [Invisible]
        public decimal MonthlyExpenditure07
        {
            get { return Target.MonthlyExpenditure07; }
        }

        [Invisible]
        public decimal MonthlyExpenditure08
        {
            get { return Target.MonthlyExpenditure08; }
        }

        [Invisible]
        public decimal MonthlyExpenditure09
        {
            get { return Target.MonthlyExpenditure09; }
        }

        [Invisible]
        public decimal MonthlyExpenditure10
        {
            get { return Target.MonthlyExpenditure10; }
        }

        [Invisible]
        public decimal MonthlyExpenditure11
        {
            get { return Target.MonthlyExpenditure11; }
        }

        [Invisible]
        public decimal MonthlyExpenditure12
        {
            get { return Target.MonthlyExpenditure12; }
        }

        // Within this class, the invoiced amounts have no formatted string counterparts; they are
        // read again only by MonthlyInvoicedForJson.
        [Invisible]
        public decimal MonthlyInvoiced01
        {
            get { return Target.MonthlyInvoiced01; }
        }

        [Invisible]
        public decimal MonthlyInvoiced02
        {
            get { return Target.MonthlyInvoiced02; }
        }

        [Invisible]
        public decimal MonthlyInvoiced03
        {
            get { return Target.MonthlyInvoiced03; }
        }

        [Invisible]
        public decimal MonthlyInvoiced04
        {
            get { return Target.MonthlyInvoiced04; }
        }

        [Invisible]
        public decimal MonthlyInvoiced05
        {
            get { return Target.MonthlyInvoiced05; }
        }

        [Invisible]
        public decimal MonthlyInvoiced06
        {
            get { return Target.MonthlyInvoiced06; }
        }

        [Invisible]
        public decimal MonthlyInvoiced07
        {
            get { return Target.MonthlyInvoiced07; }
        }

        [Invisible]
        public decimal MonthlyInvoiced08
        {
            get { return Target.MonthlyInvoiced08; }
        }

        [Invisible]
        public decimal MonthlyInvoiced09
        {
            get { return Target.MonthlyInvoiced09; }
        }

        [Invisible]
        public decimal MonthlyInvoiced10
        {
            get { return Target.MonthlyInvoiced10; }
        }

        [Invisible]
        public decimal MonthlyInvoiced11
        {
            get { return Target.MonthlyInvoiced11; }
        }

        [Invisible]
        public decimal MonthlyInvoiced12
        {
            get { return Target.MonthlyInvoiced12; }
        }

        // Besides being shown, CompanyCode feeds GraphLabel and is named as a key column in the
        // class attribute.
        public string CompanyCode
        {
            get { return Target.CompanyCode; }
        }

        public string TotalExpenditureToString
        {
            get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        // Offsets run from 0 for slot 01 down to -11 for slot 12, one step further back per slot.
        // Keep the slot number and offset in step when adding or moving one of these columns.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString
        {
            get { return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString
        {
            get { return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString
        {
            get { return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString
        {
            get { return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString
        {
            get { return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString
        {
            get { return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString
        {
            get { return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString
        {
            get { return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString
        {
            get { return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString
        {
            get { return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString
        {
            get { return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString
        {
            get { return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); }
        }

        // Builds the twelve expenditure values starting from the most negative offset: index 0 is
        // slot 12 (offset -11) and index 11 is slot 01 (offset 0).
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                var listResult = new List<decimal>();
                // Each amount is turned into text by ConvertToFormatedNumber and read back with
                // decimal.Parse under the current culture. The list therefore holds whatever that
                // text form keeps of the value, not the raw field.
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure12.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure11.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure10.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure09.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure08.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure07.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure06.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure05.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure04.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure03.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure02.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyExpenditure01.ConvertToFormatedNumber()));

                return listResult;
            }
        }

        // Uses the same order and text round trip as the expenditure list, from MonthlyInvoiced12
        // down to MonthlyInvoiced01, so the two lists line up index by index.
        [Invisible]
        public List<decimal> MonthlyInvoicedForJson
        {
            get
            {
                var listResult = new List<decimal>();
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced12.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced11.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced10.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced09.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced08.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced07.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced06.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced05.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced04.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced03.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced02.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(Target.MonthlyInvoiced01.ConvertToFormatedNumber()));

                return listResult;
            }
        }

        // Defers entirely to the base constructor; every property reads Target, so Target must be
        // set before any of them is read.
        public SlQvReportChargeToExpenditure() : base() { }

        // The row is handed straight to the base class, which is what Target then returns.
        public SlQvReportChargeToExpenditure(QvReportChargeToExpenditure qvReportChargeToExpenditure) : base(qvReportChargeToExpenditure)
        {

        }

        public static implicit operator QvReportChargeToExpenditure(SlQvReportChargeToExpenditure slQvReportChargeToExpenditure)
        {
            // Unwraps to the row held in Target; a null wrapper yields null instead of throwing.
            return slQvReportChargeToExpenditure?.Target;
        }

        public static implicit operator SlQvReportChargeToExpenditure(QvReportChargeToExpenditure qvReportChargeToExpenditure)
        {
            // A null row maps to null. Otherwise each conversion creates a new wrapper, so
            // converting the same row twice gives two distinct wrapper objects.
            return qvReportChargeToExpenditure == null ? null : new SlQvReportChargeToExpenditure(qvReportChargeToExpenditure);
        }
    }
}
