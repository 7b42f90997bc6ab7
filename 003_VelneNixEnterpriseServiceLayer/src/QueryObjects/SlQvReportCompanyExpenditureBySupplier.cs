/*
 * Wraps one row of the company-expenditure-by-supplier report query, held as Target by the
 * SlObject base, and exposes its fields as read-only properties that read Target on every access
 * with nothing cached. The start date, the yearly total and the twelve monthly amounts are marked
 * Invisible, and each has a string companion formatted through the shared date and number helpers.
 * The twelve monthly string columns carry month offsets from 0 down to -11.
 * MonthlyExpendituresForJson collects the twelve monthly amounts into a list in slot order.
 * Implicit conversions move between the wrapper and the query object, with null mapping to null.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Tags the class with the CompanyExpenditureBySupplier report entity type, the same way the
    /// other report wrapper in this document is tagged with its own type.
    /// </summary>
    [EntityRelatedTo(ReportEntityType.CompanyExpenditureBySupplier)]
    public class SlQvReportCompanyExpenditureBySupplier : SlObject<QvReportCompanyExpenditureBySupplier>
    {
        #region Properties

        /// <summary>
        /// Row key from the query result; it is marked Invisible like the typed values, while plain
        /// text columns such as Name and Code are not.
        /// </summary>
        [Invisible]
        public int Id
        {
            get
            {
                return Target.Id;
            }
        }

        public string Name
        {
            get
            {
                return Target.Name;
            }
        }

        public string Code
        {
            get
            {
                return Target.Code;
            }
        }

        public string Phone
        {
            get
            {
                return Target.Phone;
            }
        }

        public string Email
        {
            get
            {
                return Target.Email;
            }
        }

        public string SupplierName
        {
            get
            {
                return Target.SupplierName;
            }
        }

        public string SupplierCode
        {
            get
            {
                return Target.SupplierCode;
            }
        }

        /// <summary>
        /// Raw nullable start date, kept next to its text form below so the typed value stays
        /// available.
        /// </summary>
        [Invisible]
        public DateTime? StartOfCurrentFinancialYear
        {
            get
            {
                return Target.StartOfCurrentFinancialYear;
            }
        }

        public string StartOfCurrentFinancialYearToString
        {
            get
            {
                // The check goes through the wrapper property, which reads the same Target value.
                // A null date gives an empty string. Otherwise the date is formatted with the
                // CsvTableDateFormat pattern, which is read from ShConfigurationManager each time
                // the getter runs.
                if (StartOfCurrentFinancialYear != null)
                {
                    return Target.StartOfCurrentFinancialYear.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat);
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Raw decimals for the yearly total and the twelve monthly slots; each one has a string
        /// companion further down that applies the view-page number format.
        /// </summary>
        [Invisible]
        public decimal TotalExpenditure
        {
            get
            {
                return Target.TotalExpenditure;
            }
        }
        /// <summary>
        /// Monthly slots are numbered 01 to 12, and the display attributes further down pair slot
        /// 01 with offset 0 and each later slot with one more month back.
        /// </summary>
        [Invisible]
        public decimal MonthlyExpenditure01
        {
            get
            {
                return Target.MonthlyExpenditure01;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure02
        {
            get
            {
                return Target.MonthlyExpenditure02;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure03
        {
            get
            {
                return Target.MonthlyExpenditure03;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure04
        {
            get
            {
                return Target.MonthlyExpenditure04;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure05
        {
            get
            {
                return Target.MonthlyExpenditure05;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure06
        {
            get
            {
                return Target.MonthlyExpenditure06;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure07
        {
            get
            {
                return Target.MonthlyExpenditure07;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure08
        {
            get
            {
                return Target.MonthlyExpenditure08;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure09
        {
            get
            {
                return Target.MonthlyExpenditure09;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure10
        {
            get
            {
                return Target.MonthlyExpenditure10;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure11
        {
            get
            {
                return Target.MonthlyExpenditure11;
            }
        }
        [Invisible]
        public decimal MonthlyExpenditure12
        {
            get
            {
                return Target.MonthlyExpenditure12;
            }
        }

        /// <summary>
        /// The total column has no month attribute, unlike the twelve monthly columns that follow
        /// it.
        /// </summary>
        public string TotalExpenditureToString
        {
            get
            {
                return Target.TotalExpenditure.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Offset 0 belongs to slot 01 and drops by one per slot, down to -11 for slot 12, so slot
        /// N carries -(N-1); for example, slot 04 carries -3. Keep this sequence in step with the
        /// slot numbers when columns change.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = 0)]
        public string MonthlyExpenditure01ToString
        {
            get
            {
                return Target.MonthlyExpenditure01.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -1)]
        public string MonthlyExpenditure02ToString
        {
            get
            {
                return Target.MonthlyExpenditure02.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -2)]
        public string MonthlyExpenditure03ToString
        {
            get
            {
                return Target.MonthlyExpenditure03.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -3)]
        public string MonthlyExpenditure04ToString
        {
            get
            {
                return Target.MonthlyExpenditure04.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -4)]
        public string MonthlyExpenditure05ToString
        {
            get
            {
                return Target.MonthlyExpenditure05.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -5)]
        public string MonthlyExpenditure06ToString
        {
            get
            {
                return Target.MonthlyExpenditure06.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -6)]
        public string MonthlyExpenditure07ToString
        {
            get
            {
                return Target.MonthlyExpenditure07.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -7)]
        public string MonthlyExpenditure08ToString
        {
            get
            {
                return Target.MonthlyExpenditure08.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -8)]
        public string MonthlyExpenditure09ToString
        {
            get
            {
                return Target.MonthlyExpenditure09.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -9)]
        public string MonthlyExpenditure10ToString
        {
            get
            {
                return Target.MonthlyExpenditure10.ConvertToFormatedNumberAtViewPage();
            }
        }
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -10)]
        public string MonthlyExpenditure11ToString
        {
            get
            {
                return Target.MonthlyExpenditure11.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Last slot, with offset -11, which closes the twelve-month span that starts at offset 0.
        /// </summary>
        [DynamicMonthDisplayName(CurrentMonthSubstruction = -11)]
        public string MonthlyExpenditure12ToString
        {
            get
            {
                return Target.MonthlyExpenditure12.ConvertToFormatedNumberAtViewPage();
            }
        }
        /// <summary>
        /// Monthly amounts as a list in slot order: index 0 is MonthlyExpenditure01 and index 11 is
        /// MonthlyExpenditure12, matching offsets 0 to -11 above.
        /// </summary>
        [Invisible]
        public List<decimal> MonthlyExpendituresForJson
        {
            get
            {
                // A new list is built on every read and nothing is cached, so each access repeats
                // all twelve conversions.
                List<decimal> list = new List<decimal>();

                // Each amount is turned into text by ConvertToFormatedNumber and parsed back with
                // decimal.Parse, so the list holds whatever that formatting keeps of the value.
                // decimal.Parse reads with the current culture, and text it cannot read throws out
                // of this getter.
                list.Add(decimal.Parse(MonthlyExpenditure01.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure02.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure03.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure04.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure05.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure06.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure07.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure08.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure09.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure10.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure11.ConvertToFormatedNumber()));
                list.Add(decimal.Parse(MonthlyExpenditure12.ConvertToFormatedNumber()));

                return list;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a wrapper without passing a query object; every getter goes through Target, so
        /// each one depends on what the base class leaves in it.
        /// </summary>
        public SlQvReportCompanyExpenditureBySupplier()
          {
          }

          /// <summary>
          /// Hands the query object to the SlObject base, which supplies the Target that every
          /// getter above reads.
          /// </summary>
          public SlQvReportCompanyExpenditureBySupplier(
            QvReportCompanyExpenditureBySupplier qvReportCompanyExpenditureBySupplier) : base(qvReportCompanyExpenditureBySupplier)
          {
          }

        #endregion

        #region Castings	

        /// <summary>
        /// Unwraps to the underlying query object; a null wrapper converts to null instead of
        /// failing on the Target access.
        /// </summary>
        public static implicit operator QvReportCompanyExpenditureBySupplier(SlQvReportCompanyExpenditureBySupplier slQvReportCompanyExpenditureBySupplier)
        {
            return slQvReportCompanyExpenditureBySupplier == null ? null : slQvReportCompanyExpenditureBySupplier.Target;
        }

        /// <summary>
        /// Wraps a query object, and null stays null. Any other value gets a new wrapper on each
        /// conversion, so converting the same object twice gives two distinct wrapper instances.
        /// </summary>
        public static implicit operator SlQvReportCompanyExpenditureBySupplier(QvReportCompanyExpenditureBySupplier qvReportCompanyExpenditureBySupplier)
        {
            return qvReportCompanyExpenditureBySupplier == null ? null : new SlQvReportCompanyExpenditureBySupplier(qvReportCompanyExpenditureBySupplier);
        }

        #endregion
    }
}
