/*
 * Describes one read-only result row of expenditure and invoiced figures per item, mapped by the
 * Table attribute to shared.qvReportItemExpenditure. Each value lives in a private field tagged
 * with VirtualColumn, which gives its source column name. A getter-only property returns the field
 * unchanged. The class has no constructor, setters or logic, so its own code computes and assigns
 * nothing. The fields hold whatever is placed in them from outside and otherwise keep their C#
 * defaults.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The schema-qualified name in this attribute is where the class names its database object, so
    /// renaming or moving that object means editing this string.
    /// </summary>
    [Table("shared.qvReportItemExpenditure")]
    public class QvReportItemExpenditure : VolatileEntity
    {

        /// <summary>
        /// The VirtualColumn text, not the field name, names the column, and the two spellings
        /// differ (Item_ID versus itemId), so a renamed column means editing the attribute string.
        /// </summary>
        [VirtualColumn("Item_ID")]
        private int itemId;
        /// <summary>
        /// Nothing in this class assigns itemId, so an unfilled row reports 0 here, and the string
        /// properties report null.
        /// </summary>
        public int ItemId => itemId;

        [VirtualColumn("Item_Name")]
        private string itemName;
        public string ItemName => itemName;

        [VirtualColumn("Category_Name")]
        private string categoryName;
        public string CategoryName => categoryName;

        [VirtualColumn("Category_Code")]
        private string categoryCode;
        public string CategoryCode => categoryCode;

        /// <summary>
        /// TotalExpenditure is read as its own column; nothing here derives it from or checks it
        /// against the twelve monthly values, so any mismatch with their sum comes from the source.
        /// </summary>
        [VirtualColumn("TotalExpenditure")]
        private decimal totalExpenditure;
        public decimal TotalExpenditure => totalExpenditure;

        /// <summary>
        /// Twelve numbered expenditure slots, 01 through 12, each bound to its own column; the
        /// two-digit suffix must match the column name exactly, e.g. MonthlyExpenditure01, not
        /// MonthlyExpenditure1.
        /// </summary>
        [VirtualColumn("MonthlyExpenditure01")]
        private decimal monthlyExpenditure01;
        public decimal MonthlyExpenditure01 => monthlyExpenditure01;

        [VirtualColumn("MonthlyExpenditure02")]
        private decimal monthlyExpenditure02;
        public decimal MonthlyExpenditure02 => monthlyExpenditure02;

        [VirtualColumn("MonthlyExpenditure03")]
        private decimal monthlyExpenditure03;
        public decimal MonthlyExpenditure03 => monthlyExpenditure03;

        [VirtualColumn("MonthlyExpenditure04")]
        private decimal monthlyExpenditure04;
        public decimal MonthlyExpenditure04 => monthlyExpenditure04;

        [VirtualColumn("MonthlyExpenditure05")]
        private decimal monthlyExpenditure05;
        public decimal MonthlyExpenditure05 => monthlyExpenditure05;

        [VirtualColumn("MonthlyExpenditure06")]
        private decimal monthlyExpenditure06;
        public decimal MonthlyExpenditure06 => monthlyExpenditure06;

        [VirtualColumn("MonthlyExpenditure07")]
        private decimal monthlyExpenditure07;
        public decimal MonthlyExpenditure07 => monthlyExpenditure07;

        [VirtualColumn("MonthlyExpenditure08")]
        private decimal monthlyExpenditure08;
        public decimal MonthlyExpenditure08 => monthlyExpenditure08;

        [VirtualColumn("MonthlyExpenditure09")]
        private decimal monthlyExpenditure09;
        public decimal MonthlyExpenditure09 => monthlyExpenditure09;

        [VirtualColumn("MonthlyExpenditure10")]
        private decimal monthlyExpenditure10;
        public decimal MonthlyExpenditure10 => monthlyExpenditure10;

        [VirtualColumn("MonthlyExpenditure11")]
        private decimal monthlyExpenditure11;
        public decimal MonthlyExpenditure11 => monthlyExpenditure11;

        [VirtualColumn("MonthlyExpenditure12")]
        private decimal monthlyExpenditure12;
        public decimal MonthlyExpenditure12 => monthlyExpenditure12;

        /// <summary>
        /// Invoiced amounts repeat the same twelve-slot, two-digit-suffix pattern as expenditure,
        /// each month a separate decimal field rather than an array.
        /// </summary>
        [VirtualColumn("MonthlyInvoiced01")]
        private decimal monthlyInvoiced01;
        public decimal MonthlyInvoiced01 => monthlyInvoiced01;

        [VirtualColumn("MonthlyInvoiced02")]
        private decimal monthlyInvoiced02;
        public decimal MonthlyInvoiced02 => monthlyInvoiced02;

        [VirtualColumn("MonthlyInvoiced03")]
        private decimal monthlyInvoiced03;
        public decimal MonthlyInvoiced03 => monthlyInvoiced03;

        [VirtualColumn("MonthlyInvoiced04")]
        private decimal monthlyInvoiced04;
        public decimal MonthlyInvoiced04 => monthlyInvoiced04;

        [VirtualColumn("MonthlyInvoiced05")]
        private decimal monthlyInvoiced05;
        public decimal MonthlyInvoiced05 => monthlyInvoiced05;

        [VirtualColumn("MonthlyInvoiced06")]
        private decimal monthlyInvoiced06;
        public decimal MonthlyInvoiced06 => monthlyInvoiced06;

        [VirtualColumn("MonthlyInvoiced07")]
        private decimal monthlyInvoiced07;
        public decimal MonthlyInvoiced07 => monthlyInvoiced07;

        [VirtualColumn("MonthlyInvoiced08")]
        private decimal monthlyInvoiced08;
        public decimal MonthlyInvoiced08 => monthlyInvoiced08;

        [VirtualColumn("MonthlyInvoiced09")]
        private decimal monthlyInvoiced09;
        public decimal MonthlyInvoiced09 => monthlyInvoiced09;

        [VirtualColumn("MonthlyInvoiced10")]
        private decimal monthlyInvoiced10;
        public decimal MonthlyInvoiced10 => monthlyInvoiced10;

        [VirtualColumn("MonthlyInvoiced11")]
        private decimal monthlyInvoiced11;
        public decimal MonthlyInvoiced11 => monthlyInvoiced11;

        [VirtualColumn("MonthlyInvoiced12")]
        private decimal monthlyInvoiced12;
        public decimal MonthlyInvoiced12 => monthlyInvoiced12;

        /// <summary>
        /// ItemMake's column name has no underscore, unlike Item_Name; like the other strings it
        /// stays null when no value is supplied.
        /// </summary>
        [VirtualColumn("ItemMake")]
        private string itemMake;
        public string ItemMake => itemMake;
    }
}
