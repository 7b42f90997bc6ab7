/*
 * Describes one report row that pairs an entry's ID, Name and Code with the identifying details of
 * a department and a company, a total expenditure and twelve monthly amounts. Each value sits in a
 * private field whose VirtualColumn attribute carries the source column name, and a get-only
 * property exposes that field. The type has no setters, so nothing outside the class can change a
 * row once its fields hold values.
 */
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from DataAnnotations names the table this class maps to. Renaming the
    /// class leaves the mapping alone, but editing this string points the class at a different
    /// source.
    /// </summary>
    [Table("qvReportCategoryExpenditureByDepartment")]
    public class QvReportCategoryExpenditureByDepartment : VolatileEntity
    {
        #region Public Properties

        /// <summary>
        /// Column names are attached to the private fields, not to the properties. Moving, renaming
        /// or deleting a field takes its column name with it. Renaming only the property leaves the
        /// mapping unchanged.
        /// </summary>
        [VirtualColumn("ID")]
        private int id;
        public int Id
        {
            get => this.id;
        }

        [VirtualColumn("Name")]
        private string name;
        public string Name
        {
            get => this.name;
        }

        [VirtualColumn("Code")]
        private string code;
        public string Code
        {
            get => this.code;
        }

        /// <summary>
        /// Department and company columns use Department_ and Company_ prefixes with underscores,
        /// and the property names drop them. The first three columns, ID, Name and Code, carry no
        /// prefix.
        /// </summary>
        [VirtualColumn("Department_Name")]
        private string departmentName;
        public string DepartmentName
        {
            get => this.departmentName;
        }

        [VirtualColumn("Department_Code")]
        private string departmentCode;
        public string DepartmentCode
        {
            get => this.departmentCode;
        }

        [VirtualColumn("Department_Location")]
        private string departmentLocation;
        public string DepartmentLocation
        {
            get => this.departmentLocation;
        }

        [VirtualColumn("Company_Name")]
        private string companyName;
        public string CompanyName
        {
            get => this.companyName;
        }

        [VirtualColumn("Company_Code")]
        private string companyCode;
        public string CompanyCode
        {
            get => this.companyCode;
        }

        /// <summary>
        /// A non-nullable decimal reads as 0 when it is never assigned, which is the same value as
        /// a genuine zero total.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;
        public decimal TotalExpenditure
        {
            get => this.totalExpenditure;
        }

        /// <summary>
        /// Monthly columns use the short form MExp plus a two-digit, zero-padded number, so month
        /// one is MExp01, not MExp1. The supplier report spells the same columns out as
        /// MonthlyExpenditure01 to MonthlyExpenditure12, so the two classes cannot share column
        /// names.
        /// </summary>
        [VirtualColumn("MExp01")]
        private decimal monthlyExpenditure01;
        public decimal MonthlyExpenditure01
        {
            get => this.monthlyExpenditure01;
        }

        [VirtualColumn("MExp02")]
        private decimal monthlyExpenditure02;
        public decimal MonthlyExpenditure02
        {
            get => this.monthlyExpenditure02;
        }

        [VirtualColumn("MExp03")]
        private decimal monthlyExpenditure03;
        public decimal MonthlyExpenditure03
        {
            get => this.monthlyExpenditure03;
        }

        [VirtualColumn("MExp04")]
        private decimal monthlyExpenditure04;
        public decimal MonthlyExpenditure04
        {
            get => this.monthlyExpenditure04;
        }

        [VirtualColumn("MExp05")]
        private decimal monthlyExpenditure05;
        public decimal MonthlyExpenditure05
        {
            get => this.monthlyExpenditure05;
        }

        [VirtualColumn("MExp06")]
        private decimal monthlyExpenditure06;
        public decimal MonthlyExpenditure06
        {
            get => this.monthlyExpenditure06;
        }

        [VirtualColumn("MExp07")]
        private decimal monthlyExpenditure07;
        public decimal MonthlyExpenditure07
        {
            get => this.monthlyExpenditure07;
        }

        [VirtualColumn("MExp08")]
        private decimal monthlyExpenditure08;
        public decimal MonthlyExpenditure08
        {
            get => this.monthlyExpenditure08;
        }

        [VirtualColumn("MExp09")]
        private decimal monthlyExpenditure09;
        public decimal MonthlyExpenditure09
        {
            get => this.monthlyExpenditure09;
        }

        [VirtualColumn("MExp10")]
        private decimal monthlyExpenditure10;
        public decimal MonthlyExpenditure10
        {
            get => this.monthlyExpenditure10;
        }

        [VirtualColumn("MExp11")]
        private decimal monthlyExpenditure11;
        public decimal MonthlyExpenditure11
        {
            get => this.monthlyExpenditure11;
        }

        [VirtualColumn("MExp12")]
        private decimal monthlyExpenditure12;
        public decimal MonthlyExpenditure12
        {
            get => this.monthlyExpenditure12;
        }

        #endregion Public Properties
    }
}
