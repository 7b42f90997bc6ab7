/*
 * Exposes one row of an item expenditure report, grouped by item and company, as a read-only
 * object. Each private field carries a VirtualColumn attribute that names a column of the source
 * given in the Table attribute. Each field is returned unchanged by a get-only property, so
 * callers can read the values but cannot change them through this class.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    using System.ComponentModel.DataAnnotations.Schema;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.BusinessLayer.Entities;

    /// <summary>
    /// The Table attribute from System.ComponentModel.DataAnnotations.Schema gives the mapped
    /// source as the single string shared.qvReportItemExpenditureByCompany, with the schema written
    /// as part of the name.
    /// </summary>
    [Table("shared.qvReportItemExpenditureByCompany")]
    public class QvReportItemExpenditureByCompany : VolatileEntity
    {
        /// <summary>
        /// No code in this class assigns any field, so each one keeps its C# default (0 for int and
        /// decimal, null for string) unless it is set from outside. The column name is written
        /// apart from the field name, e.g. Item_ID for itemId.
        /// </summary>
        [VirtualColumn("Item_ID")]
        private int itemId;

        [VirtualColumn("Item_Name")]
        private string itemName;

        /// <summary>
        /// Company and category each come as a separate code column and name column.
        /// </summary>
        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Category_Name")]
        private string categoryName;

        [VirtualColumn("Category_Code")]
        private string categoryCode;

        /// <summary>
        /// TotalExpenditure is its own column and is not computed here from the twelve monthly
        /// fields, so nothing in this class ties it to their sum.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;

        /// <summary>
        /// There are twelve monthly columns, numbered 01 to 12 with a leading zero, and each has
        /// its own field rather than an array slot. Adding a month means adding a field, its
        /// attribute and a property.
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
        /// Each property returns its field directly, with no conversion or null check, so the
        /// string properties can return null.
        /// </summary>
        public int ItemID =>
            this.itemId;

        public string ItemName =>
            this.itemName;

        public string CompanyCode =>
            this.companyCode;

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
