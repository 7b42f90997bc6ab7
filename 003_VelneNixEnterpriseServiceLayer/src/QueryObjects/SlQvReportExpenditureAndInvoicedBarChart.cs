using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Shared.WebCommon.Extensions;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// This is a view over the report row held as Target. Most members read straight through to the
    /// target, so they show its current state; the three cached month lists are the exception.
    /// Columns 01 to 12 of expenditure and invoiced are positions in a twelve-month window, oldest
    /// first. MonthlyLimitNN columns are treated as calendar months, and MonthlyLimits reorders
    /// them into window order.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.QvReportExpenditureAndInvoicedBarChart)]
    [ReportGraphKeyAndValueColumnsAttribute(keyProperties: new string[] { nameof(Name), nameof(Code), nameof(CompanyCode) }, valueProperties: new string[] { nameof(TotalExpenditure) })]
    public class SlQvReportExpenditureAndInvoicedBarChart : SlObject<QvReportExpenditureAndInvoicedBarChart>
    {
        [Invisible]
        public Int32 Id
        {
            get { return base.Target.Id; }
        }
        [GraphLabel]
        public String GraphLabel
        {
            get
            {
                // The label is empty only when all three parts are empty. Otherwise missing parts
                // leave gaps: a Name of "Sales" alone gives "Sales ()" and an empty second line.
                // With Code "S1" and CompanyCode "C1" the label is "Sales (S1)" over "C1".
                if (String.IsNullOrEmpty(Name) && String.IsNullOrEmpty(Code) && String.IsNullOrEmpty(CompanyCode))
                {
                    return String.Empty;
                }
                else
                    return $"{Name} ({Code}){Environment.NewLine}{CompanyCode}";
            }
        }
        public String Name
        {
            get { return base.Target.Name; }
        }
        public String Location
        {
            get { return base.Target.Location; }
        }
        public String Code
        {
            get { return base.Target.Code; }
        }
        public String CompanyName
        {
            get { return base.Target.CompanyName; }
        }
        public String CompanyCode
        {
            get { return base.Target.CompanyCode; }
        }
        public String CompanyPhone
        {
            get { return base.Target.CompanyPhone; }
        }
        public String CompanyEmail
        {
            get { return base.Target.CompanyEmail; }
        }
        [Invisible]
        public DateTime? StartOfCompanyFinancialYear
        {
            get { return base.Target.StartOfCompanyFinancialYear; }
        }
        public String StartOfCompanyFinancialYearToString
        {
            // This is empty when no financial-year start is set; otherwise it uses the configured
            // CSV table date format.
            get { if (base.Target.StartOfCompanyFinancialYear.HasValue) return base.Target.StartOfCompanyFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); else return String.Empty; }
        }
        [Invisible]
        public Decimal TotalExpenditure
        {
            get { return base.Target.TotalExpenditure; }
            // Writes go straight to the target, so TotalExpenditureToString and
            // TotalUnInvoicedToString pick up the new value on their next read.
            set { base.Target.TotalExpenditure = value; }
        }
        [Invisible]
        public Decimal TotalInvoiced
        {
            get { return base.Target.TotalInvoiced; }
            set { base.Target.TotalInvoiced = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure01
        {
            get { return base.Target.MonthlyExpenditure01; }
            // Writes go to the target. The ForJson and ToString lists see the change on their next
            // read, but an already built MonthlyExpenditures list does not.
            set { base.Target.MonthlyExpenditure01 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure02
        {
            get { return base.Target.MonthlyExpenditure02; }
            set { base.Target.MonthlyExpenditure02 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure03
        {
            get { return base.Target.MonthlyExpenditure03; }
            set { base.Target.MonthlyExpenditure03 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure04
        {
            get { return base.Target.MonthlyExpenditure04; }
            set { base.Target.MonthlyExpenditure04 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure05
        {
            get { return base.Target.MonthlyExpenditure05; }
            set { base.Target.MonthlyExpenditure05 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure06
        {
            get { return base.Target.MonthlyExpenditure06; }
            set { base.Target.MonthlyExpenditure06 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure07
        {
            get { return base.Target.MonthlyExpenditure07; }
            set { base.Target.MonthlyExpenditure07 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure08
        {
            get { return base.Target.MonthlyExpenditure08; }
            set { base.Target.MonthlyExpenditure08 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure09
        {
            get { return base.Target.MonthlyExpenditure09; }
            set { base.Target.MonthlyExpenditure09 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure10
        {
            get { return base.Target.MonthlyExpenditure10; }
            set { base.Target.MonthlyExpenditure10 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure11
        {
            get { return base.Target.MonthlyExpenditure11; }
            set { base.Target.MonthlyExpenditure11 = value; }
        }
        [Invisible]
        public Decimal MonthlyExpenditure12
        {
            get { return base.Target.MonthlyExpenditure12; }
            set { base.Target.MonthlyExpenditure12 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced01
        {
            get { return base.Target.MonthlyInvoiced01; }
            set { base.Target.MonthlyInvoiced01 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced02
        {
            get { return base.Target.MonthlyInvoiced02; }
            set { base.Target.MonthlyInvoiced02 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced03
        {
            get { return base.Target.MonthlyInvoiced03; }
            set { base.Target.MonthlyInvoiced03 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced04
        {
            get { return base.Target.MonthlyInvoiced04; }
            set { base.Target.MonthlyInvoiced04 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced05
        {
            get { return base.Target.MonthlyInvoiced05; }
            set { base.Target.MonthlyInvoiced05 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced06
        {
            get { return base.Target.MonthlyInvoiced06; }
            set { base.Target.MonthlyInvoiced06 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced07
        {
            get { return base.Target.MonthlyInvoiced07; }
            set { base.Target.MonthlyInvoiced07 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced08
        {
            get { return base.Target.MonthlyInvoiced08; }
            set { base.Target.MonthlyInvoiced08 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced09
        {
            get { return base.Target.MonthlyInvoiced09; }
            set { base.Target.MonthlyInvoiced09 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced10
        {
            get { return base.Target.MonthlyInvoiced10; }
            set { base.Target.MonthlyInvoiced10 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced11
        {
            get { return base.Target.MonthlyInvoiced11; }
            set { base.Target.MonthlyInvoiced11 = value; }
        }
        [Invisible]
        public Decimal MonthlyInvoiced12
        {
            get { return base.Target.MonthlyInvoiced12; }
            set { base.Target.MonthlyInvoiced12 = value; }
        }
        [Invisible]
        public Decimal? Limit
        {
            get { return base.Target.Limit; }
        }
        [Invisible]
        public List<Decimal> MonthlyExpendituresForJson
        {
            get
            {
                List<Decimal> monthlyExpenditures = new List<Decimal>();
                // Formatting then parsing turns each amount into the value as formatted. The text
                // must be a number under the current culture, or Decimal.Parse throws
                // FormatException. Entries are in column order 01 to 12, oldest month first.
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber("")));
                monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber("")));
                return monthlyExpenditures;
            }
        }
        [Invisible]
        public List<Decimal> MonthlyInvoicedForJson
        {
            get
            {
                List<Decimal> monthlyInvoiced = new List<Decimal>();
                // This uses the same conversion and order as MonthlyExpendituresForJson, so index
                // i of both lists refers to the same month.
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber("")));
                monthlyInvoiced.Add(Decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber("")));
                return monthlyInvoiced;
            }
        }
        [Invisible]
        public List<Decimal> MonthlyUnInvoicedForJson
        {
            get
            {
                List<Decimal> monthlyUnInvoiced = new List<Decimal>();
                // Un-invoiced is expenditure minus invoiced, taken before formatting so that the
                // formatting applies once, to the difference. It is negative when more was
                // invoiced than spent: 1,000 spent and 1,200 invoiced gives -200.
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure01 - MonthlyInvoiced01).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure02 - MonthlyInvoiced02).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure03 - MonthlyInvoiced03).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure04 - MonthlyInvoiced04).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure05 - MonthlyInvoiced05).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure06 - MonthlyInvoiced06).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure07 - MonthlyInvoiced07).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure08 - MonthlyInvoiced08).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure09 - MonthlyInvoiced09).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure10 - MonthlyInvoiced10).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure11 - MonthlyInvoiced11).ConvertToFormatedNumber("")));
                monthlyUnInvoiced.Add(Decimal.Parse((MonthlyExpenditure12 - MonthlyInvoiced12).ConvertToFormatedNumber("")));
                return monthlyUnInvoiced;
            }
        }
        [Invisible]
        public List<String> MonthlyExpendituresToStringForJson
        {
            get
            {
                List<String> monthlyExpenditures = new List<String>();
                // This holds display text for the same twelve months, in the same order as the
                // numeric list, so index i of each refers to one month.
                monthlyExpenditures.Add(MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(""));
                monthlyExpenditures.Add(MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(""));
                return monthlyExpenditures;
            }
        }
        [Invisible]
        public List<String> MonthlyInvoicedToStringForJson
        {
            get
            {
                List<String> monthlyInvoiced = new List<String>();
                monthlyInvoiced.Add(MonthlyInvoiced01.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced02.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced03.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced04.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced05.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced06.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced07.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced08.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced09.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced10.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced11.ConvertToFormatedNumberAtViewPage(""));
                monthlyInvoiced.Add(MonthlyInvoiced12.ConvertToFormatedNumberAtViewPage(""));
                return monthlyInvoiced;
            }
        }
        [Invisible]
        public List<String> MonthlyUnInvoicedToStringForJson
        {
            get
            {
                List<String> monthlyUnInvoiced = new List<String>();
                // The difference is taken on the raw amounts before formatting, as in
                // MonthlyUnInvoicedForJson.
                monthlyUnInvoiced.Add((MonthlyExpenditure01 - MonthlyInvoiced01).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure02 - MonthlyInvoiced02).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure03 - MonthlyInvoiced03).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure04 - MonthlyInvoiced04).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure05 - MonthlyInvoiced05).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure06 - MonthlyInvoiced06).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure07 - MonthlyInvoiced07).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure08 - MonthlyInvoiced08).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure09 - MonthlyInvoiced09).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure10 - MonthlyInvoiced10).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure11 - MonthlyInvoiced11).ConvertToFormatedNumberAtViewPage(""));
                monthlyUnInvoiced.Add((MonthlyExpenditure12 - MonthlyInvoiced12).ConvertToFormatedNumberAtViewPage(""));
                return monthlyUnInvoiced;
            }
        }
        #region Propriedades
        public String TotalExpenditureToString { get => base.Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(""); }
        public String TotalInvoicedToString { get => base.Target.TotalInvoiced.ConvertToFormatedNumberAtViewPage(""); }
        // The difference is taken on the raw totals before formatting. It is negative when the
        // invoiced total exceeds expenditure.
        public String TotalUnInvoicedToString { get => (base.Target.TotalExpenditure - base.Target.TotalInvoiced).ConvertToFormatedNumberAtViewPage(""); }

        // Offsets -11 through 0 label columns 01 to 12, from eleven months before the last month
        // of the window up to that last month. This matches the order of MonthNames. Keep each
        // offset paired with its column number.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public String MonthlyExpenditure01ToString { get => base.Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public String MonthlyExpenditure02ToString { get => base.Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public String MonthlyExpenditure03ToString { get => base.Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public String MonthlyExpenditure04ToString { get => base.Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public String MonthlyExpenditure05ToString { get => base.Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public String MonthlyExpenditure06ToString { get => base.Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public String MonthlyExpenditure07ToString { get => base.Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public String MonthlyExpenditure08ToString { get => base.Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public String MonthlyExpenditure09ToString { get => base.Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public String MonthlyExpenditure10ToString { get => base.Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public String MonthlyExpenditure11ToString { get => base.Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(""); }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public String MonthlyExpenditure12ToString { get => base.Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(""); }

        [Invisible]
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType { get => base.Target.CurrentFinancialPeriodType; set { base.Target.CurrentFinancialPeriodType = value; } }
        public String CurrentFinancialPeriodTypeToString { get => base.Target.CurrentFinancialPeriodType.ToLocalizedString(); }

        [Invisible]
        public Decimal? MonthlyLimit01 { get => base.Target.MonthlyLimit01; }
        [Invisible]
        public Decimal? MonthlyLimit02 { get => base.Target.MonthlyLimit02; }
        [Invisible]
        public Decimal? MonthlyLimit03 { get => base.Target.MonthlyLimit03; }
        [Invisible]
        public Decimal? MonthlyLimit04 { get => base.Target.MonthlyLimit04; }
        [Invisible]
        public Decimal? MonthlyLimit05 { get => base.Target.MonthlyLimit05; }
        [Invisible]
        public Decimal? MonthlyLimit06 { get => base.Target.MonthlyLimit06; }
        [Invisible]
        public Decimal? MonthlyLimit07 { get => base.Target.MonthlyLimit07; }
        [Invisible]
        public Decimal? MonthlyLimit08 { get => base.Target.MonthlyLimit08; }
        [Invisible]
        public Decimal? MonthlyLimit09 { get => base.Target.MonthlyLimit09; }
        [Invisible]
        public Decimal? MonthlyLimit10 { get => base.Target.MonthlyLimit10; }
        [Invisible]
        public Decimal? MonthlyLimit11 { get => base.Target.MonthlyLimit11; }
        [Invisible]
        public Decimal? MonthlyLimit12 { get => base.Target.MonthlyLimit12; }

        public String MonthlyLimit01ToString { get => base.Target.MonthlyLimit01.ConvertToFormatedNumberAtViewPage(""); }
        public String MonthlyLimit02ToString { get => base.Target.MonthlyLimit02.ConvertToFormatedNumberAtViewPage(""); }
        public String MonthlyLimit03ToString { get => base.Target.MonthlyLimit03.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit04ToString { get => base.Target.MonthlyLimit04.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit05ToString { get => base.Target.MonthlyLimit05.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit06ToString { get => base.Target.MonthlyLimit06.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit07ToString { get => base.Target.MonthlyLimit07.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit08ToString { get => base.Target.MonthlyLimit08.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit09ToString { get => base.Target.MonthlyLimit09.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit10ToString { get => base.Target.MonthlyLimit10.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit11ToString { get => base.Target.MonthlyLimit11.ConvertToFormatedNumberAtViewPage(""); }
        [Invisible]
        public String MonthlyLimit12ToString { get => base.Target.MonthlyLimit12.ConvertToFormatedNumberAtViewPage(""); }

        [Invisible]
        public Int32 CompanyId { get => base.Target.CompanyId; }
        [Invisible]
        public Int32 Level { get => base.Target.Level; }
        [Invisible]
        public String MasterDepartmentName { get => base.Target.MasterDepartmentName; }
        [Invisible]
        public String MasterDepartmentCode { get => base.Target.MasterDepartmentCode; }

        public String TotalLimit
        {
            get
            {
                // A missing total limit shows as an empty string rather than a formatted number,
                // so no limit and a limit of 0 stay distinct.
                if (base.Target.TotalLimit.HasValue)
                    return base.Target.TotalLimit.ConvertToFormatedNumberAtViewPage("");
                else
                    return String.Empty;
            }
        }
        public String RemainingLimit
        {
            get
            {
                // As with TotalLimit, a missing remaining limit gives an empty string.
                if (base.Target.RemainingLimit.HasValue)
                    return base.Target.RemainingLimit.ConvertToFormatedNumberAtViewPage("");
                else
                    return String.Empty;
            }
        }

        [Invisible]
        public List<Decimal> MonthlyExpenditures
        {
            get
            {
                // The list is built once and cached. The MonthlyExpenditureNN setters write to the
                // target but do not clear this list, so values set after the first read are
                // missing here. MonthlyExpendituresForJson rebuilds on every read instead.
                if (monthlyExpenditures == null)
                {
                    monthlyExpenditures = new List<Decimal>();
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber("")));
                    monthlyExpenditures.Add(Decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber("")));
                }
                return monthlyExpenditures;
            }
        }
        [Invisible]
        public List<Decimal?> MonthlyLimits
        {
            get
            {
                // The list is built on first read and cached for the life of this wrapper, so the
                // clock at that first read fixes the window.
                if (monthlyLimits == null)
                {
                    monthlyLimits = new List<Decimal?>();

                    // The window ends in the month before the next start of the financial year.
                    // With no start set, it ends in the current UTC month. Using UTC means the
                    // month can differ from local time near a month boundary. This block must
                    // match the one in MonthNames, or the labels and limits drift apart.
                    DateTime date = DateTime.UtcNow;
                    if (this.StartOfCompanyFinancialYear.HasValue)
                    {
                        var startOfFinancialYear = this.StartOfCompanyFinancialYear.Value;
                        var nextYear = startOfFinancialYear.AddYears(1);
                        // With a start of 1 April 2023, this gives 1 March 2024 and a window from
                        // April 2023 to March 2024. AddMonths keeps the month right even when it
                        // clamps the day: a start of 31 January gives 31 January of the next year,
                        // then 31 December.
                        var endOfFinancialYear = nextYear.AddMonths(-1);
                        date = endOfFinancialYear;
                    }

                    this.monthlyLimits = new List<Decimal?>();
                    // Indices run from date.Month - 11 up to date.Month, so the list comes out
                    // oldest month first, in the same order as MonthNames and the
                    // MonthlyExpenditureNN columns. For a window ending in March the indices are
                    // -8 to 3. That gives MonthlyLimit04 to MonthlyLimit12 and then MonthlyLimit01
                    // to MonthlyLimit03, which is April of the previous year through March.
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 11));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 10));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 9));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 8));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 7));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 6));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 5));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 4));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 3));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 2));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month - 1));
                    monthlyLimits.Add(this.GetMontLimitByIndex(date.Month));
                }
                return monthlyLimits;
            }
        }
        // Maps a month index to a limit column. MonthlyLimitNN is keyed by calendar month, so 1 to
        // 12 pick that month directly, and 0 to -11 wrap to the same month of the previous year by
        // adding 12. So 0 gives MonthlyLimit12, -1 gives MonthlyLimit11 and -11 gives
        // MonthlyLimit01. Any index outside -11 to 12 returns null, and so does a column with no
        // limit. Non-null values go through the same format-then-parse step as the expenditure
        // lists. Decimal.Parse throws FormatException if the formatted text is not a number under
        // the current culture.
        public Decimal? GetMontLimitByIndex(Int32 monthId)
        {
            switch (monthId)
            {
                case 1:
                    return MonthlyLimit01 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber(""));
                case 2:
                    return MonthlyLimit02 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber(""));
                case 3:
                    return MonthlyLimit03 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber(""));
                case 4:
                    return MonthlyLimit04 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber(""));
                case 5:
                    return MonthlyLimit05 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber(""));
                case 6:
                    return MonthlyLimit06 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber(""));
                case 7:
                    return MonthlyLimit07 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber(""));
                case 8:
                    return MonthlyLimit08 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber(""));
                case 9:
                    return MonthlyLimit09 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber(""));
                case 10:
                    return MonthlyLimit10 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber(""));
                case 11:
                    return MonthlyLimit11 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber(""));
                case 12:
                    return MonthlyLimit12 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber(""));

                // Indices of zero and below occur when the window reaches into the previous
                // calendar year. The column is the index plus 12, so -3 selects MonthlyLimit09.
                case 0:
                    return MonthlyLimit12 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber(""));
                case -1:
                    return MonthlyLimit11 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber(""));
                case -2:
                    return MonthlyLimit10 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber(""));
                case -3:
                    return MonthlyLimit09 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber(""));
                case -4:
                    return MonthlyLimit08 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber(""));
                case -5:
                    return MonthlyLimit07 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber(""));
                case -6:
                    return MonthlyLimit06 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber(""));
                case -7:
                    return MonthlyLimit05 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber(""));
                case -8:
                    return MonthlyLimit04 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber(""));
                case -9:
                    return MonthlyLimit03 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber(""));
                case -10:
                    return MonthlyLimit02 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber(""));
                case -11:
                    return MonthlyLimit01 == null ? (Decimal?)null :
                        Decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber(""));

                default:
                    return null;
            }
        }

        [Invisible]
        public List<String> MonthNames
        {
            get
            {
                if (monthNames == null)
                {
                    monthNames = new List<string>();
                    // This uses the same end-of-window rule as MonthlyLimits, so keep the two in
                    // step and each name stays over its own limit. The clock is read once and the
                    // result is cached, so an instance kept across a month change keeps the old
                    // window.
                    DateTime date = DateTime.UtcNow;
                    if (this.StartOfCompanyFinancialYear.HasValue)
                    {
                        var startOfFinancialYear = this.StartOfCompanyFinancialYear.Value;
                        var nextYear = startOfFinancialYear.AddYears(1);
                        var endOfFinancialYear = nextYear.AddMonths(-1);
                        date = endOfFinancialYear;
                    }

                    this.monthNames = new List<string>();
                    monthNames.Add(GetMonthName(date, -11));
                    monthNames.Add(GetMonthName(date, -10));
                    monthNames.Add(GetMonthName(date, -9));
                    monthNames.Add(GetMonthName(date, -8));
                    monthNames.Add(GetMonthName(date, -7));
                    monthNames.Add(GetMonthName(date, -6));
                    monthNames.Add(GetMonthName(date, -5));
                    monthNames.Add(GetMonthName(date, -4));
                    monthNames.Add(GetMonthName(date, -3));
                    monthNames.Add(GetMonthName(date, -2));
                    monthNames.Add(GetMonthName(date, -1));
                    monthNames.Add(GetMonthName(date, 0));
                }
                return monthNames;
            }
        }
        // This formats the month that lies monthsChange months from date as a two-digit month and
        // a four-digit year. For example, March 2024 with -11 gives "04/2023". AddMonths crosses
        // year boundaries, so the year in the label follows the shifted month.
        public static String GetMonthName(DateTime date, Int32 monthsChange)
        {
            var newDate = date;

            if (monthsChange != 0)
            {
                newDate = newDate.AddMonths(monthsChange);
            }
            String monthTemplate = "{0}/{1}";
            switch (newDate.Month)
            {
                case 1:
                    return String.Format(monthTemplate, "01", newDate.Year);
                case 2:
                    return String.Format(monthTemplate, "02", newDate.Year);
                case 3:
                    return String.Format(monthTemplate, "03", newDate.Year);
                case 4:
                    return String.Format(monthTemplate, "04", newDate.Year);
                case 5:
                    return String.Format(monthTemplate, "05", newDate.Year);
                case 6:
                    return String.Format(monthTemplate, "06", newDate.Year);
                case 7:
                    return String.Format(monthTemplate, "07", newDate.Year);
                case 8:
                    return String.Format(monthTemplate, "08", newDate.Year);
                case 9:
                    return String.Format(monthTemplate, "09", newDate.Year);
                case 10:
                    return String.Format(monthTemplate, "10", newDate.Year);
                case 11:
                    return String.Format(monthTemplate, "11", newDate.Year);
                case 12:
                    return String.Format(monthTemplate, "12", newDate.Year);
                default:
                    return string.Empty;
            }
        }

        // These are lazily filled caches, where null means not built yet. Nothing in this class
        // resets them once built.
        private List<Decimal> monthlyExpenditures;
        private List<Decimal?> monthlyLimits;
        private List<String> monthNames;
        #endregion
        #region Construtores
        public SlQvReportExpenditureAndInvoicedBarChart()
            : base()
        {
        }
        public SlQvReportExpenditureAndInvoicedBarChart(QvReportExpenditureAndInvoicedBarChart qvReportExpenditureAndInvoicedBarChart)
            : base(qvReportExpenditureAndInvoicedBarChart)
        {
        }
        #endregion

        #region Operadores de Conversão
        public static implicit operator QvReportExpenditureAndInvoicedBarChart(SlQvReportExpenditureAndInvoicedBarChart slQvReportExpenditureAndInvoicedBarChart)
        {
            return slQvReportExpenditureAndInvoicedBarChart == null ? null : slQvReportExpenditureAndInvoicedBarChart.Target;
        }
        // Each conversion wraps the target in a new instance, so cached month lists are not shared
        // between wrappers of the same target. Null converts to null in both directions.
        public static implicit operator SlQvReportExpenditureAndInvoicedBarChart(QvReportExpenditureAndInvoicedBarChart qvReportExpenditureAndInvoicedBarChart)
        {
            return qvReportExpenditureAndInvoicedBarChart == null ? null : new SlQvReportExpenditureAndInvoicedBarChart(qvReportExpenditureAndInvoicedBarChart);
        }
        #endregion
    }
}
