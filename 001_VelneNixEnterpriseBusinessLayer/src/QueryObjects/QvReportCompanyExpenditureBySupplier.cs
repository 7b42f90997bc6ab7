/*
 * Describes one report row that pairs a company's ID, name, code, phone and e-mail with a
 * supplier's name and code, a nullable financial-year start date, a total expenditure and twelve
 * monthly amounts. All column-tagged private fields are grouped first, and plain properties
 * follow, each returning its field. Every property is read-only except
 * StartOfCurrentFinancialYear, which callers can overwrite after the row has been filled.
 */
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from DataAnnotations names the table this class maps to. Changing the
    /// string, not the class name, is what moves the mapping.
    /// </summary>
    [Table("qvReportCompanyExpenditureBySupplier")]
    public class QvReportCompanyExpenditureBySupplier : VolatileEntity
    {
        #region Private Properties

        /// <summary>
        /// Id is filled from Company_ID, so the identifier exposed as Id belongs to the company,
        /// not the supplier. Unlike the department report, every identifying column here carries a
        /// Company_ or Supplier_ prefix.
        /// </summary>
        [VirtualColumn("Company_ID")]
        private int id;
        [VirtualColumn("Company_Name")]
        private string name;
        [VirtualColumn("Company_Code")]
        private string code;
        [VirtualColumn("Company_Phone")]
        private string phone;
        [VirtualColumn("Company_EMail")]
        private string email;
        [VirtualColumn("Supplier_Name")]
        private string supplierName;
        [VirtualColumn("Supplier_Code")]
        private string supplierCode;
        /// <summary>
        /// Being a nullable DateTime, an unassigned date stays null rather than falling back to
        /// DateTime.MinValue, so readers must handle the null case.
        /// </summary>
        [VirtualColumn("StartOfCurrentFinancialYear")]
        private DateTime? startOfCurrentFinancialYear;

        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;
        /// <summary>
        /// Monthly columns spell out MonthlyExpenditure with a two-digit, zero-padded suffix, so
        /// month one is MonthlyExpenditure01. This differs from the MExp01 names used by the
        /// department report.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;
        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;
        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;
        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;
        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;
        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;
        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;
        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;
        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;
        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;
        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;
        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// The properties carry no attributes, because the mapping lives only on the fields above.
        /// Renaming a property here therefore does not change which column fills it.
        /// </summary>
        public int Id
        {
            get => this.id;
        }

        public string Name
        {
            get => this.name;
        }

        public string Code
        {
            get => this.code;
        }

        public string Phone
        {
            get => this.phone;
        }

        public string Email
        {
            get => this.email;
        }

        public string SupplierName
        {
            get => this.supplierName;
        }

        public string SupplierCode
        {
            get => this.supplierCode;
        }

        /// <summary>
        /// This is the only property with a setter. Assigning it replaces whatever value the field
        /// held, and it accepts null.
        /// </summary>
        public DateTime? StartOfCurrentFinancialYear
        {
            get => this.startOfCurrentFinancialYear;
            set => this.startOfCurrentFinancialYear = value;
        }

        /// <summary>
        /// A non-nullable decimal reads as 0 when it is never assigned, which is the same value as
        /// a genuine zero total.
        /// </summary>
        public decimal TotalExpenditure
        {
            get => this.totalExpenditure;
        }
        public decimal MonthlyExpenditure01
        {
            get => this.monthlyExpenditure01;
        }

        public decimal MonthlyExpenditure02
        {
            get => this.monthlyExpenditure02;
        }

        public decimal MonthlyExpenditure03
        {
            get => this.monthlyExpenditure03;
        }

        public decimal MonthlyExpenditure04
        {
            get => this.monthlyExpenditure04;
        }

        public decimal MonthlyExpenditure05
        {
            get => this.monthlyExpenditure05;
        }

        public decimal MonthlyExpenditure06
        {
            get => this.monthlyExpenditure06;
        }

        public decimal MonthlyExpenditure07
        {
            get => this.monthlyExpenditure07;
        }

        public decimal MonthlyExpenditure08
        {
            get => this.monthlyExpenditure08;
        }

        public decimal MonthlyExpenditure09
        {
            get => this.monthlyExpenditure09;
        }

        public decimal MonthlyExpenditure10
        {
            get => this.monthlyExpenditure10;
        }

        public decimal MonthlyExpenditure11
        {
            get => this.monthlyExpenditure11;
        }

        public decimal MonthlyExpenditure12
        {
            get => this.monthlyExpenditure12;
        }

        #endregion Public Properties
    }
}
