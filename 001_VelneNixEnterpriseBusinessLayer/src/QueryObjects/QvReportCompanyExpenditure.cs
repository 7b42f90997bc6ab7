namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    using VelneNix.Shared.BusinessLayer.Entities;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using System;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Represents a query in database.
    /// </summary>
    [Table("qvReportCompanyExpenditure")]
    public class QvReportCompanyExpenditure : VolatileEntity
    {
        /// <summary>
        /// Contains the identifier.
        /// </summary>
        [VirtualColumn("Company_ID")]
        private int id;

        /// <summary>
        /// Contains the company name.
        /// </summary>
        [VirtualColumn("Company_Name")]
        private string name;

        /// <summary>
        /// Contains the company code.
        /// </summary>
        [VirtualColumn("Company_Code")]
        private string code;

        /// <summary>
        /// Contains the company phone.
        /// </summary>
        [VirtualColumn("Company_Phone")]
        private string phone;

        /// <summary>
        /// Contains the company email.
        /// </summary>
        [VirtualColumn("Company_EMail")]
        private string email;

        /// <summary>
        /// Contains the start of current financial year.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCurrentFinancialYear;

        /// <summary>
        /// Contains the total expenditure.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// Contains the monthly expenditure 01.
        /// </summary>
        [VirtualColumn("MExp01")]
        private decimal monthlyExpenditure01;

        /// <summary>
        /// Contains the monthly expenditure 02.
        /// </summary>
        [VirtualColumn("MExp02")]
        private decimal monthlyExpenditure02;

        /// <summary>
        /// Contains the monthly expenditure 03.
        /// </summary>
        [VirtualColumn("MExp03")]
        private decimal monthlyExpenditure03;

        /// <summary>
        /// Contains the monthly expenditure 04.
        /// </summary>
        [VirtualColumn("MExp04")]
        private decimal monthlyExpenditure04;

        /// <summary>
        /// Contains the monthly expenditure 05.
        /// </summary>
        [VirtualColumn("MExp05")]
        private decimal monthlyExpenditure05;

        /// <summary>
        /// Contains the monthly expenditure 06.
        /// </summary>
        [VirtualColumn("MExp06")]
        private decimal monthlyExpenditure06;

        /// <summary>
        /// Contains the monthly expenditure 07.
        /// </summary>
        [VirtualColumn("MExp07")]
        private decimal monthlyExpenditure07;

        /// <summary>
        /// Contains the monthly expenditure 08.
        /// </summary>
        [VirtualColumn("MExp08")]
        private decimal monthlyExpenditure08;

        /// <summary>
        /// Contains the monthly expenditure 09.
        /// </summary>
        [VirtualColumn("MExp09")]
        private decimal monthlyExpenditure09;

        /// <summary>
        /// Contains the monthly expenditure 10.
        /// </summary>
        [VirtualColumn("MExp10")]
        private decimal monthlyExpenditure10;

        /// <summary>
        /// Contains the monthly expenditure 11.
        /// </summary>
        [VirtualColumn("MExp11")]
        private decimal monthlyExpenditure11;

        /// <summary>
        /// Contains the monthly expenditure 12.
        /// </summary>
        [VirtualColumn("MExp12")]
        private decimal monthlyExpenditure12;

        /// <summary>
        /// Gets the identifier value.
        /// </summary>
        public int Id
        {
            // Value comes from Company_ID, and there is one row per company.
            get => this.id;
        }

        /// <summary>
        /// Gets the company name.
        /// </summary>
        public string Name
        {
            // Strings here stay null when the mapping gives no value, so check before formatting
            // contact details.
            get => this.name;
        }

        /// <summary>
        /// Gets the company code.
        /// </summary>
        public string Code
        {
            get => this.code;
        }

        /// <summary>
        /// Gets the company phone.
        /// </summary>
        public string Phone
        {
            get => this.phone;
        }

        /// <summary>
        /// Gets the company email.
        /// </summary>
        public string Email
        {
            get => this.email;
        }

        /// <summary>
        /// Gets or sets the start of current financial year.
        /// </summary>
        public DateTime? StartOfCurrentFinancialYear
        {
            // This is the only property with a setter in either report row. The value can be
            // replaced after mapping, so readers may see a value that differs from the view.
            get => this.startOfCurrentFinancialYear;
            // It may be set to null; the nullable type allows a company with no financial-year
            // start.
            set => this.startOfCurrentFinancialYear = value;
        }

        /// <summary>
        /// Gets the total expenditure.
        /// </summary>
        public decimal TotalExpenditure
        {
            // As in the charge report, nothing here links this total to the monthly values.
            get => this.totalExpenditure;
        }

        /// <summary>
        /// Gets the monthly expenditure 01.
        /// </summary>
        public decimal MonthlyExpenditure01
        {
            // Monthly fields map to the short column names MExp01 to MExp12, not to
            // MonthlyExpenditureNN as in the charge report. Copying attributes between the two
            // classes breaks the mapping.
            get => this.monthlyExpenditure01;
        }

        /// <summary>
        /// Gets the monthly expenditure 02.
        /// </summary>
        public decimal MonthlyExpenditure02
        {
            // Keep the suffix of the field, the column and the property the same; a mismatch moves
            // figures between months without any error.
            get => this.monthlyExpenditure02;
        }

        /// <summary>
        /// Gets the monthly expenditure 03.
        /// </summary>
        public decimal MonthlyExpenditure03
        {
            get => this.monthlyExpenditure03;
        }

        /// <summary>
        /// Gets the monthly expenditure 04.
        /// </summary>
        public decimal MonthlyExpenditure04
        {
            get => this.monthlyExpenditure04;
        }

        /// <summary>
        /// Gets the monthly expenditure 05.
        /// </summary>
        public decimal MonthlyExpenditure05
        {
            get => this.monthlyExpenditure05;
        }

        /// <summary>
        /// Gets the monthly expenditure 06.
        /// </summary>
        public decimal MonthlyExpenditure06
        {
            get => this.monthlyExpenditure06;
        }

        /// <summary>
        /// Gets the monthly expenditure 07.
        /// </summary>
        public decimal MonthlyExpenditure07
        {
            get => this.monthlyExpenditure07;
        }

        /// <summary>
        /// Gets the monthly expenditure 08.
        /// </summary>
        public decimal MonthlyExpenditure08
        {
            get => this.monthlyExpenditure08;
        }

        /// <summary>
        /// Gets the monthly expenditure 09.
        /// </summary>
        public decimal MonthlyExpenditure09
        {
            get => this.monthlyExpenditure09;
        }

        /// <summary>
        /// Gets the monthly expenditure 10.
        /// </summary>
        public decimal MonthlyExpenditure10
        {
            get => this.monthlyExpenditure10;
        }

        /// <summary>
        /// Gets the monthly expenditure 11.
        /// </summary>
        public decimal MonthlyExpenditure11
        {
            get => this.monthlyExpenditure11;
        }

        /// <summary>
        /// Gets the monthly expenditure 12.
        /// </summary>
        public decimal MonthlyExpenditure12
        {
            // Month 12 closes the set. Any month reading relative to StartOfCurrentFinancialYear
            // is left to callers; this class does no date arithmetic.
            get => this.monthlyExpenditure12;
        }
    }
}
