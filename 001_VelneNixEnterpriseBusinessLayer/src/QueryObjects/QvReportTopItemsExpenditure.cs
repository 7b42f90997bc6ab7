/*
 * Holds one row of qvReportTopItemsExpenditure: an amount, an item name and an IsOther flag. Each
 * is a private field tied to its column by a VirtualColumn name and exposed through a get/set
 * property with no checks.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopItemsExpenditure")]
    public class QvReportTopItemsExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from the Exp12 column even though the names differ; only the attribute
        /// string ties them together.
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
