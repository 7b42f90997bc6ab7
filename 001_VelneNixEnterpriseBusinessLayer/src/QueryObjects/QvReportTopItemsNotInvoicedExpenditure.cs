/*
 * Holds one row of qvReportTopItemsNotInvoicedExpenditure with the same three columns and plain
 * get/set properties as QvReportTopItemsExpenditure; only the Table name differs.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopItemsNotInvoicedExpenditure")]
    public class QvReportTopItemsNotInvoicedExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Exp12 fills this field under a different name, so the attribute string must keep naming
        /// the source column if either one changes.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        [VirtualColumn("ItemName")] private string itemName;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public string ItemName
        {
            get => itemName;
            set => itemName = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
