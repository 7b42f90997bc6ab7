/*
 * Holds one row of qvReportTopCategoriesNotInvoicedExpenditure with the same fields, column names
 * and plain get/set properties as QvReportTopCategoriesExpenditure. Only the Table name differs,
 * and the two classes share no type beyond VolatileEntity.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopCategoriesNotInvoicedExpenditure")]
    public class QvReportTopCategoriesNotInvoicedExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from the Exp12 column even though the names differ; the attribute
        /// string alone ties the two together.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// This id is nullable, so a row can hold no category id at all, and a field that is never
        /// filled reads as null.
        /// </summary>
        [VirtualColumn("CategoryId")] private int? categoryId;

        [VirtualColumn("Name")] private string name;

        [VirtualColumn("Code")] private string code;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public int? CategoryId
        {
            get => categoryId;
            set => categoryId = value;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        public string Code
        {
            get => code;
            set => code = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
