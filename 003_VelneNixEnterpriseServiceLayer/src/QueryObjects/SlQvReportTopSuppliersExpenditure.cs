namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    #region Using Directives

    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using static VelneNix.Shared.BusinessLayer.StaticProxy;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.WebCommon.Extensions;

    #endregion

    /// <summary>
    /// Class for serialize and deserialize a <see cref="QvReportTopSuppliersExpenditure"/>
    /// </summary>
    public class SlQvReportTopSuppliersExpenditure : SlObject<QvReportTopSuppliersExpenditure>
    {
        #region Properties

        /// <summary>
        /// Setters write straight through to Target. The conversion to the query object returns
        /// that same Target, so set values are visible there.
        /// </summary>
        public decimal ExpenditureLastMonth
        {
            get { return this.Target.ExpenditureLastMonth; }
            set { this.Target.ExpenditureLastMonth = value; }
        }

        /// <summary>
        /// Computed from Target on each read, so it follows the setter.
        /// </summary>
        public string ExpenditureLastMonthToString
        {
            get { return this.Target.ExpenditureLastMonth.ConvertToFormatedNumber(""); }
        }

        /// <summary>
        /// Nullable, and stored and returned as given.
        /// </summary>
        public int? SupplierId
        {
            get { return this.Target.SupplierId; }
            set { this.Target.SupplierId = value; }
        }

        public string SupplierName
        {
            get { return this.Target.SupplierName; }
            set { this.Target.SupplierName = value; }
        }

        public string SupplierCode
        {
            get { return this.Target.SupplierCode; }
            set { this.Target.SupplierCode = value; }
        }

        public bool IsOther
        {
            get { return this.Target.IsOther; }
            set { this.Target.IsOther = value; }
        }

        public string FormattedName
        {
            get
            {
                // As for departments, the Other row shows localized text instead of a supplier
                // name and code.
                if (this.IsOther)
                {
                    return Local.GetString("Report", "ExpenditureReport_Other_Text");
                }
                else
                {
                    // One line. For example, supplier Paper with code P7 gives "Paper (P7)".
                    return string.Format("{0} ({1})", this.SupplierName, this.SupplierCode);
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportTopSuppliersExpenditure"/> class.
        /// </summary>
        public SlQvReportTopSuppliersExpenditure()
        {
            return;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvReportTopSuppliersExpenditure"/> class.
        /// </summary>
        /// <param name="qvReport">The report query object.</param>
        public SlQvReportTopSuppliersExpenditure(QvReportTopSuppliersExpenditure qvReport)
            : base(qvReport)
        {
            return;
        }

        /// <summary>
        /// Implicit cast from <see cref="SlQvReportTopSuppliersExpenditure"/> to <see cref="QvReportTopSuppliersExpenditure"/>.
        /// </summary>
        /// <param name="slQvReport">The service layer entity.</param>
        public static implicit operator QvReportTopSuppliersExpenditure(SlQvReportTopSuppliersExpenditure slQvReport)
        {
            return slQvReport == null ? null : slQvReport.Target;
        }

        /// <summary>
        /// Implicit cast from <see cref="QvReportTopSuppliersExpenditure"/> to <see cref="SlQvReportTopSuppliersExpenditure"/>.
        /// </summary>
        /// <param name="qvReport">The business layer entity.</param>
        public static implicit operator SlQvReportTopSuppliersExpenditure(QvReportTopSuppliersExpenditure qvReport)
        {
            return qvReport == null ? null : new SlQvReportTopSuppliersExpenditure(qvReport);
        }
    }
}
