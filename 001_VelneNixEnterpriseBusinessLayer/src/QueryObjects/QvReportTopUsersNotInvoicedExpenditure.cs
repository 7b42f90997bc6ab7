/*
 * Holds one row of qvReportTopUsersNotInvoicedExpenditure with the same five columns and plain
 * get/set properties as QvReportTopUsersExpenditure; only the Table name differs.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvReportTopUsersNotInvoicedExpenditure")]
    public class QvReportTopUsersNotInvoicedExpenditure : VolatileEntity
    {
        #region Fields

        /// <summary>
        /// Exp12 fills this field despite the different name, so the attribute string must still
        /// match the source column after any rename.
        /// </summary>
        [VirtualColumn("Exp12")] private decimal expenditureLastMonth;

        /// <summary>
        /// The first, middle and last names are independent string columns that are never combined
        /// here, and each one reads null if it is not filled.
        /// </summary>
        [VirtualColumn("User_FirstName")] private string firstName;

        [VirtualColumn("User_MiddleName")] private string middleName;

        [VirtualColumn("User_LastName")] private string lastName;

        [VirtualColumn("IsOther")] private bool isOther;

        #endregion

        #region Properties

        public decimal ExpenditureLastMonth
        {
            get => expenditureLastMonth;
            set => expenditureLastMonth = value;
        }

        public string FirstName
        {
            get => firstName;
            set => firstName = value;
        }

        public string MiddleName
        {
            get => middleName;
            set => middleName = value;
        }

        public string LastName
        {
            get => lastName;
            set => lastName = value;
        }

        public bool IsOther
        {
            get => isOther;
            set => isOther = value;
        }

        #endregion
    }
}
