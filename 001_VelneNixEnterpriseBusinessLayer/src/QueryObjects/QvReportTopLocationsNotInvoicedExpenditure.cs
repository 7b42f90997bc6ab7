/*
 * Holds one row of qvReportTopLocationsNotInvoicedExpenditure with the same three columns and
 * plain get/set properties as QvReportTopLocationsExpenditure; only the Table name differs.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopLocationsNotInvoicedExpenditure")]
    public class QvReportTopLocationsNotInvoicedExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// This field takes its value from the Exp12 column under a different name, so the
        /// attribute string has to follow any rename of the source column.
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
