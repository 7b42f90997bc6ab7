/*
 * Exposes one row of an item expenditure report, grouped by item and department, as a read-only
 * object. It follows the same pattern as the company report row. Private fields are tagged with
 * VirtualColumn names of the source set in the Table attribute, and get-only properties return
 * them unchanged. This row carries department code and name plus company name, but no company code
 * column.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    using System.ComponentModel.DataAnnotations.Schema;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.BusinessLayer.Entities;

    /// <summary>
    /// The Table attribute names shared.qvReportItemExpenditureByDepartment as the mapped source,
    /// with the schema included in the one string.
    /// </summary>
    [Table("shared.qvReportItemExpenditureByDepartment")]
    public class QvReportItemExpenditureByDepartment : VolatileEntity
    {
        /// <summary>
        /// Nothing in this class writes these fields, so without outside assignment ItemId reads 0
        /// and every string reads null.
        /// </summary>
        [VirtualColumn("Item_ID")]
        private int itemId;

        [VirtualColumn("Item_Name")]
        private string itemName;

        /// <summary>
        /// Each department comes as a name and a code, in that column order. The company is
        /// identified only by its name here.
        /// </summary>
        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Category_Name")]
        private string categoryName;

        [VirtualColumn("Category_Code")]
        private string categoryCode;

        /// <summary>
        /// The total is read as a separate column and is not derived from the monthly fields in
        /// this class.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// The monthly columns run from MonthlyExpenditure01 to MonthlyExpenditure12, one field
        /// each. A report wanting a different number of months needs fields, attributes and
        /// properties added or removed to match.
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

        /// <summary>
        /// The properties are plain pass-throughs with no defaulting, so a null string field comes
        /// back as null to callers.
        /// </summary>
        public int ItemId =>
            this.itemId;

        public string ItemName =>
            this.itemName;

        public string DepartmentName =>
            this.departmentName;

        public string DepartmentCode =>
            this.departmentCode;

        public string CompanyName =>
            this.companyName;

        public string CategoryName =>
            this.categoryName;

        public string CategoryCode =>
            this.categoryCode;

        public decimal TotalExpenditure =>
            this.totalExpenditure;

        public decimal MonthlyExpenditure01 =>
            this.monthlyExpenditure01;

        public decimal MonthlyExpenditure02 =>
            this.monthlyExpenditure02;

        public decimal MonthlyExpenditure03 =>
            this.monthlyExpenditure03;

        public decimal MonthlyExpenditure04 =>
            this.monthlyExpenditure04;

        public decimal MonthlyExpenditure05 =>
            this.monthlyExpenditure05;

        public decimal MonthlyExpenditure06 =>
            this.monthlyExpenditure06;

        public decimal MonthlyExpenditure07 =>
            this.monthlyExpenditure07;

        public decimal MonthlyExpenditure08 =>
            this.monthlyExpenditure08;

        public decimal MonthlyExpenditure09 =>
            this.monthlyExpenditure09;

        public decimal MonthlyExpenditure10 =>
            this.monthlyExpenditure10;

        public decimal MonthlyExpenditure11 =>
            this.monthlyExpenditure11;

        public decimal MonthlyExpenditure12 =>
            this.monthlyExpenditure12;
    }
}
