/*
 * Holds one row of the qvReportTopCategoriesExpenditure source in private fields tied to their
 * columns by VirtualColumn names, and exposes each field through a get/set property that reads or
 * writes it directly, with no checks.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopCategoriesExpenditure")]
    public class QvReportTopCategoriesExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field name and the Exp12 column differ, and only the attribute string links them, so
        /// that string must still name the source column if either one is renamed.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// This id is nullable, so a row may carry no category id, and a field that is never filled
        /// also reads as null.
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
