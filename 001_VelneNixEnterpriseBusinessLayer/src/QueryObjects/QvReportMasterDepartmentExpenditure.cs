/*
 * Holds one read-only row from the qvReportMasterDepartmentExpenditure source. The row pairs a
 * department's identity, company details, total and twelve monthly expenditure figures with the
 * name, code, level, total expenditure and budget of a master department. Each private field
 * carries its source column name and each property returns its field directly, so nothing is
 * computed or checked here. Only MasterDepartmentTotalBudget has a setter, so that budget is the
 * one value callers can replace after the row is filled.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table string, not the class name, names the database object the rows are read from;
    /// editing it changes the source.
    /// </summary>
    [Table("qvReportMasterDepartmentExpenditure")]
    public class QvReportMasterDepartmentExpenditure : VolatileEntity
    {
        #region Attributes

        /// <summary>
        /// The field name id binds to the Department_ID column through the attribute string, so
        /// renaming the field leaves the binding unchanged. If nothing assigns it, it reads 0.
        /// </summary>
        [VirtualColumn("Department_ID")]
        private int id;

        [VirtualColumn("Department_Name")]
        private string name;

        [VirtualColumn("Department_Location")]
        private string location;

        [VirtualColumn("Department_Code")]
        private string code;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_EMail")]
        private string companyEmail;

        /// <summary>
        /// DepartmentTotalExpenditure and MasterDepartmentTotalExpenditure are separate columns,
        /// and this class does not relate them; for example, nothing checks that the department
        /// figure stays within the master figure.
        /// </summary>
        [VirtualColumn("DepartmentTotalExpenditure")]
        private decimal departmentTotalExpenditure;

        /// <summary>
        /// Master department name and code are plain strings in the row, with no link to another
        /// object of this class.
        /// </summary>
        [VirtualColumn("MasterDepartmentName")]
        private string masterDepartmentName;

        [VirtualColumn("MasterDepartmentCode")]
        private string masterDepartmentCode;

        /// <summary>
        /// Nullable, so a row without a level reads null, unlike Id, whose unassigned value is 0.
        /// </summary>
        [VirtualColumn("Level")]
        private int? level;

        [VirtualColumn("MasterDepartmentTotalExpenditure")]
        private decimal masterDepartmentTotalExpenditure;

        /// <summary>
        /// The only nullable amount in this class: null means the row has no budget value. It is
        /// also the one field callers can overwrite through its property.
        /// </summary>
        [VirtualColumn("MasterDepartmentTotalBudget")]
        private decimal? masterDepartmentTotalBudget;

        /// <summary>
        /// First of twelve non-nullable monthly fields numbered 01 to 12; an unassigned month reads
        /// 0. The class does not tie the twelve to either total.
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

        #endregion

        #region Properties

        public int Id
        {
            get
            {
                return this.id;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string Location
        {
            get
            {
                return this.location;
            }
        }

        public string Code
        {
            get
            {
                return this.code;
            }
        }

        public string CompanyName
        {
            get
            {
                return this.companyName;
            }
        }

        public string CompanyCode
        {
            get
            {
                return this.companyCode;
            }
        }

        public string CompanyPhone
        {
            get
            {
                return this.companyPhone;
            }
        }

        public string CompanyEmail
        {
            get
            {
                return this.companyEmail;
            }
        }

        public string MasterDepartmentName
        {
            get
            {
                return this.masterDepartmentName;
            }
        }

        public string MasterDepartmentCode
        {
            get
            {
                return this.masterDepartmentCode;
            }
        }

        /// <summary>
        /// Passes null through unchanged, so callers that order or group by Level must decide where
        /// rows without a level go.
        /// </summary>
        public int? Level
        {
            get
            {
                return this.level;
            }
        }

        /// <summary>
        /// Returns the department's own total, kept apart from the master department total returned
        /// below.
        /// </summary>
        public decimal DepartmentTotalExpenditure
        {
            get
            {
                return this.departmentTotalExpenditure;
            }
        }

        public decimal MasterDepartmentTotalExpenditure
        {
            get
            {
                return this.masterDepartmentTotalExpenditure;
            }
        }

        public decimal MonthlyExpenditure01
        {
            get
            {
                return this.monthlyExpenditure01;
            }
        }

        public decimal MonthlyExpenditure02
        {
            get
            {
                return this.monthlyExpenditure02;
            }
        }

        public decimal MonthlyExpenditure03
        {
            get
            {
                return this.monthlyExpenditure03;
            }
        }

        public decimal MonthlyExpenditure04
        {
            get
            {
                return this.monthlyExpenditure04;
            }
        }

        public decimal MonthlyExpenditure05
        {
            get
            {
                return this.monthlyExpenditure05;
            }
        }

        public decimal MonthlyExpenditure06
        {
            get
            {
                return this.monthlyExpenditure06;
            }
        }

        public decimal MonthlyExpenditure07
        {
            get
            {
                return this.monthlyExpenditure07;
            }
        }

        public decimal MonthlyExpenditure08
        {
            get
            {
                return this.monthlyExpenditure08;
            }
        }

        public decimal MonthlyExpenditure09
        {
            get
            {
                return this.monthlyExpenditure09;
            }
        }

        public decimal MonthlyExpenditure10
        {
            get
            {
                return this.monthlyExpenditure10;
            }
        }

        public decimal MonthlyExpenditure11
        {
            get
            {
                return this.monthlyExpenditure11;
            }
        }

        public decimal MonthlyExpenditure12
        {
            get
            {
                return this.monthlyExpenditure12;
            }
        }

        /// <summary>
        /// Unlike every other property here, this one has a setter, so code holding the object can
        /// replace the budget, including with null.
        /// </summary>
        public decimal? MasterDepartmentTotalBudget
        {
            get => this.masterDepartmentTotalBudget;
            set => this.masterDepartmentTotalBudget = value;
        }

        #endregion
    }
}
