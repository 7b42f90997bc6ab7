/*
 * Wraps a business-layer expenditure record, reached through Target, and exposes it as properties
 * for a twelve-month expenditure chart and its table. Most properties pass values straight through
 * to Target, and some setters write back to it. The ...ToString properties turn the same values
 * into display strings. MonthlyExpenditures, MonthlyLimits and MonthNames build twelve-entry lists
 * that line up by position. MonthlyLimits and MonthNames count back eleven months from the same
 * anchor month to the anchor itself. The three lists are built on first read and cached, while the
 * two ...ForJson lists are rebuilt on every read. The implicit operators convert between this
 * wrapper and the business object, and a null on either side gives a null.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
using VelneNix.Shared.ServiceLayer;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Each instance holds one business object, Target, and keeps the cached lists in three private
    /// fields, so the cached values belong to that one instance.
    /// </summary>
    [EntityRelatedToAttribute(ReportEntityType.SlQvExpenditureForLast12MonthsChart)]
    public class SlQvExpenditureForLast12MonthsChart : SlObject<QvExpenditureForLast12MonthsChart>
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor; the base class decides what Target holds in this case.
        /// </summary>
        public SlQvExpenditureForLast12MonthsChart()
            : base()
        {
        }

        /// <summary>
        /// Wraps an existing business object, which then serves as Target for every property below.
        /// The implicit conversion from the business type also goes through this constructor.
        /// </summary>
        public SlQvExpenditureForLast12MonthsChart(QvExpenditureForLast12MonthsChart blObject)
            : base(blObject)
        {
        }

        #endregion

        #region Properties

        [Invisible]
        public int Id
        {
            get
            {
                return Target.Id;
            }
        }

        /// <summary>
        /// Chart label built from Name, Code and CompanyCode, with a line break before the company
        /// code.
        /// </summary>
        [GraphLabel]
        public string GraphLabel
        {
            get
            {
                // The label is empty only when all three parts are null or empty. If just one part
                // is missing, the rest of the template stays, so an empty Code still yields "Name
                // ()" on the first line.
                if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Code) && string.IsNullOrEmpty(CompanyCode))
                {
                    return string.Empty;
                }
                // Example: Name "Sales", Code "S1" and CompanyCode "C9" give "Sales (S1)", then a
                // line break, then "C9". The break is Environment.NewLine, so it depends on the
                // host platform.
                return $"{Name} ({Code}){System.Environment.NewLine}{CompanyCode}";
            }
        }

        public string Name
        {
            get
            {
                return Target.Name;
            }
        }

        public string Location
        {
            get
            {
                return Target.Location;
            }
        }

        public string Code
        {
            get
            {
                return Target.Code;
            }
        }

        public string CompanyName
        {
            get
            {
                return Target.CompanyName;
            }
        }

        public string CompanyCode
        {
            get
            {
                return Target.CompanyCode;
            }
        }

        public string CompanyPhone
        {
            get
            {
                return Target.CompanyPhone;
            }
        }

        public string CompanyEmail
        {
            get
            {
                return Target.CompanyEmail;
            }
        }

        /// <summary>
        /// Nullable start of the company's financial year. When it is set, MonthlyLimits and
        /// MonthNames use it to choose their anchor month instead of the current UTC date.
        /// </summary>
        [Invisible]
        public DateTime? StartOfCompanyFinancialYear
        {
            get
            {
                return Target.StartOfCompanyFinancialYear;
            }
        }

        /// <summary>
        /// Text form of the financial-year start, formatted with the CSV table date format from the
        /// shared configuration manager.
        /// </summary>
        public string StartOfCompanyFinancialYearToString
        {
            get
            {
                // A missing start date gives an empty string instead of a formatted date.
                if (Target.StartOfCompanyFinancialYear.HasValue)
                    return Target.StartOfCompanyFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike most values here, this setter writes straight through to Target, so callers can
        /// change the total on the wrapped object.
        /// </summary>
        [Invisible]
        public decimal TotalExpenditure
        {
            get
            {
                return Target.TotalExpenditure;
            }
            set
            {
                Target.TotalExpenditure = value;
            }
        }

        /// <summary>
        /// The twelve MonthlyExpenditureNN values are read and written on Target. Going by the
        /// offsets on the ...ToString properties below, 01 is the oldest month and 12 the newest. A
        /// change made after MonthlyExpenditures has first been read does not show up in that
        /// cached list.
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure01
        {
            get
            {
                return Target.MonthlyExpenditure01;
            }
            set
            {
                Target.MonthlyExpenditure01 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure02
        {
            get
            {
                return Target.MonthlyExpenditure02;
            }
            set
            {
                Target.MonthlyExpenditure02 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure03
        {
            get
            {
                return Target.MonthlyExpenditure03;
            }
            set
            {
                Target.MonthlyExpenditure03 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure04
        {
            get
            {
                return Target.MonthlyExpenditure04;
            }
            set
            {
                Target.MonthlyExpenditure04 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure05
        {
            get
            {
                return Target.MonthlyExpenditure05;
            }
            set
            {
                Target.MonthlyExpenditure05 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure06
        {
            get
            {
                return Target.MonthlyExpenditure06;
            }
            set
            {
                Target.MonthlyExpenditure06 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure07
        {
            get
            {
                return Target.MonthlyExpenditure07;
            }
            set
            {
                Target.MonthlyExpenditure07 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure08
        {
            get
            {
                return Target.MonthlyExpenditure08;
            }
            set
            {
                Target.MonthlyExpenditure08 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure09
        {
            get
            {
                return Target.MonthlyExpenditure09;
            }
            set
            {
                Target.MonthlyExpenditure09 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure10
        {
            get
            {
                return Target.MonthlyExpenditure10;
            }
            set
            {
                Target.MonthlyExpenditure10 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure11
        {
            get
            {
                return Target.MonthlyExpenditure11;
            }
            set
            {
                Target.MonthlyExpenditure11 = value;
            }
        }

        [Invisible]
        public decimal MonthlyExpenditure12
        {
            get
            {
                return Target.MonthlyExpenditure12;
            }
            set
            {
                Target.MonthlyExpenditure12 = value;
            }
        }

        /// <summary>
        /// Nullable single limit taken as-is from Target, apart from the twelve per-month limits
        /// further down.
        /// </summary>
        [Invisible]
        public decimal? Limit
        {
            get
            {
                return Target.Limit;
            }
        }

        /// <summary>
        /// Builds a new list of the twelve monthly values on every read, in order 01 to 12, so it
        /// always reflects the current Target values.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                var monthlyExpenditures = new List<decimal>();

                // Each value is formatted with ConvertToFormatedNumber and then parsed back with
                // decimal.Parse, so the list holds the number as that formatting leaves it. The
                // formatted text has to parse under the current culture, or this line throws.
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

                return monthlyExpenditures;
            }
        }

        /// <summary>
        /// Display-text counterpart of MonthlyExpendituresForJson, in the same 01 to 12 order and
        /// rebuilt on every read.
        /// </summary>
        [Invisible]
        public List<string> MonthlyExpendituresToStringForJson
        {
            get
            {
                var monthlyExpendituresToString = new List<string>();

                monthlyExpendituresToString.Add(MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage());
                monthlyExpendituresToString.Add(MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage());
                return monthlyExpendituresToString;
            }
        }

        /// <summary>
        /// Total as display text, formatted the same way as the monthly ...ToString values.
        /// </summary>
        public string TotalExpenditureToString
        {
            get
            {
                return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// The DynamicMonthDisplayName offsets run from -11 on MonthlyExpenditure01ToString up to 0
        /// on MonthlyExpenditure12ToString. This is the same oldest-to-newest order that MonthNames
        /// uses.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure01ToString
        {
            get
            {
                return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure02ToString
        {
            get
            {
                return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure03ToString
        {
            get
            {
                return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure04ToString
        {
            get
            {
                return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure05ToString
        {
            get
            {
                return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure06ToString
        {
            get
            {
                return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure07ToString
        {
            get
            {
                return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure08ToString
        {
            get
            {
                return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure09ToString
        {
            get
            {
                return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure10ToString
        {
            get
            {
                return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage();
            }
        }

        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure11ToString
        {
            get
            {
                return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// Offset 0 marks the anchor month, the newest of the twelve.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure12ToString
        {
            get
            {
                return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// Read and written through to Target, like the expenditure values.
        /// </summary>
        [Invisible]
        public FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get
            {
                return Target.CurrentFinancialPeriodType;
            }
            set
            {
                Target.CurrentFinancialPeriodType = value;
            }
        }

        /// <summary>
        /// Localized display text for the current financial period type.
        /// </summary>
        public string CurrentFinancialPeriodTypeToString
        {
            get
            {
                return Target.CurrentFinancialPeriodType.ToLocalizedString();
            }
        }

        /// <summary>
        /// Per-month limits, each of which may be null. GetMontLimitByIndex treats the NN suffix as
        /// a calendar month number from 1 to 12, not as a position counted from the oldest month.
        /// </summary>
        [Invisible]
        public decimal? MonthlyLimit01
        {
            get
            {
                return Target.MonthlyLimit01;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit02
        {
            get
            {
                return Target.MonthlyLimit02;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit03
        {
            get
            {
                return Target.MonthlyLimit03;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit04
        {
            get
            {
                return Target.MonthlyLimit04;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit05
        {
            get
            {
                return Target.MonthlyLimit05;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit06
        {
            get
            {
                return Target.MonthlyLimit06;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit07
        {
            get
            {
                return Target.MonthlyLimit07;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit08
        {
            get
            {
                return Target.MonthlyLimit08;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit09
        {
            get
            {
                return Target.MonthlyLimit09;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit10
        {
            get
            {
                return Target.MonthlyLimit10;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit11
        {
            get
            {
                return Target.MonthlyLimit11;
            }
        }

        [Invisible]
        public decimal? MonthlyLimit12
        {
            get
            {
                return Target.MonthlyLimit12;
            }
        }

        /// <summary>
        /// Limit display strings. They keep a nullable value and use the same formatting helper as
        /// the expenditures.
        /// </summary>
        public string MonthlyLimit01ToString
        {
            get
            {
                return Target.MonthlyLimit01.ConvertToFormatedNumberAtViewPage();
            }
        }

        public string MonthlyLimit02ToString
        {
            get
            {
                return Target.MonthlyLimit02.ConvertToFormatedNumberAtViewPage();
            }
        }

        public string MonthlyLimit03ToString
        {
            get
            {
                return Target.MonthlyLimit03.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit04ToString
        {
            get
            {
                return Target.MonthlyLimit04.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit05ToString
        {
            get
            {
                return Target.MonthlyLimit05.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit06ToString
        {
            get
            {
                return Target.MonthlyLimit06.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit07ToString
        {
            get
            {
                return Target.MonthlyLimit07.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit08ToString
        {
            get
            {
                return Target.MonthlyLimit08.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit09ToString
        {
            get
            {
                return Target.MonthlyLimit09.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit10ToString
        {
            get
            {
                return Target.MonthlyLimit10.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit11ToString
        {
            get
            {
                return Target.MonthlyLimit11.ConvertToFormatedNumberAtViewPage();
            }
        }

        [Invisible]
        public string MonthlyLimit12ToString
        {
            get
            {
                return Target.MonthlyLimit12.ConvertToFormatedNumberAtViewPage();
            }
        }

        /// <summary>
        /// Plain pass-through identifiers and hierarchy data from Target, with no formatting.
        /// </summary>
        [Invisible]
        public int CompanyId
        {
            get
            {
                return Target.CompanyId;
            }
        }

        [Invisible]
        public int Level
        {
            get
            {
                return Target.Level;
            }
        }

        [Invisible]
        public string MasterDepartmentName
        {
            get
            {
                return Target.MasterDepartmentName;
            }
        }

        [Invisible]
        public string MasterDepartmentCode
        {
            get
            {
                return Target.MasterDepartmentCode;
            }
        }

        /// <summary>
        /// Returns an empty string when Target has no total limit, and otherwise the formatted
        /// value.
        /// </summary>
        public string TotalLimit
        {
            get
            {
                if (Target.TotalLimit.HasValue)
                    return Target.TotalLimit.ConvertToFormatedNumberAtViewPage();
                return string.Empty;
            }
        }

        /// <summary>
        /// Same rule as TotalLimit: a null remaining limit becomes an empty string.
        /// </summary>
        public string RemainingLimit
        {
            get
            {
                if (Target.RemainingLimit.HasValue)
                    return Target.RemainingLimit.ConvertToFormatedNumberAtViewPage();
                return string.Empty;
            }
        }

        /// <summary>
        /// Cache for MonthlyExpenditures. It stays null until the first read and is never cleared
        /// afterwards.
        /// </summary>
        List<decimal> monthlyExpenditures;
        [Invisible]
        public List<decimal> MonthlyExpenditures
        {
            get
            {
                // The list is built only once per instance. Later reads return the same list
                // object, so a caller that changes it changes what every later reader sees.
                if (monthlyExpenditures is null)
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

        /// <summary>
        /// Cache for MonthlyLimits, filled on first read and kept for the life of the instance.
        /// </summary>
        List<decimal?> monthlyLimits;
        [Invisible]
        public List<decimal?> MonthlyLimits
        {
            get
            {
                // As with the other caches, the limits are worked out once. The anchor month
                // depends on the current UTC date at that first read.
                if (monthlyLimits is null)
                {
                    monthlyLimits = new List<decimal?>();

                    // With no financial-year start, the anchor is the current UTC month, so the
                    // twelve limits end at the current month.
                    var now = DateTime.UtcNow;
                    // With a start date, the anchor is eleven months after the start, which is the
                    // last month of that financial year. Example: a start in April gives an anchor
                    // in March of the next year, so now.Month is 3.
                    if (StartOfCompanyFinancialYear.HasValue)
                        now = StartOfCompanyFinancialYear.Value.AddYears(1).AddMonths(-1);

                    // The indices run from now.Month - 11 up to now.Month. With now.Month = 3 they
                    // are -8 through 3. GetMontLimitByIndex maps these to MonthlyLimit04 through
                    // MonthlyLimit12 and then MonthlyLimit01 through MonthlyLimit03, in that
                    // order, lining up with MonthNames.
                    monthlyLimits = new List<decimal?>
                    {
                        GetMontLimitByIndex(now.Month - 11),
                        GetMontLimitByIndex(now.Month - 10),
                        GetMontLimitByIndex(now.Month - 9),
                        GetMontLimitByIndex(now.Month - 8),
                        GetMontLimitByIndex(now.Month - 7),
                        GetMontLimitByIndex(now.Month - 6),
                        GetMontLimitByIndex(now.Month - 5),
                        GetMontLimitByIndex(now.Month - 4),
                        GetMontLimitByIndex(now.Month - 3),
                        GetMontLimitByIndex(now.Month - 2),
                        GetMontLimitByIndex(now.Month - 1),
                        GetMontLimitByIndex(now.Month)
                    };
                }

                return monthlyLimits;
            }
        }

        /// <summary>
        /// Maps a month index to the matching MonthlyLimitNN. The value is round-tripped through
        /// ConvertToFormatedNumber and decimal.Parse, as the expenditures are, and a null limit
        /// stays null.
        /// </summary>
        public decimal? GetMontLimitByIndex(int monthId)
        {
            // Indices 1 to 12 pick the calendar month directly. Indices 0 down to -11 wrap around
            // by adding 12, so 0 gives month 12, -1 gives 11 and -11 gives 1.
            switch (monthId)
            {
                case 1:

                    return MonthlyLimit01 != null ? decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 2:
                    return MonthlyLimit02 != null ? decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 3:
                    return MonthlyLimit03 != null ? decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 4:
                    return MonthlyLimit04 != null ? decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 5:
                    return MonthlyLimit05 != null ? decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 6:
                    return MonthlyLimit06 != null ? decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 7:
                    return MonthlyLimit07 != null ? decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 8:
                    return MonthlyLimit08 != null ? decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 9:
                    return MonthlyLimit09 != null ? decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 10:
                    return MonthlyLimit10 != null ? decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 11:
                    return MonthlyLimit11 != null ? decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case 12:
                    return MonthlyLimit12 != null ? decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                // Index 0 comes from anchor month 1 minus one, meaning December of the year
                // before, which is why it reads MonthlyLimit12.
                case 0:

                    return MonthlyLimit12 != null ? decimal.Parse(MonthlyLimit12.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -1:
                    return MonthlyLimit11 != null ? decimal.Parse(MonthlyLimit11.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -2:
                    return MonthlyLimit10 != null ? decimal.Parse(MonthlyLimit10.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -3:
                    return MonthlyLimit09 != null ? decimal.Parse(MonthlyLimit09.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -4:
                    return MonthlyLimit08 != null ? decimal.Parse(MonthlyLimit08.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -5:
                    return MonthlyLimit07 != null ? decimal.Parse(MonthlyLimit07.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -6:
                    return MonthlyLimit06 != null ? decimal.Parse(MonthlyLimit06.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -7:
                    return MonthlyLimit05 != null ? decimal.Parse(MonthlyLimit05.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -8:
                    return MonthlyLimit04 != null ? decimal.Parse(MonthlyLimit04.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -9:
                    return MonthlyLimit03 != null ? decimal.Parse(MonthlyLimit03.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -10:
                    return MonthlyLimit02 != null ? decimal.Parse(MonthlyLimit02.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                case -11:
                    return MonthlyLimit01 != null ? decimal.Parse(MonthlyLimit01.Value.ConvertToFormatedNumber())
                                                                : (decimal?)null;
                // Any index outside -11 to 12 returns null instead of throwing. Called from
                // MonthlyLimits, the index stays between -10 and 12, because now.Month is always 1
                // to 12.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Cache for MonthNames, built on first read with the same anchor rule as MonthlyLimits.
        /// </summary>
        List<string> monthNames;
        [Invisible]
        public List<string> MonthNames
        {
            get
            {
                if (monthNames is null)
                {
                    monthNames = new List<string>();

                    // Same anchor as MonthlyLimits: the current UTC date, or eleven months after
                    // the financial-year start when one is set. This keeps each name in line with
                    // the limit at the same position.
                    var now = DateTime.UtcNow;
                    if (StartOfCompanyFinancialYear.HasValue)
                        now = StartOfCompanyFinancialYear.Value.AddYears(1).AddMonths(-1);

                    // Offsets from -11 to 0 give the oldest month first. With an anchor in March,
                    // the first entry is April of the year before and the last is March of the
                    // anchor year.
                    monthNames = new List<string>
                    {
                        GetMonthName(now, -11),
                        GetMonthName(now, -10),
                        GetMonthName(now, -9),
                        GetMonthName(now, -8),
                        GetMonthName(now, -7),
                        GetMonthName(now, -6),
                        GetMonthName(now, -5),
                        GetMonthName(now, -4),
                        GetMonthName(now, -3),
                        GetMonthName(now, -2),
                        GetMonthName(now, -1),
                        GetMonthName(now, 0)
                    };
                }

                return monthNames;
            }
        }

        /// <summary>
        /// Formats the month that lies monthsChange months from date as a two-digit month, a slash
        /// and the year. AddMonths carries the year across boundaries, so stepping back from
        /// January lands in December of the previous year.
        /// </summary>
        public static string GetMonthName(DateTime date, int monthsChange)
        {
            var nextDate = date;
            // An offset of zero leaves the date unchanged and formats the anchor month itself.
            if (monthsChange != 0)
                nextDate = nextDate.AddMonths(monthsChange);

            // The first placeholder takes the zero-padded month text and the second takes the
            // integer year. Month 4 of year Y gives "04/Y".
            const string DATE_TEMPLATE = "{0}/{1}";
            // Each case supplies the two-digit month text. DateTime.Month always lies between 1
            // and 12, so one of the twelve cases always matches.
            switch (nextDate.Month)
            {
                case 1:
                    return string.Format(DATE_TEMPLATE, "01", nextDate.Year);
                case 2:
                    return string.Format(DATE_TEMPLATE, "02", nextDate.Year);
                case 3:
                    return string.Format(DATE_TEMPLATE, "03", nextDate.Year);
                case 4:
                    return string.Format(DATE_TEMPLATE, "04", nextDate.Year);
                case 5:
                    return string.Format(DATE_TEMPLATE, "05", nextDate.Year);
                case 6:
                    return string.Format(DATE_TEMPLATE, "06", nextDate.Year);
                case 7:
                    return string.Format(DATE_TEMPLATE, "07", nextDate.Year);
                case 8:
                    return string.Format(DATE_TEMPLATE, "08", nextDate.Year);
                case 9:
                    return string.Format(DATE_TEMPLATE, "09", nextDate.Year);
                case 10:
                    return string.Format(DATE_TEMPLATE, "10", nextDate.Year);
                case 11:
                    return string.Format(DATE_TEMPLATE, "11", nextDate.Year);
                case 12:
                    return string.Format(DATE_TEMPLATE, "12", nextDate.Year);
                default:
                    return string.Empty;
            }
        }
        #endregion

        #region Operators

        /// <summary>
        /// Unwraps to the business object. A null wrapper gives null, and no copy is made: the
        /// caller gets Target itself.
        /// </summary>
        public static implicit operator QvExpenditureForLast12MonthsChart(SlQvExpenditureForLast12MonthsChart slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        /// <summary>
        /// Wraps a business object in a new instance on every conversion. Caches built on one
        /// wrapper do not carry over to the next one, and a null business object gives a null
        /// wrapper.
        /// </summary>
        public static implicit operator SlQvExpenditureForLast12MonthsChart(QvExpenditureForLast12MonthsChart blObject)
        {
            return blObject == null ? null : new SlQvExpenditureForLast12MonthsChart(blObject);
        }

        #endregion
    }
}
