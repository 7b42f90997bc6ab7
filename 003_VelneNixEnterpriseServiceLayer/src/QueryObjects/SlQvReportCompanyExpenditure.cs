/*
 * Wraps a company expenditure report row (QvReportCompanyExpenditure) as a service-layer object
 * whose properties read the wrapped Target. Contact fields pass through unchanged. The
 * financial-year start is rendered with the configured CSV table date format. Each of the twelve
 * monthly amounts appears as an [Invisible] decimal, as a formatted string tagged with a month
 * offset, and as an entry in a decimal list for JSON. GraphLabel and GraphValue give a chart label
 * from name and code and the formatted total, and the implicit operators convert between row and
 * wrapper, with null mapping to null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// The key names "Name" and "Code" and the value name "TotalExpenditure" match property names
    /// here; keep them in step if those properties are renamed.
    /// </summary>
    [ReportGraphKeyAndValueColumns(new string[] { "Name", "Code" }, new string[] { "TotalExpenditure" })]
    [EntityRelatedTo(entityType: ReportEntityType.Company)]
    public class SlQvReportCompanyExpenditure : SlObject<QvReportCompanyExpenditure>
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
                // The label is empty only when both parts are empty. Otherwise both parts are
                // always written, so name "Acme" with no code gives "Acme ()" and code "A1" with
                // no name gives " (A1)".
                if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Code))
                {
                    return string.Empty;
                }

                return $"{Name} ({Code})";
            }
        }

        [GraphValue]
        public string GraphValue
        {
            // Uses the same formatting call as TotalExpenditureToString, so the two strings always
            // agree.
            get { return this.Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        public string Name
        {
            get { return Target.Name; }
        }

        public string Code
        {
            get { return Target.Code; }
        }

        public string Phone
        {
            get { return Target.Phone; }
        }

        public string Email
        {
            get { return Target.Email; }
        }

        // The raw nullable date is marked [Invisible]; the string property below is its displayed
        // form.
        [Invisible]
        public System.DateTime? StartOfCurrentFinancialYear
        {
            get { return Target.StartOfCurrentFinancialYear; }
        }

        public string StartOfCurrentFinancialYearToString
        {
            get
            {
                // A null start date yields an empty string. Otherwise the format string is read
                // from ShConfigurationManager.Instance on every call, so a changed setting shows
                // on the next read.
                if (StartOfCurrentFinancialYear.HasValue)
                {
                    return Target.StartOfCurrentFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                }

                return string.Empty;
            }
        }

        [Invisible]
        public decimal TotalExpenditure
        {
            get { return Target.TotalExpenditure; }
        }

        // Twelve raw monthly amounts, slots 01 to 12, each a direct read of the matching Target
        // field. MonthlyExpendituresForJson reads them back through these properties.
        [Invisible]
        public decimal MonthlyExpenditure01
        {
            get { return this.Target.MonthlyExpenditure01; }
        }

        [Invisible]
        public decimal MonthlyExpenditure02
        {
            get { return this.Target.MonthlyExpenditure02; }
        }

        [Invisible]
        public decimal MonthlyExpenditure03
        {
            get { return this.Target.MonthlyExpenditure03; }
        }

        [Invisible]
        public decimal MonthlyExpenditure04
        {
            get { return this.Target.MonthlyExpenditure04; }
        }

        [Invisible]
        public decimal MonthlyExpenditure05
        {
            get { return this.Target.MonthlyExpenditure05; }
        }

        [Invisible]
        public decimal MonthlyExpenditure06
        {
            get { return this.Target.MonthlyExpenditure06; }
        }

        [Invisible]
        public decimal MonthlyExpenditure07
        {
            get { return this.Target.MonthlyExpenditure07; }
        }

        [Invisible]
        public decimal MonthlyExpenditure08
        {
            get { return this.Target.MonthlyExpenditure08; }
        }

        [Invisible]
        public decimal MonthlyExpenditure09
        {
            get { return this.Target.MonthlyExpenditure09; }
        }

        [Invisible]
        public decimal MonthlyExpenditure10
        {
            get { return this.Target.MonthlyExpenditure10; }
        }

        [Invisible]
        public decimal MonthlyExpenditure11
        {
            get { return this.Target.MonthlyExpenditure11; }
        }

        [Invisible]
        public decimal MonthlyExpenditure12
        {
            get { return this.Target.MonthlyExpenditure12; }
        }

        public string TotalExpenditureToString
        {
            get { return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        // Offsets run from 0 for slot 01 down to -11 for slot 12, one step per slot. Keep slot
        // number and offset matched when editing these columns.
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

        // Lists slots in the order 01 to 12, so index 0 carries offset 0 and index 11 offset -11.
        // The charge report's list runs the other way, so code reading both series cannot assume a
        // shared order.
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                var listResult = new List<decimal>();

                // Reads through this class's own MonthlyExpenditureXX properties, which return the
                // same Target fields. Each amount goes to text via ConvertToFormatedNumber and
                // back through decimal.Parse under the current culture, so the list holds what
                // that text keeps of the value.
                listResult.Add(decimal.Parse(this.MonthlyExpenditure01.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure02.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure03.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure04.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure05.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure06.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure07.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure08.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure09.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure10.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure11.ConvertToFormatedNumber()));
                listResult.Add(decimal.Parse(this.MonthlyExpenditure12.ConvertToFormatedNumber()));

                return listResult;
            }
        }

        // Defers to the base constructor; Target must be set before any property is read, since
        // each one dereferences it.
        public SlQvReportCompanyExpenditure() : base() { }

        public SlQvReportCompanyExpenditure(QvReportCompanyExpenditure qvReportCompanyExpenditure) : base(qvReportCompanyExpenditure)
        {

        }

        public static implicit operator QvReportCompanyExpenditure(SlQvReportCompanyExpenditure slQvReportCompanyExpenditure)
        {
            // Returns the row held in Target, or null when the wrapper itself is null.
            return slQvReportCompanyExpenditure?.Target;
        }

        public static implicit operator SlQvReportCompanyExpenditure(QvReportCompanyExpenditure qvReportCompanyExpenditure)
        {
            // A null row maps to null; any other row gets a fresh wrapper on each conversion.
            return qvReportCompanyExpenditure == null ? null : new SlQvReportCompanyExpenditure(qvReportCompanyExpenditure);
        }
    }
}
