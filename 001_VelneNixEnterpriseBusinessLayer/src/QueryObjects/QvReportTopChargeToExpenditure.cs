/*
 * Holds one row of qvReportTopChargeToExpenditure: an amount, a charge name and an IsOther flag.
 * Each is a private field named to its column by VirtualColumn and exposed through a get/set
 * property with no checks.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopChargeToExpenditure")]
    public class QvReportTopChargeToExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// The field is read from Exp12 despite its name; only the attribute string links the two.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        [VirtualColumn("Charge_Name")] private string chargeName;

        /// <summary>
        /// This is a plain bool, so it reads false if it is never filled.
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
