namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    using VelneNix.Shared.BusinessLayer.Entities;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Represents a query in database.
    /// </summary>
    [Table("qvReportChargeToExpenditure")]
    public class QvReportChargeToExpenditure : VolatileEntity
    {
        /// <summary>
        /// Contains the identifier.
        /// </summary>
        [VirtualColumn("Charge_ID")]
        private int id;

        /// <summary>
        /// Contains the charge name.
        /// </summary>
        [VirtualColumn("Charge_Name")]
        private string chargeName;

        /// <summary>
        /// Contains the description.
        /// </summary>
        [VirtualColumn("Description")]
        private string description;

        /// <summary>
        /// Contains the delivery location.
        /// </summary>
        [VirtualColumn("DeliveryLocation_Name")]
        private string deliveryLocationName;

        /// <summary>
        /// Contains the total expenditure.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// Contains the monthly expenditure 01.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;

        /// <summary>
        /// Contains the monthly expenditure 02.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;

        /// <summary>
        /// Contains the monthly expenditure 03.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;

        /// <summary>
        /// Contains the monthly expenditure 04.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;

        /// <summary>
        /// Contains the monthly expenditure 05.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;

        /// <summary>
        /// Contains the monthly expenditure 06.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;

        /// <summary>
        /// Contains the monthly expenditure 07.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;

        /// <summary>
        /// Contains the monthly expenditure 08.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;

        /// <summary>
        /// Contains the monthly expenditure 09.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;

        /// <summary>
        /// Contains the monthly expenditure 10.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;

        /// <summary>
        /// Contains the monthly expenditure 11.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;

        /// <summary>
        /// Contains the monthly expenditure 12.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 01.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 02.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 03.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 04.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 05.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 06.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 07.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 08.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 09.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 10.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 11.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11;

        /// <summary>
        /// Contains the monthly MonthlyInvoiced 12.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12;

        /// <summary>
        /// Contains the company code.
        /// </summary>
        [VirtualColumn("CompanyCode")]
        private string companyCode;

        /// <summary>
        /// Gets the identifier value.
        /// </summary>
        public int Id
        {
            // Value comes from the Charge_ID column. Rows are per charge and delivery location, so
            // the same Id can appear on several rows; pair it with DeliveryLocationName when a row
            // must be told apart.
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// Gets the charge name.
        /// </summary>
        public string ChargeName
        {
            // Read-only like every property here. The field is filled only through its
            // VirtualColumn mapping, so a column rename in the view must be matched in the
            // attribute, not here.
            get
            {
                return this.chargeName;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            // A string field, so it stays null unless the mapping writes a value. Callers that
            // format it should allow for null.
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Gets the delivery location name.
        /// </summary>
        public string DeliveryLocationName
        {
            // Together with Id this names one row of the report. Grouping by charge alone needs
            // the rows for each location summed by the caller.
            get
            {
                return this.deliveryLocationName;
            }
        }

        /// <summary>
        /// Gets the total expenditure.
        /// </summary>
        public decimal TotalExpenditure
        {
            // Nothing in this class ties this total to the twelve monthly values. Any agreement
            // between them is set by the view, so do not recompute it here and assume it matches.
            get
            {
                return this.totalExpenditure;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 01.
        /// </summary>
        public decimal MonthlyExpenditure01
        {
            // The twelve monthly properties follow the suffix of their column, 01 to 12. This
            // class does not fix which calendar month a suffix stands for.
            get
            {
                return this.monthlyExpenditure01;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 02.
        /// </summary>
        public decimal MonthlyExpenditure02
        {
            // Each monthly value is a non-nullable decimal. A row with no spend in a month reads
            // as 0 only if the mapping supplies 0; the type cannot hold null.
            get
            {
                return this.monthlyExpenditure02;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 03.
        /// </summary>
        public decimal MonthlyExpenditure03
        {
            // Keep the field, the column name and this property on the same suffix. A mismatch
            // compiles but shifts figures between months.
            get
            {
                return this.monthlyExpenditure03;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 04.
        /// </summary>
        public decimal MonthlyExpenditure04
        {
            // The pattern is the same as month 01: the field is mapped from MonthlyExpenditure04,
            // and this getter only reads it.
            get
            {
                return this.monthlyExpenditure04;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 05.
        /// </summary>
        public decimal MonthlyExpenditure05
        {
            // Any change to the monthly columns needs twenty-four matching edits across the
            // expenditure and invoiced sets.
            get
            {
                return this.monthlyExpenditure05;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 06.
        /// </summary>
        public decimal MonthlyExpenditure06
        {
            get
            {
                return this.monthlyExpenditure06;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 07.
        /// </summary>
        public decimal MonthlyExpenditure07
        {
            get
            {
                return this.monthlyExpenditure07;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 08.
        /// </summary>
        public decimal MonthlyExpenditure08
        {
            get
            {
                return this.monthlyExpenditure08;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 09.
        /// </summary>
        public decimal MonthlyExpenditure09
        {
            get
            {
                return this.monthlyExpenditure09;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 10.
        /// </summary>
        public decimal MonthlyExpenditure10
        {
            get
            {
                return this.monthlyExpenditure10;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 11.
        /// </summary>
        public decimal MonthlyExpenditure11
        {
            get
            {
                return this.monthlyExpenditure11;
            }
        }

        /// <summary>
        /// Gets the monthly expenditure 12.
        /// </summary>
        public decimal MonthlyExpenditure12
        {
            // Month 12 is the last column in the set; there is no thirteenth value for spend
            // outside the twelve.
            get
            {
                return this.monthlyExpenditure12;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 01.
        /// </summary>
        public decimal MonthlyInvoiced01
        {
            // Invoiced figures come from separate MonthlyInvoiced columns and are kept apart from
            // expenditure. Compare them month by month using the same suffix.
            get
            {
                return this.monthlyInvoiced01;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 02.
        /// </summary>
        public decimal MonthlyInvoiced02
        {
            // As with expenditure, the suffix is the only link to a month. Keep the column name
            // and the property in step.
            get
            {
                return this.monthlyInvoiced02;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 03.
        /// </summary>
        public decimal MonthlyInvoiced03
        {
            get
            {
                return this.monthlyInvoiced03;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 04.
        /// </summary>
        public decimal MonthlyInvoiced04
        {
            get
            {
                return this.monthlyInvoiced04;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 05.
        /// </summary>
        public decimal MonthlyInvoiced05
        {
            get
            {
                return this.monthlyInvoiced05;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 06.
        /// </summary>
        public decimal MonthlyInvoiced06
        {
            get
            {
                return this.monthlyInvoiced06;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 07.
        /// </summary>
        public decimal MonthlyInvoiced07
        {
            get
            {
                return this.monthlyInvoiced07;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 08.
        /// </summary>
        public decimal MonthlyInvoiced08
        {
            get
            {
                return this.monthlyInvoiced08;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 09.
        /// </summary>
        public decimal MonthlyInvoiced09
        {
            get
            {
                return this.monthlyInvoiced09;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 10.
        /// </summary>
        public decimal MonthlyInvoiced10
        {
            get
            {
                return this.monthlyInvoiced10;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 11.
        /// </summary>
        public decimal MonthlyInvoiced11
        {
            get
            {
                return this.monthlyInvoiced11;
            }
        }

        /// <summary>
        /// Gets the monthly Invoiced 12.
        /// </summary>
        public decimal MonthlyInvoiced12
        {
            // This is the last invoiced month. Nothing here totals the invoiced values the way
            // TotalExpenditure does for spend.
            get
            {
                return this.monthlyInvoiced12;
            }
        }

        /// <summary>
        /// Gets the company code.
        /// </summary>
        public string CompanyCode
        {
            // The column name here is CompanyCode, without the underscore used by Company_Code in
            // the company report. Joins between the two rows must use the property, not the column
            // name.
            get
            {
                return this.companyCode;
            }
        }
    }
}
