using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.Common.Infrastructure.ReportAttributes;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// SL para a consulta de despesas mensais de um CC
    /// </summary>
    [EntityRelatedTo(enumType: ReportEntityType.RptDepartmentExpenditure)]
    [ReportGraphKeyAndValueColumnsAttribute(key: new[]
    {
        "Name",
        "Code",
        "CompanyCode"
    },
      value: new[]
    {
        "TotalExpenditure"
    })]
    public class SlQvReportDepartmentExpenditure : SlObject<QvReportDepartmentExpenditure>
    {
        [Invisible]
        public int Id
        {
            get { return base.Target.Id; }
        }

        [GraphLabel]
        public string GraphLabel
        {
            get
            {
                // Empty only when all three parts are missing. With just one part present the
                // pattern still prints: Name "Sales", no Code and CompanyCode "C1" give "Sales ()"
                // with "C1" on a second line.
                if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Code) && string.IsNullOrEmpty(CompanyCode))
                {
                    return string.Empty;
                }

                // Environment.NewLine splits the label into two lines: name and code first,
                // company code second.
                return string.Format("{0} ({1}){2}{3}", Name, Code, Environment.NewLine, CompanyCode);
            }
        }

        [GraphValue]
        public string GraphValue
        {
            // Formatted text of the stored total, not of TotalExpenditureForCurrentYear.
            get { return base.Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        // Name, Code and CompanyCode are named by string in the class's graph key attribute, so
        // renaming any of these properties means updating those strings.
        public string Name
        {
            get { return base.Target.Name; }
        }

        public string Location
        {
            get { return base.Target.Location; }
        }

        public string Code
        {
            get { return base.Target.Code; }
        }

        public string CompanyName
        {
            get { return base.Target.CompanyName; }
        }

        public string CompanyCode
        {
            get { return base.Target.CompanyCode; }
        }

        public string CompanyPhone
        {
            get { return base.Target.CompanyPhone; }
        }

        public string CompanyEmail
        {
            get { return base.Target.CompanyEmail; }
        }

        [Invisible]
        public DateTime? StartOfCompanyFinancialYear
        {
            get { return base.Target.StartOfCompanyFinancialYear; }
        }

        public string StartOfCompanyFinancialYearToString
        {
            get
            {
                // Uses the configured CSV table date format. A null start gives an empty string.
                if (base.Target.StartOfCompanyFinancialYear != null)
                    return base.Target.StartOfCompanyFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                return string.Empty;
            }
        }

        // Named by string as the graph value column in the class attribute. Keep the property name
        // in step with it.
        [Invisible]
        public decimal TotalExpenditure
        {
            get { return base.Target.TotalExpenditure; }
        }

        [Invisible]
        public string TotalExpenditureForCurrentYearToString
        {
            get { return TotalExpenditureForCurrentYear.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public decimal TotalExpenditureForCurrentYear
        {
            get
            {
                // Recomputed from the twelve unformatted monthly slots on each read, so it need
                // not equal TotalExpenditure, which is read from Target as supplied.
                decimal totalExpenditureForCurrentYear = MonthlyExpenditure01
                    + MonthlyExpenditure02
                    + MonthlyExpenditure03
                    + MonthlyExpenditure04
                    + MonthlyExpenditure05
                    + MonthlyExpenditure06
                    + MonthlyExpenditure07
                    + MonthlyExpenditure08
                    + MonthlyExpenditure09
                    + MonthlyExpenditure10
                    + MonthlyExpenditure11
                    + MonthlyExpenditure12;

                return totalExpenditureForCurrentYear;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure01
        {
            get { return base.Target.MonthlyExpenditure01; }
        }

        [Invisible]
        public decimal MonthlyExpenditure02
        {
            get { return base.Target.MonthlyExpenditure02; }
        }

        [Invisible]
        public decimal MonthlyExpenditure03
        {
            get { return base.Target.MonthlyExpenditure03; }
        }

        [Invisible]
        public decimal MonthlyExpenditure04
        {
            get { return base.Target.MonthlyExpenditure04; }
        }

        [Invisible]
        public decimal MonthlyExpenditure05
        {
            get { return base.Target.MonthlyExpenditure05; }
        }

        [Invisible]
        public decimal MonthlyExpenditure06
        {
            get { return base.Target.MonthlyExpenditure06; }
        }

        [Invisible]
        public decimal MonthlyExpenditure07
        {
            get { return base.Target.MonthlyExpenditure07; }
        }

        [Invisible]
        public decimal MonthlyExpenditure08
        {
            get { return base.Target.MonthlyExpenditure08; }
        }

        [Invisible]
        public decimal MonthlyExpenditure09
        {
            get { return base.Target.MonthlyExpenditure09; }
        }

        [Invisible]
        public decimal MonthlyExpenditure10
        {
            get { return base.Target.MonthlyExpenditure10; }
        }

        [Invisible]
        public decimal MonthlyExpenditure11
        {
            get { return base.Target.MonthlyExpenditure11; }
        }

        [Invisible]
        public decimal MonthlyExpenditure12
        {
            get { return base.Target.MonthlyExpenditure12; }
        }

        [Invisible]
        public decimal MonthlyInvoiced01
        {
            get { return base.Target.MonthlyInvoiced01; }
        }

        [Invisible]
        public decimal MonthlyInvoiced02
        {
            get { return base.Target.MonthlyInvoiced02; }
        }

        [Invisible]
        public decimal MonthlyInvoiced03
        {
            get { return base.Target.MonthlyInvoiced03; }
        }

        [Invisible]
        public decimal MonthlyInvoiced04
        {
            get { return base.Target.MonthlyInvoiced04; }
        }

        [Invisible]
        public decimal MonthlyInvoiced05
        {
            get { return base.Target.MonthlyInvoiced05; }
        }

        [Invisible]
        public decimal MonthlyInvoiced06
        {
            get { return base.Target.MonthlyInvoiced06; }
        }

        [Invisible]
        public decimal MonthlyInvoiced07
        {
            get { return base.Target.MonthlyInvoiced07; }
        }

        [Invisible]
        public decimal MonthlyInvoiced08
        {
            get { return base.Target.MonthlyInvoiced08; }
        }

        [Invisible]
        public decimal MonthlyInvoiced09
        {
            get { return base.Target.MonthlyInvoiced09; }
        }

        [Invisible]
        public decimal MonthlyInvoiced10
        {
            get { return base.Target.MonthlyInvoiced10; }
        }

        [Invisible]
        public decimal MonthlyInvoiced11
        {
            get { return base.Target.MonthlyInvoiced11; }
        }

        [Invisible]
        public decimal MonthlyInvoiced12
        {
            get { return base.Target.MonthlyInvoiced12; }
        }

        [Invisible]
        public decimal? Limit
        {
            get { return base.Target.Limit; }
        }

        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // Newest first. Slot 12, the one labelled with offset 0, leads and slot 01 comes
                // last, the reverse of MonthlyExpenditures. The list is rebuilt on every read,
                // unlike the cached lists below. The parse round trip carries the same culture
                // rule as GetMontLimitByIndex.
                List<decimal> monthlyExpenditures = new List<decimal>();
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));

                return monthlyExpenditures;
            }
        }

        [Invisible]
        public List<decimal> MonthlyInvoicedForJson
        {
            get
            {
                // Same newest-first order as MonthlyExpendituresForJson, built from the invoiced
                // slots, and likewise rebuilt on every read.
                List<decimal> monthlyInvoiceds = new List<decimal>();
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced12.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced11.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced10.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced09.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced08.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced07.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced06.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced05.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced04.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced03.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced02.ConvertToFormatedNumber()));
                monthlyInvoiceds.Add(decimal.Parse(MonthlyInvoiced01.ConvertToFormatedNumber()));

                return monthlyInvoiceds;
            }
        }

        public string TotalExpenditureToString
        {
            get { return base.Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage(); }
        }

        // Offsets run from -11 for slot 01 up to 0 for slot 12, the same offsets MonthNames passes
        // to GetMonthName. So slot 12 is the reference month and slot 01 is eleven months before
        // it.
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure01ToString
        {
            get { return base.Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure02ToString
        {
            get { return base.Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure03ToString
        {
            get { return base.Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure04ToString
        {
            get { return base.Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure05ToString
        {
            get { return base.Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure06ToString
        {
            get { return base.Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure07ToString
        {
            get { return base.Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure08ToString
        {
            get { return base.Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure09ToString
        {
            get { return base.Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure10ToString
        {
            get { return base.Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure11ToString
        {
            get { return base.Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage(); }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure12ToString
        {
            get { return base.Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get { return base.Target.CurrentFinancialPeriodType; }
            // The only setter on this wrapper. It writes straight through to Target.
            set { base.Target.CurrentFinancialPeriodType = value; }
        }

        public string CurrentFinancialPeriodTypeToString
        {
            get { return base.Target.CurrentFinancialPeriodType.ToLocalizedString(); }
        }

        [Invisible]
        public decimal? MonthlyLimit01
        {
            get { return base.Target.MonthlyLimit01; }
        }

        [Invisible]
        public decimal? MonthlyLimit02
        {
            get { return base.Target.MonthlyLimit02; }
        }

        [Invisible]
        public decimal? MonthlyLimit03
        {
            get { return base.Target.MonthlyLimit03; }
        }

        [Invisible]
        public decimal? MonthlyLimit04
        {
            get { return base.Target.MonthlyLimit04; }
        }

        [Invisible]
        public decimal? MonthlyLimit05
        {
            get { return base.Target.MonthlyLimit05; }
        }

        [Invisible]
        public decimal? MonthlyLimit06
        {
            get { return base.Target.MonthlyLimit06; }
        }

        [Invisible]
        public decimal? MonthlyLimit07
        {
            get { return base.Target.MonthlyLimit07; }
        }

        [Invisible]
        public decimal? MonthlyLimit08
        {
            get { return base.Target.MonthlyLimit08; }
        }

        [Invisible]
        public decimal? MonthlyLimit09
        {
            get { return base.Target.MonthlyLimit09; }
        }

        [Invisible]
        public decimal? MonthlyLimit10
        {
            get { return base.Target.MonthlyLimit10; }
        }

        [Invisible]
        public decimal? MonthlyLimit11
        {
            get { return base.Target.MonthlyLimit11; }
        }

        [Invisible]
        public decimal? MonthlyLimit12
        {
            get { return base.Target.MonthlyLimit12; }
        }

        public string MonthlyLimit01ToString
        {
            get { return base.Target.MonthlyLimit01.ConvertToFormatedNumberAtViewPage(); }
        }

        public string MonthlyLimit02ToString
        {
            get { return base.Target.MonthlyLimit02.ConvertToFormatedNumberAtViewPage(); }
        }

        public string MonthlyLimit03ToString
        {
            get { return base.Target.MonthlyLimit03.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit04ToString
        {
            get { return base.Target.MonthlyLimit04.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit05ToString
        {
            get { return base.Target.MonthlyLimit05.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit06ToString
        {
            get { return base.Target.MonthlyLimit06.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit07ToString
        {
            get { return base.Target.MonthlyLimit07.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit08ToString
        {
            get { return base.Target.MonthlyLimit08.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit09ToString
        {
            get { return base.Target.MonthlyLimit09.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit10ToString
        {
            get { return base.Target.MonthlyLimit10.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit11ToString
        {
            get { return base.Target.MonthlyLimit11.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public string MonthlyLimit12ToString
        {
            get { return base.Target.MonthlyLimit12.ConvertToFormatedNumberAtViewPage(); }
        }

        [Invisible]
        public int CompanyId
        {
            get { return base.Target.CompanyId; }
        }

        [Invisible]
        public int Level
        {
            get { return base.Target.Level; }
        }

        [Invisible]
        public string MasterDepartmentName
        {
            get { return base.Target.MasterDepartmentName; }
        }

        [Invisible]
        public string MasterDepartmentCode
        {
            get { return base.Target.MasterDepartmentCode; }
        }

        public string TotalLimit
        {
            get
            {
                // A missing total limit shows as an empty string.
                if (base.Target.TotalLimit != null)
                    return base.Target.TotalLimit.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        public string RemainingLimit
        {
            get
            {
                // A missing remaining limit shows as an empty string.
                if (base.Target.RemainingLimit != null)
                    return base.Target.RemainingLimit.ConvertToFormatedNumberAtViewPage();
                else
                    return string.Empty;
            }
        }

        #region Lists

        private List<decimal> monthlyExpenditures = null;

        [Invisible]
        public List<decimal> MonthlyExpenditures
        {
            get
            {
                // Built once per instance in slot order 01 to 12, oldest first, which matches
                // MonthNames. Later changes to Target are not picked up by this list.
                if(monthlyExpenditures == null)
                {
                    monthlyExpenditures = new List<decimal>();
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                    monthlyExpenditures.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));
                }

                return monthlyExpenditures;
            }
        }

        private List<decimal?> monthlyLimits = null;

        [Invisible]
        public List<decimal?> MonthlyLimits
        {
            get
            {
                // Cached after the first read, like MonthlyExpenditures. The window is fixed at
                // that moment and does not move even if the month changes while this instance
                // lives.
                if(monthlyLimits == null)
                {
                    monthlyLimits = new List<decimal?>();

                    // Without a financial year start, the window ends at the current month taken
                    // in UTC, not server local time.
                    DateTime currentDate = DateTime.UtcNow;
                    if (StartOfCompanyFinancialYear.HasValue)
                    {
                        DateTime endOfCompanyFinancialYear = StartOfCompanyFinancialYear.Value;
                        endOfCompanyFinancialYear = endOfCompanyFinancialYear.AddYears(1);
                        // The reference month becomes the last month of the financial year. A
                        // start of 1 April 2023 gives 1 April 2024 and then 1 March 2024, so the
                        // window is April 2023 to March 2024. A start of 29 February 2024 gives 28
                        // February 2025 and then 28 January 2025, so the month is still right.
                        currentDate = endOfCompanyFinancialYear.AddMonths(-1);
                    }

                    monthlyLimits = new List<decimal?>();
                    // Indices run from currentDate.Month - 11 to currentDate.Month, which is
                    // anywhere from -10 up to 12. GetMontLimitByIndex folds zero and negative
                    // indices back onto the twelve slots. For example, reference month 3 gives -8
                    // to 3, which reads MonthlyLimit04 through MonthlyLimit12 and then 01, 02, 03.
                    // So limit slots follow the calendar month number, while the list runs oldest
                    // first like MonthNames.
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 11));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 10));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 9));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 8));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 7));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 6));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 5));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 4));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 3));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 2));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month - 1));
                    monthlyLimits.Add(GetMontLimitByIndex(currentDate.Month));
                }
                    
                return monthlyLimits;
            }
        }

        // Accepts a calendar month 1 to 12, or 0 down to -11 for months of the previous year,
        // where n maps to slot 12 + n (0 to 12, -1 to 11, -8 to 04). Any other value returns null,
        // the same result as a month with no limit. Each present value goes through
        // ConvertToFormatedNumber and then decimal.Parse under the current culture, so the
        // formatted text must parse in that culture or this throws FormatException.
        public decimal? GetMontLimitByIndex(int monthId)
        {
            switch (monthId)
            {
                case 1: return MonthlyLimit01.HasValue ? decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 2: return MonthlyLimit02.HasValue ? decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 3: return MonthlyLimit03.HasValue ? decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 4: return MonthlyLimit04.HasValue ? decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 5: return MonthlyLimit05.HasValue ? decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 6: return MonthlyLimit06.HasValue ? decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 7: return MonthlyLimit07.HasValue ? decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 8: return MonthlyLimit08.HasValue ? decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 9: return MonthlyLimit09.HasValue ? decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 10: return MonthlyLimit10.HasValue ? decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 11: return MonthlyLimit11.HasValue ? decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case 12: return MonthlyLimit12.HasValue ? decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber()) : (decimal?)null;
                // Zero arises when the reference month is 11, since 11 - 11 = 0. It stands for the
                // December before, slot 12.
                case 0: return MonthlyLimit12.HasValue ? decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber()) : (decimal?)null;

                case -1: return MonthlyLimit11.HasValue ? decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -2: return MonthlyLimit10.HasValue ? decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -3: return MonthlyLimit09.HasValue ? decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -4: return MonthlyLimit08.HasValue ? decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -5: return MonthlyLimit07.HasValue ? decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -6: return MonthlyLimit06.HasValue ? decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -7: return MonthlyLimit05.HasValue ? decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -8: return MonthlyLimit04.HasValue ? decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -9: return MonthlyLimit03.HasValue ? decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -10: return MonthlyLimit02.HasValue ? decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber()) : (decimal?)null;
                case -11: return MonthlyLimit01.HasValue ? decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber()) : (decimal?)null;
                default: return null;
            }

        }

        private List<string> monthNames = null;

        [Invisible]
        public List<string> MonthNames
        {
            get
            {
                // Built on first read and cached for the life of this instance, so the labels keep
                // the month that was current at that moment.
                if(monthNames == null)
                {
                    monthNames = new List<string>();

                    DateTime currentDate = DateTime.UtcNow;
                    // Same reference month rule as MonthlyLimits. Keeping the two identical is
                    // what lines each label up with its limit.
                    if (StartOfCompanyFinancialYear.HasValue)
                    {
                        DateTime endOfCompanyFinancialYear = StartOfCompanyFinancialYear.Value;
                        endOfCompanyFinancialYear = endOfCompanyFinancialYear.AddYears(1);
                        currentDate = endOfCompanyFinancialYear.AddMonths(-1);
                    }

                    monthNames = new List<string>();
                    // Oldest month first. With reference month March 2024 this yields "04/2023" up
                    // to "03/2024".
                    monthNames.Add(GetMonthName(currentDate, -11));
                    monthNames.Add(GetMonthName(currentDate, -10));
                    monthNames.Add(GetMonthName(currentDate, -9));
                    monthNames.Add(GetMonthName(currentDate, -8));
                    monthNames.Add(GetMonthName(currentDate, -7));
                    monthNames.Add(GetMonthName(currentDate, -6));
                    monthNames.Add(GetMonthName(currentDate, -5));
                    monthNames.Add(GetMonthName(currentDate, -4));
                    monthNames.Add(GetMonthName(currentDate, -3));
                    monthNames.Add(GetMonthName(currentDate, -2));
                    monthNames.Add(GetMonthName(currentDate, -1));
                    monthNames.Add(GetMonthName(currentDate, 0));
                }
                    
                return monthNames;
            }
        }

        // Only the month and year of the shifted date are used, so AddMonths clamping the day (31
        // March 2024 minus one month gives 29 February 2024) cannot change the result. The year
        // rolls with the month: January 2024 with -1 gives "12/2023". The switch zero-pads the
        // month, and the year is written in full.
        public static string GetMonthName(DateTime date, int monthsChange)
        {
            DateTime datetimeToUse = date;
            if (monthsChange != 0)
            {
                datetimeToUse = datetimeToUse.AddMonths(monthsChange);
            }

            string monthYearFormat = "{0}/{1}";

            switch (datetimeToUse.Month)
            {
                case 1: return string.Format(monthYearFormat, "01", datetimeToUse.Year);
                case 2: return string.Format(monthYearFormat, "02", datetimeToUse.Year);
                case 3: return string.Format(monthYearFormat, "03", datetimeToUse.Year);
                case 4: return string.Format(monthYearFormat, "04", datetimeToUse.Year);
                case 5: return string.Format(monthYearFormat, "05", datetimeToUse.Year);
                case 6: return string.Format(monthYearFormat, "06", datetimeToUse.Year);
                case 7: return string.Format(monthYearFormat, "07", datetimeToUse.Year);
                case 8: return string.Format(monthYearFormat, "08", datetimeToUse.Year);
                case 9: return string.Format(monthYearFormat, "09", datetimeToUse.Year);
                case 10: return string.Format(monthYearFormat, "10", datetimeToUse.Year);
                case 11: return string.Format(monthYearFormat, "11", datetimeToUse.Year);
                case 12: return string.Format(monthYearFormat, "12", datetimeToUse.Year);
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Construtores

        public SlQvReportDepartmentExpenditure()
        {

        }

        public SlQvReportDepartmentExpenditure(QvReportDepartmentExpenditure qvReportDepartmentExpenditure) : base(qvReportDepartmentExpenditure)
        {

        }

        #endregion

        #region Conversão de ServiceLayer para BusinessLayer

        // Null converts to null. Otherwise the wrapped Target instance itself is returned, so
        // changes made through the wrapper, such as CurrentFinancialPeriodType, are seen on both
        // sides.
        public static implicit operator QvReportDepartmentExpenditure(SlQvReportDepartmentExpenditure slQvReportDepartmentExpenditure)
        {
            return slQvReportDepartmentExpenditure == null ? null : slQvReportDepartmentExpenditure.Target;
        }

        #endregion

        #region Conversão de BusinessLayer para ServiceLayer

        // Each conversion builds a new wrapper, so cached lists such as MonthNames and
        // MonthlyLimits start empty again and are rebuilt on first read.
        public static implicit operator SlQvReportDepartmentExpenditure(QvReportDepartmentExpenditure qvReportDepartmentExpenditure)
        {
            return qvReportDepartmentExpenditure == null ? null : new SlQvReportDepartmentExpenditure(qvReportDepartmentExpenditure);
        }

        #endregion
    }
}
