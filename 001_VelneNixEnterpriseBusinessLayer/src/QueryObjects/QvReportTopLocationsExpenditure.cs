/*
 * Holds one row of qvReportTopLocationsExpenditure: an amount, a location name and an IsOther
 * flag. Each is a private field tied to a column by VirtualColumn and exposed through a property
 * that gets and sets it directly.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopLocationsExpenditure")]
    public class QvReportTopLocationsExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from Exp12, not from a column with the field's own name; the attribute
        /// string is the only link.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        [VirtualColumn("LocationName")] private string locationName;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public string LocationName
        {
            get => locationName;
            set => locationName = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
