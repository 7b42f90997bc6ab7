/*
 * Holds one row of qvReportTopChargeToNotInvoicedExpenditure with the same three columns and plain
 * get/set properties as QvReportTopChargeToExpenditure; only the Table name differs.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopChargeToNotInvoicedExpenditure")]
    public class QvReportTopChargeToNotInvoicedExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The Exp12 column feeds this field under a different name, so the attribute string must
        /// follow the source if the column is renamed.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        [VirtualColumn("Charge_Name")] private string chargeName;

        /// <summary>
        /// This is a bool field, so it reads false unless it is filled.
        /// </summary>
        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public string ChargeName
        {
            get => chargeName;
            set => chargeName = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
